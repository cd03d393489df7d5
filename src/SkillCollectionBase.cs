// A card's skills in card order, with the timing summary and queue entries for each timing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

/// <summary>
/// Holds a card's skills in the order they were added, and the queue entries built here run them in
/// that order. SkillTimingInfo is a snapshot of the list that only Complete and Remove rebuild.
/// </summary>
public class SkillCollectionBase : IEnumerable<SkillBase>
{
	protected readonly List<SkillBase> _skillList = new List<SkillBase>();
	protected readonly BattleCardBase _ownerCard;

	public SkillCollectionBase(BattleCardBase ownerCard)
	{
		_ownerCard = ownerCard;
		// Built here so SkillTimingInfo is never null, even before any skill is added or Complete
		// is called.
		SkillTimingInfo = new SkillTimingInfo(_skillList);
	}

	public SkillTimingInfo SkillTimingInfo { get; private set; }

	/// <summary>
	/// Leaves SkillTimingInfo as it was; the new skill shows up in it only after Complete.
	/// </summary>
	public void Add(SkillBase skill)
	{
		_skillList.Add(skill);
	}

	/// <summary>
	/// Like Add, this does not touch the timing snapshot.
	/// </summary>
	public void AddRange(IEnumerable<SkillBase> skills)
	{
		_skillList.AddRange(skills);
	}

	public bool Remove(SkillBase skill)
	{
		// Remove rebuilds the snapshot itself, even when the skill was not in the list and removed
		// is false.
		bool removed = _skillList.Remove(skill);
		Complete();
		return removed;
	}

	// Call after adding skills: recomputes which timings the collection has.
	public void Complete()
	{
		// Replaces the snapshot with a new SkillTimingInfo over the current list rather than
		// updating the old one.
		SkillTimingInfo = new SkillTimingInfo(_skillList);
	}

	public IEnumerator<SkillBase> GetEnumerator()
	{
		return _skillList.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	// Gives option expressions the battle state ({me…}/{op…}/{self…}) and the count variables.
	public static void SetupOptionValue(SkillOptionValue optionValue, BattlePlayerReadOnlyInfoPair playerInfoPair, BattlePlayerReadOnlyInfoPair pastPlayerInfoPair, IReadOnlyBattleCardInfo ownerCardInfo)
	{
		// A null past board or null owner card info does not stop the setup; they are passed on as
		// they are.
		if (optionValue == null || playerInfoPair == null)
		{
			return;
		}
		// Lets {…} expressions in the option be evaluated against the current board, the saved
		// past board and the owner card.
		optionValue.SetupFilterVariable(playerInfoPair, pastPlayerInfoPair, ownerCardInfo);
		var me = playerInfoPair.ReadOnlySelf;
		var op = playerInfoPair.ReadOnlyOpponent;
		// Every count is stored as decimal text.
		optionValue.SetVariable(SkillOptionValue.VARIABLE_PLAY_COUNT, me.TurnPlayCardCount.ToString());
		optionValue.SetVariable(SkillOptionValue.VARIABLE_HAND_COUNT, me.SkillInfoHandCards.Count().ToString());
		// Free hand slots, clamped at 0 so a hand holding more than HAND_MAX cards never gives a
		// negative count.
		optionValue.SetVariable(SkillOptionValue.VARIABLE_HAND_SPACE_COUNT, Math.Max(0, BattlePlayerBase.HAND_MAX - me.SkillInfoHandCards.Count()).ToString());
		optionValue.SetVariable(SkillOptionValue.VARIABLE_INPLAY_ME_COUNT, me.SkillInfoInPlayCards.Count().ToString());
		optionValue.SetVariable(SkillOptionValue.VARIABLE_INPLAY_OP_COUNT, op.SkillInfoInPlayCards.Count().ToString());
		// Unit counts look only at in-play cards whose IsUnit is set; the chant count below counts
		// only the player's own in-play chant fields.
		optionValue.SetVariable(SkillOptionValue.VARIABLE_INPLAY_UNIT_ME_COUNT, me.SkillInfoInPlayCards.Count(c => c.IsUnit).ToString());
		optionValue.SetVariable(SkillOptionValue.VARIABLE_INPLAY_UNIT_OP_COUNT, op.SkillInfoInPlayCards.Count(c => c.IsUnit).ToString());
		optionValue.SetVariable(SkillOptionValue.VARIABLE_CHANT_COUNT, me.SkillInfoInPlayCards.Count(c => c.IsChantField).ToString());
		optionValue.SetVariable(SkillOptionValue.VARIABLE_RETURN_COUNT, me.SkillInfoReturnCards.Count().ToString());
		// Leader life variables are set only when that player's class info exists; otherwise this
		// call leaves them as they were.
		if (me.SkillInfoClass != null)
		{
			optionValue.SetVariable(SkillOptionValue.VARIABLE_CLASS_ME_LIFE, me.SkillInfoClass.Life.ToString());
		}
		if (op.SkillInfoClass != null)
		{
			optionValue.SetVariable(SkillOptionValue.VARIABLE_CLASS_OP_LIFE, op.SkillInfoClass.Life.ToString());
		}
		// The spell charge count comes from the owner card's info, so it is set only when that
		// info is passed.
		if (ownerCardInfo != null)
		{
			optionValue.SetVariable(SkillOptionValue.VARIABLE_CHARGE_COUNT, ownerCardInfo.SpellChargeCount.ToString());
		}
	}

	// One queue entry that runs, in card order, every skill whose hook getStartMethod picks.
	public SkillProcessor.ProcessInfo CreateProcessInfoWithPast(Func<SkillBase, SkillBase.StartMethod> getStartMethod, BattleCardBase target, bool isPlayer, SkillProcessor skillProcessor, BattlePlayerReadOnlyInfoPair playerInfoPair, BattlePlayerReadOnlyInfoPair pastPlayerInfoPair, SkillConditionCheckerOption option)
	{
		// Each skill builds its own entry now, at queue time, for the hook getStartMethod picks;
		// skills for which CreateProcessInfo returns null drop out.
		var infos = _skillList
			.Select(s => s.CreateProcessInfo(getStartMethod(s), target, isPlayer, skillProcessor, playerInfoPair, pastPlayerInfoPair, option, false))
			.Where(i => i != null)
			.ToList();
		// Null means there is nothing to queue for this timing.
		if (infos.Count == 0)
		{
			return null;
		}
		// The combined entry is tagged with the owner card. When it runs, it plays every collected
		// entry with the same pair, in list order, one after another through a sequential player.
		return new SkillProcessor.ProcessInfo(pair =>
		{
			var seq = SequentialVfxPlayer.Create();
			foreach (var info in infos)
			{
				seq.Register(info.PlayMethod(pair));
			}
			return seq;
		}, _ownerCard);
	}

	public SkillProcessor.ProcessInfo CreateProcessInfo(Func<SkillBase, SkillBase.StartMethod> getStartMethod, BattleCardBase target, bool isPlayer, SkillProcessor skillProcessor, BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		// Same as CreateProcessInfoWithPast, with null as the past board.
		return CreateProcessInfoWithPast(getStartMethod, target, isPlayer, skillProcessor, playerInfoPair, null, option);
	}

	public virtual SkillProcessor.ProcessInfo CreateWhenPlayInfo(BattleCardBase target, bool isPlayer, SkillProcessor skillProcessor, BattlePlayerReadOnlyInfoPair playerInfoPair, BattlePlayerReadOnlyInfoPair pastPlayerInfoPair)
	{
		// Each call passes a fresh, empty option, so no event facts reach the when-play checks.
		return CreateProcessInfoWithPast(s => s.OnWhenPlayStart, target, isPlayer, skillProcessor, playerInfoPair, pastPlayerInfoPair, new SkillConditionCheckerOption());
	}

	public SkillProcessor.ProcessInfo CreateResidentStartInfo(BattleCardBase target, bool isPlayer, SkillProcessor skillProcessor, BattlePlayerReadOnlyInfoPair playerInfoPair, BattlePlayerReadOnlyInfoPair pastPlayerInfoPair)
	{
		// Resident start takes the same path, with OnResidentStart as the hook.
		return CreateProcessInfoWithPast(s => s.OnResidentStart, target, isPlayer, skillProcessor, playerInfoPair, pastPlayerInfoPair, new SkillConditionCheckerOption());
	}

	// Resident skills are stopped when their card leaves play.
	public SkillProcessor.ProcessInfo CreateResidentStopInfo(bool isPlayer, SkillProcessor skillProcessor, BattlePlayerReadOnlyInfoPair playerInfoPair)
	{
		// Picks the skills whose OnResidentStart is set, which SetTiming does for the "resident"
		// timing.
		var residents = _skillList.Where(s => s.OnResidentStart != null).ToList();
		if (residents.Count == 0)
		{
			return null;
		}
		return new SkillProcessor.ProcessInfo(pair =>
		{
			// The stops run in parallel, so all stop effects play together rather than one after
			// another.
			var par = ParallelVfxPlayer.Create();
			foreach (var skill in residents)
			{
				par.Register(skill.Stop());
			}
			return par;
		}, _ownerCard);
	}

	public virtual bool CheckWhenPlayCondition(BattlePlayerReadOnlyInfoPair playerInfoPair)
	{
		// False when the card has no when-play skill; otherwise true if at least one when-play
		// skill passes its condition check.
		return _skillList.Any(s => s.OnWhenPlayStart != null && s.CheckCondition(playerInfoPair, null, new SkillConditionCheckerOption()));
	}

	// True when no skill blocks the play: every when-play skill that needs a target still has one.
	public bool CheckConditionAny(BattlePlayerReadOnlyInfoPair playerInfoPair, bool isPrePlay)
	{
		// With no when-play skill the result is true; otherwise one when-play skill passing its
		// pre-play check is enough.
		var whenPlay = _skillList.Where(s => s.OnWhenPlayStart != null).ToList();
		if (whenPlay.Count == 0)
		{
			return true;
		}
		return whenPlay.Any(s => s.CheckCondition(playerInfoPair, null, new SkillConditionCheckerOption(), isPrePlay, true));
	}

	public bool HasWhenPlaySelectTargetSkill
	{
		// True if any when-play skill lets the user pick its target (IsUserSelectType).
		get { return _skillList.Any(s => s.OnWhenPlayStart != null && s.IsUserSelectType); }
	}

	// A when-play select skill of this card can be used now (its conditions hold and a target exists).
	public bool CheckWhenPlaySelectTargetSkillCondition
	{
		get
		{
			// Without an owner card or its player there is no board to check, so the answer is
			// false.
			if (_ownerCard == null || _ownerCard.SelfBattlePlayer == null)
			{
				return false;
			}
			// This property takes no pair, so the board is built from the owner card's own two
			// players.
			var pair = new BattlePlayerPair(_ownerCard.SelfBattlePlayer, _ownerCard.OpponentBattlePlayer);
			// The same check as CheckConditionAny in pre-play mode, limited to user-select
			// when-play skills.
			return _skillList.Any(s => s.OnWhenPlayStart != null && s.IsUserSelectType
				&& s.CheckCondition(pair, null, new SkillConditionCheckerOption(), true, true));
		}
	}
}
