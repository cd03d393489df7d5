// Narrows a set of cards by one property (unit, clan, cost…); implemented by the Skill*Filter classes.
using System.Collections.Generic;
using Wizard.Battle;

public interface ISkillCardFilter
{
	IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IReadOnlyBattleCardInfo> cards, SkillOptionValue option);
}
