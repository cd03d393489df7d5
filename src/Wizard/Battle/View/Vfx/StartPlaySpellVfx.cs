/*
 * Plays a spell from hand. It waits until the card is queued, plays the card's disappear vfx, then
 * removes the card from the play queue view and moves it under the cemetery parent.
 */
namespace Wizard.Battle.View.Vfx
{
    public class StartPlaySpellVfx : StartPickCardVfx
    {
        public StartPlaySpellVfx(BattleCardView cardView)
        {
            // The battle card is fetched once in the constructor and reused by the final step.
            BattleCardBase card = cardView.GameObject.GetBattleCard();
            Register(new WaitUntilCardIsInPlayQueueVfx(cardView));
            Register(new PlayCardDisappearVfx(cardView));
            Register(InstantVfx.Create(() =>
            {
                card.SelfBattlePlayer.BattleView.PlayQueueView.RemoveCardFromView(cardView);
                cardView.Transform.SetParent(card.SelfBattlePlayer.BattleView.CemetaryParent.transform, true);
            }));
        }
    }
}
