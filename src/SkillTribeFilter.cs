// Card filter for "tribe=X" / "tribe!=X": compares the card's tribe with one tribe.
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle;

public class SkillTribeFilter : ISkillCardFilter
{
	public readonly CardBasePrm.TribeType m_type;
	private readonly bool m_isEqual;

	public SkillTribeFilter(CardBasePrm.TribeType type, string op)
	{
		m_type = type;
		m_isEqual = op != "!=";
	}

	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		return cards.Where(c => (c.Tribe == m_type) == m_isEqual);
	}
}
