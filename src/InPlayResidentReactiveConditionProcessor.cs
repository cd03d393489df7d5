// Starts/stops the resident skills of one side's cards in play whose conditions a skill just turned on/off.
using System.Collections.Generic;

public class InPlayResidentReactiveConditionProcessor : ResidentReactiveConditionProcessorBase
{
	public InPlayResidentReactiveConditionProcessor(BattlePlayerBase self, BattlePlayerBase opponent)
		: base(self, opponent)
	{
	}

	protected override IEnumerable<BattleCardBase> GetCards(BattlePlayerBase self)
	{
		return self.ClassAndInPlayCardList;
	}

	protected override SkillBase.StartMethod GetStartMethod(SkillBase skill)
	{
		return skill.OnResidentStart;
	}
}
