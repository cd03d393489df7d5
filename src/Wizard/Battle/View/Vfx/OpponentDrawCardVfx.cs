/*
 * Plays the opponent's draw in three steps: hide the drawn cards' meshes, move all cards out
 * together through each card's Draw effect, then clear every card's draw flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    using Wizard.Battle.Model;

    public class OpponentDrawCardVfx : SequentialVfxPlayer
    {
        public OpponentDrawCardVfx(IEnumerable<BattleCardBase> drawCards)
        {
            Register(HandViewBase.CreateHideCardMeshesVfx(drawCards));
            Register(MoveSpinVfx(drawCards));
            Register(InstantVfx.Create(() =>
            {
                foreach (var c in drawCards)
                {
                    c.SetOnDraw(false);
                }
            }));
        }

        private VfxBase MoveSpinVfx(IEnumerable<BattleCardBase> drawCards)
        {
            //カードのソートの番兵
            const float cardMinOffset = 800f;

            float positionOffset;

            var list = ParallelVfxPlayer.Create();

            var drawCount = drawCards.Count();

            for (int i = 0; i < drawCount; i++)
            {
                // Spreads cards symmetrically around x = 0 and widens the spread with the count;
                // for two cards, i = 0 gives (0 + 200 - 400) * 0.7 = -140 and i = 1 gives (400 +
                // 200 - 400) * 0.7 = 140.
                positionOffset =
                    (cardMinOffset / drawCount * i +
                    cardMinOffset / drawCards.Count() * 0.5f - cardMinOffset * 0.5f) *
                    (0.5f + drawCards.Count() * 0.1f);

                var move = drawCards.ToList()[i].Draw(new Vector3(positionOffset, 0f, 0f));
                    list.Register(move);
            }
            return list;
        }
    }
}
