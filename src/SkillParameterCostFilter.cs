// Card filter for "cost<op>value": value may be a number, a variable or a {me.hand.cost.min}-style expression.
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle;

public class SkillParameterCostFilter : ISkillCardFilter
{
	private readonly string m_op;
	private readonly string m_parameterText;
	private readonly Func<int, int, bool> m_compareFunc;

	public SkillParameterCostFilter(string op, string parameterText)
	{
		m_op = op;
		m_parameterText = parameterText;
		m_compareFunc = SkillCompareFuncCreator.Create(op);
	}

	public string GetParameterOptionText()
	{
		return m_op;
	}

	public string GetParameterText()
	{
		return m_parameterText;
	}

	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		int value;
		try
		{
			value = option.ParseInt(m_parameterText);
		}
		catch (FormatException)
		{
			// An expression with nothing to measure (e.g. the min cost of an empty hand) matches no card.
			return new IReadOnlyBattleCardInfo[0];
		}
		return cards.Where(c => m_compareFunc(c.Cost, value));
	}
}
