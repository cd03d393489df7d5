/*
 * Shows the opponent's mulligan draw: hide the drawn cards' meshes, prepare the cards at the enemy
 * card holder, start their move into a row, then clear every card's draw flag. Row slots start at
 * x 180 and step 220 apart at fixed y 500 and z -50, and each card turns to the shared rotation.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class OpponentMulliganDrawCardVfx : SequentialVfxPlayer
    {
        private static readonly Vector3 CARD_ROTATION = new Vector3(10f, -180f, 0f);

        //カードのソートの番兵
        private const float CARD_SORT_OFFSET = 220f;
        //xの一番最初の場所
        private const float FIRST_CARD_POSITION_X = 180f;
        //yソート位置
        private const float CARD_POSITION_Y = 500f;
        //zソート位置　映らないように奥にする
        private const float CARD_POSITION_Z = -50f;

        public OpponentMulliganDrawCardVfx(IEnumerable<BattleCardBase> drawCards)
        {
            Register(HandViewBase.CreateHideCardMeshesVfx(drawCards));
            // Preparation is wrapped in an instant step so it happens after the meshes are hidden,
            // at play time rather than at construction.
            Register(InstantVfx.Create(() =>
            {
               CardDrawPrepare(drawCards);
            }));
            Register(MoveSpinVfx(drawCards));
            Register(InstantVfx.Create(() =>
            {
                foreach (var c in drawCards)
                {
                    c.SetOnDraw(false);
                }
            }));
        }

        /// <summary>
        /// Each card is switched off with its wrap object on, placed at the enemy card holder's
        /// local position and turned 180 degrees about y; it stays hidden until its move step
        /// switches it back on.
        /// </summary>
        private void CardDrawPrepare(IEnumerable<BattleCardBase> drawCards)
        {
            foreach (var drawCard in drawCards)
            {
                drawCard.GameObject.SetActive(false);
                drawCard.GameObject.GetComponent<CardTemplate>().CardWrapObjTemp.SetActive(true);
                drawCard.GameObject.transform.localPosition = BattleMgrBase.GetIns().m_ECardHolder.transform.localPosition;
                drawCard.GameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, FIRST_CARD_POSITION_X, 0f));
            }
        }

        private VfxBase MoveSpinVfx(IEnumerable<BattleCardBase> drawCards)
        {
            var list = ParallelVfxPlayer.Create();

            var drawCount = drawCards.Count();

            int i = 0;
            foreach (var drawCard in drawCards)
            {
                // Slots follow enumeration order: the first card goes to x 180, the second to 400,
                // the third to 620.
                Vector3 position = new Vector3(FIRST_CARD_POSITION_X + i * CARD_SORT_OFFSET, CARD_POSITION_Y, CARD_POSITION_Z);
                var cardObject = drawCard.BattleCardView.GameObject;
                // Each step only starts 0.4-second tweens and ends at once, so the group, and with
                // it the draw-flag step, finishes before the cards arrive.
                list.Register(InstantVfx.Create(() =>
                {
                    cardObject.SetActive(true);
                    iTween.MoveTo(cardObject, iTween.Hash(
                        "position", position,
                        "time", 0.4f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutCirc
                    ));
                    iTween.RotateTo(cardObject, iTween.Hash(
                    "rotation", CARD_ROTATION,
                    "time", 0.4f,
                    "islocal", true,
                    "easetype", iTween.EaseType.easeOutCirc
                    ));
                }));
                i++;
            }
            return list;
        }
    }
}
