/*
 * Marks a card mesh as reflecting: plays a one-shot reflection effect at the mesh and starts the
 * looping reflection buff on it, then finishes at once.
 */
using Wizard.Battle.View;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class StartReflectionVfx : VfxBase
    {
        private readonly GameObject m_cardMesh;

        /// <summary>
        /// Shifts the one-shot effect 0.01 toward negative z from the mesh position.
        /// </summary>
        private readonly Vector3 EFFECT_OFFSET_FROM_MESH = new Vector3(0, 0, -0.01f);

        public StartReflectionVfx(GameObject cardMesh)
        {
            this.m_cardMesh = cardMesh;
        }

        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().Start(
              EffectMgr.EffectType.STT_ACT_REFLECTION_1,
              this.m_cardMesh.transform.position + this.EFFECT_OFFSET_FROM_MESH);
            GameMgr.GetIns().GetEffectMgrIns().StartBuff(
              EffectMgr.EffectType.STT_LOOP_REFLECTION_1,
              this.m_cardMesh);
            this.IsEnd = true;
        }
    }
}
