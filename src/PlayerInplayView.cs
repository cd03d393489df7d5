/*
 * Rearranges the player's field cards by passing the base class's card view list and the animation
 * time to the in-play card control.
 */
using UnityEngine;

public class PlayerInplayView : InPlayViewBase
{
	public PlayerInplayView(GameObject gameObject) : base(gameObject) {}

	protected override void RearrangeInplay(float rearrangeTime)
	{
		inPlayCardControl.RearrangePlayerInplay(rearrangeTime, battleCardViewList);
	}
}
