// Stands for the battle manager of a battle against the computer (practice, story): the opponent is the AI set up from DataMgr.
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
}
