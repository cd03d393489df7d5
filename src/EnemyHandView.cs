/*
 * Rearranges the opponent's hand by passing the base class's card view list and the animation time
 * to the hand control.
 */
using UnityEngine;

public class EnemyHandView : HandViewBase
{
	public EnemyHandView (GameObject gameObject, BattleCamera battleCamera)
		: base(gameObject, battleCamera) {}

	protected override void RearrangeHand(float rearrangeTime)
	{
		handControl.RearrangeEnemyHand(rearrangeTime, battleCardViewList);
	}
}
