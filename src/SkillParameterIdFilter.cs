// Card filter for "card_id=N" / "card_id!=N": keeps (or drops) the cards with one card id.
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle;

public class SkillParameterIdFilter : ISkillCardFilter
{
	private readonly string m_idText;
	private readonly bool m_isEqual;

	public SkillParameterIdFilter(string op, string idText)
	{
		m_idText = idText;
		m_isEqual = op != "!=";
	}

	public string GetFilterId()
	{
		return m_idText;
	}

	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		int id = option.ParseInt(m_idText);
		return cards.Where(c => (c.CardId == id || c.BaseParameter.BaseCardId == id) == m_isEqual);
	}
}
