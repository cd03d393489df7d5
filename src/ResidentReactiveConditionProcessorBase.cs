// Compares one side's resident skills' conditions before and after a skill ran: a condition that became true starts the skill, one that became false stops it.
using System.Collections.Generic;
using System.Linq;
using Wizard;

public abstract class ResidentReactiveConditionProcessorBase
{
	private readonly BattlePlayerBase _self;
	private readonly BattlePlayerBase _opponent;
	private readonly Dictionary<SkillBase, bool> _conditionsBefore = new Dictionary<SkillBase, bool>();

	protected ResidentReactiveConditionProcessorBase(BattlePlayerBase self, BattlePlayerBase opponent)
	{
		_self = self;
		_opponent = opponent;
	}

	// The cards whose skills are watched (in play, or in hand).
	protected abstract IEnumerable<BattleCardBase> GetCards(BattlePlayerBase self);

	// The hook that starts such a skill (OnResidentStart, or OnHandResidentStart).
	protected abstract SkillBase.StartMethod GetStartMethod(SkillBase skill);

	public void SaveBeforeSkill()
	{
		_conditionsBefore.Clear();
		foreach (var skill in GetWatchedSkills())
		{
			_conditionsBefore[skill] = CheckCondition(skill);
		}
	}

	// Cards that entered or left meanwhile are started/stopped by their own summon/leave handling; only skills seen before count here.
	public void Process(SkillProcessor skillProcessor)
	{
		var pair = new BattlePlayerPair(_self, _opponent);
		foreach (var skill in GetWatchedSkills().ToList())
		{
			bool before;
			if (!_conditionsBefore.TryGetValue(skill, out before))
			{
				continue;
			}
			bool after = CheckCondition(skill);
			if (!before && after)
			{
				skillProcessor.Register(skill.CreateProcessInfo(GetStartMethod(skill), null, _self.IsPlayer, skillProcessor, pair, null, new SkillConditionCheckerOption(), false));
			}
			else if (before && !after)
			{
				var stopSkill = skill;
				skillProcessor.Register(new SkillProcessor.ProcessInfo(p => stopSkill.Stop(), stopSkill.SkillPrm.ownerCard));
			}
		}
	}

	private IEnumerable<SkillBase> GetWatchedSkills()
	{
		if (_self == null)
		{
			return Enumerable.Empty<SkillBase>();
		}
		return GetCards(_self)
			.Where(card => card != null && card.Skills != null)
			.SelectMany(card => card.Skills)
			.Where(skill => GetStartMethod(skill) != null);
	}

	private bool CheckCondition(SkillBase skill)
	{
		return skill.CheckCondition(new BattlePlayerPair(_self, _opponent), null, new SkillConditionCheckerOption());
	}
}
