/*
 * Records a random card pick (lot) for sending: the random values, side, source and destination
 * places, target indices and skill card. SettingLotStatusToSearchSkill reads the skill's card
 * filters into cost, clan, tribe, excluded ids, card types and a duplication rule. If no filter is
 * recognized, it falls back to a whole-library pick. Follow-up move actions are grouped per pick
 * in MoveActionList. Replaceable_CardMoveToCostChange reorders each group so that a cost change
 * comes before a matching earlier state change.
 */
using System;
using System.Collections.Generic;

using Wizard;

public class RegisterLotCardBase : RegisterActionBase
{
	public int libraryIdx = -1;
	public RegisterLotCardBase(double rand, bool isplayer,
	                           RealTimeNetworkBattleAgent.NetworkCardPlaceState from,
	                           RealTimeNetworkBattleAgent.NetworkCardPlaceState to,
	                           int targetIdx,
	                           BattleCardBase skillCard)
	{
		// RandomList and TargetIndexList start with one entry each; AddRandomList and
		// AddTargetIndex append further entries.
		this.RandomList = new List<double>();
		this.RandomList.Add(rand);
		this.IsSelf = isplayer;
		this.FromPlaceState = from;
		this.ToPlaceState = to;
		this.TargetIndexList = new List<int>();
		this.TargetIndexList.Add(targetIdx);
		this.lotSkillCard = skillCard;
		this.ExcludeList = new List<int>();
		this.MoveActionList = new List<System.Collections.Generic.List<RegisterActionBase>>();
	}

	public List<double> RandomList{get; private set;}
	public bool IsSelf{get; private set;}
	public RealTimeNetworkBattleAgent.NetworkCardPlaceState FromPlaceState{get; private set;}
	/// <summary>
	/// CharaTypeList stays null until SettingLotStatusToSearchSkill runs, and Cost stays null
	/// unless the skill has a cost filter.
	/// </summary>
	public List<CARD_TYPE> CharaTypeList{get; private set;}
	public int Tribe{get; private set;}
	public int Clan{get; private set;}
	public List<int> ExcludeList{get; private set;}
	public Duplication_StatusKind Duplication{get; private set;}
	public string Cost{get; private set;}
	public List<List<RegisterActionBase>> MoveActionList{get; private set;}
	public RealTimeNetworkBattleAgent.NetworkCardPlaceState ToPlaceState {get; private set;}
	public bool IsLotLibrary{get; private set;}
	public SkillBase LotSkillBase{get; private set;}
	public List<int> TargetIndexList{get; private set;}
	public BattleCardBase lotSkillCard{get; private set;}

	public void SettingLotStatusToSearchSkill(SkillBase skill)
	{
		bool analyzed = false;
		// Clan is -1 when no clan filter is found, while Tribe is not reset and keeps its earlier
		// value, 0 at first.
		this.Clan = -1;
		this.CharaTypeList = new System.Collections.Generic.List<CARD_TYPE>();

		// Each filter is tested against every known type. The field filter adds both AMULET and
		// COUNT_AMULET, so the list can hold repeats when chant filters are also present.
		foreach(ISkillCardFilter filter in skill.ApplyCardFilterList)
		{
			if(filter is SkillParameterCostFilter)
			{
				SkillParameterCostFilter costFilter = filter as SkillParameterCostFilter;
				this.Cost = RegisterTool.MakeCostText(skill, costFilter);
				analyzed=true;
			}
			if(filter is SkillClanFilter)
			{
				SkillClanFilter clanFilter = filter as SkillClanFilter;
				this.Clan = (int)clanFilter._clan;
				analyzed=true;
			}
			if(filter is SkillParameterIdFilter)
			{
				SkillParameterIdFilter paramIdFilter = filter as SkillParameterIdFilter;
				// int.Parse throws if the filter id is not numeric.
				this.ExcludeList.Add(int.Parse(paramIdFilter.GetFilterId()));
				analyzed=true;
			}
			if(filter is SkillUnitFilter)
			{
				analyzed=true;
				this.CharaTypeList.Add(CARD_TYPE.FOLLOWER);
			}
			if(filter is SkillFieldFilter)
			{
				analyzed=true;
				this.CharaTypeList.Add(CARD_TYPE.AMULET);
				this.CharaTypeList.Add(CARD_TYPE.COUNT_AMULET);
			}
			if(filter is SkillChantFieldFilter)
			{
				analyzed=true;
				this.CharaTypeList.Add(CARD_TYPE.COUNT_AMULET);
			}
			if(filter is SkillNotChantFieldFilter)
			{
				analyzed=true;
				this.CharaTypeList.Add(CARD_TYPE.AMULET);
			}
			if(filter is SkillTribeFilter)
			{
				SkillTribeFilter tribeFilter = filter as SkillTribeFilter;
				this.Tribe = (int)tribeFilter.m_type;
				analyzed=true;
			}
		}
		// Duplication keeps its current value, NONE at first, unless the select filter is one of
		// these two no-duplication random types.
		if(skill.ApplySelectFilter is SkillCostNoDuplicationRandomSelectFilter)
		{
			this.Duplication = Duplication_StatusKind.cost;
		}
		else if(skill.ApplySelectFilter is SkillIdNoDuplicationRandomSelectFilter)
		{
			this.Duplication = Duplication_StatusKind.card_id;
		}

		if(analyzed == false)
		{
			// すべてのファクターにかからない場合はライブラリ全体からのルックダウン
			this.IsLotLibrary=true;
		}
		this.LotSkillBase = skill;
	}

	public void SetAction(int index, RegisterActionBase moveAction)
	{
		// Only one group is added per call, so index must not exceed Count. For example, with
		// Count 2, index 2 adds a third group, but index 3 would fail on the indexer.
		if(this.MoveActionList.Count <= index)
		{
			this.MoveActionList.Add(new List<RegisterActionBase>());
		}
		this.MoveActionList[index].Add(moveAction);
	}

	public void Replaceable_CardMoveToCostChange()
	{
		foreach(List<RegisterActionBase> list in MoveActionList)
		{
			// For each cost change at position i, the first earlier state change on the same card
			// index and side is swapped with it. For example, [state(3), draw, cost(3)] becomes
			// [cost(3), draw, state(3)].
			for(int i=0; i< list.Count; i++)
			{
				if(list[i] is RegisterCostChangeCard)
				{
					RegisterCostChangeCard stateSkill = list[i] as RegisterCostChangeCard;
					for(int j=0; j<i; j++)
					{
						bool isChange = false;

						if(list[j] is RegisterStateChangeCard)
						{
							RegisterStateChangeCard stateChange = list[j] as RegisterStateChangeCard;
							if(stateChange.StateCard.Index == stateSkill.Index &&
							   stateChange.StateCard.IsPlayer == stateSkill.IsSelf)
							{
								isChange = true;
							}
						}

						if(isChange)
						{
							RegisterActionBase change = list[i];
							RegisterActionBase chaged = list[j];
							list[i] = chaged;
							list[j] = change;
							break;
						}
					}
				}
			}
		}
	}

	public void AddRandomList(double randomVal)
	{
		this.RandomList.Add(randomVal);
	}

	public void AddTargetIndex(int targetIndex)
	{
		this.TargetIndexList.Add(targetIndex);
	}

	public enum Duplication_StatusKind
	{
		NONE = 0,
		cost = 1,
		card_id = 2,
	}
}
