/*
 * Loads the spell charge effect, then plays it on the card with its sound cue, unless the card is
 * no longer in hand. It then waits 0.85 seconds.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    using System;

    public class SpellChargeSkillActivationVfx : SequentialVfxPlayer
    {
        public SpellChargeSkillActivationVfx(BattleCardView targetCardView, Func<bool> getIsNotHandCard) { 
            GameObject effectGameObject = null;
            // The load callback stores the loaded effect in the captured local, and the next step
            // reads that local when it plays.
            Register(new WaitLoadEffectVfx("stt_act_spellcharge_1", e => effectGameObject = e));
            Register(InstantVfx.Create(() =>
            {
                if (getIsNotHandCard.Invoke()) {
                    return;
                }

                if (effectGameObject == null)
                {
                    Cute.Toolbox.DebugManager.LogError("Not found spell charge effect file.");
                    return;
                }

                new PlayEffectVfx(() => effectGameObject, targetCardView.Transform).Play();
                // The sound source is added to the effect object, so the cue plays from that
                // object.
                var atomSource = effectGameObject.AddComponent<CriAtomSource>();
                atomSource.cueName = "se_stt_act_spellcharge_1";
                atomSource.Play();
            }));
            Register(WaitVfx.Create(0.85f));
        }
    }
}
