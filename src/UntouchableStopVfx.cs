/*
 * Stops the looping unselected-state buff effect on the card's wrap object, undoing
 * UntouchableStartVfx, and sets IsEnd inside Play.
 */
using UnityEngine;
using Wizard.Battle.View;

public class UntouchableStopVfx : VfxBase
{
	BattleCardView cardView;

	public UntouchableStopVfx( BattleCardView cardView )
	{
		this.cardView = cardView;
	}

	override public void Play()
	{
		GameMgr.GetIns().GetEffectMgrIns().StopBuff(
			EffectMgr.EffectType.STT_LOOP_UNSELECTED_1,
			cardView.CardWrapObject );
		IsEnd = true;
	}
}
