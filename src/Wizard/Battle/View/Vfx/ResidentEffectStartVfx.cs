/*
 * Queues a single instant step that starts the looping buffer buff on the card's wrap object when
 * the sequence plays rather than when it is built.
 */
using UnityEngine;
using CorrelationWithServer;

namespace Wizard.Battle.View.Vfx
{
using Wizard.Battle.Model;

    public class ResidentEffectStartVfx : SequentialVfxPlayer
    {
        public ResidentEffectStartVfx(BattleCardView cardView)
        {
            Register(InstantVfx.Create(() =>
            {
                GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.STT_LOOP_BUFFER_1, cardView.CardWrapObject);
            }));
        }
    }
}
