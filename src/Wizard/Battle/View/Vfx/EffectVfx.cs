/*
 * Runs an action that starts a battle effect and marks the step done at once. RemoveCheck is then
 * polled to detect when the effect has visibly finished and to destroy it through the resource
 * manager. IsEnd tracks the start; IsEffectEnd tracks the effect's lifetime.
 */
using System;
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
    public class EffectVfx : VfxBase, IEffectVfx
    {
        /// <summary>
        /// Upper bound in seconds on an effect's lifetime; beyond it, PlayConfirmation reports the
        /// effect finished regardless of animation or particles.
        /// </summary>
        private const float maxEffectLength = 10f;

        private readonly Action m_action;
        private readonly EffectBattle m_effect;
        private float effectStartTime;
        private readonly Wizard.Battle.Resource.IBattleResourceMgr m_resourceMgr;

        public EffectVfx(Action action, EffectBattle effect, Wizard.Battle.Resource.IBattleResourceMgr resourceMgr)
        {
            m_effect = effect;
            m_action = action;
            m_resourceMgr = resourceMgr;
        }

        public virtual bool IsEffectEnd { get; protected set; }

        public override void Play()
        {
            m_action();
            // Recorded here so the 10 s cap counts from when the action ran.
            effectStartTime = Time.time;
            IsEnd = true;
        }

        public void RemoveCheck()
        {
            // Before Play, neither branch runs. With an effect, it is destroyed once finished;
            // without one, IsEffectEnd is set on the first check after Play.
            if (IsEnd && m_effect != null)
            {
                if (PlayConfirmation(m_effect))
                {
                    DestroyEffect();
                }
            }
            else if(IsEnd && !IsEffectEnd)
            {
                IsEffectEnd = true;
            }
        }

        public void DestroyEffect()
        {
            m_resourceMgr.DestroyEffectBattleInstance(m_effect);
            IsEffectEnd = true;
        }

        private bool PlayConfirmation(EffectBattle effect)
        {
            // エフェクトの再生時間が一定以上経過したら、無条件に再生終了とする
            if (Time.time - effectStartTime > maxEffectLength)
                return true;

            // A playing animation keeps the effect alive; a finished one has its object
            // deactivated before the particles are checked.
            if (effect.AnimationObj != null)
            {
                if (effect.AnimationObj.isPlaying == true)
                {
                    return false;
                }

                effect.AnimationObj.gameObject.SetActive(false);
            }
            // Only direct children are checked, and any live particle system among them keeps the
            // effect alive.
            foreach (Transform tr in effect.transform)
            {
                var partica = tr.GetComponent<ParticleSystem>();
                if (partica != null && partica.IsAlive() == true)
                {
                    return false;
                    
                }
            }
            return true;
        }
    }
}
