// What AIEvolutionEstimator asks of AIParamQuery besides its own members: whether a card can evolve now, and the targets its evolve skill could select.
using System.Collections.Generic;
using System.Linq;

namespace Wizard
{
	public static class AIParamQueryEvolution
	{
		/// <summary>
		/// Whether the card on the field can evolve now (turn, evolve points, not yet evolved, may still act).
		/// </summary>
		public static bool IsAbleEvoCard(this AIParamQuery query, BattleCardBase card)
		{
			return query.IsAbleEvoCard(card, false);
		}

		/// <summary>
		/// The cards the first user-select evolve skill of the card could target, narrowed by its target tags; null when it has none.
		/// </summary>
		public static List<BattleCardBase> GetEvoSelectCandidates(this AIParamQuery query, BattleCardBase card, BattlePlayerPair pair)
		{
			var option = new SkillConditionCheckerOption();
			SkillBase skill = card.EvolutionSkills.FirstOrDefault(s => s.IsUserSelectType && s.CheckCondition(pair, null, option, true, false));
			if (skill == null)
			{
				return null;
			}
			IEnumerable<BattleCardBase> candidates = skill.GetSelectableCards(pair, option);
			query.Tag_SpecifyTarget(card, ref candidates);
			query.Tag_IgnoreTarget(card, ref candidates);
			return candidates.ToList();
		}
	}
}
