// Evaluates "{who.zone.param.agg}" expressions ({me.hand.cost.min}, {op.inplay.count}, {self.charge_count}) on battle state.
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle;

/// <summary>
/// Holds the current board, the optional past board and the owner card info, and resolves
/// expressions against them.
/// </summary>
public class SkillFilterVariable
{
	private readonly BattlePlayerReadOnlyInfoPair m_playerInfoPair;
	private readonly BattlePlayerReadOnlyInfoPair m_pastPlayerInfoPair;
	private readonly IReadOnlyBattleCardInfo m_ownerCardInfo;

	public SkillFilterVariable(BattlePlayerReadOnlyInfoPair playerInfoPair, BattlePlayerReadOnlyInfoPair pastPlayerInfoPair, IReadOnlyBattleCardInfo ownerCardInfo)
	{
		m_playerInfoPair = playerInfoPair;
		m_pastPlayerInfoPair = pastPlayerInfoPair;
		m_ownerCardInfo = ownerCardInfo;
	}

	public static bool IsExpression(string text)
	{
		// Both braces are required: "{me.hand" is not an expression.
		return !string.IsNullOrEmpty(text) && text.StartsWith("{") && text.EndsWith("}");
	}

	// A "past." prefix reads the board saved before the skill ran.
	public bool TryGetValue(string expression, out int value)
	{
		value = 0;
		if (!IsExpression(expression))
		{
			return false;
		}
		// Example: "{past.op.inplay.atk.max}" splits into past, op, inplay, atk, max. past
		// switches to the saved board, or stays on the current one if none was given, and is then
		// dropped, leaving op, inplay, atk, max.
		var parts = expression.Substring(1, expression.Length - 2).Split('.').ToList();
		var pair = m_playerInfoPair;
		if (parts.Count > 0 && parts[0] == "past")
		{
			pair = m_pastPlayerInfoPair ?? m_playerInfoPair;
			parts.RemoveAt(0);
		}
		// At least a player and a zone are needed, so "{me}" fails.
		if (parts.Count < 2 || pair == null)
		{
			return false;
		}
		if (parts[0] == "self")
		{
			if (m_ownerCardInfo == null)
			{
				return false;
			}
			// For self, only the second part is read, as a parameter of the owner card:
			// "{self.cost}".
			return TryGetParameter(m_ownerCardInfo, parts[1], out value);
		}
		IEnumerable<IBattlePlayerReadOnlyInfo> players;
		switch (parts[0])
		{
			case "me": players = new[] { pair.ReadOnlySelf }; break;
			case "op": players = new[] { pair.ReadOnlyOpponent }; break;
			// both reads the same zone of both players, self first.
			case "both": players = new[] { pair.ReadOnlySelf, pair.ReadOnlyOpponent }; break;
			default: return false;
		}
		var cards = players.SelectMany(p => Zone(p, parts[1])).ToList();
		// Two parts, or "count" as the third, give the number of cards: "{op.inplay}" with three
		// cards in play gives 3.
		if (parts.Count == 2 || parts[2] == "count")
		{
			value = cards.Count;
			return true;
		}
		var values = new List<int>();
		foreach (var card in cards)
		{
			int v;
			if (!TryGetParameter(card, parts[2], out v))
			{
				// One card lacking the parameter fails the whole expression.
				return false;
			}
			values.Add(v);
		}
		// Without an aggregate the values are summed.
		return Aggregate(values, parts.Count > 3 ? parts[3] : "sum", out value);
	}

	public static bool Aggregate(List<int> values, string agg, out int value)
	{
		value = 0;
		switch (agg)
		{
			// min and max report failure on an empty list, with value 0, while sum and count
			// succeed with 0.
			case "min": value = values.Count == 0 ? 0 : values.Min(); return values.Count > 0;
			case "max": value = values.Count == 0 ? 0 : values.Max(); return values.Count > 0;
			case "sum": value = values.Sum(); return true;
			case "count": value = values.Count; return true;
		}
		return false;
	}

	private static IEnumerable<IReadOnlyBattleCardInfo> Zone(IBattlePlayerReadOnlyInfo player, string zone)
	{
		switch (zone)
		{
			case "hand": return player.SkillInfoHandCards;
			case "inplay": return player.SkillInfoInPlayCards;
			case "inplay_and_class": return player.SkillInfoClassAndInPlayCards;
			case "deck": return player.SkillInfoDeckCards;
			case "cemetery": return player.SkillInfoCemetarys;
			case "banish": return player.SkillInfoBanishCards;
			case "class": return new[] { player.SkillInfoClass };
			case "last_target": return player.SkillInfoLastTargets;
		}
		// An unknown zone gives no cards, so a count over it is 0 rather than a failure.
		return Enumerable.Empty<IReadOnlyBattleCardInfo>();
	}

	public static bool TryGetParameter(IReadOnlyBattleCardInfo card, string name, out int value)
	{
		switch (name)
		{
			case "cost": value = card.Cost; return true;
			// "atk" and "offense" read the same value.
			case "atk": case "offense": value = card.Atk; return true;
			case "life": value = card.Life; return true;
			case "charge_count": value = card.SpellChargeCount; return true;
			case "chant_count": value = card.ChantCount; return true;
			case "card_id": value = card.CardId; return true;
		}
		value = 0;
		return false;
	}
}
