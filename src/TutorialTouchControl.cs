// Touch control of the global (older) tutorial managers: no emotes, and an evolution drag only at a tutorial evolution-drag step.
using Wizard.Battle.Tutorial;

public class TutorialTouchControl : OldTouchControl
{
	private readonly TutorialBattleMgrBase _tutorialBattleMgr;

	public TutorialTouchControl(TutorialBattleMgrBase tutorialBattleMgr, BattleCamera battleCamera, BackGroundBase backGround) : base(tutorialBattleMgr, battleCamera, backGround)
	{
		_tutorialBattleMgr = tutorialBattleMgr;
	}

	protected override bool IsFeasibleEmote()
	{
		return false;
	}

	protected override bool IsFeasibleEvol()
	{
		return _tutorialBattleMgr.IsActionTypeExecutable(TutorialAction.ActionType.EVOLVE_DRAG);
	}
}
