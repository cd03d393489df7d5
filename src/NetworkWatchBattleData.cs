/*
 * Prepares each received watch update before it is applied. It filters the watched card moves down
 * to those that need their real card shown. It then swaps in that card on the matching side. Known
 * and unapproved cards are registered with their read managers, split by the isSelf flag. During
 * replays, the opponent-side replacement and opponent unapproved registration are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Wizard;
using Wizard.Battle.View.Vfx;

/// <summary>
/// ネットワークで用いるデータ
/// </summary>
public class NetworkWatchBattleData : NetworkBattleData
{
	/// <summary>
	/// Set once the player-side mulligan result has been applied; OperateWatchReceive checks it so
	/// repeated FirstCard or Ready data is ignored.
	/// </summary>
	public bool isPlayerMulliganEnd;

	public NetworkWatchBattleData(BattleMgrBase battleMgr) : base(battleMgr){}

    public override void BeforeSettingReceiveData(bool isPlayer = false)
	{
		// Both lists stay null when watchCardList is empty, and the null checks after the loop
		// then skip the read-manager calls.
		List<CardDataModel> knownList = null;
		List<CardDataModel> selfknownList = null;
		List<CardDataModel> watchList = receiveData.watchCardList;
		if(watchList.Count > 0)
		{
			knownList = new List<CardDataModel>();
			selfknownList = new List<CardDataModel>();
		}
		foreach(CardDataModel data in watchList)
		{
			// 管理者、あるいはwatcher視点で観戦表示が必要なケースのみ処理
			if(!GameMgr.GetIns().IsAdmin && data.isSelf)
			{
				// Non-admin viewers skip isSelf moves that end in hand or nowhere, so those cards
				// are neither replaced nor registered.
				if(data.toState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Hand ||
				   data.toState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.None)
					continue;
			}
			else
			{
				// Otherwise a move is skipped when it goes to None or Banish, or between hand,
				// field and cemetery in the listed pairs; only the remaining moves reach the
				// replacement below.
				if(data.toState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.None ||
				   (data.fromState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Hand &&
					data.toState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Field) ||
				   (data.fromState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Field &&
					data.toState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Hand) ||
				   (data.fromState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Field &&
					data.toState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Cemetery) ||
				   (data.fromState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Hand &&
					data.toState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Cemetery) ||
					data.toState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Banish )
					continue;
			}

			ReplaceReceiveCard replaceReceive = new ReplaceReceiveCard(_battleMgr, data.Index, data.CardId, data.playCardCost);
			if(!data.isSelf)
			{
				// 対戦相手
				knownList.Add(data);
				if(!GameMgr.GetIns().IsReplayBattle)
				{
				   replaceReceive.ReplacePlayingCard(); // リプレイの場合本体のSetupEventで拾われているので飛ばす
				}
			}
			else
			{
				// 自分
				selfknownList.Add(data);
				replaceReceive.ReplaceOpposingCard();
			}
		}
		// The flag is true for entries whose isSelf is false and false for isSelf entries; the
		// same split is used for unapproved cards below.
		if(knownList != null) { knownReadManager.SettingUnapprovedReadManager(_battleMgr, knownList, true); }
		if(selfknownList != null) { knownReadManager.SettingUnapprovedReadManager(_battleMgr, selfknownList, false); }

		List<CardDataModel> unapprovedOpponentList = null;
		List<CardDataModel> unapprovedList = null;
		List<CardDataModel> unapprovedReceiveList = receiveData.unapprovedList;
		if(unapprovedReceiveList.Count > 0)
		{
			unapprovedOpponentList = new List<CardDataModel>();
			unapprovedList = new List<CardDataModel>();
		}
		foreach(CardDataModel data in unapprovedReceiveList)
		{
			// リプレイの場合以外はサーバーから来る分を登録する
			if(!data.isSelf) unapprovedOpponentList.Add(data);
			else unapprovedList.Add(data);
		}
		// Both lists are created together, so one can be non-null yet empty; the Count check skips
		// the call in that case.
		if(unapprovedOpponentList != null && unapprovedOpponentList.Count >= 1 && !GameMgr.GetIns().IsReplayBattle)
			unapprovedReadManager.SettingUnapprovedReadManager(_battleMgr, unapprovedOpponentList, true);
		if(unapprovedList != null && unapprovedList.Count >= 1)
			unapprovedReadManager.SettingUnapprovedReadManager(_battleMgr, unapprovedList, false);
	}
}
