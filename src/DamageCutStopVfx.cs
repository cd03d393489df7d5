/// <summary>
/// Stops the STT_LOOP_REDUCTION_1 buff effect that DamageCutStartVfx starts on the card's wrap
/// object, and finishes within Play.
/// </summary>
public class DamageCutStopVfx : VfxBase
{
	private Wizard.Battle.View.BattleCardView cardView;

	public DamageCutStopVfx(Wizard.Battle.View.BattleCardView cardView)
	{
		this.cardView = cardView;
	}

	public override void Play()
	{
		GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.STT_LOOP_REDUCTION_1, cardView.CardWrapObject);
		IsEnd = true;
	}
}
