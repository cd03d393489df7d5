// Chooses which players a skill looks at: the owner, the opponent or both.
using System.Collections.Generic;
using Wizard;

public interface ISkillBattlePlayerFilter
{
	IEnumerable<IBattlePlayerReadOnlyInfo> Filtering(BattlePlayerReadOnlyInfoPair playerInfoPair);
}
