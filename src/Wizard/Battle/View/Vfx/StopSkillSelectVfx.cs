/*
 * Ends skill target selection by undoing the start steps. It fades the global background color out
 * and restores the turn end button unless the turn is ending. It shows attack effects again on
 * attackable cards that are not targets, removes the selection frames, and returns the targets
 * either to the field or to the hand. Finally it asks for the acting card's side log to stop. The
 * hand path is chosen in the constructor: if any target is in hand, every target takes that path.
 * The list must not be empty, because the first step reads its first element.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class StopSkillSelectVfx : SequentialVfxPlayer
    {
        private IList<BattleCardBase> m_TargetCards;
        private BattleCardBase m_ActCard;
        private HandViewBase m_HandView;
        private bool _isTurnEnd;

        public StopSkillSelectVfx(IList<BattleCardBase> list, BattleCardBase actCard, HandViewBase handView, bool isTurnEnd)
        {
            m_TargetCards = list;
            m_ActCard = actCard;
            m_HandView = handView;
            _isTurnEnd = isTurnEnd;
            Register(StopSelectVfx());
        }

        public VfxBase StopSelectVfx()
        {
            var vfxPlayer = SequentialVfxPlayer.Create();
            vfxPlayer.Register(InstantVfx.Create(() =>
            {
                m_TargetCards[0].BattleCardView.m_BackGround.SetShaderGlobalColorBG.ChangeGlobalShaderColorFadeOut();
            }));

            // When the turn is ending, the pulse effect and the turn end button are left as they
            // are.
            if (!_isTurnEnd)
            {
                vfxPlayer.Register(InstantVfx.Create(() =>
                {
                    BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView.UpdateTurnEndPulseEffect();
                    BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView.TurnEndButtonUI.ShowBtn(BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView.CanPlayerEndTurnImmediately);
                }));
            }
            vfxPlayer.Register(ShowNonTargetCardAttackEffects());
            if (!m_TargetCards.Any(card => card.IsInHand))
            {
                // in-Playのとき
                vfxPlayer.Register(HideInPlaySelectFrames());
                vfxPlayer.Register(ReturnInPlayCardsBack());
            }
            else {
                // 手札のとき
                vfxPlayer.Register(HideInHandSelectFrames());
                vfxPlayer.Register(ReturnHandCardsBack());
            }
            vfxPlayer.Register(InstantVfx.Create(() =>
            {
                StopActCardLog();
            }));
            return vfxPlayer;
        }

        private VfxBase ReturnInPlayCardsBack()
        {
            var parallel = ParallelVfxPlayer.Create();
            foreach (BattleCardBase targetCard in m_TargetCards)
            {
                parallel.Register(ReturnCardToGround(targetCard));
            }
            return parallel;
        }

        /// <summary>
        /// Class cards are never floated by the start vfx, so they get a no-op vfx instead of a
        /// return tween.
        /// </summary>
        private VfxBase ReturnCardToGround(BattleCardBase targetCard)
        {
            if (targetCard.IsClass)
            {
                return NullVfx.GetInstance();
            }
            return InstantVfx.Create(() =>
            {
                float zPos = 0f;
                float yPos = 0f;
                Vector3 scale = Global.CARD_BATTLE_SCALE;
                // Both the card object and its wrap object are stopped, which ends the ping-pong
                // move and tilt loops before the return tweens begin.
                iTween.Stop(targetCard.BattleCardView.GameObject);
                iTween.Stop(targetCard.BattleCardView.CardTemplate.CardWrapObjTemp);
                // The x position is snapped back first. The tweens then bring only local y and z
                // to 0 over 0.2 seconds.
                ResetCardPosition(targetCard);
                iTween.MoveTo(targetCard.GameObject, iTween.Hash("y", yPos, "z", zPos, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInCubic));
                iTween.ScaleTo(targetCard.GameObject, iTween.Hash("scale", scale, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInCubic));
                iTween.RotateTo(targetCard.BattleCardView.CardTemplate.CardWrapObjTemp, iTween.Hash("rotation", Vector3.zero, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInCubic));
            });
        }
        /// <summary>
        /// Restores only local x, taken from this card's slot in the in-play view. A card the view
        /// does not index (index -1) keeps its position. Y and z are left to the tweens.
        /// </summary>
        private void ResetCardPosition(BattleCardBase targetCard)
        {
            // やむなくインプレイ内位置が固定のものだけ、ここでもとの場所に戻す
            BattlePlayerBase player = targetCard.SelfBattlePlayer;
            int index = player.BattleView.InPlayView.GetViewIndex(targetCard.BattleCardView);
            if (index != -1)
            {
                Vector3 pos = player.BattleView.InPlayView.GetPositionInView(index, false);
                targetCard.transform.localPosition = new Vector3(pos.x, targetCard.transform.localPosition.y, targetCard.transform.localPosition.z);
            }
        }

        private VfxBase ReturnHandCardsBack()
        {
            // The manager is fetched once here. Each lambda moves its card under the player's hand
            // control when it plays.
            BattleMgrBase battleMgr = BattleMgrBase.GetIns();
            var parallelVfxPlayer = ParallelVfxPlayer.Create();
            foreach (BattleCardBase targetCard in m_TargetCards)
            {
                BattleCardView targetCardView = targetCard.BattleCardView;
                parallelVfxPlayer.Register(InstantVfx.Create(() =>
                {
                    GameObject obj = targetCardView.GameObject;
                    iTween.Stop(obj);
                    iTween.Stop(targetCardView.CardTemplate.CardWrapObjTemp);
                    iTween.RotateTo(targetCardView.CardTemplate.CardWrapObjTemp, iTween.Hash("rotation", Vector3.zero, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInCubic));
                    obj.transform.parent = battleMgr.BattlePlayer.HandControl.transform;
                    // The object is turned off while MotionUtils sets its layer to 10, then turned
                    // back on at once.
                    obj.SetActive(false);
                    MotionUtils.SetLayerAll(obj, 10);
                    obj.SetActive(true);
                    // The hand view shows the card again over 0.2 seconds, the same length as the
                    // rotation tween.
                    m_HandView.UnhideCardFromView(targetCardView, 0.2f);
                }));
            }
            return parallelVfxPlayer;
        }

        private VfxBase HideInPlaySelectFrames()
        {
            return InstantVfx.Create(() =>
            {
                for (int i = 0; i < m_TargetCards.Count; i++)
                {
                    var card = m_TargetCards[i];
                    // An attackable target on the field gets its can-attack effect back instead of
                    // having its frame hidden. Every other target loses its in-play frame.
                    if (card.Attackable && card.IsOnField)
                    {
                        card.BattleCardView.BattleCardIconAnimations.ShowCanAttackEffect();
                    }
                    else
                    {
                        card.BattleCardView.ShowInPlayFrameEffect(false);
                    }
                }
            });
        }

        private VfxBase HideInHandSelectFrames()
        {
            return InstantVfx.Create(() =>
            {
                for (int i = 0; i < m_TargetCards.Count; i++)
                {
                    var card = m_TargetCards[i];
                    card.BattleCardView.ShowInHandFrameEffect(false);
                }
            });
        }

        private VfxBase ShowNonTargetCardAttackEffects()
        {
            var parallel = ParallelVfxPlayer.Create();
            // As in the start vfx, this list is read when the vfx is built, and only attackable
            // cards that are not targets are included.
            List<BattleCardBase> inPlayMinionList = BattleMgrBase.GetIns().BattlePlayer.ClassAndInPlayCardList;
            for (int i = 0; i < inPlayMinionList.Count; i++)
            {
                BattleCardBase inPlayCard = inPlayMinionList[i];
                if (inPlayCard.Attackable && !m_TargetCards.Contains(inPlayCard))
                {
                    parallel.Register(InstantVfx.Create(() =>
                    {
                        inPlayCard.BattleCardView.BattleCardIconAnimations.ShowCanAttackEffect();
                    }));
                }
            }
            return parallel;
        }

        private void StopActCardLog()
        {
            // The stop is registered as an immediate vfx instead of being added to this sequence.
            BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx<StopSideLogVfx>(new StopSideLogVfx(m_ActCard));
        }
    }
}
