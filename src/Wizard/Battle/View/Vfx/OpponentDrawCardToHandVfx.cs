/*
 * Moves the opponent's drawn cards into the hand view in parallel: a card still in the enemy hand
 * list leaves the in-play view, joins the hand view and hand control with a sound, while any other
 * card plays its in-hand destroy effect.
 */
using System.Collections.Generic;
using System.Linq;

namespace Wizard.Battle.View.Vfx
{
    using View = Wizard.Battle.View;

    public class OpponentDrawCardToHandVfx : ParallelVfxPlayer
    {
        public OpponentDrawCardToHandVfx(IEnumerable<BattleCardBase> drawCards, float inHandTime)
        {
            foreach (var drawCard in drawCards)
            {
                // The cast requires every drawn card to belong to the enemy player; any other
                // player type throws here.
                var enemyPlayer = (BattleEnemy)drawCard.SelfBattlePlayer;

                // 手札にあるカード
                if (enemyPlayer.HandCardList.Any(c => c == drawCard))
                {
                    Register(InstantVfx.Create(() =>
                    {
                        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SET_CARD_TO_HAND);

                        enemyPlayer.BattleEnemyView.InPlayView.RemoveCardFromView(drawCard.BattleCardView, 0.1f);
                        enemyPlayer.BattleView.HandView.AddCardToView(drawCard.BattleCardView, inHandTime);
                        enemyPlayer.HandControl.AttachCardView(drawCard.BattleCardView);
                    }));
                }

                else // 死亡しているカード
                {
                    Register(drawCard.DestroyInHand(null));
                }
            }

            // This wait runs beside the moves, so the whole group lasts at least inHandTime
            // seconds.
            Register(WaitVfx.Create(inHandTime));
        }
    }
}
