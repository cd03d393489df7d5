/// <summary>
/// Removes the death icon that ShowDeathIconVfx attaches under ICON_NAME, then finishes at once.
/// </summary>
public class HideDeathIconVfx : VfxBase
{
	private readonly Wizard.Battle.View.BattleCardView m_view;

	public HideDeathIconVfx(Wizard.Battle.View.BattleCardView view)
	{
		m_view = view;
	}

	public override void Play()
	{
		m_view.DestroyChild(ShowDeathIconVfx.ICON_NAME);
		IsEnd = true;
	}
}
