// Builds a card's skills from the card master's skill columns (comma-separated lists, one entry per skill).
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle.Resource;

/// <summary>
/// Builds SkillBase instances for one owner card. Every skill, condition and preprocess it creates
/// is bound to the owner card and players given to the constructor.
/// </summary>
public class SkillCreator
{
	protected readonly BattleCardBase _ownerCard;
	protected readonly BattlePlayerBase m_selfBattlPlayer;
	protected readonly BattlePlayerBase m_opponentBattlePlayer;
	protected readonly IBattleResourceMgr m_resourceMgr;

	public SkillCreator(BattleCardBase ownerCard, BattlePlayerBase selfBattlePlayer, BattlePlayerBase opponentBattlePlayer, IBattleResourceMgr battleResourceMgr)
	{
		_ownerCard = ownerCard;
		m_selfBattlPlayer = selfBattlePlayer;
		m_opponentBattlePlayer = opponentBattlePlayer;
		m_resourceMgr = battleResourceMgr;
	}

	public static IEnumerable<SkillFilterCreator.ContentInfo> ParseContentInfos(string text)
	{
		return SkillFilterCreator.Parse(text);
	}

	protected virtual ISkillSelectFilter CreateRandomSelectFilter(string count)
	{
		return new SkillRandomSelectFilter(count);
	}

	// The owner card's skills from its card master row; the evolved form keeps the same skills with its own tokens and effects.
	public SkillCollectionBase CreateSkills(bool isEvolution)
	{
		var p = _ownerCard.BaseParameter;
		// Spells with spell charge answer their play condition without the charge skill (SpellSkillCollection).
		bool spellCharge = p != null && _ownerCard.IsSpell && Split(p.Skill).Contains("spell_charge");
		var collection = spellCharge ? new SpellSkillCollection(_ownerCard) : new SkillCollectionBase(_ownerCard);
		// Without a card master row the collection stays empty, but it is still completed so its
		// timing snapshot is current.
		if (p == null)
		{
			collection.Complete();
			return collection;
		}
		// The evolved form differs only in token ids, effect paths and sound paths. The skill,
		// timing, condition, target, option and preprocess columns are shared.
		return CreateSkills(collection, p.Skill, p.SkillTiming, p.SkillCondition, p.SkillTarget, p.SkillOption, p.SkillPreprocess,
			isEvolution ? p.EvoSummonTokenId : p.SummonTokenId,
			isEvolution ? p.EvoSkillEffectPath : p.SkillEffectPath,
			isEvolution ? p.EvoSkillSe : p.SkillSe);
	}

	// Fills collection with one skill per entry of skills; the i-th entry of each other column belongs to the i-th skill.
	public SkillCollectionBase CreateSkills(SkillCollectionBase collection, string skills, string timings, string conditions, string targets, string options, string preprocesses,
		IEnumerable<int> tokenIds, IEnumerable<string> effectPaths, IEnumerable<string> sePaths)
	{
		// Example: skills "a,,b" with timings "when_play,resident" give names ["a","","b"]. The
		// blank entry is skipped but still holds index 1, so "b" reads timing index 2, which At
		// turns into an empty string (no timing).
		var names = Split(skills);
		var timingList = Split(timings);
		var conditionList = Split(conditions);
		var targetList = Split(targets);
		var optionList = Split(options);
		var preprocessList = Split(preprocesses);
		// Null effect or sound lists act like empty ones, so every skill gets an empty path from
		// At.
		var effects = effectPaths == null ? new List<string>() : effectPaths.ToList();
		var ses = sePaths == null ? new List<string>() : sePaths.ToList();
		for (int i = 0; i < names.Count; i++)
		{
			if (string.IsNullOrEmpty(names[i]))
			{
				continue;
			}
			// Each skill gets its own BuildInfo, with engine type, move type and time left at
			// their defaults.
			var buildInfo = new SkillParameter.BuildInfo { effectPath = At(effects, i), sePath = At(ses, i) };
			// tokenIds is passed whole, so every skill of the card sees the same token list.
			collection.Add(CreateSkill(names[i], At(timingList, i), At(conditionList, i), At(targetList, i), At(optionList, i), At(preprocessList, i), tokenIds, buildInfo));
		}
		// Completion happens once, after all skills are added.
		collection.Complete();
		return collection;
	}

	public SkillBase CreateSkill(string name, string timing, string condition, string target, string option, string preprocess, IEnumerable<int> tokenIds, SkillParameter.BuildInfo buildInfo)
	{
		// A new SkillParameter per skill, holding this creator's owner card, players and resource
		// manager.
		var prm = new SkillParameter(_ownerCard, m_selfBattlPlayer, m_opponentBattlePlayer, m_resourceMgr, tokenIds, buildInfo);
		// The class is looked up by name in the assembly that defines SkillBase: an entry "x"
		// needs a class named "Skill_x".
		var type = typeof(SkillBase).Assembly.GetType("Skill_" + name);
		// A missing or unrelated type is logged and replaced by Skill_none, so a bad entry still
		// fills its slot.
		if (type == null || !typeof(SkillBase).IsAssignableFrom(type))
		{
			Cute.Toolbox.DebugManager.LogError("Skill \"" + name + "\" is not supported.");
			type = typeof(Skill_none);
		}
		// The type is constructed with (SkillParameter, string), so every Skill_ class, Skill_none
		// included, needs a constructor taking those two arguments. A null option becomes an empty
		// string.
		var skill = (SkillBase)Activator.CreateInstance(type, prm, option ?? string.Empty);
		SetTiming(skill, timing);
		SetTarget(skill, target);
		// Conditions the creator does not recognise come back null and are left out, so the skill
		// runs without them.
		foreach (var ci in ParseContentInfos(condition))
		{
			var checker = CreateCondition(ci);
			if (checker != null)
			{
				skill.AddCondition(checker);
			}
		}
		// Preprocesses are added in the order they appear in the entry.
		foreach (var ci in ParseContentInfos(preprocess))
		{
			var pre = CreatePreprocess(ci);
			if (pre != null)
			{
				skill.AddPreprocess(pre);
			}
		}
		return skill;
	}

	private static void SetTiming(SkillBase skill, string timing)
	{
		// All timings share the skill's one Start method; only the hook it is stored in changes,
		// so each skill gets at most one hook here.
		SkillBase.StartMethod start = skill.Start;
		switch (timing)
		{
			case "when_play": skill.OnWhenPlayStart = start; break;
			case "resident": skill.OnResidentStart = start; break;
			case "hand_resident": skill.OnHandResidentStart = start; break;
			case "in_hand": skill.OnInHandStart = start; break;
			case "when_destroy": skill.OnWhenDestroyStart = start; break;
			case "when_destroy_other": skill.OnWhenDestroyOtherStart = start; break;
			case "when_necromance": skill.OnWhenNecromance = start; break;
			case "before_attack": skill.OnBeforeAttackStart = start; break;
			case "self_turn_start": skill.OnSelfTurnStartStart = start; break;
			case "self_turn_end": skill.OnSelfTurnEndStart = start; break;
			case "opponent_turn_start": skill.OnOpponentTurnStartStart = start; break;
			case "opponent_turn_end": skill.OnOpponentTurnEndStart = start; break;
			case "discard": skill.OnDisCardStart = start; break;
			case "when_evolve": skill.OnWhenEvolveStart = start; break;
			case "when_play_other": skill.OnWhenPlayOtherStart = start; break;
			case "when_summon_other": skill.OnWhenSummonOtherStart = start; break;
			case "when_spell_charge": skill.OnWhenSpellChargeStart = start; break;
			case "self_inplay_change": skill.OnSelfInPlayChangeStart = start; break;
			case "opponent_inplay_change": skill.OnOpponentInPlayChangeStart = start; break;
			// An empty or null timing leaves every hook unset, and nothing is logged.
			case "":
			case null:
				break;
			default:
				Cute.Toolbox.DebugManager.LogError("Skill timing \"" + timing + "\" is not supported.");
				break;
		}
	}

	// "character=…&target=…&<card filters>&select=N|random_count=N&exclusion=last_target"; empty means the owner card.
	private void SetTarget(SkillBase skill, string target)
	{
		// Column splitting has already removed commas, so each entry here comes from "&". Every
		// entry goes through both the switch and CreateCardFilters, so "target=class" sets the
		// target filter and also adds a class card filter.
		foreach (var ci in ParseContentInfos(target))
		{
			switch (ci.Name)
			{
				case "character":
					skill.ApplyBattlePlayerFilter = SkillFilterCreator.CreateBattlePlayerFilter(ci.Value);
					break;
				case "target":
					skill.ApplyingTargetFilter = SkillFilterCreator.CreateTargetFilter(ci.Value, _ownerCard);
					break;
				// select and the random_count variants all write ApplySelectFilter, so when an
				// entry lists more than one, the last one wins.
				case "select":
					skill.ApplySelectFilter = new SkillUserSelectFilter(ci.Value);
					break;
				case "random_count":
					skill.ApplySelectFilter = CreateRandomSelectFilter(ci.Value);
					break;
				case "random_count_cost_nodup":
					skill.ApplySelectFilter = new SkillCostNoDuplicationRandomSelectFilter(ci.Value);
					break;
				case "random_count_id_nodup":
					skill.ApplySelectFilter = new SkillIdNoDuplicationRandomSelectFilter(ci.Value);
					break;
				case "exclusion":
					// Exclusions accumulate, unlike the single select filter.
					skill.ApplyExclutionFilterList.Add(SkillFilterCreator.CreateExclutionFilter(ci.Value));
					break;
			}
			var filters = SkillFilterCreator.CreateCardFilters(ci);
			if (filters != null)
			{
				skill.ApplyCardFilterList.AddRange(filters);
			}
		}
	}

	private ISkillConditionChecker CreateCondition(SkillFilterCreator.ContentInfo ci)
	{
		// Any value other than "false" or "0" counts as true, including the "true" that Parse
		// fills in for a bare name: "awake" gives the awake check, "awake=false" its negation.
		bool isTrue = ci.Value != "false" && ci.Value != "0";
		switch (ci.Name)
		{
			// Numeric conditions keep the entry's operator; int.Parse throws a FormatException
			// when the value is not a number.
			case "play_count": return new SkillConditionPlayCount(int.Parse(ci.Value), ci.Operator);
			case "cemetery": return new SkillCemetaryFilter(int.Parse(ci.Value), ci.Operator);
			case "half_life": return new SkillConditionHalfLife(isTrue);
			case "awake": return new SkillConditionAwake(isTrue);
			// Only "self" picks the self checker; any other value, misspelled ones included, gives
			// the "other" checker.
			case "attacker": return ci.Value == "self" ? (ISkillConditionChecker)new SkillConditionAttakerIsSelf(_ownerCard) : new SkillConditionAttakerIsOther(_ownerCard);
			case "be_attacked":
				if (ci.Value == "destroy")
				{
					return new SkillConditionBeAttackedIsDestroy(_ownerCard);
				}
				return ci.Value == "self" ? (ISkillConditionChecker)new SkillConditionBeAttackedIsSelf(_ownerCard) : new SkillConditionBeAttackedIsOther(_ownerCard);
			case "in_hand": return ci.Value == "self" ? (ISkillConditionChecker)new SkillConditionInHandIsSelf(_ownerCard) : new SkillConditionInHandIsOther(_ownerCard);
			case "necromance": return ci.Value == "self" ? (ISkillConditionChecker)new SkillConditionNecromanceSelf(_ownerCard) : new SkillConditionNecromanceIsOther(_ownerCard);
			// Passes true for any value but "op".
			case "healing_card": return new SkillConditionHealingCardIsClass(_ownerCard, ci.Value != "op");
		}
		// Unknown names are logged and return null, which CreateSkill skips.
		Cute.Toolbox.DebugManager.LogError("Skill condition \"" + ci.Name + "\" is not supported.");
		return null;
	}

	private SkillPreprocessBase CreatePreprocess(SkillFilterCreator.ContentInfo ci)
	{
		switch (ci.Name)
		{
			case "necromance": return new SkillPreprocessNecromance(int.Parse(ci.Value));
			case "drop_hand": return new SkillPreprocessDropHandCard(ci.Value);
			// The tribe may be given by number or by name, through ParseEnum.
			case "destroy_tribe": return new SkillPreprocessDestroyTribe((CardBasePrm.TribeType)SkillFilterCreator.ParseEnum(typeof(CardBasePrm.TribeType), ci.Value));
			case "turn_end_remove": return new SkillPreprocessTurnEndRemove(ci.Value);
			case "turn_start_remove": return new SkillPreprocessTurnStartRemove(ci.Value);
			case "field_remove_end": return new SkillPreprocessFieldRemoveEnd();
			case "evolution_remove_end": return new SkillPreprocessEvolutionRemoveEnd();
			case "only_once_remove": return new SkillPreprocessOnlyOnceRemove();
			// fixed_use_pp is the only preprocess bound to the owner card.
			case "fixed_use_pp": return new SkillPreprocessFixedUsePP(_ownerCard, int.Parse(ci.Value));
		}
		Cute.Toolbox.DebugManager.LogError("Skill preprocess \"" + ci.Name + "\" is not supported.");
		return null;
	}

	private static List<string> Split(string text)
	{
		// Each entry is trimmed, and blank entries are kept so indexes stay aligned across
		// columns.
		return string.IsNullOrEmpty(text) ? new List<string>() : text.Split(',').Select(t => t.Trim()).ToList();
	}

	private static string At(List<string> list, int index)
	{
		// A column shorter than the skill list gives empty strings for the missing entries.
		return index < list.Count ? list[index] : string.Empty;
	}
}
