// Player filter for "character=op": the opponent of the skill owner.
using System.Collections.Generic;
using Wizard;

public class OpponentBattlePlayerFilter : ISkillBattlePlayerFilter
{
	public IEnumerable<IBattlePlayerReadOnlyInfo> Filtering(BattlePlayerReadOnlyInfoPair playerInfoPair)
	{
		yield return playerInfoPair.ReadOnlyOpponent;
	}
}
