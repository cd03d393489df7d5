// Player filter for "character=me": the skill owner's side.
using System.Collections.Generic;
using Wizard;

public class SelfBattlePlayerFilter : ISkillBattlePlayerFilter
{
	public IEnumerable<IBattlePlayerReadOnlyInfo> Filtering(BattlePlayerReadOnlyInfoPair playerInfoPair)
	{
		yield return playerInfoPair.ReadOnlySelf;
	}
}
