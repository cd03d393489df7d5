/*
 * Parses watch-mode network messages into receive data. Mulligan results are sorted into player or
 * opponent lists by asking the watch handler who owns each entry. Each card move record is
 * extended with its card id, cost, side and current place. NetworkWatchBattleData later uses these
 * fields to decide whether a move needs a card replacement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.View.Vfx;
using Wizard;

/// <summary>
/// 観戦用ネットワーク対戦での受信
/// </summary>
public class NetworkWatchBattleReceiver : NetworkBattleReceiver
{
	public NetworkWatchBattleReceiver(NetworkBattleManagerBase battlemgr) : base(battlemgr) { }
    #region 引いたカード関連

    /// <summary>
    /// The incoming isPlayer value is ignored and recomputed for every entry from the handler's
    /// owner check.
    /// </summary>
    protected override void ConvertRecive_FirstCard(KeyValuePair<string, object> data, bool isPlayer, Wizard.RoomMatch.WatchDataHandler handler)
    {
        List<object> list = data.Value as List<object>;
        foreach(object objDetail in list)
        {
            Dictionary<string, object> dicDetail = objDetail as Dictionary<string, object>;

            // Entries are read by position: the first value goes to isOwner and the second is
            // converted and stored.
            isPlayer = handler.isOwner(dicDetail.Values.ToList()[0].ToString());
            int replaceCardId = ConvertToInt(dicDetail.Values.ToList()[1]);
            // Lists are created only when a side has an entry, so a side with no entries keeps a
            // null list; the mulligan methods in OperateWatchReceive check for null.
            if(isPlayer && _receiveData.playerMulliganAfterCardIndices == null)
            {
                _receiveData.playerMulliganAfterCardIndices = new List<int>();
            }
            else if(!isPlayer && _receiveData.opponentMulliganAfterCardIndices == null)
            {
                _receiveData.opponentMulliganAfterCardIndices = new List<int>();
            }
            if(isPlayer) _receiveData.playerMulliganAfterCardIndices.Add(replaceCardId);
            else _receiveData.opponentMulliganAfterCardIndices.Add(replaceCardId);
        }
    }

    #endregion

    #region 共通関数

    protected override CardDataModel MakeReceiveCardData(System.Object cardData, BattleMgrBase mgr, Wizard.RoomMatch.WatchDataHandler handler)
    {
        Dictionary<string, object> dic = cardData as Dictionary<string, object>;
        CardDataModel data = base.MakeReceiveCardData(cardData, mgr, handler);
        // Both the cardId and card_id keys are accepted, and the cost is looked up in the card
        // master; an explicit cost field then overrides that lookup.
        if(dic.ContainsKey(RealTimeNetworkBattleAgent.MoveListParam.cardId.ToString()))
        {
            data.CardId = ConvertToInt(dic[RealTimeNetworkBattleAgent.MoveListParam.cardId.ToString()]);
            data.playCardCost = Wizard.CardMaster.GetInstance().GetCardParameterFromId(data.CardId).Cost;
        }
        else if(dic.ContainsKey(RealTimeNetworkBattleAgent.MoveListParam.card_id.ToString()))
        {
            data.CardId = ConvertToInt(dic[RealTimeNetworkBattleAgent.MoveListParam.card_id.ToString()]);
            data.playCardCost = Wizard.CardMaster.GetInstance().GetCardParameterFromId(data.CardId).Cost;
        }
        if(dic.ContainsKey(RealTimeNetworkBattleAgent.MoveListParam.cost.ToString()))
        {
            data.playCardCost = ConvertToInt(dic[RealTimeNetworkBattleAgent.MoveListParam.cost.ToString()]);
        }
        if(dic.ContainsKey(RealTimeNetworkBattleAgent.MoveListParam.vid.ToString()))
        {
            // isSelf is true when the vid does not belong to the handler's owner.
            data.isSelf = !handler.isOwner(dic[RealTimeNetworkBattleAgent.MoveListParam.vid.ToString()].ToString());
        }

        // replaceかどうか判別するためのfromStateを作成
        if(mgr != null)
        {
            // The place is read from the current board, before this move is applied; the isSelf
            // side is looked up on BattleEnemy and the other side on BattlePlayer.
            BattlePlayerBase player = null;
            if(data.isSelf) player = this.networkBattleMgr.BattleEnemy;
            else player = this.networkBattleMgr.BattlePlayer;
            data.fromState = NetworkBattleTool.GetCardPlaceState(player, data.Index);
        }

        return data;
    }
    #endregion
}
