// Stands for the battle manager of a battle against the computer (practice, story): the opponent is the AI set up from DataMgr.
using Wizard.Battle.View.Vfx;
using Wizard.BattleMgr;

public class SingleBattleMgr : BattleMgrBase
{
	public SingleBattleMgr(IBattleMgrContentsCreator contentsCreator) : base(contentsCreator)
	{
	}

	// The AI reads the class, level, deck and style DataMgr buffered when the opponent was chosen.
	public override void SetupEnemyAI()
	{
		var enemyAI = new Wizard.Battle.EnemyAI();
		enemyAI.LoadBufferedBattleState();
		_EnemyAI = enemyAI;
		BattleEnemy.EnableEnemyAI = true;
	}

	// A side that has to draw from an empty deck loses, as in the other modes.
	protected override void SetupEvent()
	{
		base.SetupEvent();
		BattlePlayer.OnShortageDeck += () => SequentialVfxPlayer.Create(new PlayerDeckOutVfx(BattlePlayer, this), DeadClass(true));
		BattleEnemy.OnShortageDeck += () => SequentialVfxPlayer.Create(new EnemyDeckOutVfx(BattleEnemy, this), DeadClass(false));
	}

	// No network tells the turns: a turn end hands the turn over to the other side.
	public override void SetupBattlePlayersEvent()
	{
		base.SetupBattlePlayersEvent();
		BattlePlayer.OnTurnEndFinish += ControlTurnStartOpponent;
		BattleEnemy.OnTurnEndFinish += ControlTurnStart;
	}
}
