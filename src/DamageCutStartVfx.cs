/// <summary>
/// Starts the STT_LOOP_REDUCTION_1 buff effect on the card's wrap object and sets IsEnd within the
/// same Play call.
/// </summary>
public class DamageCutStartVfx : VfxBase
{
	private Wizard.Battle.View.BattleCardView cardView;

	public DamageCutStartVfx(Wizard.Battle.View.BattleCardView cardView)
	{
		this.cardView = cardView;
	}

	public override void Play()
	{
		GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.STT_LOOP_REDUCTION_1, cardView.CardWrapObject);
		IsEnd = true;
	}
}
