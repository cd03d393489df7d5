// Answers the AI's style adjustments for a card: of the style rows of the asked type that apply to the opponent's class and whose condition holds, the one with the highest priority gives the value (deck style before common style on a tie); with none, the neutral value.
using System.Collections.Generic;

namespace Wizard
{
	public class AIStyleQuery
	{
		private const string TYPE_UNIT_BONUS = "unitBonus";
		private const string TYPE_UNIT_RATE = "unitRate";
		private const string TYPE_BREAK_RATE = "breakRate";
		private const string TYPE_EVO_PENALTY = "evoPenalty";

		private AIParamQuery paramQuery;
		private List<AIPolicyData> policies = new List<AIPolicyData>();

		public AIStyleQuery(AIParamQuery query, AICategory opponentCategory, IEnumerable<AIPolicyData> deckStyle, IEnumerable<AIPolicyData> commonStyle)
		{
			paramQuery = query;
			AddPolicies(deckStyle, opponentCategory);
			AddPolicies(commonStyle, opponentCategory);
		}

		private void AddPolicies(IEnumerable<AIPolicyData> style, AICategory opponentCategory)
		{
			if (style == null)
			{
				return;
			}
			foreach (AIPolicyData policy in style)
			{
				if (policy.IsApplicable(opponentCategory))
				{
					policies.Add(policy);
				}
			}
		}

		public float GetUnitBonus(AIVirtualCard card)
		{
			AIPolicyData policy = FindPolicy(TYPE_UNIT_BONUS, null, card);
			return (policy == null) ? 0f : policy.ArgExpr.EvalArg(0, card, null, paramQuery, null);
		}

		public float GetUnitRate(AIVirtualCard card)
		{
			AIPolicyData policy = FindPolicy(TYPE_UNIT_RATE, null, card);
			return (policy == null) ? 1f : policy.ArgExpr.EvalArg(0, card, null, paramQuery, null);
		}

		public float GetBreakRate(BattleCardBase card)
		{
			AIPolicyData policy = FindPolicy(TYPE_BREAK_RATE, card, null);
			return (policy == null) ? 1f : policy.ArgExpr.EvalArg(0, card, null, paramQuery, null);
		}

		public float GetEvoPenalty(BattleCardBase card)
		{
			AIPolicyData policy = FindPolicy(TYPE_EVO_PENALTY, card, null);
			return (policy == null) ? 0f : policy.ArgExpr.EvalArg(0, card, null, paramQuery, null);
		}

		private AIPolicyData FindPolicy(string type, BattleCardBase card, AIVirtualCard virtualCard)
		{
			AIPolicyData best = null;
			foreach (AIPolicyData policy in policies)
			{
				if (policy.Type != type || (best != null && policy.Priority <= best.Priority))
				{
					continue;
				}
				bool holds = (virtualCard != null)
					? policy.CondExpr.CheckCondition(virtualCard, null, paramQuery)
					: policy.CondExpr.CheckCondition(card, null, paramQuery);
				if (holds)
				{
					best = policy;
				}
			}
			return best;
		}
	}
}
