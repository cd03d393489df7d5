// The opponent's side of a battle (computer or network); its hand is shown face down and the AI may act for it.
using System.Collections.Generic;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

public class BattleEnemy : BattlePlayerBase
{
	public BattleEnemyView BattleEnemyView { get; private set; }
	// One view without scene objects, shared by every simulated copy of this side.
	private BattleEnemyView m_virtualView;
	// Whether the computer opponent plays this side's turns (tutorials switch it on after the scripted part).
	public bool EnableEnemyAI { get; set; }

	public BattleEnemy(BattleMgrBase battleMgr) : base(battleMgr, false)
	{
		BattleEnemyView = new BattleEnemyView(this);
	}

	private BattleEnemy(BattleMgrBase battleMgr, BattleEnemyView view) : base(battleMgr, true)
	{
		BattleEnemyView = view;
	}

	public override bool IsPlayer { get { return false; } }

	public override BattlePlayerViewBase BattleView { get { return BattleEnemyView; } }

	public override BattlePlayerBase CreateVirtualPlayer()
	{
		if (m_virtualView == null)
		{
			m_virtualView = IsVirtual ? BattleEnemyView : new NullEnemyBattleView();
		}
		var enemy = new BattleEnemy(_battleMgr, m_virtualView);
		enemy.m_virtualView = m_virtualView;
		enemy.EnableEnemyAI = EnableEnemyAI;
		return enemy;
	}

	protected override VfxBase CreateDrawVfx(List<BattleCardBase> drawCards)
	{
		if (IsVirtual || drawCards.Count == 0)
		{
			return NullVfx.GetInstance();
		}
		return SequentialVfxPlayer.Create(new Wizard.Battle.View.Vfx.OpponentDrawCardVfx(drawCards), new Wizard.Battle.View.Vfx.OpponentDrawCardToHandVfx(drawCards, 0.4f));
	}
}
