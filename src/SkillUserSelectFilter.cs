// Select filter for "select=N" chosen by the user: the player picks; without a pick the first N candidates are taken.
using System.Collections.Generic;
using System.Linq;

public class SkillUserSelectFilter : ISkillSelectFilter
{
	private readonly string m_countText;

	public SkillUserSelectFilter(string countText)
	{
		m_countText = string.IsNullOrEmpty(countText) ? "1" : countText;
	}

	public int CalcCount(SkillOptionValue option)
	{
		return option.ParseInt(m_countText);
	}

	public IEnumerable<BattleCardBase> Filtering(IEnumerable<BattleCardBase> cards, SkillOptionValue option)
	{
		return cards.Take(CalcCount(option));
	}
}
