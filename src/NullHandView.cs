/*
 * A hand view that shows nothing. It is built without a game object or camera, and it ignores
 * every add, remove and rearrange. Pulling the hand in or out returns the shared NullVfx, so a
 * caller that chains or waits on those vfx still gets an object.
 */
using UnityEngine;
using Wizard.Battle.View.Vfx;

public class NullHandView : HandViewBase
{
	public NullHandView () {}

	protected override void RearrangeHand(float rearrangeTime) {}

	public override void AddCardToView(Wizard.Battle.View.BattleCardView cardViewToAdd, float deckRearrangeTime) {}
	public override void AddCardToViewIgnoreRearrange(Wizard.Battle.View.BattleCardView cardViewToAdd) {}
	public override void RemoveCardFromView(Wizard.Battle.View.BattleCardView cardViewToRemove, float deckRearrangeTime) {}
	public override void RemoveCardFromViewIgnoreRearrange(Wizard.Battle.View.BattleCardView cardViewToRemove) {}
	public override VfxBase PullHandIn() { return NullVfx.GetInstance(); }
	public override VfxBase PullHandOut() { return NullVfx.GetInstance(); }
}
