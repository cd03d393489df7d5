/*
 * A field view with no game object, whose rearranging and card removal do nothing.
 */
using UnityEngine;

public class NullInPlayView : InPlayViewBase
{
	public NullInPlayView() {}

	protected override void RearrangeInplay(float rearrangeTime) {}

	public override void RemoveCardFromView(Wizard.Battle.View.BattleCardView cardViewToRemove, float deckRearrangeTime) {}
}
