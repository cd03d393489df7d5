/*
 * Stops the looping reflection buff that the reflection start effect placed on the card mesh, and
 * finishes within the same Play call.
 */
using Wizard.Battle.View;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class StopReflectionVfx : VfxBase
    {
        private readonly GameObject m_cardMesh;

        public StopReflectionVfx(GameObject cardMesh)
        {
            this.m_cardMesh = cardMesh;
        }

        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StopBuff(
                EffectMgr.EffectType.STT_LOOP_REFLECTION_1,
                this.m_cardMesh);
            this.IsEnd = true;
        }
    }
}
