// Game-wide definitions the newer battle code names; the practice enemies whose AI logic and deck DataMgr sets up.
public static class GlobalDefine
{
	public enum PracticeEnemyAILogic
	{
		Tutorial3,
	}
}
