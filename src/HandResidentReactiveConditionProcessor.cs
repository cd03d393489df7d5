// Starts/stops the in-hand resident skills of one side's hand cards whose conditions a skill just turned on/off.
using System.Collections.Generic;

public class HandResidentReactiveConditionProcessor : ResidentReactiveConditionProcessorBase
{
	public HandResidentReactiveConditionProcessor(BattlePlayerBase self, BattlePlayerBase opponent)
		: base(self, opponent)
	{
	}

	protected override IEnumerable<BattleCardBase> GetCards(BattlePlayerBase self)
	{
		return self.HandCardList;
	}

	protected override SkillBase.StartMethod GetStartMethod(SkillBase skill)
	{
		return skill.OnHandResidentStart;
	}
}
