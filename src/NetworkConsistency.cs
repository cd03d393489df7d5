// Stands for the consistency data of a network battle: the board state both clients must agree on (leaders' life and each zone's card count).
using System.Collections.Generic;

public class NetworkConsistency
{
	private readonly BattleMgrBase _battleMgr;

	public NetworkConsistency(BattleMgrBase battleMgr)
	{
		_battleMgr = battleMgr;
	}

	public Dictionary<string, object> MakeJudgeData()
	{
		return new Dictionary<string, object> { { "self", SideData(_battleMgr.BattlePlayer) }, { "oppo", SideData(_battleMgr.BattleEnemy) } };
	}

	private static Dictionary<string, object> SideData(BattlePlayerBase player)
	{
		return new Dictionary<string, object>
		{
			{ "life", player.Class != null ? player.Class.Life : 0 },
			{ "deck", player.DeckCardList.Count },
			{ "hand", player.HandCardList.Count },
			{ "field", player.ClassAndInPlayCardList.Count },
			{ "cemetery", player.CemetaryList.Count },
		};
	}
}
