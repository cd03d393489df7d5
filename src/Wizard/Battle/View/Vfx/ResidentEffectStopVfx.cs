/*
 * Queues a single instant step that stops the looping buffer buff on the card's wrap object when
 * the sequence plays rather than when it is built.
 */
using UnityEngine;
using CorrelationWithServer;

namespace Wizard.Battle.View.Vfx
{
    using Wizard.Battle.Model;

    public class ResidentEffectStopVfx : SequentialVfxPlayer
    {
        public ResidentEffectStopVfx(BattleCardView cardView)
        {
            Register(InstantVfx.Create(() =>
            {
                GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.STT_LOOP_BUFFER_1, cardView.CardWrapObject);
            }));
        }
    }
}
