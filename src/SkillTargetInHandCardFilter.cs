// Target filter for "target=in_hand_card": the cards that were just put into the hand (the option's InHandCard, else the players' record).
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle;

public class SkillTargetInHandCardFilter : ISkillTargetFilter
{
	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption option)
	{
		if (option != null && option.InHandCard != null)
		{
			var players = battlePlayerInfos.Select(p => p.IsPlayer).ToList();
			return players.Contains(option.InHandCard.IsPlayer) ? new IReadOnlyBattleCardInfo[] { option.InHandCard } : new IReadOnlyBattleCardInfo[0];
		}
		return battlePlayerInfos.SelectMany(p => p.SkillInfoInHandCards);
	}
}
