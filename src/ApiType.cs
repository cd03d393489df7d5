/*
 * Gives each server call, named by the nested Type enum, its relative request path through the
 * static ApiList dictionary, grouped by feature such as cards, decks, friends, matching, the
 * two-pick arena, settings, rankings and debug. Callers look up a Type in ApiList to get a path
 * such as "deck/info"; no path here starts with a slash or names a host. Some enum members have no
 * entry, so the dictionary holds fewer keys than the enum has members. ApiList is built once by
 * its static field initializer, and because a collection initializer calls Add, a repeated key
 * would throw when the class is first initialized.
 */
using System.Collections.Generic;
/// <summary>
/// ApiList is a public, non-readonly static field, so any code can replace it or add and change
/// entries at runtime, and every caller sees the change.
/// </summary>
public class ApiType
{
	/// <summary>
	/// Members have no explicit values, so each one's underlying int is its position counting from
	/// SignUp as 0; adding or removing a member shifts every later value wherever a Type is stored
	/// or compared as an int. ApiList is keyed by member, so its order need not follow this list.
	/// </summary>
	public enum Type {
		//----------
		// 共通系
		//----------
		// サインイン
		SignUp,
		// ロード
		Load,
		// マイページ
		Mypage,
		// チュートリアルデータ更新
		TutorialUpdate,

		//----------
		// カード系
		//----------
		// カード破棄
		CardDestruct,
		// カード作成
		CardCreate,
		// カードフォイル演出
		CardFoil,

		// デッキ情報取得
		DeckInfo,
		// デッキ編集保存
		DeckUpdate,
		// デッキ名変更(解放していないと使えない)
		DeckNameUpdate,
		// デッキセット保存
		DeckSet,

		//----------
		// クエスト系
		//----------
		// ストーリー情報取得
		QuestInfo,
		// ストーリー開始
		QuestStart,
		// ストーリー勝利
		QuestFinish,

		//----------
		// フレンド情報
		//----------
		// フレンド(招待/申請)情報取得
		FriendInfo,
		// フレンド申請情報取得
		SendFriendApplyInfo, 
		// フレンド受信情報取得
		ReceiveFriendApplyInfo, 
		// フレンド申請送信
		FriendApplySend,
		// フレンド申請承認
		FriendApplyApprove,
		// フレンド申請取消
		FriendApplyCancel,
		// フレンド申請全取消
		FriendApplyCancelAll,
		// フレンド申請拒否
		FriendApplyReject, 
		// フレンド申請全拒否
		FriendApplyRejectAll,
		// フレンド解除
		FriendReject,
		// ユーザ検索(作成済みID限定)
		FriendUserSearch, 
		// 一緒に遊んだ履歴
		PlayedTogetherInfo, 
		
		//----------
		// 累計報酬系
		//----------
		// 累計報酬情報取得
		TotalBpInfo,
		// 累計報酬 受け取り
		TotalBpRewardReceive,
		// 累計報酬 一括受け取り
		TotalBpRewardReceiveAll,

		//----------
		// インフォメーション
		//----------
		// メッセージ一覧取得
		InformationTop,
		// メッセージ詳細情報取得
		InformationDetail,

		//----------
		// メールボックス
		//----------
		// メール情報取得
		MailTop,
		// メール既読
		MailRead,
		
		//----------
		// バトル系
		//----------
		// マッチング実行
		RankMatchSetParam, 
		/// <summary>
		/// RankMatchSetParam and RankMatchStart have no ApiList entry; of this trio only
		/// RankMatchFinish maps, to rank_battle/finish, the prefix the RankBattle members below
		/// also use.
		/// </summary>
		RankMatchStart,
		// 成績更新
		RankMatchFinish, 
		// マッチングの初期パラメータ設定
		FreeMatchSetParam,
		// マッチング実行
		FreeMatchStart,
		// 成績更新
		FreeMatchFinish,

		// マッチンググループ3
		RankBattleDoMatching,
		// 対戦準備完了報告
		RankBattleFinishLoad,
		// 強制終了
		RankBattleForceFinish,
		/// <summary>
		/// The FreeBattle members map under free_battle/ (do_matching, finish_load, force_finish),
		/// and FreeMatchFinish above shares that prefix as free_battle/finish.
		/// </summary>
		FreeBattleDoMatching,
		FreeBattleFinishLoad,
		FreeBattleForceFinish,
		/// <summary>
		/// Declared in the free-battle group but mapped to open_room_battle/finish, next to the
		/// OpenRoomBattle members.
		/// </summary>
		OpenRoomMatchFinish,

		// マッチンググループ4
		OpenRoomBattleBattleDoMatching,
		/// <summary>
		/// These map under open_room_battle/ with the name's tail in snake case, e.g.
		/// OpenRoomBattleKickRoom gives open_room_battle/kick_room; OpenRoomBattleBattleDoMatching
		/// above gives open_room_battle/do_matching.
		/// </summary>
		OpenRoomBattleFinishLoad,
		OpenRoomBattleForceFinish,
		OpenRoomBattleCreateRoom,
		OpenRoomBattleCloseRoom,
		OpenRoomBattleKickRoom,
		OpenRoomBattleSetDeck,
		OpenRoomBattleEnterRoom,
		// ルーム(親)から抜ける
		OpenRoomBattleLeaveRoom,

		//----------
		// アリーナ2ピック
		//----------

		ArenaTwoPickTop,
		/// <summary>
		/// Draft-phase calls map under arena_two_pick/; ArenaTwoPickClassCharaChoose maps to
		/// arena_two_pick/class_choose.
		/// </summary>
		ArenaTwoPickEntry,
		ArenaTwoPickClassCharaChoose,
		ArenaTwoPickCardChoose,
		ArenaTwoPickFinish,
		ArenaTwoPickRewardInfo,
		ArenaTwoPickRetire,

		// マッチンググループ1 2ヒック
		ArenaTwoPickDoMatching,
		/// <summary>
		/// Battle-phase two-pick calls use the separate arena_two_pick_battle/ prefix, and
		/// ArenaTwoPickFinishBattle maps to arena_two_pick_battle/finish.
		/// </summary>
		ArenaTwoPickFinishLoad,
		ArenaTwoPickFinishBattle,


		//----------
		// パック系
		//----------

		PackInfo,
		PackOpen,

		//----------
		// スリーブ系
		//----------

		SleeveInfo,
		/// <summary>
		/// SleeveBuy and SleeveSet map to sleeve/buy and sleeve/set; SleeveList further down is a
		/// separate call at sleeve/list.
		/// </summary>
		SleeveBuy,
		SleeveSet,

		//----------
		// ミッション系
		//----------

		MissionInfo,
		MissionReceiveReward,
		MissionRetire,
		MissionBuyAdditionalRight,

		//----------
		// 実績系
		//----------

		AchievementReceiveReward,

		//----------
		// 設定画面
		//----------

		NameUpdate,
		/// <summary>
		/// RegionCodeUpdate shares account/ with NameUpdate, while ConfigUpdate maps to
		/// config/update and CountryCodeSet to config/update_country_code.
		/// </summary>
		RegionCodeUpdate,
		ConfigUpdate,

		//----------
		// デバッグ系
		//----------
		DebugCacheClear,
		/// <summary>
		/// The currency debug calls map to debug/plus_* and debug/reset_*, one pair per currency
		/// name.
		/// </summary>
		DebugPlusRupy,
		DebugPlusFrupy,
		DebugResetRupy,
		DebugResetFrupy,

		/// <summary>
		/// DebugUpdateCard1 and DebugUpdateCard2 map to debug/update_card_1 and
		/// debug/update_card_2.
		/// </summary>
		DebugUpdateCard,
		DebugUpdateCard1,
		DebugUpdateCard2,
		DebugResetCard,
		DebugResetSleeve,
		DebugReleaseClassChara,
		/// <summary>
		/// Unlike its neighbours this one is not under debug/: it maps to
		/// rank_match/add_battle_point, and DebugTutorialUpdate maps to tutorial/debug_update.
		/// </summary>
		DebugAddBattlePoint,
		DebugTutorialUpdate,
		
		//----------
		// ショップ系
		//----------
		PaymentItemList,
		/// <summary>
		/// None of the four Payment members, nor BirthUpdate below, has an ApiList entry, so a
		/// lookup for them finds no path.
		/// </summary>
		PaymentStart,
		PaymentCancel,
		PaymentFinish,

		//----------
		// 初期設定
		//----------
		BirthUpdate,

		//----------
		// 称号
		//----------
		EmblemInfo,
		/// <summary>
		/// Maps to emblem/update_emblem; EmblemInfo maps to emblem/emblem_list.
		/// </summary>
		EmblemUpdate,

		//----------
		// 二つ名
		//----------
		DegreeInfo,
		/// <summary>
		/// Maps to degree/update_degree; DegreeInfo maps to degree/degree_list.
		/// </summary>
		DegreeUpdate,

		// 各種ランキング
		RankMatchTotalWinInfo,
		/// <summary>
		/// Each ranking call has its own path under ranking/, and each *PreviousInfo member maps to
		/// the matching *_previous_info path, e.g. MasterPointPreviousInfo to
		/// ranking/master_point_previous_info.
		/// </summary>
		RankMatchTotalWinPreviousInfo,
		RankMatchClassWinInfo,
		RankMatchClassWinPreviousInfo,
		MasterPointInfo,
		MasterPointPreviousInfo,
		TwoPickWinInfo,
		TwoPickWinPreviousInfo,
		BattlePointInfo,
		MyMasterPointHistories,

		// テレパシーカード獲得情報
		ItemAcquireHistoryInfo,

		// 練習試合設定
		PracticeFinish,

		// 国コード設定
		CountryCodeSet,

		// クライアントログ
		SendTraceLog,

		// デッキインポート、エクスポート
		GenerateDeckCode,
		/// <summary>
		/// This and GenerateDeckCode are the only paths with a query string (deck?format=msgpack
		/// and deck_code?format=msgpack), so any further query parameter must follow with &amp;
		/// rather than ?.
		/// </summary>
		GetDeckInfoFromDeckCode,

		// 戦績報告
		BattleReport,

		// Endpoints that tasks use and the table lacked
		BuildDeckInfo,
		BuildDeckBuy,
		CardProtect,
		EmptyDeckInfo,
		/// <summary>
		/// The invite calls map under invite/; InviteConfigUpdate maps to invite/update_config.
		/// </summary>
		InviteFriend,
		InviteCancel,
		InviteAccept,
		InviteGetList,
		InviteGetFriendList,
		InviteConfigUpdate,
		LeaderSkinInfo,
		LeaderSkinUpdate,
		/// <summary>
		/// Both skin purchases map under leader_skin/, as buy_single and buy_multi_reward.
		/// </summary>
		SkinBuySingle,
		SkinBuyMultiReward,
		/// <summary>
		/// MyPageCodeInput, MypageFinishBattle and MypageRefresh all map under mypage/, whichever
		/// casing their names use.
		/// </summary>
		MyPageCodeInput,
		MypageFinishBattle,
		MypageRefresh,
		OpenRoomInitializeRoomBattle,
		OpenRoomBattleWatch,
		/// <summary>
		/// The open-room two-pick calls, OpenRoomBattle2Pick* included, map under
		/// open_room_two_pick_battle/, e.g. OpenRoom2PickBattleBeginCreateDeck to
		/// open_room_two_pick_battle/begin_create_deck.
		/// </summary>
		OpenRoom2PickBattleSelectClass,
		OpenRoom2PickBattleSelectCard,
		OpenRoom2PickBattleBeginCreateDeck,
		OpenRoom2PickBattleDeckReset,
		OpenRoomBattle2PickBattleDoMatching,
		OpenRoomBattle2PickFinishLoad,
		OpenRoom2PickMatchFinish,
		PracticeInfo,
		RankingPeriodList,
		ReplayInfo,
		ReplayDetail,
		SleeveList,
		/// <summary>
		/// A member added here has a path only once ApiList also gets an entry for it.
		/// </summary>
		TournamentSignup,
	}

	//------------------------
	// APIごとのURL
	//------------------------
	public static Dictionary<ApiType.Type, string> ApiList = new Dictionary<ApiType.Type, string>()
	{
		// ロード
		{Type.Load, "load/index"},

		// マイページ
		{Type.Mypage, "mypage/index"},

		// チュートリアルデータ更新
		{Type.TutorialUpdate, "tutorial/update"},

		// カード破棄
		{Type.CardDestruct, "card/destruct"},
		
		// カード作成
		{Type.CardCreate, "card/create"},
		// カードフォイル演出
		{Type.CardFoil, "card/foil"},
		
		// デッキ情報取得
		{Type.DeckInfo, "deck/info"},
		
		// デッキ編集保存
		{Type.DeckUpdate, "deck/update"},

		// デッキ名変更
		{Type.DeckNameUpdate, "deck/update_name"},

		// デッキセット保存
		{Type.DeckSet, "deck/set_deck_redis"},
		
		//----------
		// ストーリー
		//----------
		// クエスト情報取得
		{Type.QuestInfo, "story/info"},
		// ストーリー開始
		{Type.QuestStart, "story/start"},
		// ストーリー終了
		{Type.QuestFinish, "story/finish"},

		//----------
		// フレンド情報
		//----------
		// フレンド(招待/申請)情報取得
		{Type.FriendInfo, "friend/info"},
		// フレンド申請情報取得
		{Type.SendFriendApplyInfo, "friend/send_apply_info"}, 
		// フレンド受信情報取得
		{Type.ReceiveFriendApplyInfo, "friend/receive_apply_info"}, 
		// フレンド申請送信
		{Type.FriendApplySend, "friend/send_apply"},
		// フレンド申請承認
		{Type.FriendApplyApprove, "friend/approve_apply"},
		// フレンド申請取消
		{Type.FriendApplyCancel, "friend/cancel_apply"},
		// フレンド申請全取消
		{Type.FriendApplyCancelAll, "friend/cancel_apply_all"},
		// フレンド申請拒否
		{Type.FriendApplyReject, "friend/reject_apply"}, 
		// フレンド申請全拒否
		{Type.FriendApplyRejectAll, "friend/reject_apply_all"},
		// フレンド解除
		{Type.FriendReject, "friend/reject_friend"},
		// ユーザ検索(作成済みID限定)
		{Type.FriendUserSearch, "friend/search_user"}, 
		// 一緒に遊んだ履歴
		{Type.PlayedTogetherInfo, "friend/played_together_info"}, 

		//----------
		// 累計報酬系
		//----------
		// 累計報酬情報取得
		{Type.TotalBpInfo, "total_bp_reward/period_info"},
		// 累計報酬 受け取り
		{Type.TotalBpRewardReceive, "total_bp_reward/receive"},
		// 累計報酬 一括受け取り
		{Type.TotalBpRewardReceiveAll, "total_bp_reward/receive_all"},

		//----------
		// インフォメーション
		//----------
		// メッセージ一覧取得
		{Type.InformationTop, "information/top"},
		// メッセージ詳細情報取得
		{Type.InformationDetail, "information/detail/1"},

		//----------
		// メールボックス
		//----------
		// メール情報取得
		{Type.MailTop, "gift/top"},
		// メール既読
		{Type.MailRead, "gift/receive_gift"},

		//----------
		// ランクルールマッチング
		//----------
		// 成績更新
		{Type.RankMatchFinish, "rank_battle/finish"},

		//----------
		// 新マッチング
		//----------
		{Type.RankBattleDoMatching, "rank_battle/do_matching"},
		{Type.RankBattleFinishLoad, "rank_battle/finish_load"},
		{Type.RankBattleForceFinish, "rank_battle/force_finish"},
		{Type.FreeBattleDoMatching, "free_battle/do_matching"},
		{Type.FreeBattleFinishLoad, "free_battle/finish_load"},
		{Type.FreeMatchFinish, "free_battle/finish"},
		{Type.FreeBattleForceFinish, "free_battle/force_finish"},
		{Type.OpenRoomBattleBattleDoMatching, "open_room_battle/do_matching"},
		{Type.OpenRoomBattleFinishLoad, "open_room_battle/finish_load"},
		{Type.OpenRoomMatchFinish, "open_room_battle/finish"},
		{Type.OpenRoomBattleForceFinish, "open_room_battle/force_finish"},
		{Type.OpenRoomBattleCreateRoom, "open_room_battle/create_room"},
		{Type.OpenRoomBattleCloseRoom, "open_room_battle/close_room"},
		{Type.OpenRoomBattleKickRoom, "open_room_battle/kick_room"},
		{Type.OpenRoomBattleSetDeck, "open_room_battle/set_deck"},
		{Type.OpenRoomBattleEnterRoom, "open_room_battle/enter_room"},
		{Type.OpenRoomBattleLeaveRoom, "open_room_battle/leave_room"},

		//----------
		// アリーナ2ピック
		//----------

		{Type.ArenaTwoPickTop, "arena_two_pick/top"},
		{Type.ArenaTwoPickEntry, "arena_two_pick/entry"},
		{Type.ArenaTwoPickClassCharaChoose, "arena_two_pick/class_choose"},
		{Type.ArenaTwoPickCardChoose, "arena_two_pick/card_choose"},
		{Type.ArenaTwoPickFinish, "arena_two_pick/finish"},
		{Type.ArenaTwoPickRewardInfo, "arena_two_pick/reward_info"},
		{Type.ArenaTwoPickRetire, "arena_two_pick/retire"},

		{Type.ArenaTwoPickDoMatching, "arena_two_pick_battle/do_matching"},
		{Type.ArenaTwoPickFinishLoad, "arena_two_pick_battle/finish_load"},
		{Type.ArenaTwoPickFinishBattle, "arena_two_pick_battle/finish"},

		//----------
		// パック系
		//----------

		{Type.PackInfo, "pack/info"},
		{Type.PackOpen, "pack/open"},

		//----------
		// スリーブ系
		//----------

		{Type.SleeveInfo, "sleeve/info"},
		{Type.SleeveBuy, "sleeve/buy"},
		{Type.SleeveSet, "sleeve/set"},

		//----------
		// ミッション系
		//----------

		{Type.MissionInfo, "mission/info"},
		{Type.MissionReceiveReward, "mission/receive_reward"},
		{Type.MissionRetire, "mission/retire"},
		{Type.MissionBuyAdditionalRight, "mission/buy_additional_right"},

		//----------
		// 実績系
		//----------

		{Type.AchievementReceiveReward, "achievement/receive_reward"},

		//----------
		// 設定画面
		//----------

		{Type.NameUpdate, "account/update_name"},
		{Type.RegionCodeUpdate, "account/update_region_code"},
		{Type.ConfigUpdate, "config/update"},

		//----------
		// デバッグ系
		//----------
		{Type.DebugCacheClear, "debug/memcache_flush"},
		{Type.DebugPlusRupy, "debug/plus_rupy"},
		{Type.DebugPlusFrupy, "debug/plus_frupy"},
		{Type.DebugResetRupy, "debug/reset_rupy"},
		{Type.DebugResetFrupy, "debug/reset_frupy"},
		
		{Type.DebugUpdateCard, "debug/update_card"},
		{Type.DebugUpdateCard1, "debug/update_card_1"},
		{Type.DebugUpdateCard2, "debug/update_card_2"},
		{Type.DebugResetCard, "debug/reset_card"},
		{Type.DebugResetSleeve, "debug/reset_sleeve"},
		{Type.DebugReleaseClassChara, "debug/release_class_chara"},
		{Type.DebugAddBattlePoint, "rank_match/add_battle_point"},
		{Type.DebugTutorialUpdate, "tutorial/debug_update"},

		//----------
		// 称号
		//----------
		{Type.EmblemInfo, "emblem/emblem_list"},
		{Type.EmblemUpdate, "emblem/update_emblem"},

		{Type.DegreeInfo, "degree/degree_list"},
		{Type.DegreeUpdate, "degree/update_degree"},

		// 各種ランキング
		{Type.RankMatchTotalWinInfo, "ranking/rank_match_total_win_info"},
		{Type.RankMatchTotalWinPreviousInfo, "ranking/rank_match_total_win_previous_info"},
		{Type.RankMatchClassWinInfo, "ranking/rank_match_class_win_info"},
		{Type.RankMatchClassWinPreviousInfo, "ranking/rank_match_class_win_previous_info"},
		{Type.MasterPointInfo, "ranking/master_point_info"},
		{Type.MasterPointPreviousInfo, "ranking/master_point_previous_info"},
		{Type.TwoPickWinInfo, "ranking/two_pick_win_info"},
		{Type.TwoPickWinPreviousInfo, "ranking/two_pick_win_previous_info"},
		{Type.BattlePointInfo, "ranking/battle_point_info"},
		{Type.MyMasterPointHistories, "ranking/my_master_point_histories"},

		// テレパシーカード獲得情報
		{Type.ItemAcquireHistoryInfo, "item_acquire_history/info"},

		// 練習試合終了時の処理
		{Type.PracticeFinish, "practice/finish"},

		//国コード設定
		{Type.CountryCodeSet, "config/update_country_code"},

		// クライアントログ
		{Type.SendTraceLog, "rank_battle/add_client_log"},

		// デッキインポート、エクスポート
		{Type.GenerateDeckCode, "deck_code?format=msgpack"},
		{Type.GetDeckInfoFromDeckCode, "deck?format=msgpack"},

		// 戦績報告
		{Type.BattleReport, "report/battle_report"},

		// Endpoints that tasks use and the table lacked
		{Type.BuildDeckInfo, "build_deck/info"},
		{Type.BuildDeckBuy, "build_deck/buy"},
		{Type.CardProtect, "card/protect"},
		{Type.EmptyDeckInfo, "deck/empty_deck_info"},
		{Type.InviteFriend, "invite/invite_friend"},
		{Type.InviteCancel, "invite/cancel"},
		{Type.InviteAccept, "invite/accept"},
		{Type.InviteGetList, "invite/get_list"},
		{Type.InviteGetFriendList, "invite/get_friend_list"},
		{Type.InviteConfigUpdate, "invite/update_config"},
		{Type.LeaderSkinInfo, "leader_skin/info"},
		{Type.LeaderSkinUpdate, "leader_skin/update"},
		{Type.SkinBuySingle, "leader_skin/buy_single"},
		{Type.SkinBuyMultiReward, "leader_skin/buy_multi_reward"},
		{Type.MyPageCodeInput, "mypage/code_input"},
		{Type.MypageFinishBattle, "mypage/finish_battle"},
		{Type.MypageRefresh, "mypage/refresh"},
		{Type.OpenRoomInitializeRoomBattle, "open_room_battle/initialize_room_battle"},
		{Type.OpenRoomBattleWatch, "open_room_battle/watch"},
		{Type.OpenRoom2PickBattleSelectClass, "open_room_two_pick_battle/select_class"},
		{Type.OpenRoom2PickBattleSelectCard, "open_room_two_pick_battle/select_card"},
		{Type.OpenRoom2PickBattleBeginCreateDeck, "open_room_two_pick_battle/begin_create_deck"},
		{Type.OpenRoom2PickBattleDeckReset, "open_room_two_pick_battle/deck_reset"},
		{Type.OpenRoomBattle2PickBattleDoMatching, "open_room_two_pick_battle/do_matching"},
		{Type.OpenRoomBattle2PickFinishLoad, "open_room_two_pick_battle/finish_load"},
		{Type.OpenRoom2PickMatchFinish, "open_room_two_pick_battle/finish"},
		{Type.PracticeInfo, "practice/info"},
		{Type.RankingPeriodList, "ranking/period_list"},
		{Type.ReplayInfo, "replay/info"},
		{Type.ReplayDetail, "replay/detail"},
		{Type.SleeveList, "sleeve/list"},
		{Type.TournamentSignup, "tournament/signup"},
	};
	
}
