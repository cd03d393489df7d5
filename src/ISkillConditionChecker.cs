// A condition a skill needs before it runs; IsRightPrePlay answers it for a card not yet played.
using Wizard;

public interface ISkillConditionChecker
{
	bool IsAdditionalEffect { get; }
	bool IsRight(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option);
	bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option);
}
