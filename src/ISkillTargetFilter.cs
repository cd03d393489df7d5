// Gives the candidate cards of a skill from the chosen players' zones (in play, hand, deck, cemetery…).
using System.Collections.Generic;
using Wizard;
using Wizard.Battle;

public interface ISkillTargetFilter
{
	IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption option);
}
