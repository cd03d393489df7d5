/*
 * Moves cards from the hand view into the in-play view before their summon animation. The
 * single-card constructor prepares one card. The list constructor prepares all deployed cards
 * together, then each overflow card on its own. Every prepared card is removed from the hand view,
 * attached to the in-play view, set to unit scale and identity rotation, and turned off. Only
 * non-overflow cards are added to the in-play layout.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace Wizard.Battle.View.Vfx
{
    public class SummonCardPreperationVfx : SequentialVfxPlayer
    {
        public SummonCardPreperationVfx(BattleCardBase pickCard)
        {
            Register(InstantVfx.Create(() =>
            {
                PrepareCardForSummon(pickCard, false);
            }));
        }
        public SummonCardPreperationVfx(IEnumerable<BattleCardBase> summonedCards, IEnumerable<BattleCardBase> overflowCards)
        {
            Register(InstantVfx.Create(() =>
            {
                PrepareCardsForSummon(summonedCards);
                foreach (var card in overflowCards)
                {
                    PrepareCardForSummon(card, true);
                }
            }));
        }

        private void PrepareCardForSummon(BattleCardBase pickCard, bool isOverflow)
        {
            AttachInPlayView(pickCard);

            var cardTr = pickCard.transform;
            cardTr.localScale = new Vector3(1f, 1f, 1f);

            if (!isOverflow)
            {
                BattlePlayerBase selfPlayer = pickCard.SelfBattlePlayer;
                selfPlayer.BattleView.InPlayView.AddCardToView(pickCard.BattleCardView, 0.1f);
            }
        }

        private void PrepareCardsForSummon(IEnumerable<BattleCardBase> cards)
        {
            // An empty list returns early, because the player view below is taken from the first
            // card.
            if (!cards.Any()) {
                return;
            }

            foreach (var card in cards) {
                AttachInPlayView(card);
            }

            // The first card's player view receives the whole batch of card views.
            var view = cards.First().SelfBattlePlayer.BattleView;
            var cardViews = cards.Select(c => c.BattleCardView).ToList();
            view.InPlayView.AddCardsToView(cardViews, 0.1f);
        }

        private void AttachInPlayView(BattleCardBase card) {
            var cardView = card.BattleCardView;
            cardView.Transform.localScale = Vector3.one;
            card.SelfBattlePlayer.BattleView.HandView.RemoveCardFromView(cardView, 0.1f);
            card.SelfBattlePlayer.BattleView.InPlayView.AttachCardView(cardView);

            cardView.Transform.rotation = Quaternion.identity;
            // Cards are left inactive here, and nothing in this class turns them back on.
            cardView.GameObject.SetActive(false);
        }
    }
}
