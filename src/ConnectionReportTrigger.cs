// On each answered connection report (PingStat) of a network battle: the link works, so the local disconnect timers run from here on.
public class ConnectionReportTrigger
{
	public static void ConnectionReport(NetworkBattleMgr networkBattleMgr)
	{
		if (networkBattleMgr.GetbattleFinishStatus() != (int)TaskManager.BattleFinishStatus.NotFinish)
		{
			return;
		}
		// Both checkers look at the connection each second themselves; they are started once, by the first answered report.
		if (!networkBattleMgr.disconnectToDispChecker.IsChecking)
		{
			networkBattleMgr.disconnectToDispChecker.StartChecker();
		}
		if (!networkBattleMgr.disconnectToLoseChecker.IsChecking)
		{
			networkBattleMgr.disconnectToLoseChecker.StartChecker();
		}
	}
}
