// Reads "name<op>value&name<op>value" texts into ContentInfos and builds the player, target, card and exclusion filters from them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public static class SkillFilterCreator
{
	// One "name<op>value" entry; op is one of = != <= >= < > (":" counts as "=").
	public class ContentInfo
	{
		public ContentInfo(string name, string op, string value)
		{
			Name = name;
			Operator = op;
			Value = value;
		}

		public string Name { get; private set; }
		public string Operator { get; private set; }
		public string Value { get; private set; }
	}

	/// <summary>
	/// The two-character operators come before "=", "&lt;" and "&gt;" in the alternation. If they
	/// did not, "cost&lt;=3" would match "&lt;" and read the value as "=3". The lazy value group
	/// drops trailing spaces.
	/// </summary>
	private static readonly Regex s_content = new Regex(@"^\s*([A-Za-z0-9_]+)\s*(!=|<=|>=|=|<|>|:)\s*(.*?)\s*$");

	// Entries are joined by "&" (a "," also separates, as in older option texts); a bare name reads as name=true.
	public static IEnumerable<ContentInfo> Parse(string text)
	{
		var result = new List<ContentInfo>();
		// Null or empty text gives an empty list, not null.
		if (string.IsNullOrEmpty(text))
		{
			return result;
		}
		// Splitting on "," too means a value cannot contain a comma. Blank parts, such as the
		// middle one in "a&&b", are skipped.
		foreach (var part in text.Split('&', ','))
		{
			if (string.IsNullOrEmpty(part.Trim()))
			{
				continue;
			}
			var m = s_content.Match(part);
			if (m.Success)
			{
				// Example: " tribe : 3 " gives Name "tribe", Operator "=" and Value "3".
				result.Add(new ContentInfo(m.Groups[1].Value, m.Groups[2].Value == ":" ? "=" : m.Groups[2].Value, m.Groups[3].Value));
			}
			else
			{
				// Text the pattern rejects, such as a bare "selectable", becomes selectable=true.
				result.Add(new ContentInfo(part.Trim(), "=", "true"));
			}
		}
		return result;
	}

	public static ISkillBattlePlayerFilter CreateBattlePlayerFilter(string character)
	{
		switch (character)
		{
			case "me": return new SelfBattlePlayerFilter();
			case "op": return new OpponentBattlePlayerFilter();
			case "both": return new BothBattlePlayerFilter();
			case "none": return new NullBattlePlayerFilter();
		}
		Cute.Toolbox.DebugManager.LogError("Skill character \"" + character + "\" is not supported.");
		// An unknown character value is logged and falls back to the self filter.
		return new SelfBattlePlayerFilter();
	}

	public static ISkillTargetFilter CreateTargetFilter(string target, BattleCardBase ownerCard)
	{
		switch (target)
		{
			case "self": return new SkillTargetSelfFilter(ownerCard);
			case "inplay": return new SkillTargetInPlayFilter(false);
			// "class" and "inplay_and_class" build the same in-play filter that includes the
			// leader; CreateCardFilters narrows "target=class" further.
			case "class": case "inplay_and_class": return new SkillTargetInPlayFilter(true);
			case "hand": return new SkillTargetHandFilter();
			case "hand_other_self": return new SkillTargetHandOtherSelfFilter(ownerCard);
			case "in_hand_card": return new SkillTargetInHandCardFilter();
			case "deck": return new SkillTargetDeckFilter();
			case "cemetery": return new SkillTargetCemeteryFilter();
			case "last_target": return new SkillTargetLastTargetFilter();
			case "destroyed_card_list": return new SkillTargetDestroyedCardListFilter();
			case "evolution_card": return new SkillTargetEvolutionCardFilter();
			case "healing_card": return new SkillTargetHealingCardFilter();
			case "skill_summoned_card": return new SkillTargetSkillSummonedCardFilter();
		}
		Cute.Toolbox.DebugManager.LogError("Skill target \"" + target + "\" is not supported.");
		// An unknown target is logged and falls back to the owner card.
		return new SkillTargetSelfFilter(ownerCard);
	}

	// The card filters one entry stands for ("target=class" also narrows to the leader); null when the entry is not a card filter.
	public static IEnumerable<ISkillCardFilter> CreateCardFilters(ContentInfo ci)
	{
		switch (ci.Name)
		{
			case "target":
				if (ci.Value == "class")
				{
					return new ISkillCardFilter[] { new SkillClassFilter() };
				}
				// Any other target value adds no card filter.
				return null;
			case "card_type":
				return new[] { CreateCardTypeFilter(ci.Value) };
			case "clan":
				return new ISkillCardFilter[] { new SkillClanFilter((CardBasePrm.ClanType)ParseEnum(typeof(CardBasePrm.ClanType), ci.Value), ci.Operator) };
			case "tribe":
				return new ISkillCardFilter[] { new SkillTribeFilter((CardBasePrm.TribeType)ParseEnum(typeof(CardBasePrm.TribeType), ci.Value), ci.Operator) };
			case "cost":
				return new ISkillCardFilter[] { new SkillParameterCostFilter(ci.Operator, ci.Value) };
			case "card_id":
				return new ISkillCardFilter[] { new SkillParameterIdFilter(ci.Operator, ci.Value) };
			case "evolution":
				// Only "true" or "1" pass true; any other value passes false.
				return new ISkillCardFilter[] { new SkillEvolutionCardFilter(ci.Value == "true" || ci.Value == "1") };
			case "ability":
				switch (ci.Value)
				{
					case "sneak": return new ISkillCardFilter[] { new SkillAbilitySneakFilter() };
					case "spell_charge": return new ISkillCardFilter[] { new SkillAbilitySpellChargeFilter() };
					case "white_ritual": return new ISkillCardFilter[] { new SkillAbilityWhiteRitualFilter() };
					case "destroy_white_ritual": return new ISkillCardFilter[] { new SkillAbilityDestroyWhiteRitualFilter() };
				}
				// An unknown ability leaves the switch and returns null without logging.
				break;
			case "selectable":
				return new ISkillCardFilter[] { new SkillSelectableCardFilter() };
		}
		// Names handled only by SetTarget (character, select, random_count, exclusion) reach this
		// null.
		return null;
	}

	private static ISkillCardFilter CreateCardTypeFilter(string type)
	{
		switch (type)
		{
			case "unit": return new SkillUnitFilter();
			case "spell": return new SkillSpellFilter();
			case "field": return new SkillFieldFilter();
			case "chant_field": return new SkillChantFieldFilter();
			case "not_chant_field": return new SkillNotChantFieldFilter();
			case "class": return new SkillClassFilter();
			case "unit_and_class": return new SkillUnitAndClassFilter();
			case "unit_and_all_field": return new SkillUnitAndAllFieldFilter();
			case "all": return new SkillAllCardFilter();
		}
		Cute.Toolbox.DebugManager.LogError("Skill card_type \"" + type + "\" is not supported.");
		// An unknown card_type is logged and gets SkillNullFilter.
		return new SkillNullFilter();
	}

	public static ISkillExclutionFilter CreateExclutionFilter(string value)
	{
		if (value == "last_target")
		{
			return new SkillExclutionLastTargetFilter();
		}
		// Any value other than "last_target" gives SkillExclutionNoneFilter, and nothing is
		// logged.
		return new SkillExclutionNoneFilter();
	}

	// Enum value by number or by (case-insensitive) name.
	public static int ParseEnum(Type enumType, string value)
	{
		int number;
		// A number is returned as it is, even when the enum has no member with that value. Names
		// are matched ignoring case, and Enum.Parse throws ArgumentException for an unknown name.
		if (int.TryParse(value, out number))
		{
			return number;
		}
		return (int)Enum.Parse(enumType, value, true);
	}
}
