/*
 * Records card cost changes, spell boosts and skill outcomes into caller-owned lists for sync,
 * tracks how far the replayed opponent data has been consumed, and parses incoming opponent
 * messages into a ReceiveData object. NetworkBattleSetupCardEvent attaches closures to card and
 * skill events. Those closures read the unapproved list of NetworkBattleData's current ReceiveData
 * and advance the ReadDataManager counters. NetworkBattleReceiver builds a new ReceiveData for
 * each message, updates turn-end timers, then passes it to NetworkBattleMgr unless receiving was
 * stopped. SettingUnapprovedReadManager must reset a ReadDataManager before its read position and
 * card list mean anything.
 */
using Cute;
using Toolbox = Cute.Toolbox;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Wizard.Data;
using static Wizard.ToolboxGame;
using static RealTimeNetworkBattleAgent;
using UnityEngine;
/// <summary>
/// One instance serves every card it is given, so the two nowEdit fields are shared by all cards'
/// handlers. The most recent cost add or removal on any card decides what a later secret
/// cost-change skill end withdraws.
/// </summary>
public class NetworkBattleSetupCardEvent
{
    /// <summary>
    /// Set by the add handler and cleared by the remove handler. After either event, at most one of
    /// this and nowEditRegisterCostCounteract is non-null.
    /// </summary>
    private RegisterCostChangeCard nowEditRegisterCostChangeCard;
    private RegisterCostCounteract nowEditRegisterCostCounteract;
    private BattleMgrBase networkBattleMgr;
    private NetworkBattleData networkBattleData;
    public NetworkBattleSetupCardEvent(BattleMgrBase manager,NetworkBattleData data){
        this.networkBattleMgr = manager;
        this.networkBattleData = data;
    }
    /// <summary>
    /// Card内の個別コールバック設定
    /// </summary>
    public void SetupCardEvent(BattleCardBase card, List<RegisterActionBase> registerCardList,List<RegisteUnapproved> registerUnapprovedList)
    {
        // Half-round-up modifiers return before touching either nowEdit field, so whatever record
        // was current before stays current.
        card.OnAddCostState += (ICardCostModifier consoleModifiers) => {
            if (consoleModifiers is CostHalfRoundUpModifier) { return; }
            nowEditRegisterCostCounteract = null;
            nowEditRegisterCostChangeCard = new RegisterCostChangeCard(card);
            if (consoleModifiers is CostAddModifier)
            {
                var tmp = consoleModifiers as CostAddModifier;
                // A zero add returns after the record became current but before it is added, so a
                // later withdrawal finds nothing in the list.
                if (tmp.m_Cost == 0) { return; }
                nowEditRegisterCostChangeCard.SettingAddCost(tmp.m_Cost);
            }
            else if (consoleModifiers is CostSetModifier)
            {
                // Set modifiers are recorded as the absolute cost the modifier computes from the
                // card's present cost, not as a difference.
                int cost = consoleModifiers.CalcCost(card.Cost);
                nowEditRegisterCostChangeCard.SettingSetCost(cost);
            }
            else
            {
                // Unmatched modifier types still reach the Add below, so a record with no cost
                // setting is registered.
                Toolbox.DebugManager.LogError("OnAddCostState 該当なし");
            }
            registerCardList.Add(nowEditRegisterCostChangeCard);
        };
        // Only add and set modifiers produce a counteract record. Other removals leave both
        // nowEdit fields as they were.
        card.OnRemoveCostState += (ICardCostModifier consoleModifiers) => {
            if (consoleModifiers is CostHalfRoundUpModifier) { return; }
            //Add消えた
            if (consoleModifiers is CostAddModifier || consoleModifiers is CostSetModifier)
            {
                nowEditRegisterCostChangeCard = null;
                // List.FindIndex gives -1 when the modifier is no longer in the card's list, and
                // that -1 is passed on as the index.
                int index = card.m_costModifierList.FindIndex(x => x == consoleModifiers);
                nowEditRegisterCostCounteract = new RegisterCostCounteract(card, index);
                registerCardList.Add(nowEditRegisterCostCounteract);
            }
        };

        // Each boost is recorded with the card's index and side, so the receiver can locate the
        // card.
        card.OnAddSpellBoost += (int spellBoostNum) =>
        {
            var tmp = new RegisterEnhanceTrigger();
            tmp.SettingSpellBoost(spellBoostNum, card.Index, card.IsPlayer);
            registerCardList.Add(tmp);

        };



        // Pass 0 hooks the base skills and pass 1 the evolution skills. Both passes attach the
        // same handlers.
        for (int i = 0; i < 2; i++)
        {
            SkillCollectionBase skillsObj = null;
            if (i == 0) { skillsObj = card.Skills; }
            else { skillsObj = card.EvolutionSkills;}
            foreach (var skill in skillsObj)
            {
                // コスト変更
                if (IsSecretCostChange(skill, card))
                {
                    // Relies on the cost handlers firing during the skill and before OnSkillEnd.
                    // The last cost record made by any card is then withdrawn from
                    // registerCardList.
                    skill.OnSkillEnd += (skillBase, cards) =>
                    {
                        if (nowEditRegisterCostChangeCard != null)
                        {
                            registerCardList.Remove(registerCardList.Find(x => x == nowEditRegisterCostChangeCard));
                        }
                        else if (nowEditRegisterCostCounteract != null)
                        {
                            registerCardList.Remove(registerCardList.Find(x => x == nowEditRegisterCostCounteract));
                        }

                    };
                }
                // Opponent cards replay from received data. Own cards only record what must be
                // sent.
                if (IsSettingUnapprovedCard(card))
                {
                    bool isUnapprovedSkill = false;
                    if (skill is Skill_discard)
                    {
                        skill.OnSkillEnd += (skillBase, cards) =>
                        {
                            // Advances the known-data read position by the number of discarded
                            // cards. For example, two discarded cards move it from 3 to 5.
                            networkBattleData.knownReadManager.AddReadNum(cards.Count());
                        };
                    }
                    else if (skill is Skill_summon_card)
                    {
                        // Unknown summoned cards are replaced by cards taken from the current
                        // unapproved read position onward. This handler does not advance that
                        // position; the read-number handler subscribed below does that at skill
                        // end.
                        skill.OnUnknownReplaceCard += () =>
                        {
                            int drawnum = GetRandomDrawCount(skill);
                            int readnum = networkBattleData.unapprovedReadManager.GetReadNum();
                            var cardObjs = networkBattleData.unapprovedReadManager.GetCardObjs();
                            List<BattleCardBase> replaceCards = new List<BattleCardBase>();
                            for (int j = 0; j < drawnum; j++)
                            {
                                // Stops early instead of indexing out of range. For example, with
                                // drawnum 2, readnum 3 and four card objects, only element 3 is
                                // taken.
                                if (readnum < 0 || readnum >= cardObjs.Count) { break; }
                                replaceCards.Add(cardObjs[readnum]);
                                readnum++;
                            }
                            skill.SetReplaceCards(replaceCards);
                        };
                        isUnapprovedSkill = true;
                    }

                    // A skill can be marked unapproved here even when it is neither a discard nor
                    // a summon.
                    if (NetworkBattleMgr.isUnapprovedSelectCard(skill))
                    {
                        skill.isUnapprovedSkill = true;
                        isUnapprovedSkill = true;
                    }

                    // The hand-cost-minimum targeting skill writes source places into the received
                    // entries before targets apply, then turns those entries into condition
                    // records at skill end.
                    if (IsCostFewTarget(skill))
                    {
                        skill.OnCalcApplyTargets += (cards) =>
                        {
                            int num = 0;
                            var tmps = networkBattleData.GetReceiveData().unapprovedList;
                            int readNum = networkBattleData.unapprovedReadManager.GetReadNum();
                            foreach (var receiveCard in cards)
                            {
                                // Entries are written from the read position onward. With readNum
                                // 2 and five entries, at most three targets get a fromState
                                // (entries 2, 3 and 4).
                                if (num + readNum < 0 || num + readNum >= tmps.Count) { break; }
                                tmps[num + readNum].fromState = NetworkBattleTool.GetCardPlaceState(card.SelfBattlePlayer, receiveCard.Index);
                                num++;
                            }
                        };
                        skill.OnSkillEnd += (skillBase, cards) =>
                        {
                            int num = networkBattleData.unapprovedReadManager.GetReadNum();
                            var unapprovedList = networkBattleData.GetReceiveData().unapprovedList;
                            foreach (var receiveCard in cards)
                            {
                                if (num >= unapprovedList.Count) { break; }
                                // Each record takes one StableRandomDouble value, so the number of
                                // records decides how far the shared random sequence advances.
                                registerCardList.Add(new RegisterConditionCard(receiveCard.IsPlayer, receiveCard.Index,
                                    networkBattleMgr.StableRandomDouble(), unapprovedList[num].fromState, unapprovedList[num].toState,
                                         CardSendObj.ConditionState.FewCost));
                                num++;
                            }
                        };
                        isUnapprovedSkill = true;
                    }
                    else if (isUnapprovedSkill)
                    {
                        // Pairs each target card, in order, with the next received entry to build
                        // a lot-move record that carries the source card.
                        skill.OnSkillEnd += (skillBase, cards) =>
                        {
                            var unapprovedList = networkBattleData.GetReceiveData().unapprovedList;
                            int num = networkBattleData.unapprovedReadManager.GetReadNum();
                            foreach (var receiveCard in cards)
                            {
                                var state = NetworkBattleTool.GetCardPlaceState(receiveCard.SelfBattlePlayer, receiveCard.Index);
                                // Cards in an unknown place still draw one random value but
                                // produce no record and do not advance num. The next known card
                                // therefore pairs with the same entry.
                                if (state == NetworkCardPlaceState.Unkown)
                                {
                                    networkBattleMgr.StableRandomDouble();
                                    continue;
                                }
                                if (num >= unapprovedList.Count) { break; }
                                registerCardList.Add(new RegisterLotMoveCard(receiveCard.IsPlayer, receiveCard.Index,
                                     networkBattleMgr.StableRandomDouble(), unapprovedList[num].fromState, unapprovedList[num].toState, card));
                                num++;
                            }
                        };
                    }

                    if (isUnapprovedSkill)
                    {
                        // Subscribed after the handlers above, so with normal multicast order the
                        // read position moves only after they have used it.
                        skill.OnSkillEnd += (skillBase, cards) =>
                        {
                            UpdateUnapprovedReadNum(card.SelfBattlePlayer, cards);
                        };
                    }
                }
                else
                {
                    // 追加ターン
                    if (skill is Skill_extra_turn)
                    {
                        // The extra-turn count is read at skill end, after the skill has run.
                        skill.OnSkillEnd += (skillBase, cards) =>
                        {
                            Skill_extra_turn skillExtraTurn = skill as Skill_extra_turn;
                            registerCardList.Add(new RegisterExtraTurn(skillExtraTurn.GetAddTurn()));
                        };
                    }

                    // Both branches attach the same recorder. Own cards feed
                    // registerUnapprovedList instead of registerCardList.
                    if (IsCostFewTarget(skill))
                    {
                        SetUpkUnapprovedAddEvent(skill, card, registerUnapprovedList);
                    }
                    else if (NetworkBattleMgr.isUnapprovedSelectCard(skill))
                    {
                        SetUpkUnapprovedAddEvent(skill, card, registerUnapprovedList);
                    }
                }
            }

        }

    }

    // Cards whose skills replay from received data (the opponent's; a watcher's every card).
    protected virtual bool IsSettingUnapprovedCard(BattleCardBase card) { return !card.IsPlayer; }
    // Whether the played cards are checked against the sent data (a watcher checks nothing).
    protected virtual bool IsCheckValidateCard() { return true; }

    /// <summary>
    /// Counts only targets whose place on the given player's side is not Unkown, then moves the
    /// read position by that count. For example, three cards with one unknown add 2.
    /// </summary>
    private void UpdateUnapprovedReadNum(BattlePlayerBase player, IEnumerable<BattleCardBase> cards)
    {
        int num = 0;
        foreach (var receiveCard in cards)
        {
            var state =  NetworkBattleTool.GetCardPlaceState(player, receiveCard.Index);

            if (state != NetworkCardPlaceState.Unkown)
            {
                num++;
            }

        }
        networkBattleData.unapprovedReadManager.AddReadNum(num);
    }


    /// <summary>
    /// 残りコストを参照する数
    /// </summary>
    private bool IsCostFewTarget(SkillBase skill)
    {
        // Only deck- or hand-targeting skills qualify.
        if (!(skill.ApplyingTargetFilter is SkillTargetDeckFilter)
           && !(skill.ApplyingTargetFilter is SkillTargetHandFilter)) { return false; }

        // FirstOrDefault gives null when no cost filter exists, and the null check below then
        // returns false.
        var targetFilter = (SkillParameterCostFilter)skill.ApplyCardFilterList.FirstOrDefault(f => f is SkillParameterCostFilter);
        // The parameter text must match this exact string. Any other cost expression does not
        // qualify.
        if (targetFilter != null && targetFilter.GetParameterText() == "{me.hand.cost.min}")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// At skill end, records each target's place before the move and the place it is moved to.
    /// </summary>
    private void SetUpkUnapprovedAddEvent(SkillBase skill
         , BattleCardBase card, List<RegisteUnapproved> registerCardList)
    {
        skill.OnSkillEnd += (skillBase, cards) =>
        {
            foreach (var targetCard in cards)
            {
                // The place is looked up on the skill owner's side, using the target's index.
                NetworkCardPlaceState beforeState = NetworkBattleTool.GetCardPlaceState(card.SelfBattlePlayer, targetCard.Index);
                // Stays Stock unless the filter is a hand filter.
                NetworkCardPlaceState afterState = NetworkCardPlaceState.Stock;
                if (skillBase.ApplyingTargetFilter is SkillTargetDeckFilter)
                {
                    afterState = NetworkCardPlaceState.Stock;
                }
                else if (skillBase.ApplyingTargetFilter is SkillTargetHandFilter)
                {
                    afterState = NetworkCardPlaceState.Hand;
                }

                registerCardList.Add(new RegisteUnapproved(targetCard, afterState, beforeState, card.Index));

            }
        };
    }

    /// <summary>
    /// Returns 0 when the skill does not select at random, so the summon handler then replaces no
    /// cards.
    /// </summary>
    private int GetRandomDrawCount(SkillBase skill)
    {
        SkillRandomSelectFilter skillRandomTarget = skill.ApplySelectFilter as SkillRandomSelectFilter;
        if (skillRandomTarget == null) { return 0; }

        return skillRandomTarget.CalcCount(skill.OptionValue);
    }

    /// <summary>
    /// True only for cost-change skills on a card that has spell charge or whose base skills are
    /// hand-resident. Evolution skills are judged by the base skills' timing.
    /// </summary>
    private bool IsSecretCostChange(SkillBase skill, BattleCardBase skillCard)
    {
        if (!(skill is Skill_cost_change)) { return false; }

        if (skillCard.Skills.SkillTimingInfo.IsHandResident)
        {
            return true;
        }

        if (skillCard.HasSpellCharge)
        {
            return true;
        }

        return false;
    }



}
/// <summary>
/// Holds the enemy cards resolved from received data and a running position that marks how many
/// have been consumed.
/// </summary>
public class ReadDataManager
{
    /// <summary>
    /// Moved only by AddReadNum and reset to 0 by SettingUnapprovedReadManager. Callers above check
    /// it against CardObjs.Count before indexing.
    /// </summary>
    private int ReadNum;
    private List<BattleCardBase> CardObjs = new List<BattleCardBase>();
    public ReadDataManager()
    {
    }
    public void AddReadNum(int num)
    {
        this.ReadNum += num;
    }
    public int GetReadNum()
    {
        return this.ReadNum;
    }
    /// <summary>
    /// Returns the stored list itself, so changes made by callers affect later reads.
    /// </summary>
    public List<BattleCardBase> GetCardObjs()
    {
        return CardObjs;
    }

    /// <summary>
    /// Resets the position and rebuilds the list in received order.
    /// </summary>
    public void SettingUnapprovedReadManager(BattleMgrBase networkBattleMgr, List<CardDataModel> cardDatas, bool isPlayer = false)
    {
        ReadNum = 0;
        CardObjs.Clear();
        foreach (var tmp in cardDatas)
        {
            BattleCardBase baseCardObj = null;
            baseCardObj = NetworkBattleTool.GetIndexToCardBase(networkBattleMgr, isPlayer ? (BattlePlayerBase)networkBattleMgr.BattlePlayer : networkBattleMgr.BattleEnemy, tmp.Index);
            if (baseCardObj == null)
            {
                Toolbox.DebugManager.LogError("GetUnapprovedList Null Err card.Index " + tmp.Index);
                // Loading stops at the first index with no enemy card. Cards resolved before it
                // stay, and later entries are dropped.
                break;
            }
            CardObjs.Add(baseCardObj);
        }
    }

    /// <summary>
    /// True while unread cards remain. For example, ReadNum 2 with two cards gives false.
    /// </summary>
    public bool IsHaveReadData(){
        if (this.ReadNum >= CardObjs.Count) { return false; }
        return true;
    }
}
//////////////////////////////////////////////////////////////////////////////////////////////
#region NetworkBattleReceiver
//////////////////////////////////////////////////////////////////////////////////////////////

public class NetworkBattleReceiver
{


    protected BattleMgrBase networkBattleMgr;

    /// <summary>
    /// One instance is built per message. Keys absent from a message leave their fields at default
    /// values or empty lists.
    /// </summary>
    public class ReceiveData
    {
        public NetworkDataURI dataUri;

        public int idx;
        /// <summary>
        /// 自分の行動だったか
        /// </summary>
        public bool isSelf;
        /// <summary>
        /// 行動の種類
        /// </summary>
        public NetworkBattleDataType actionType;

        /// <summary>
        /// 敵の引き直した際に渡された情報
        /// </summary>
        public List<int> opponentMulliganAfterCardIndices;
        // watching: the watched owner's redraw, actions, stamp, special-win result and end judgement
        public List<int> playerMulliganAfterCardIndices;
        public Dictionary<string, object> playActions;
        public int playChatStamp;
        public bool isWin;
        public int judgeEndType;

        /// <summary>
        /// カードプレイ時に渡された情報
        /// </summary>
        public int playCardIndex;


        /// <summary>
        /// コスト指定系処理
        /// </summary>
        public List<CardDataModel> unapprovedList = new List<CardDataModel>();
        /// <summary>
        /// Place of the first unapproved entry on the enemy side, read from the board when the
        /// message is parsed.
        /// </summary>
        public NetworkCardPlaceState beforePlaceStateUnapproved;

        /// <summary>
        /// 既知データ
        /// </summary>
        public List<CardDataModel> knownCardList = new List<CardDataModel>();
        // cards revealed to a watcher (filled by the watch receiver)
        public List<CardDataModel> watchCardList = new List<CardDataModel>();


        /// <summary>
        /// 行動時に送るデータ
        /// </summary>
        public Dictionary<string, object> oppoActions;

        /// <summary>
        /// チャットスタンプを相手が押した
        /// </summary>
        public int oppoChatStamp;

        /// <summary>  降伏の結果は勝ち/負け
        /// retire 通知があるほう 
        /// trueならretire通知送った側(自分)が勝ち
        /// falseならretire通知送ったほうした側(相手)が勝ち
        /// </summary>
        public bool retireWin;


    }

    /// <summary>
    /// Values are cast straight from the integer "type" field. An integer with no named member
    /// still casts without error.
    /// </summary>
    public enum NetworkBattleDataType
    {
        NONE,
        //シャドウバース用
        ATKDATA = 7,
        EVOLDATA = 11,
        EVOLDATASEL,
    }

    public NetworkBattleReceiver(BattleMgrBase battlemgr)
    {
        this.networkBattleMgr = battlemgr;
    }

    //////////////////////////////////////////////////////////////////////////////////////////////
    #region Network受け取り処理
    //////////////////////////////////////////////////////////////////////////////////////////////


    ReceiveData receiveData;
    protected ReceiveData _receiveData { get { return receiveData; } }

    /// <summary>
    /// Once ReceiveStop sets this, messages are still parsed and still update the turn-end timers,
    /// but they are no longer passed to the manager.
    /// </summary>
    bool receiveStop;

    public Action OnFinishSetupVirtualCard;
    /// <summary>
    /// 受信処理 
    /// </summary>
    public void ReceivedMessage(NetworkDataURI uri, Dictionary<string, object> data)
    {
        ReceivedMessage(uri, false, data, false, null);
    }

    // isWatch: a watched or replayed message of either side (isPlayer: the owner's); the handler tells viewer ids apart.
    public void ReceivedMessage(NetworkDataURI uri, bool isWatch, Dictionary<string, object> data, bool isPlayer, Wizard.RoomMatch.WatchDataHandler handler)
    {
        // Replaces receiveData, so the checks below always see this message's data.
        ConvertReciveDataToMakeData(uri, data, isPlayer, handler);

        //	Enemy側正常に到達(トライはEnemy側の設定不備でエラーでることも想定)
        if (!isWatch && receiveData.dataUri == NetworkDataURI.AllowTurnEndOppo)
        {
            //相手がターンエンドしていいよー通知来た
            //ターンエンドのOppoカウントを止める

            RealTimeNetworkBattle.Start_AllowTurnEndOppoToFinish();
        }

        // Either turn-end URI stops the opponent turn-end timer.
        if (!isWatch && (receiveData.dataUri == NetworkDataURI.TurnEnd || receiveData.dataUri == NetworkDataURI.TurnEndActions))
        {
            // ターンエンド通知来た
            // ターンエンド相手タイマー止める
            RealTimeNetworkBattle.Stop_TurnEndOpponentTimer();
        }

        // Checked after the timer handling, so a stopped receiver still updates timers.
        if (receiveStop) { return; }

        // 受け取ったデータの処理
        if (networkBattleMgr is NetworkBattleMgr) { ((NetworkBattleMgr)networkBattleMgr).ConductReceiveData(receiveData); }
        else { ((NetworkBattleManagerBase)networkBattleMgr).ConductReceiveData(receiveData, isPlayer); }
    }

    /// <summary>
    /// 受信処理リスト
    /// </summary>
    /// <returns>The make data.</returns>

    void ConvertReciveDataToMakeData(NetworkDataURI uri, Dictionary<string, object> datas, bool isPlayer, Wizard.RoomMatch.WatchDataHandler handler)
    {

        // A new object per message, so list fields start empty and nothing carries over from the
        // previous message.
        receiveData = new ReceiveData();
        receiveData.dataUri = uri;

        foreach (var keyAndData in datas)
        {

            switch (keyAndData.Key)
            {
                case "idx": receiveData.idx = ConvertToInt(keyAndData.Value); break;
                case "isSelf":
                    // Only 1 means true. Any other number means false.
                    receiveData.isSelf = (ConvertToInt(keyAndData.Value) == 1) ? true : false;
                    break;
                case "type":
                    receiveData.actionType = (NetworkBattleDataType)ConvertToInt(keyAndData.Value);
                    receiveData.judgeEndType = ConvertToInt(keyAndData.Value);
                    break;
                case "firstCard":
                    ConvertRecive_FirstCard(keyAndData, isPlayer, handler);
                    break;
                case "playIdx":
                    receiveData.playCardIndex = ConvertToInt(keyAndData.Value);
                    break;
                case "uList":
                    receiveData.unapprovedList = MakeReceiveCardDataList(keyAndData.Value as List<object>, networkBattleMgr, handler);
                    // The before-place is taken only when at least one entry arrived. Otherwise it
                    // keeps its default.
                    if (receiveData.unapprovedList.Count > 0)
                    {
                        receiveData.beforePlaceStateUnapproved = NetworkBattleTool.GetCardPlaceState(networkBattleMgr.BattleEnemy, receiveData.unapprovedList.First().Index);
                    }
                    break;
                case "oppoTargetList":
                    // Flattens every target entry into one dictionary. Dictionary.Add throws if
                    // two entries carry the same key, so only lists where each key appears once
                    // parse.
                    Dictionary<string, object> combineDict = new Dictionary<string, object>();
                    List<object> targetList = keyAndData.Value as List<object>;
                    foreach (var obj in targetList)
                    {
                        var json = obj as Dictionary<string, object>;

                        var jsonKey = NetworkPram.targetIdx.ToString();
                        if (json.ContainsKey(jsonKey))
                            combineDict.Add(jsonKey, ConvertToInt(json[jsonKey]));

                        jsonKey = NetworkPram.isSelf.ToString();
                        if (json.ContainsKey(jsonKey))
                            combineDict.Add(jsonKey, ConvertToInt(json[jsonKey]));
                    }
                    if (isPlayer) { receiveData.playActions = combineDict; } else { receiveData.oppoActions = combineDict; }
                    break;
                case "battleFinish":
                    receiveData.oppoActions = keyAndData.Value as Dictionary<string, object>;
                    break;
                case "chatStamp":
                    Dictionary<string, object> chatStampReceive = keyAndData.Value as Dictionary<string, object>;
                    if (isPlayer) { receiveData.playChatStamp = ConvertToInt(chatStampReceive["stamp"]); } else { receiveData.oppoChatStamp = ConvertToInt(chatStampReceive["stamp"]); }
                    break;
                case "isWin":
                    // Any nonzero value counts as a win. Only 0 gives false.
                    receiveData.isWin = receiveData.retireWin = (ConvertToInt(keyAndData.Value) == 0) ? false : true;
                    break;
                case "knownList":
                    receiveData.knownCardList = MakeReceiveCardDataList(keyAndData.Value as List<object>, networkBattleMgr, handler);
                    // An empty known list is still stored. It is only logged.
                    if (receiveData.knownCardList.Count() == 0)
                    {
                        Debug.LogError("knownCardList Not ");
                    }
                    break;
            }

        }

    }

    // The redraw sent by the opponent: the indices of its hand after the mulligan.
    protected virtual void ConvertRecive_FirstCard(KeyValuePair<string, object> data, bool isPlayer, Wizard.RoomMatch.WatchDataHandler handler)
    {
        receiveData.opponentMulliganAfterCardIndices = new List<int>();
        foreach (var indecObj in data.Value as List<object>)
        {
            receiveData.opponentMulliganAfterCardIndices.Add(Convert.ToInt32(indecObj));
        }
    }

    protected virtual int ConvertToInt(object value)
    {
        return Convert.ToInt32(value);
    }

    public void ReceiveStop()
    {
        receiveStop = true;
    }

    public void FinishSetupVirtualCardLibrary()
    {
        OnFinishSetupVirtualCard.Call();
    }

    /// <summary>
    /// Keeps the received order, so position n in the result matches entry n of the message.
    /// </summary>
    List<CardDataModel> MakeReceiveCardDataList(List<object> cardData, BattleMgrBase mgr, Wizard.RoomMatch.WatchDataHandler handler)
    {
        List<CardDataModel> moveCardList = new List<CardDataModel>();
        foreach (var tmp in cardData)
        {
            moveCardList.Add(
                MakeReceiveCardData(tmp, mgr, handler));
        }
        return moveCardList;
    }

    /// <summary>
    /// Keys missing from an entry leave defaults. A missing index stays 0 and is only logged.
    /// </summary>
    protected virtual CardDataModel MakeReceiveCardData(object cardData, BattleMgrBase mgr, Wizard.RoomMatch.WatchDataHandler handler)
    {
        return MakeReceiveCardData(cardData, mgr);
    }

    CardDataModel MakeReceiveCardData(object cardData, BattleMgrBase mgr)
    {

        var json = cardData as Dictionary<string, object>;

        CardDataModel cardDataMode = new CardDataModel();

        if (json.ContainsKey(MoveListParam.idx.ToString()))
        {
            cardDataMode.Index = ConvertToInt(json[MoveListParam.idx.ToString()]);
        }
        else
        {
            Debug.LogError("BaseMakeReceiveCardData Not idx ");
        }
        if (json.ContainsKey(MoveListParam.card_id.ToString()))
        {
            cardDataMode.CardId = ConvertToInt(json[MoveListParam.card_id.ToString()]);
        }

        if (json.ContainsKey(MoveListParam.to.ToString()))
        {
            cardDataMode.toState = (NetworkCardPlaceState)ConvertToInt(json[MoveListParam.to.ToString()]);
        }
        if (json.ContainsKey(MoveListParam.isSelf.ToString()))
        {
            cardDataMode.isSelf = (ConvertToInt(json[MoveListParam.isSelf.ToString()]) == 1) ? false : true;
        }
        if (json.ContainsKey(MoveListParam.skillIdx.ToString()))
        {
            cardDataMode.skillIndex = ConvertToInt(json[MoveListParam.skillIdx.ToString()]);
        }
        if (json.ContainsKey(MoveListParam.cost.ToString()))
        {
            cardDataMode.playCardCost = ConvertToInt(json[MoveListParam.cost.ToString()]);
        }
        // fromState is derived from the local board at parse time, not from the message. With a
        // null manager it keeps its default.
        if (mgr != null) { cardDataMode.fromState = NetworkBattleTool.GetCardPlaceState(mgr.GetBattlePlayer(cardDataMode.isSelf), cardDataMode.Index); }

        return cardDataMode;
    }
    #endregion

}
#endregion
