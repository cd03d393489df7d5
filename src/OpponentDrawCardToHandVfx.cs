/*
 * For each drawn opponent card, registers either an instant step that plays the set-to-hand sound
 * and moves the card view from the in-play view into the hand view and hand control, when the card
 * is in the enemy's hand list, or else the card's DestroyInHand vfx. One wait of inHandTime is
 * registered after all cards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.Battle.View.Vfx;

public class OpponentDrawCardToHandVfx : ParallelVfxPlayer
{
    public OpponentDrawCardToHandVfx(IEnumerable<BattleCardBase> drawCards, float inHandTime)
    {
        foreach (var drawCard in drawCards)
        {
            // The cast throws InvalidCastException if a card's owner is not a BattleEnemy.
            var battleEnemy = (BattleEnemy) drawCard.SelfBattlePlayer;
            if (battleEnemy.HandCardList.Any(c => c == drawCard))
            {
                Register(InstantVfx.Create(() =>
                {
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SET_CARD_TO_HAND);

                    battleEnemy.BattleEnemyView.InPlayView.RemoveCardFromView(drawCard.BattleCardView, 0.1f);
                    battleEnemy.BattleView.HandView.AddCardToView(drawCard.BattleCardView, inHandTime);
                    battleEnemy.HandControl.AttachCardView(drawCard.BattleCardView);
                }));
            }
            else
            {
                Register(drawCard.DestroyInHand());
            }
        }
        Register(WaitVfx.Create(inHandTime));
    }
}
