// Stands for the reporter of a finished battle to the server (per mode) and the results the result screen shows.
using System.Collections.Generic;

public interface IBattleResultReporter
{
	bool IsEnd { get; }

	int RankExp { get; }

	int ClassExp { get; }

	int WinCount { get; }

	int RankExpBonus { get; }

	List<UserAchievement> UserAchievement { get; }

	List<UserMission> UserMission { get; }

	List<ReceivedReward> MissionRewards { get; }

	void Report(bool isWin);

	void Destroy();
}
