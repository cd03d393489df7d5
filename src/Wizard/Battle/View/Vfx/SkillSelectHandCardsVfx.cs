/*
 * Moves the target cards out of the player's hand and lays them out in front of the view: first
 * every card is put under the cut-in container on layer 31, then all cards move together to a grid
 * of up to two rows of four. Positions are fixed when the object is built, and each card ends in
 * an endless gentle float that this effect never stops.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class SkillSelectHandCardsVfx : SequentialVfxPlayer
    {
        /// <summary>
        /// Y of the top row when the cards need two rows.
        /// </summary>
        private const float UPPER_CORDINATE_Y = 150f;   

        private const float CENTER_CORDINATE_Y = 0f;

        private const float BOTTOM_CORDINATE_Y = -150f;

        /// <summary>
        /// Half the row width for four cards per row; each card fewer per row narrows it by 100.
        /// </summary>
        private const float FOUR_CARDS_HORIZONTAL_BORDER = 350f;

        /// <summary>
        /// Shared z of every laid-out card, including the fallback center position.
        /// </summary>
        private const float CORDINATE_Z = -20;

        public SkillSelectHandCardsVfx(IList<BattleCardBase> targets)
        {
            m_TargetCards = targets;
            m_BattleMgrBase = BattleMgrBase.GetIns();

            // Positions are computed once here; a null result means more than eight targets.
            var PosList = CalculatePositions();

            Register(ShiftLayer());
            Register(MoveHandCardsToCenter(PosList));
        }

        BattleMgrBase m_BattleMgrBase;

        IList<BattleCardBase> m_TargetCards;

        VfxBase MoveHandCardsToCenter(IList<Vector3> PosList)
        {
            var vfxParallel = ParallelVfxPlayer.Create();
            for (int i = 0; i < m_TargetCards.Count; i++)
            {
                var cardView = m_TargetCards.ElementAt(i).BattleCardView;
                // Without a layout every card goes to the same center point, so more than eight
                // targets end up stacked.
                var pos = PosList != null ? PosList.ElementAt(i) : new Vector3(0f, 0f, CORDINATE_Z);

                vfxParallel.Register(MoveHandCard(cardView, pos));
            }

            return vfxParallel;
        }

        VfxBase ShiftLayer()
        {
            var shiftParallel = ParallelVfxPlayer.Create();

            foreach (var card in m_TargetCards)
            {
                var targetCard = card;
                var CardObject = card.BattleCardView.GameObject;

                shiftParallel.Register(InstantVfx.Create(() =>
                {
                    // Reparenting first makes the later local move and rotation relative to the
                    // cut-in container.
                    targetCard.BattleCardView.Transform.parent = m_BattleMgrBase.m_CutInContainer.transform;
                    CardObject.SetActive(false);
                    MotionUtils.SetLayerAll(CardObject, 31);
                    CardObject.SetActive(true);
                }));
            }

            return shiftParallel;
        }

        VfxBase MoveHandCard(BattleCardView cardView, Vector3 pos)
        {
           var playerHandView = m_BattleMgrBase.BattlePlayer.PlayerBattleView.HandView;
           var cardObject = cardView.GameObject;
            // Each card gets its own float period between 1 and 1.5 seconds, drawn when the effect
            // is built, so the cards bob out of step.
            var floatLoopTime = Random.Range(1f, 1.5f);

            var moveAside = InstantVfx.Create(() =>
            {
                // Any tweens still running on the card are stopped first so they don't compete
                // with the new move, rotation and scale.
                iTween.Stop(cardObject);
                playerHandView.HideCardFromView(cardView, 0.2f);
                iTween.MoveTo(cardObject, iTween.Hash(
                "position", pos,
                "islocal", true,
                "time", 0.4f,
                "easetype", iTween.EaseType.easeOutBack
                ));
                iTween.RotateTo(cardObject, iTween.Hash(
                "rotation", new Vector3(0f, 0f, 0f),
                "islocal", true,
                "time", 0.4f,
                "easetype", iTween.EaseType.easeOutBack));

                iTween.ScaleTo(cardObject, iTween.Hash(
                    "scale", Global.CARD_BATTLE_SCALE,
                    "time", 0.2f,
                    "islocal", true,
                    "easetype", iTween.EaseType.easeInCubic)); 
            });

            var enlarge = InstantVfx.Create(() =>
            {
                cardView.HideHandCardInfo();
            });
            // The 0.4-second wait matches the move and rotation time, so the float loop starts
            // after the card has arrived.
            var WatingMove = WaitVfx.Create(0.4f);
            var floatLoop = InstantVfx.Create(() =>
            {
                // Both tweens ping-pong without end; the float shifts z by -0.0390625 and the tilt
                // goes to a random x angle between -5 and 5 degrees.
                iTween.MoveAdd(cardObject, iTween.Hash(
                 "z", -0.0390625f,
                 "time", floatLoopTime,
                 "looptype", iTween.LoopType.pingPong,
                 "easetype", iTween.EaseType.easeInOutQuad));

                iTween.RotateTo(cardView.CardTemplate.CardWrapObjTemp, iTween.Hash(
                "rotation", new Vector3(Random.value * 10f - 5f, 0f, 0f),
                "time", floatLoopTime,
                "islocal", true,
                "looptype", iTween.LoopType.pingPong,
                "easetype", iTween.EaseType.easeInOutQuad));
            });

            return SequentialVfxPlayer.Create(moveAside, enlarge, WatingMove, floatLoop);
        }

        /// <summary>
        /// Returns null above eight cards, one centered point for one card, and an empty list for
        /// none. Rows hold up to four cards spread evenly across twice the half-width: three cards
        /// give half-width 250 and x of -250, 0, 250 at y 0; six cards give half-width 350, x of
        /// -350, -116.7, 116.7, 350 on the top row at y 150, then -350 and -116.7 on the bottom row
        /// at y -150.
        /// </summary>
        IList<Vector3> CalculatePositions()
        {
            var cardCounts = m_TargetCards.Count;

            // 8枚を超える場合はnullを返す
            if (cardCounts > 8)
            {
                return null;
            }

            var PosList = new List<Vector3>();

            if (cardCounts == 1)
            {
                PosList.Add(new Vector3(0f, 0f, CORDINATE_Z));
            }
            else
            {
                // 一列に収める上限数を調整
                var lineCount = cardCounts > 3 ? 4 : cardCounts;
                //列ごとに座標位置を調整
                var horizonArea = FOUR_CARDS_HORIZONTAL_BORDER - (4 - lineCount) * 100;
                //横幅
                var lineHorizonLength = 2 * horizonArea;
                //カードの縦に並べる数
                var lintVertical = cardCounts > 4 ? 2 : 1;

                //カードの位置を整約する
                for (int i = 0; i < cardCounts; i++)
                {
                    //カードの列の位置 左から何番目か
                    var lineHorizonIndex = i % lineCount;
                    //列の座標位置を求める
                    var horizonCordinate = (-(horizonArea) + (lineHorizonIndex / ((lineCount) - 1f)) * lineHorizonLength);

                    const int ONE_LINE_CORDINATE = 1;
                    var vartiCordinate = 0f;

                    // With two rows, indices 0 to 3 take the top row and 4 to 7 the bottom row.
                    if (lintVertical == ONE_LINE_CORDINATE)
                    {
                        vartiCordinate = 0;
                    }
                    else
                    {
                        //二行でそれぞれ座標位置を整列させる
                        //カードの下方座標のループを決める
                        var VerticalKaisudo = (i / 4) + 1;
                        //二列目が判定されたら、yから-yへ
                        vartiCordinate = VerticalKaisudo > 1 ? BOTTOM_CORDINATE_Y : UPPER_CORDINATE_Y;
                    }

                    PosList.Add(new Vector3(horizonCordinate, vartiCordinate, CORDINATE_Z));
                }
            }
            return PosList;
        }
    }
}
