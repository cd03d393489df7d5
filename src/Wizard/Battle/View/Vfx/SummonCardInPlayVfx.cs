/*
 * Builds the sequence that puts a summoned card on the field. The card is placed at its field slot
 * and switched to the field look, and its summon effect plays if battle effects are enabled. It is
 * then raised and tilted with an optional voice, and dropped with a landing sound and effect. For
 * the player's side the evolve-point field effect is shown, and the last step calls
 * SetOnDraw(false) on the card. Each phase comes from a protected builder, so subclasses can use
 * the empty constructor and register their own order.
 */
using System;
using UnityEngine;
using Cute;
using Wizard.Battle.Resource;
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class SummonCardInPlayVfx : SequentialVfxPlayer
    {
        /// <summary>
        /// Registers nothing; subclasses call it and register their own steps.
        /// </summary>
        public SummonCardInPlayVfx() { }

        public SummonCardInPlayVfx(BattleCardBase pickCard, bool playVoice, IBattleResourceMgr resourceMgr)
        {
            Register(PrepareCardForSummonVfx(pickCard));
            Register(LoadAndPlaySummonEffectVfx(pickCard, resourceMgr));
            Register(CardAppearanceVfx(pickCard, playVoice));
            Register(CardLandingVfx(pickCard));
            Register(ShowCanEvolveEffectVfx(pickCard));
            Register(InstantVfx.Create(() => pickCard.SetOnDraw(false)));
        }

        /// <summary>
        /// The handler is read when the appearance step runs, not when the sequence is built, so
        /// handlers added after construction but before that step are still called.
        /// </summary>
        public event Action OnCardAppear;

        protected VfxBase PrepareCardForSummonVfx(BattleCardBase pickCard)
        {
            // Placement and the view switch are registered in parallel, so the card is moved and
            // re-skinned together.
            return ParallelVfxPlayer.Create(
                InstantVfx.Create(
                    () =>
                    {
                        var playerView = pickCard.SelfBattlePlayer.BattleView;
                        // The slot position comes from the in-play view for this card view and is
                        // applied as the local position.
                        var pos = playerView.InPlayView.GetPositionInView(pickCard.BattleCardView);
                        pickCard.BattleCardView.GameObject.transform.localPosition = pos;
                    }
                ),
                new ChangeInPlayViewVfx(pickCard.BattleCardView)
            );
        }

        protected VfxBase LoadAndPlaySummonEffectVfx(BattleCardBase pickCard, IBattleResourceMgr resourceMgr)
        {
            // With the battle-effect preference off, no summon effect is loaded or played and the
            // empty NullVfx is returned.
            if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SHOW_BATTLE_EFFECT))
            {
                var p = pickCard.BaseParameter;
                return new WaitAssetDownloadAndPlayVfx(
                    new[] { Toolbox.ResourcesManager.GetAssetTypePath(p.SummonEffectPath, ResourcesManager.AssetLoadPathType.Effect2D, false) },
                    () =>
                    {
                        var vfx = SequentialVfxPlayer.Create();

                        // The lambdas capture this variable, so the effect step built later
                        // through the DelaySetupVfx factory sees the value the load callback
                        // assigned rather than the initial null.
                        EffectBattle effectBattle = null;
                        vfx.Register(new SkillBase.WaitEffectLoadVfx(
                            p.SummonEffectPath,
                            p.SummonEffectType,
                            p.SummonSePath,
                            resourceMgr,
                            eb => effectBattle = eb));

                        vfx.Register(new DelaySetupVfx(
                            () => new SummonEffectBattleVfx(
                                effectBattle,
                                pickCard.BattleCardView,
                                resourceMgr,
                                () => pickCard.BattleCardView.Transform.position)));

                        return vfx;
                    });
            }

            return NullVfx.GetInstance();
        }

        protected VfxBase CardAppearanceVfx(BattleCardBase pickCard, bool playVoice)
        {
            var vfx = SequentialVfxPlayer.Create();

            // The card's mask step runs first, before any voice load or movement.
            vfx.Register(pickCard.CreateMaskCardInPlayVfx());

            if (playVoice)
            {
                // The card id is the voice file name, and loading it here sets the cue name before
                // the later voice step plays.
                vfx.Register(new WaitLoadVoiceResourceVfx(pickCard.BattleCardView, pickCard.CardId.ToString()));
            }

            vfx.Register(InstantVfx.Create(
                () =>
                {
                    // Random tilt in x and y between -20 and 20 degrees, computed the same way as
                    // in FallToGroundVfx.
                    Vector3 rotate = new Vector3(
                                        UnityEngine.Random.value * 40f - 20f,
                                        UnityEngine.Random.value * 40f - 20f,
                                        0
                                     );

                    // The card object is activated first; then its wrap object is moved to z -0.2
                    // and tilted over 0.2 seconds.
                    pickCard.BattleCardView.GameObject.SetActive(true);

                    iTween.MoveTo(
                        pickCard.BattleCardView.CardWrapObject,
                        iTween.Hash(
                            "z", -0.2f,
                            "time", 0.2f,
                            "easetype", iTween.EaseType.easeOutQuad
                        )
                    );
                    iTween.RotateTo(
                        pickCard.BattleCardView.CardWrapObject,
                        iTween.Hash(
                            "rotation", rotate,
                            "time", 0.2f,
                            "easetype", iTween.EaseType.easeOutQuad
                        )
                    );
                }));

            if (playVoice)
            {
                // The voice plays only after the card is shown, and only when its resource was
                // loaded earlier in this same sequence.
                vfx.Register(new PlayCRISoundVfx(pickCard.BattleCardView, pickCard.BattleCardView.VoiceInfo.PlayVoice));
            }

            vfx.Register(InstantVfx.Create(() =>
            {
                if (OnCardAppear != null) OnCardAppear();
            }));
            vfx.Register(WaitVfx.Create(0.1f));

            return vfx;
        }

        protected VfxBase CardLandingVfx(BattleCardBase pickCard)
        {
            var vfx = SequentialVfxPlayer.Create();
            // The fall is started on the wrap object; 0.25 seconds then pass before the landing
            // sound and effect.
            vfx.Register(new FallToGroundVfx(pickCard.BattleCardView.CardWrapObject));
            vfx.Register(WaitVfx.Create(0.25f));

            vfx.Register(InstantVfx.Create(() =>
            {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SUMMON_LANDING);
            }));

            vfx.Register(InstantVfx.Create(() =>
            {
                var effectPosition = pickCard.transform.position;
                // The landing effect is placed 0.02 units below the card's position.
                effectPosition.y -= 0.02f;
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CARD_LANDING_1, effectPosition);
            }));
            vfx.Register(WaitVfx.Create(0.05f));

            return vfx;
        }

        protected VfxBase ShowCanEvolveEffectVfx(BattleCardBase pickCard)
        {
            // Only the player's own card triggers SetDiscEpEffectOnField; an opponent's card gets
            // the empty NullVfx.
            if (pickCard.IsPlayer)
            {
                return InstantVfx.Create(
                    () =>
                    {
                        var battleer = BattleMgrBase.GetIns();
                        battleer.SetDiscEpEffectOnField();
                    });
            }

            return NullVfx.GetInstance();
        }
    }
}
