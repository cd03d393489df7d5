/*
 * Builds a skill-driven evolve animation as a sequence: the evolve sound, a float up to z -0.2, a
 * flash effect with a short wait, the refreshed attack and health, the evolved-unit mask, a spin
 * back to face front, and a fall to the ground. The static loader prepares what this needs: it
 * loads the flash effect, changes the evolve images, sets the frame shader, and hands out a getter
 * for the loaded flash object.
 */
using System;
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
    public class SkillEvolveVfx :EvolveVfxBase
    {
        private const float TRAIL_TRAJECTORY_ANGLE = 90f;

        public SkillEvolveVfx(
            BattleCardBase card,
            IBattleResourceMgr resourceMgr,
            Func<GameObject> getEffectObject,
            BattleCardBase skillOwnerCard)
        {
            // The sound plays as an instant step, so it opens the sequence without delaying the
            // float.
            this.Register(InstantVfx.Create(() => GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BATTLE_EVOLVE_SKILL)));
            this.Register(FloatUpVfx(card));
            this.Register(TransformationFlashVfx(card, getEffectObject));
            this.Register(RefreshAttackAndHealthAfterEvolve(card));
            this.Register(new EvolveUnitMaskCardInPlayVfx(card.BattleCardView, false));
            this.Register(PostEvolveSpinVfx(card));
            this.Register(FallDownVfx(card));
        }

        /// <summary>
        /// Starts the skill set effect at the skill owner's position, recolors its particles with
        /// the skill evolve trail color, then waits 0.5 seconds.
        /// </summary>
        private VfxBase WaitSkillEvolve(BattleCardBase skillOwnerCard)
        {
            return SequentialVfxPlayer.Create(
                InstantVfx.Create(
                    () =>
                    {
                        var CardSkill04 =
                            GameMgr.GetIns()
                                .GetEffectMgrIns()
                                .Start(EffectMgr.EffectType.CMN_CARD_SET_4, skillOwnerCard.transform.position)
                                .GetGameObjIns();
                        MotionUtils.ChangeParticleSystemColor(
                            CardSkill04,
                            Global.EVOLVE_TRAIL_COLOR_SKILL
                        );
                    }
                ),
                WaitVfx.Create(0.5f)
            );
        }

        private VfxBase FloatUpVfx(BattleCardBase card)
        {
            // The tween is started and the step ends at once, so the flash begins while the card
            // is still rising to z -0.2 over 0.2 seconds.
            return InstantVfx.Create(() =>
            {
                iTween.MoveTo(card.BattleCardView.GameObject, iTween.Hash(
                    "z", -0.2f,
                    "time", 0.2f,
                    "easetype", iTween.EaseType.easeOutQuad
                ));
            });
        }

        private VfxBase TransformationFlashVfx(BattleCardBase card, Func<GameObject> getEffectObject)
        {
            // The position is read when the effect plays, not when built, and its z is set to
            // -0.22, just past the card's raised z of -0.2.
            var playEffectVfx = new PlayEffectVfx(getEffectObject, () =>
            {
                var position = card.BattleCardView.Transform.position;
                position.z = -0.22f;
                return position;
            });

            var waitVfx = WaitVfx.Create(0.4f);

            return SequentialVfxPlayer.Create(playEffectVfx, waitVfx);
        }

        private VfxBase PostEvolveSpinVfx(BattleCardBase card)
        {
            var initAndStartAnimationVfx = InstantVfx.Create(() =>
                    {
                    // The card is snapped to a 180-degree y turn, swings to -10 over 0.3 seconds
                    // and settles at 0 over the next 0.7; the one-second wait covers both tweens.
                    card.BattleCardView.Transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

                    iTween.RotateTo(card.BattleCardView.GameObject, iTween.Hash(
                        "y", -10f,
                        "time", 0.3f,
                        "easetype", iTween.EaseType.easeOutQuad
                    ));

                    iTween.RotateTo(card.BattleCardView.GameObject, iTween.Hash(
                        "y", 0f,
                        "time", 0.7f,
                        "delay", 0.3f,
                        "easetype", iTween.EaseType.easeOutQuad
                    ));
            }

            );

            var waitVfx = WaitVfx.Create(1f);

            return SequentialVfxPlayer.Create(initAndStartAnimationVfx, waitVfx);
        }

        private VfxBase FallDownVfx(BattleCardBase card)
        {
            // The fall is followed by a 0.3-second wait before the sequence ends.
            var fallDownVfx = new FallToGroundVfx(card.BattleCardView.GameObject);

            var waitVfx = WaitVfx.Create(0.3f);

            return SequentialVfxPlayer.Create(fallDownVfx, waitVfx);
        }

        /// <summary>
        /// Ends only when the frame shader callback fires, or at once in forecast mode, where no
        /// shader is set.
        /// </summary>
        private class SetPostEvolveFrameShaderVfx : VfxBase
        {
            public SetPostEvolveFrameShaderVfx(BattleCardBase evolvedCard)
            {
                if (BattleMgrBase.IsForecast)
                {
                    IsEnd = true;
                    return;
                }

                GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(evolvedCard.BattleCardView.CardTemplate.FrameEffectEvolve, () => IsEnd = true, false, false);
            }
        }

        /// <summary>
        /// Loads the flash effect, changes the evolve images and sets the frame shader in that
        /// order; the returned getter yields null until the load callback has stored the effect, so
        /// it must be read only after that step has played.
        /// </summary>
        public static VfxWith<Func<GameObject>> LoadCardEvolveResources(BattleCardBase evolvedCard, IBattleResourceMgr resourceMgr)
        {
            GameObject flashEffect = null;
            var efLoadVfx = new WaitLoadEffectVfx("cmn_card_evo_5", e => flashEffect = e);

            var badge1 = new EvolveImageChangeVfx(evolvedCard, resourceMgr);
            var frame = new SetPostEvolveFrameShaderVfx(evolvedCard);

            var vfx = SequentialVfxPlayer.Create(efLoadVfx, badge1, frame);
            return new VfxWith<Func<GameObject>>(vfx, () => flashEffect);
        }
    }
}
