/*
 * Starts target selection for a skill. It fades in the global background color, raises OnStart,
 * and stops attack effects on attackable cards that are not targets. It then shows selection
 * frames on hand cards, or on in-play cards, where non-class targets also float up and down. All
 * steps are built in the constructor, but each lambda reads m_TargetCards when it runs. The target
 * list needs at least one card, because the first step reads its first element.
 */
#define USE_DBGSYS
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class StartSkillSelectVfx : SequentialVfxPlayer
    {
        private IList<BattleCardBase> m_TargetCards;

        public StartSkillSelectVfx(IList<BattleCardBase> list, bool isHandSelect = false)
        {
            m_TargetCards = list;
            Register(StartSelectVfx(isHandSelect));
        }

        /// <summary>
        /// Handlers added after construction are still called, because the null check and the call
        /// happen when the step plays.
        /// </summary>
        public event System.Action OnStart;

        private VfxBase StartSelectVfx(bool isHandSelect)
        {
            var vfxPlayer = SequentialVfxPlayer.Create();
            vfxPlayer.Register(InstantVfx.Create(() =>
            {
                // Only the first target's background object is used to change the global shader
                // color.
                m_TargetCards[0].BattleCardView.m_BackGround.SetShaderGlobalColorBG.ChangeGlobalShaderColorFadeIn();
            }));
            vfxPlayer.Register(InstantVfx.Create(() =>
            {
                if (OnStart != null)
                {
                    OnStart();
                }
            }));
            vfxPlayer.Register(HideNonTargetCardAttackEffects());

            if (isHandSelect)
            {
                vfxPlayer.Register(ShowInHandSelectFrames());
                vfxPlayer.Register(new SkillSelectHandCardsVfx(m_TargetCards));
            }
            else
            {
                vfxPlayer.Register(ShowInPlaySelectFrames());
                vfxPlayer.Register(InstantVfx.Create(() =>
                {
                    FloatUpAndDown();
                }));
            }

            return vfxPlayer;
        }

        private VfxBase ShowInPlaySelectFrames()
        {
            return InstantVfx.Create(() =>
             {
                 for (int i = 0; i < m_TargetCards.Count; i++)
                 {
                     var card = m_TargetCards[i];
                     card.BattleCardView.ShowInPlayFrameEffect(true);
                 }
             });
        }

        private VfxBase ShowInHandSelectFrames()
        {
            return InstantVfx.Create(() =>
            {
                for (int i = 0; i < m_TargetCards.Count; i++)
                {
                    var card = m_TargetCards[i];
                    card.BattleCardView.ShowInHandFrameEffect(true);
                }
            });
        }
        private VfxBase HideNonTargetCardAttackEffects()
        {
            var parallel = ParallelVfxPlayer.Create();

            // This list is read when the vfx is built, not when it plays. A card that becomes
            // attackable in between is not included.
            List<BattleCardBase> inPlayMinionList = BattleMgrBase.GetIns().BattlePlayer.ClassAndInPlayCardList;
            for (int i = 0; i < inPlayMinionList.Count; i++)
            {
                BattleCardBase inPlayCard = inPlayMinionList[i];
                if (inPlayCard.Attackable && !m_TargetCards.Contains(inPlayCard))
                {
                    parallel.Register(InstantVfx.Create(() =>
                    {
                        inPlayCard.BattleCardView.BattleCardIconAnimations.StopAttackEffect();
                    }));
                }
            }
            return parallel;
        }

        private void FloatUpAndDown()
        {
            foreach (BattleCardBase card in m_TargetCards)
            {
                if (card.IsClass)
                {
                    continue;
                }

                GameObject cardObj = card.BattleCardView.GameObject;
                Transform cardTr = card.BattleCardView.Transform;
                // The new height is 92 percent of the current world y: a card at y 2.0 moves to
                // 1.84.
                float yPos = cardTr.position.y * 0.92f;
                // Each card gets its own loop period, from 1 to 1.5 seconds, and its own tilt,
                // from -5 to 5 degrees, so the cards do not bob in step.
                float time = UnityEngine.Random.Range(1, 1.5f);
                float angle = UnityEngine.Random.value * 10 - 5;
                // Earlier tweens are stopped and the rotation is reset first, so old loops do not
                // stack with the new ones.
                iTween.Stop(cardObj);
                cardTr.rotation = Quaternion.identity;
                iTween.MoveTo(cardObj, iTween.Hash("y", yPos, "z", -0.0390625f, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
                iTween.ScaleTo(cardObj, iTween.Hash("scale", Global.CARD_BATTLE_SCALE, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
                // Ping-pong looping keeps the card moving back and forth along z until its tweens
                // are stopped; the stop-select vfx stops them.
                iTween.MoveAdd(cardObj, iTween.Hash("z", -0.0390625f, "time", time, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutQuad));
                iTween.RotateTo(card.BattleCardView.CardTemplate.CardWrapObjTemp, iTween.Hash("rotation", new Vector3(angle, 0, 0), "time", time, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutQuad));
            }
        }
    }
}
