/*
 * Starts the looping unselected-state buff effect on the card's wrap object and sets IsEnd inside
 * Play, so it ends at once.
 */
using UnityEngine;
using Wizard.Battle.View;

public class UntouchableStartVfx : VfxBase
{
	BattleCardView cardView;

	public UntouchableStartVfx( BattleCardView cardView )
	{
		this.cardView = cardView;
	}

	override public void Play()
	{
		GameMgr.GetIns().GetEffectMgrIns().StartBuff(
			EffectMgr.EffectType.STT_LOOP_UNSELECTED_1,
			cardView.CardWrapObject );
		IsEnd = true;
	}
}
