// Builds the "lotLibrary" part of a network send: for each card a random skill drew from a deck, how it was
// drawn (search conditions of the skill), where it sat in the deck when the send began, and what happened to it next.
using System.Collections.Generic;
using System.Linq;

public class SpecialEchoDataConverter
{
	private readonly NetworkBattleMgr m_battleMgr;
	// Card indices of each side's deck (key: is player) in order, taken when the send data starts.
	private readonly Dictionary<bool, List<int>> m_library = new Dictionary<bool, List<int>>();

	public SpecialEchoDataConverter(NetworkBattleMgr battleMgr)
	{
		m_battleMgr = battleMgr;
	}

	public void SetupVirtualCardLibraryStart()
	{
		m_library.Clear();
		foreach (bool isPlayer in new[] { true, false })
		{
			var player = m_battleMgr.GetBattlePlayer(isPlayer);
			m_library[isPlayer] = player == null ? new List<int>() : player.DeckCardList.Select(c => c.Index).ToList();
		}
	}

	// The random draws of this send: each gets its deck position, the search conditions of its skill and the later actions on the same card.
	public List<RegisterLotMoveCard> MakeUnapprovedEchoLibrary(List<RegisterActionBase> registerList)
	{
		var lots = registerList.OfType<RegisterLotMoveCard>().ToList();
		foreach (var lot in lots)
		{
			List<int> library;
			if (lot.fromPlaceState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Stock && m_library.TryGetValue(lot.isSelf, out library))
			{
				lot.libraryIdx = library.IndexOf(lot.index);
			}
			var skill = FindRandomSkill(lot.lotSkillCard);
			if (skill != null)
			{
				lot.SettingLotStatusToSearchSkill(skill);
			}
			int start = registerList.IndexOf(lot) + 1;
			for (int i = start; i < registerList.Count; i++)
			{
				if (AffectsCard(registerList[i], lot.index, lot.isSelf))
				{
					lot.SetAction(0, registerList[i]);
				}
			}
			if (lot.MoveActionList.Count > 0)
			{
				lot.Replaceable_CardMoveToCostChange();
			}
		}
		return lots;
	}

	public List<object> MakeLotMoveCardData(List<RegisterLotMoveCard> lots)
	{
		var result = new List<object>();
		foreach (var lot in lots)
		{
			var dic = new Dictionary<string, object>();
			dic.Add(RealTimeNetworkBattleAgent.LotMoveParamater.lotMove.ToString(), lot.index);
			dic.Add(RealTimeNetworkBattleAgent.LotMoveParamater.library.ToString(), lot.libraryIdx);
			dic.Add(RealTimeNetworkBattleAgent.LotMoveParamater.from.ToString(), (int)lot.fromPlaceState);
			dic.Add(RealTimeNetworkBattleAgent.LotMoveParamater.to.ToString(), (int)lot.toPlaceState);
			dic.Add(RealTimeNetworkBattleAgent.LotMoveParamater.rand.ToString(), lot.RandomList);
			dic.Add(RealTimeNetworkBattleAgent.LotMoveParamater.lotMoveList.ToString(), lot.MoveActionList.Count);
			dic.Add(RealTimeNetworkBattleAgent.NetworkPram.isSelf.ToString(), lot.isSelf ? 1 : 0);
			result.Add(dic);
		}
		return result;
	}

	private static SkillBase FindRandomSkill(BattleCardBase card)
	{
		if (card == null)
		{
			return null;
		}
		var skills = card.Skills == null ? Enumerable.Empty<SkillBase>() : card.Skills.AsEnumerable();
		if (card.EvolutionSkills != null)
		{
			skills = skills.Concat(card.EvolutionSkills);
		}
		return skills.FirstOrDefault(RegisterTool.IsSkillRandom);
	}

	private static bool AffectsCard(RegisterActionBase action, int index, bool isSelf)
	{
		var state = action as RegisterStateChangeCard;
		if (state != null)
		{
			return state.stateCard.Index == index && state.stateCard.IsPlayer == isSelf;
		}
		var cost = action as RegisterCostChangeCard;
		return cost != null && cost.index == index && cost.isSelf == isSelf;
	}
}
