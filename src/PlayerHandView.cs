/*
 * Rearranges the player's hand by passing the base class's card view list and the animation time
 * to the hand control.
 */
using UnityEngine;

public class PlayerHandView : HandViewBase
{
	public PlayerHandView (GameObject gameObject, BattleCamera battleCamera)
		: base(gameObject, battleCamera) {}

	protected override void RearrangeHand(float rearrangeTime)
	{
		handControl.RearrangePlayerHand(rearrangeTime, battleCardViewList);
	}
}
