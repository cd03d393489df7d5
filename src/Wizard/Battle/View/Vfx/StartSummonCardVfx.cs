/*
 * Registers the summon presentation as a series of steps: wait for the card to reach the play
 * queue, play its disappear effect, remove it from the queue view, then prepare and show the unit.
 */
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
    public class StartSummonCardVfx : StartPickCardVfx
    {
        public StartSummonCardVfx(BattleCardView cardView, IBattleResourceMgr resourceMgr)
        {
            cardView.Collider.center = new Vector3(0f, 0f, -0.1f);

            BattleCardBase card = cardView.GameObject.GetBattleCard();

            Register(new WaitUntilCardIsInPlayQueueVfx(cardView));
            Register(new PlayCardDisappearVfx(cardView));
            // Wrapped as a registered step rather than called directly, so the removal does not
            // happen while the constructor runs.
            Register(InstantVfx.Create(() =>
            {
                card.SelfBattlePlayer.BattleView.PlayQueueView.RemoveCardFromView(cardView);
            }));

            Register(new SummonCardPreperationVfx(card));
            Register(new SummonUnitVfx(card, false, false, resourceMgr));
        }
    }
}
