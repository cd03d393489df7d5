/*
 * Keeps the cards whose clan, cast to int, passes a comparison against a fixed clan. The
 * comparison is built once from the operator string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle;

public class SkillClanFilter : ISkillCardFilter
{
	public SkillClanFilter(CardBasePrm.ClanType clan, string op)
	{
		this._clan = clan;
		this._compareFunc = SkillCompareFuncCreator.Create(op);
	}

	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		// Evaluated lazily; the card's clan is the left operand.
		return from c in cards
		where this._compareFunc.Invoke((int)c.BaseParameter.Clan, (int)this._clan)
		select c;
	}

	public readonly CardBasePrm.ClanType _clan;

	private readonly Func<int, int, bool> _compareFunc;
}
