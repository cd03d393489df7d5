/*
 * Two single-step effects that start and stop the same looping buff effect on a given card mesh;
 * each finishes inside its Play. Stop passes the same effect type and mesh that start uses, so a
 * pair built with one mesh addresses one buff.
 */
using UnityEngine;
using EffectType = EffectMgr.EffectType;

namespace Wizard.Battle.View.Vfx
{
    public class ClassShieldStartVfx : VfxBase
    {
        private readonly GameObject m_cardMesh;

        public ClassShieldStartVfx(GameObject cardMesh)
        {
            m_cardMesh = cardMesh;
        }
        
        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectType.STT_LOOP_INVINCIBLE_2, m_cardMesh);
            IsEnd = true;
        }
    }

    public class ClassShieldStopVfx : VfxBase
    {
        private readonly GameObject m_cardMesh;

        public ClassShieldStopVfx(GameObject cardMesh)
        {
            m_cardMesh = cardMesh;
        }
        
        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectType.STT_LOOP_INVINCIBLE_2, m_cardMesh);
            IsEnd = true;
        }
    }
}
