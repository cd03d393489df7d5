/*
 * Turns the actions registered during a card play or an echo into a string-keyed dictionary for
 * the network battle. MakeSendCardData and MakeEchoData both go through MakeCommonCardData. That
 * method first adds the played and target card indexes, then lot library data from the converter.
 * It next drops state-change entries that repeat a lot-move or condition entry, and then builds
 * the ordered command list and the optional unapproved move list. The two lists are held by
 * reference from the constructor, so the removal step changes the caller's list. The battle
 * manager is asked to clear its registered cards only after the dictionary is built.
 */
using System.Collections.Generic;

/// <summary>
/// 送付するカードデータを作成するクラス
/// </summary>
public class SendCardDataMaker
{
	/// <summary>
	/// Battle manager that supplies the converter and whose ClearRegisterCardList runs after each
	/// build.
	/// </summary>
	private NetworkBattleMgr battleMgr;
	/// <summary>
	/// Registered actions, held by reference; their order sets the order of orderList, and
	/// DefecateDuplicationCard removes entries from it in place.
	/// </summary>
	private List<RegisterActionBase> registerCardList;
	/// <summary>
	/// Unapproved moves, held by reference; each entry becomes one uList element, and the uList key
	/// is sent only when this list has entries.
	/// </summary>
	private List<RegisteUnapproved> registerUnapprovedList;
    /// <summary>
    /// Converter created once per maker; it builds the lotLibrary part from the registered actions.
    /// </summary>
    private SpecialEchoDataConverter specialEchoDataConverter;
	
	// 送付データを作成するマネージャーとレジストされたカードのリストを設定
	public SendCardDataMaker( NetworkBattleMgr battlemgr, List<RegisterActionBase> registerList, List<RegisteUnapproved> unapprovedList, NetworkBattleData networkBattleData ){
		// The lists are stored as given, not copied, so items the caller adds later are seen by
		// every following build.
		this.battleMgr = battlemgr;
		this.registerCardList = registerList;
		this.registerUnapprovedList = unapprovedList;
        // The converter is set up here once, so the setup call runs before any
        // MakeUnapprovedEchoLibrary call in MakeCommonCardData.
        this.specialEchoDataConverter = new SpecialEchoDataConverter( this.battleMgr );
        this.specialEchoDataConverter.SetupVirtualCardLibraryStart();
    }

	/// <summary>
	/// Both parameters are optional: a null play card sends no playIdx, and a null target card
	/// sends no targetList.
	/// </summary>
	public Dictionary<string,object> MakeSendCardData( BattleCardBase playCardObj = null,  BattleCardBase targetCardObj = null ){
		int nowCardIndex = -1;
		// とりまplayiから取ってよ
		if (playCardObj != null ) {
			// -1 stays as the marker for "no play card", which SettingTargetCard checks before
			// writing playIdx.
			nowCardIndex = playCardObj.Index;
		}
		var returnData = MakeCommonCardData(nowCardIndex,targetCardObj);
		// Clearing runs after the dictionary is fully built, because every build step reads the
		// registered lists.
		ClearRegisterCards();
        return returnData;
	}

	/// <summary>
	/// エコー情報を作成する.
	/// エコーの場合はplayCardCharaを内部で発見できないので、外部から与える必要がある
	/// </summary>
	public Dictionary<string,object> MakeEchoData( int playCardIdx, NetworkBattleReceiver.ReceiveData receiveData ){
		// No target card is passed, so echo data never carries a targetList; playCardIdx of -1
		// also leaves out playIdx.
		var returnData = MakeCommonCardData( playCardIdx );
		ClearRegisterCards();
		return returnData;
	}

	/// <summary>
	/// 通常・エコー共通で作られるカードデータ作成関数
	/// </summary>
	private Dictionary<string,object> MakeCommonCardData( int nowCardIndex = -1,  BattleCardBase targetCardObj = null ){
		// 通常の送付データを作る
		var dic = SettingTargetCard( nowCardIndex , targetCardObj); // 都度対象カードは違う
        // 引き直し%相手から引いてきたデータ
        var lotLists = this.specialEchoDataConverter.MakeUnapprovedEchoLibrary( this.registerCardList );
        // lotLibrary is added only when the converter returns at least one entry; an empty result
        // leaves the key out.
        if (lotLists.Count >= 1) {
            dic.Add(RealTimeNetworkBattleAgent.CommonParameter.lotLibrary.ToString(), this.specialEchoDataConverter.MakeLotMoveCardData(lotLists));
        }
        // 重複分の排除
        this.DefecateDuplicationCard();
		// 通常データ（代入データ内容）
		dic.Add(RealTimeNetworkBattleAgent.CommonParameter.orderList.ToString(), OrderListCreate());
		// Uリスト
		if (this.registerUnapprovedList.Count >= 1) {
			// The uList key is left out when no unapproved moves are registered, so the receiver
			// can't rely on it being present.
			dic.Add(RealTimeNetworkBattleAgent.CommonParameter.uList.ToString(), MakeUList(this.registerUnapprovedList));
		}
		return dic;
	}

	/// <summary>
	/// 相手カード(送ってるカードから)が誰に対してつかわれるかの情報を加える。
	/// </summary>
	private Dictionary<string,object> SettingTargetCard( int nowCardIndex, BattleCardBase targetCard ){
		// A new dictionary for each call, so MakeCommonCardData adds its later keys to a fresh
		// object.
		Dictionary<string,object> settingDic = new Dictionary<string, object>();
		// 必要な内容
		int isSelfFlag = 0;
		// -1の場合はターゲット扱いしない
		if ( nowCardIndex != -1) {
			// For example, index 3 gives playIdx = 3, while -1 writes no playIdx key.
			settingDic[RealTimeNetworkBattleAgent.NetworkPram.playIdx.ToString()] = nowCardIndex;
		}
		if (targetCard != null) {
			// isSelf is sent as an int: 1 when the target card belongs to the player, otherwise 0.
			isSelfFlag = targetCard.IsPlayer == true ? 1 : 0;
			List<object> keyList = new List<object>();
			Dictionary<string,object> targetDic = new Dictionary<string, object>();
			targetDic[RealTimeNetworkBattleAgent.NetworkPram.targetIdx.ToString()] = targetCard.Index;
			targetDic[RealTimeNetworkBattleAgent.NetworkPram.isSelf.ToString()] = isSelfFlag;
			keyList.Add (targetDic);
			// targetList is always a list holding exactly one dictionary, with targetIdx and
			// isSelf.
			settingDic[RealTimeNetworkBattleAgent.NetworkPram.targetList.ToString()] = keyList;
		}
		return settingDic;
	}


	/// <summary>
	/// レジストされたカードのリストをクリアする
	/// </summary>
	private void ClearRegisterCards(){
		// Delegates to the battle manager; this class does not empty its own list references here.
		battleMgr.ClearRegisterCardList();
	}

	/// <summary>
	/// 送付する情報が存在しているか判定する.
	/// </summary>
	public bool IsExistSendObj(){
		// True as soon as either list has an entry, so an echo that only has unapproved moves
		// still counts as something to send.
		if ( this.registerCardList.Count >= 1 ) {
			return true;
		}
		if ( this.registerUnapprovedList.Count >= 1 ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// UList情報の作成.
	/// </summary>
	private List<object> MakeUList( List<RegisteUnapproved> moveObjs ){
		// One dictionary for each unapproved move, in list order; an empty input gives an empty
		// list, though MakeCommonCardData only calls this when entries exist.
		List<object> uMoveObj = new List<object>();
		// 移動はカード情報
		for (int i = 0; i < moveObjs.Count; i++) {
			Dictionary<string,object> contentDic = new Dictionary<string, object>();
			contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.idx.ToString(),moveObjs[i].stateCard.Index);
			contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.card_id.ToString(),moveObjs[i].stateCard.CardId);
			// Places are enums and are sent as their int values.
			contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.from.ToString(),(int)moveObjs[i].fromPlaceState);
			contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.to.ToString(),(int)moveObjs[i].toPlaceState);
			contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.isSelf.ToString(),moveObjs[i].stateCard.IsPlayer==true?1:0);
			// skillIdx is copied from skillCardIdx unchanged.
			contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.skillIdx.ToString(),moveObjs[i].skillCardIdx);
			uMoveObj.Add(contentDic);
			
		}
		return uMoveObj;
	}

	/// <summary>
	/// 命令リストの作成.
	/// 移動・カードの効果・属性の上昇・能力強化(遺跡等)
	/// </summary>
	private List<object> OrderListCreate(){
		// Each registered action becomes one single-key dictionary, and the key names the command
		// type.
		List<object> sendObj = new List<object>();
		// list生成
		foreach (RegisterActionBase oneCardData in this.registerCardList) {
			Dictionary<string,object> oneContentDic = new Dictionary<string, object>();
			// registerCard内容を参照して判定する
			// 移動処理
			if ( oneCardData is RegisterStateChangeCard )
			{
				oneContentDic.Add(RealTimeNetworkBattleAgent.OrderListParameter.move.ToString(),MakeRegisterStateChangeCard(oneCardData as RegisterStateChangeCard));
			} else if( oneCardData is RegisterConditionCard )
			{
				oneContentDic.Add(RealTimeNetworkBattleAgent.OrderListParameter.condition.ToString(),MakeRegisterConditionCard(oneCardData as RegisterConditionCard));
			} else if( oneCardData is RegisterLotMoveCard )
			{// 引くラベルの移動カードの処理
				oneContentDic.Add(RealTimeNetworkBattleAgent.OrderListParameter.lot.ToString(),MakeRegisterLotMoveCard(oneCardData as RegisterLotMoveCard));
			}
			else if( oneCardData is RegisterToken )
			{// トークン作成系統
				oneContentDic.Add(RealTimeNetworkBattleAgent.OrderListParameter.add.ToString(),MakeRegisterAddCard(oneCardData as RegisterToken));
			}else if( oneCardData is RegisterMetamorphoseData )
			{//カードの変化
				oneContentDic.Add(RealTimeNetworkBattleAgent.OrderListParameter.change.ToString(),MakeRegisterMetamorphoseCard(oneCardData as RegisterMetamorphoseData));
			}else if( oneCardData is RegisterCostChangeCard) 
			{// 能力強化系統(エレメント)
				oneContentDic.Add(RealTimeNetworkBattleAgent.OrderListParameter.enhance.ToString(),MakeRegisterCostChangeCard(oneCardData as RegisterCostChangeCard));
			}else if(  oneCardData is RegisterCostCounteract ) 
			{// カウンター
				oneContentDic.Add(RealTimeNetworkBattleAgent.OrderListParameter.counteract.ToString(),MakeRegisterCostCounteract(oneCardData as RegisterCostCounteract));
			}else if(  oneCardData is RegisterEnhanceTrigger ) 
			{// 相手能力強化トリガー
				oneContentDic.Add(RealTimeNetworkBattleAgent.OrderListParameter.trigger.ToString(),MakeRegisterOpponentEnhanceTrigger(oneCardData as RegisterEnhanceTrigger));
			}else if(  oneCardData is RegisterPlayerParameter ) 
			{// クラスキャラ系統
				oneContentDic.Add(RealTimeNetworkBattleAgent.OrderListParameter.playerParam.ToString(),MakeRegisterClassStatus(oneCardData as RegisterPlayerParameter));
			}else if(  oneCardData is RegisterHalfCostCard )
			{// コストの半減
				var halfCost = oneCardData as RegisterHalfCostCard;
				// Half-cost and extra-turn entries send a bare number rather than a nested
				// dictionary.
				oneContentDic.Add(RealTimeNetworkBattleAgent.OrderListParameter.halfCost.ToString(),halfCost.halfNum);
			}else if(  oneCardData is RegisterExtraTurn )
			{// エキストラターン
				var extraTurn = oneCardData as RegisterExtraTurn;
				oneContentDic.Add(RealTimeNetworkBattleAgent.OrderListParameter.exTurn.ToString(),extraTurn.extraTurnNum);
			}
			// The dictionary is appended even when no type test matched, so such an action shows
			// up as an empty dictionary and the list still keeps one element per action.
			sendObj.Add (oneContentDic);
		}
		return sendObj;
	}

	/// <summary>
	/// 重複しているカードの排除
	/// </summary>
	private void DefecateDuplicationCard(){
		// FindAll builds new lists, so the foreach below walks a separate list while entries are
		// removed from registerCardList.
		List<RegisterLotMoveCard> lotMoveCardDatas = registerCardList.FindAll(x=>x is RegisterLotMoveCard == true).ConvertAll(x=>x as RegisterLotMoveCard);
		List<RegisterConditionCard> conditionDatas = registerCardList.FindAll(x=>x is RegisterConditionCard ==true).ConvertAll(x=>x as RegisterConditionCard);
		List<RegisterStateChangeCard> stateChangeCardDatas = registerCardList.FindAll(x=>x is RegisterStateChangeCard == true).ConvertAll(x=>x as RegisterStateChangeCard);
		foreach (var cardData in stateChangeCardDatas) {
			// 引くカードの中に重複行為があれば
			if( lotMoveCardDatas.Find(x=>x.index == cardData.stateCard.Index && x.isSelf == cardData.stateCard.IsPlayer && x.toPlaceState == cardData.toPlaceState) != null)
			{
				// 重複行為をしていたら捨てる
				registerCardList.Remove(cardData);
			}
			// Same test against condition entries; if both tests match, the second Remove finds
			// nothing and leaves the list unchanged. Only state-change entries are ever removed.
			if( conditionDatas.Find(x=>x.index == cardData.stateCard.Index && x.isSelf == cardData.stateCard.IsPlayer && x.toPlaceState == cardData.toPlaceState) != null)
			{
				// 重複行為をしていたら捨てる
				registerCardList.Remove(cardData);
			}

		}

	}
	//-----------------------------------------------------------------------
	// 各命令データ作成

	/// <summary>
	/// ステータス変化カード移動情報を作る
	/// </summary>
	private Dictionary<string,object> MakeRegisterStateChangeCard( RegisterStateChangeCard moveCardData ){
		// Sends index, from, to and side, but no card_id.
		Dictionary<string,object> contentDic = new Dictionary<string, object>();
		contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.idx.ToString(),moveCardData.stateCard.Index);
		contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.from.ToString(),(int)moveCardData.fromPlaceState);
		contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.to.ToString(),(int)moveCardData.toPlaceState);
		contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.isSelf.ToString(),moveCardData.stateCard.IsPlayer==true?1:0);
		return contentDic;
	}

	/// <summary>
	/// Uカード移動情報を作る
	/// </summary>
	private Dictionary<string,object> MakeRegisterUnapprovedCard( RegisteUnapproved moveCardData ){

		// Same keys as a uList element except card_id.
		Dictionary<string,object> contentDic = new Dictionary<string, object>();
		contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.idx.ToString(),moveCardData.stateCard.Index);
		contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.from.ToString(),(int)moveCardData.fromPlaceState);
		contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.to.ToString(),(int)moveCardData.toPlaceState);
		contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.isSelf.ToString(),moveCardData.stateCard.IsPlayer==true?1:0);
		contentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.skillIdx.ToString(),moveCardData.skillCardIdx);
		return contentDic;
	}


	/// <summary>
	/// 条件情報の格納
	/// </summary>
	private Dictionary<string,object> MakeRegisterConditionCard( RegisterConditionCard conditionData ){
		// No card index is sent; the move is given only by places, side, the random value and the
		// condition state cast to int.
		Dictionary<string,object> effectContentDic = new Dictionary<string, object>();

		effectContentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.from.ToString(),(int)conditionData.fromPlaceState);
		effectContentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.to.ToString(),(int)conditionData.toPlaceState);
		effectContentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.isSelf.ToString(),conditionData.isSelf==true?1:0);
		effectContentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.rand.ToString (),conditionData.random);
		effectContentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.condition.ToString(),(int)conditionData.conditionState);
		return effectContentDic;
	}

	/// <summary>
	/// 引くラベル用情報格納
	/// </summary>
	private Dictionary<string,object> MakeRegisterLotMoveCard( RegisterLotMoveCard lotData ){
		// Like the condition entry, but with the library index in place of the condition.
		Dictionary<string,object> lotMoveContentDic = new Dictionary<string, object>();
		lotMoveContentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.from.ToString(),(int)lotData.fromPlaceState);
		lotMoveContentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.to.ToString(),(int)lotData.toPlaceState);
		lotMoveContentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.isSelf.ToString(),lotData.isSelf==true?1:0);
		lotMoveContentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.rand.ToString (),lotData.random);
		lotMoveContentDic.Add(RealTimeNetworkBattleAgent.LotMoveParamater.library.ToString(),lotData.libraryIdx);
		return lotMoveContentDic;
	}


	/// <summary>
	/// 追加カードの情報格納.
	/// </summary>
	private Dictionary<string,object> MakeRegisterAddCard( RegisterToken addCardData ){
		// No from key is sent, only the destination of the new card.
		Dictionary<string,object> addContentDic = new Dictionary<string, object>();
		addContentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.idx.ToString(),addCardData.cardObj.Index);// 追加するカードの場所
		addContentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.card_id.ToString(),addCardData.cardObj.CardId);
		addContentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.to.ToString(),(int)addCardData.toPlaceState);
		addContentDic.Add(RealTimeNetworkBattleAgent.MoveListParam.isSelf.ToString(),addCardData.cardObj.IsPlayer==true?1:0);
		return addContentDic;
	}

	/// <summary>
	/// 変化カードの情報送付
	/// </summary>
	private Dictionary<string,object> MakeRegisterMetamorphoseCard( RegisterMetamorphoseData metamorphoseData ){
		Dictionary<string,object> metamorphoseContentDic = new Dictionary<string, object>();
		// 場所
		metamorphoseContentDic.Add(RealTimeNetworkBattleAgent.ChangeListParameter.idx.ToString(),metamorphoseData.idx);
		// 後データ
		Dictionary<string,object> afterDic = new Dictionary<string, object>();
		// The after values are nested under one key: card_id, cost and char_type.
		afterDic.Add(RealTimeNetworkBattleAgent.ChangeListParameter.card_id.ToString(),metamorphoseData.afterId);
		afterDic.Add(RealTimeNetworkBattleAgent.ChangeListParameter.cost.ToString(),metamorphoseData.afterCost);
		afterDic.Add(RealTimeNetworkBattleAgent.ChangeListParameter.char_type.ToString(),metamorphoseData.afterCharaType);
		metamorphoseContentDic.Add(RealTimeNetworkBattleAgent.ChangeListParameter.after.ToString(),afterDic);
		// その相手か自分か
		metamorphoseContentDic.Add(RealTimeNetworkBattleAgent.ChangeListParameter.isSelf.ToString(),metamorphoseData.isPlayer==true?1:0);
		return metamorphoseContentDic;
	}

	/// <summary>
	/// エネルギー増減カードの送付データ
	/// </summary>
	private Dictionary<string,object> MakeRegisterCostChangeCard( RegisterCostChangeCard enhanceData ){
		Dictionary<string,object> enhancedContentDic = new Dictionary<string, object>();
		// 対象
		enhancedContentDic.Add(RealTimeNetworkBattleAgent.CostChangeListParameter.idx.ToString(),(enhanceData.index));
		// 計算内容
		switch (enhanceData.costChangeType) {
		case RegisterCostChangeCard.CostChangeType.addCost:
			enhancedContentDic.Add(RealTimeNetworkBattleAgent.CostChangeListParameter.addCost.ToString(),enhanceData.costVal);
			break;
		case RegisterCostChangeCard.CostChangeType.setCost:
			enhancedContentDic.Add(RealTimeNetworkBattleAgent.CostChangeListParameter.setCost.ToString(),enhanceData.costVal);
			break;
		}

		// その相手か自分か
		enhancedContentDic.Add(RealTimeNetworkBattleAgent.CostChangeListParameter.isSelf.ToString(),enhanceData.isSelf==true?1:0);
		return enhancedContentDic;
	}

	/// <summary>
	/// カウンターカードに送る情報.
	/// </summary>
	private Dictionary<string,object> MakeRegisterCostCounteract( RegisterCostCounteract counteract ){
		Dictionary<string,object> counteractContentDic = new Dictionary<string, object>();
		// 対象
		counteractContentDic.Add(RealTimeNetworkBattleAgent.CostCounteractListParameter.idx.ToString(),counteract.index);
		// The element key carries costIndex.
		counteractContentDic.Add(RealTimeNetworkBattleAgent.CostCounteractListParameter.element.ToString(),counteract.costIndex);
		// その相手か自分か
		counteractContentDic.Add(RealTimeNetworkBattleAgent.CostCounteractListParameter.isSelf.ToString(),counteract.isSelf==true?1:0);
		return counteractContentDic;
	}

	/// <summary>
	/// 相手強化トリガーデータ
	/// </summary>
	private Dictionary<string,object> MakeRegisterOpponentEnhanceTrigger( RegisterEnhanceTrigger opponentEnhanceTrigger ){
		Dictionary<string,object> classStatusContentDic = new Dictionary<string, object>();
		// A spellboost sub-dictionary is added only for a count of 1 or more; for example count 0
		// with revengeFlag false sends only isSelf.
		if ( opponentEnhanceTrigger.spellBoostCount >= 1 ) {
			Dictionary<string,object> enhanceData = new Dictionary<string, object>();
			enhanceData.Add(RealTimeNetworkBattleAgent.OpponentEnhanceTriggerParameter.chargeCount.ToString(),opponentEnhanceTrigger.spellBoostCount);
			enhanceData.Add(RealTimeNetworkBattleAgent.OpponentEnhanceTriggerParameter.targetIdx.ToString(),opponentEnhanceTrigger.spellBoostIndex);
			classStatusContentDic.Add(RealTimeNetworkBattleAgent.OpponentEnhanceTriggerParameter.spellboost.ToString(),enhanceData);
		}
		// revengeFlag decides whether the key is present, and the value sent is the separate
		// revenge field.
		if ( opponentEnhanceTrigger.revengeFlag ) {
			// とりあえずbool的な。
			classStatusContentDic.Add(RealTimeNetworkBattleAgent.OpponentEnhanceTriggerParameter.revenge.ToString(),opponentEnhanceTrigger.revenge);
		}

		// その相手か自分か
		classStatusContentDic.Add(RealTimeNetworkBattleAgent.OpponentEnhanceTriggerParameter.isSelf.ToString(),opponentEnhanceTrigger.isSelf==true?1:0);

		return classStatusContentDic;
	}

	/// <summary>
	/// クラスキャラ用データ作成
	/// </summary>
	private Dictionary<string,object> MakeRegisterClassStatus( RegisterPlayerParameter classStatusData ){
		Dictionary<string,object> classStatusContentDic = new Dictionary<string, object>();
		// addLife is sent as stored, with no range check here.
		classStatusContentDic.Add(RealTimeNetworkBattleAgent.ClassCaharaParameter.addLife.ToString(),classStatusData.addLife);
		// その相手か自分か
		classStatusContentDic.Add(RealTimeNetworkBattleAgent.NetworkPram.isSelf.ToString(),classStatusData.isSelf==true?1:0);
		return classStatusContentDic;
	}


}
