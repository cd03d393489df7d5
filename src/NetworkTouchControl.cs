// Touch control of a network battle: while the opponent acts (or the battle is being watched) playing, attacking, emotes and evolving can be switched off.
using Wizard.Battle.View.Vfx;

public class NetworkTouchControl : OldTouchControl
{
	protected readonly BattleMgrBase _battleMgr;
	// Emotes play on the battle's immediate effects, beside the operation sequence.
	protected readonly VfxMgr _emotionVfxMgr;

	public NetworkTouchControl(BattleMgrBase battleMgr, BattleCamera battleCamera, BackGroundBase backGround)
		: base(battleMgr, battleCamera, backGround)
	{
		_battleMgr = battleMgr;
		_emotionVfxMgr = battleMgr.VfxMgr;
	}

	public bool notAttackFlag { get; set; }
	public bool notEmoteFlag { get; set; }
	public bool notDragPlayCardFlag { get; set; }
	public bool notEvolCardFlag { get; set; }

	protected override bool IsFeasibleAttack()
	{
		return !notAttackFlag && base.IsFeasibleAttack();
	}

	protected override bool IsFeasibleEmote()
	{
		return !notEmoteFlag && base.IsFeasibleEmote();
	}

	protected override bool IsFeasiblePlayCard()
	{
		return !notDragPlayCardFlag && base.IsFeasiblePlayCard();
	}

	protected override bool IsFeasibleEvol()
	{
		return !notEvolCardFlag && base.IsFeasibleEvol();
	}
}
