/*
 * Loads the player's full account state at once and rebuilds Data.Load.data from it. Parse creates
 * a new LoadDetail and all its lists and sub-objects, then fills them from the data node in a
 * fixed order: user info, currency, tutorial step, decks, emblems, degrees, sleeves, cards,
 * default decks, rank, promotion match, rank table, class experience table, excluded cards, battle
 * resume flag and login bonuses. The class and class match lists skip LoadDetail and go straight
 * to the DataMgr. Other tasks, such as the reward and mail tasks, later overwrite some currency
 * fields in this same object.
 */
using System;
using System.Collections.Generic;
using LitJson;
using MainGame;

namespace Wizard
{
	/// ロードタスク.
	public class LoadTask : BaseTask
	{
		public LoadTask()
		{
			type = ApiType.Type.Load;
		}

		/// <summary>
		/// パラメータの設定.
		/// </summary>
		public void SetParameter()
		{
			LoadTaskParam param = new LoadTaskParam();
			Params = param;
		}

		/// <summary>
		/// 正常応答による返却されたデータをパースする.
		/// </summary>
		protected override int Parse()
		{
			int errorCode = base.Parse();
			if (errorCode != ErrorCode.OK)
				return errorCode;

            // temp and Data.Load.data point to the same new LoadDetail. The emblem and degree
            // loops add through temp, so the two must stay the same object.
            LoadDetail temp = null;
            temp = Data.Load.data = new LoadDetail();

			// Every list and sub-object is created before any field is read. Because the
			// LoadDetail is already stored in Data.Load.data, a read that throws later leaves a
			// half-filled object there, with empty lists for the parts not reached.
			Data.Load.data.user_info = new UserInfo();
			Data.Load.data.user_crystal_count = new UserCrystalCount();
			Data.Load.data.user_tutorial = new UserTutorial();
			Data.Load.data.user_deck_list = new List<UserDeck>();
			Data.Load.data.acquired_emblem_list = new List<int>();
			Data.Load.data.acquired_degree_list = new List<int>();
			Data.Load.data.user_sleeve_list = new List<int>();
			Data.Load.data.user_card_list = new List<UserCard>();
			Data.Load.data.user_config = new UserConfig();
			
			Data.Load.data.default_deck_list = new List<DefaultDeck>();
			Data.Load.data.user_rank = new UserRank();
			Data.Load.data.user_promotion_match = new UserPromotionMatch();
			Data.Load.data.rank_info_list = new List<RankInfo>();
			Data.Load.data.class_chara_exp_list = new List<ClassCharaExp>();
			Data.Load.data.loading_exclusion_card_list = new List<int>();

            UserInfo userInfo = Data.Load.data.user_info;
            // user_info fields are read without checks, so a missing key or a wrong type throws.
            // The only exception is the country code below.
            JsonData nsUserInfo = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_INFO];
            userInfo.name = nsUserInfo[ResponseNode.RESPONSE_DATA_USER_NAME].ToString();
            userInfo.birth_day = nsUserInfo[ResponseNode.RESPONSE_DATA_USER_BIRTH].ToString();
            userInfo.selected_emblem_id = nsUserInfo[ResponseNode.RESPONSE_DATA_SELECTED_EMBLEM_ID].ToInt();
            userInfo.selected_degree_id = nsUserInfo[ResponseNode.RESPONSE_DATA_SELECTED_DEGREE_ID].ToInt();
            JsonData countryCode = nsUserInfo[ResponseNode.RESPONSE_DATA_COUNTRY_CODE];
            // Only a JSON null country code is turned into an empty string. Name, birthday and the
            // selected ids have no such fallback.
            userInfo.country_code = countryCode == null ? string.Empty : countryCode.ToString();

            Data.Load.data.user_crystal_count.total_crystal = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_CRYSTAL_COUNT][ResponseNode.RESPONSE_DATA_TOTAL_CRYSTAL].ToInt();
            Data.Load.data.user_crystal_count.free_crystal = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_CRYSTAL_COUNT][ResponseNode.RESPONSE_DATA_FREE_CRYSTAL].ToInt();
            // charge_crystal is read from the "crystal" key, while total and free crystals use
            // their own ResponseNode keys.
            Data.Load.data.user_crystal_count.charge_crystal = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_CRYSTAL_COUNT]["crystal"].ToInt();
            Data.Load.data.user_crystal_count.red_ether = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_CRYSTAL_COUNT][ResponseNode.RESPONSE_DATA_RED_ETHER].ToInt();
            Data.Load.data.user_crystal_count.rupy = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_CRYSTAL_COUNT][ResponseNode.RESPONSE_DATA_RUPY].ToInt();

            Data.Load.data.user_tutorial.tutorial_step = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_TUTORIAL][ResponseNode.RESPONSE_DATA_TUTORIAL_STEP].ToInt();

            JsonData unDeckList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_DECK_LIST];
			// Each deck entry becomes one UserDeck in server order. An empty deck list leaves
			// user_deck_list empty but not null.
			for (int cnt = 0; cnt < unDeckList.Count; cnt++)
			{
				JsonData deck = unDeckList[cnt];
				UserDeck ud = new UserDeck();

				// デッキ
				ud.deck_no = (int)deck[ResponseNode.RESPONSE_DATA_DECK_NO];
				ud.class_chara_id = (int)deck[ResponseNode.RESPONSE_DATA_CLASS_ID];
				ud.sleeve_id = (int)deck[ResponseNode.RESPONSE_DATA_SLEEVE_ID];
				ud.deck_name = (string)deck[ResponseNode.RESPONSE_DATA_DECK_NAME];

				// カードID
				JsonData xResponse = deck[ResponseNode.RESPONSE_DATA_CARD_ID_ARRAY];
				// The card ids are copied into a new array of the same length, so an empty card
				// list gives a zero-length array and not null.
				int[] deck_list = new int[xResponse.Count];
				for(int i=0; i< xResponse.Count; i++)
				{
					deck_list[i] = xResponse[i].ToInt();
				}
				ud.card_id_array = deck_list;

				ud.is_complete_deck = (int)deck[ResponseNode.RESPONSE_DATA_IS_COMPLETE_DECK];
				ud.is_available_deck = (int)deck[ResponseNode.RESPONSE_DATA_IS_AVAILABLE_DECK];
				
				// 公式デッキチェックのためのカードIDを保存しておく
				JsonData n_maintenance_card_list = deck[ResponseNode.RESPONSE_DATA_MAINTENANCE_CARD_IDS];
				// Sized from the node's count, so a deck with no such ids gets an empty array that
				// callers can loop over without a null check.
				ud.maintenance_card_ids = new int[n_maintenance_card_list.Count];
				for (int i = 0; i < n_maintenance_card_list.Count; i++)
				{
					ud.maintenance_card_ids[i] = n_maintenance_card_list[i].ToInt();
				}

				Data.Load.data.user_deck_list.Add(ud);
			}

			// エンブレム
            JsonData emblemList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_EMBLEM_LIST];
            for (int cnt = 0; cnt < emblemList.Count; cnt++)
            {
                // Each emblem entry is an object, and only its emblem id is kept. It is added
                // through temp, which is the same object as Data.Load.data.
                temp.acquired_emblem_list.Add((int)emblemList[cnt][ResponseNode.RESPONSE_DATA_EMBLEM_ID]);
            }

            // 称号ID
            JsonData degreeList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_DEGREE_LIST];
            for (int cnt = 0; cnt < degreeList.Count; cnt++)
            {
                // Degree entries are reduced to their degree id in the same way and added through
                // temp.
                temp.acquired_degree_list.Add((int)degreeList[cnt][ResponseNode.RESPONSE_DATA_DEGREE_ID]);
            }

			// スリーブ
			JsonData sleeveList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_SLEEVE_LIST];
			for (int cnt = 0; cnt < sleeveList.Count; cnt++)
			{
				JsonData sleeve = sleeveList[cnt];
				// Only the sleeve id of each entry is kept, so the list can contain the same id
				// more than once if the server sends it twice.
				Data.Load.data.user_sleeve_list.Add((int)sleeve[ResponseNode.RESPONSE_DATA_SLEEVE_ID]);
			}

			// ユーザーカードリスト
			JsonData unCardList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_CARD_LIST];
			for (int cnt = 0; cnt < unCardList.Count; cnt++)
			{
				JsonData xCard = unCardList[cnt];
				UserCard uuc = new UserCard();
				// Each owned card keeps just its id and count. Both must be JSON ints, or the
				// casts throw.
				uuc.card_id = (int)xCard[ResponseNode.RESPONSE_DATA_CARD_ID];
				uuc.number = (int)xCard[ResponseNode.RESPONSE_DATA_NUMBER];

				Data.Load.data.user_card_list.Add(uuc);
			}
			// ClassCharaList / ClassCharaMatchList はサーバー時刻にズレがあると影響が出る可能性があるため、
			// サーバー時間を更新してから取り扱う必要もあり
			// DataMgrへと処理を変更する
			// 参照はDataStorageから行っており、DataMgr経由を前提にしている
			JsonData classChara = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_CLASS_LIST];
			JsonData classCharaMatch = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_RANK_MATCH_LIST];
			// These two lists are passed to the DataMgr and never stored in Data.Load.data, so
			// code that reads them must go through the DataMgr.
			GameMgr.GetIns().GetDataMgrIns().SetClassCharaPrm( classChara, classCharaMatch );

			// デフォルトデッキ
			JsonData defaultDeckList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_DEFAULT_DECK_LIST];
			for (int cnt = 0; cnt < defaultDeckList.Count; cnt++)
			{
				JsonData DefaultDeckApi = defaultDeckList[cnt];
				DefaultDeck mdd = new DefaultDeck();
				// Default decks carry no deck number, sleeve or name, only the class id, card ids
				// and the two flags.
				mdd.class_chara_id = (int)DefaultDeckApi[ResponseNode.RESPONSE_DATA_CLASS_ID];				//	デフォルトデッキのクラスキャラID

				// カードID
				JsonData cardIdList = DefaultDeckApi[ResponseNode.RESPONSE_DATA_CARD_ID_ARRAY];
				int[] deck_list = new int[cardIdList.Count];
				for(int i=0; i< cardIdList.Count; i++)
				{
					deck_list[i] = cardIdList[i].ToInt();
				}
				mdd.card_id_array = deck_list;
				mdd.is_complete_deck = (int)DefaultDeckApi[ResponseNode.RESPONSE_DATA_IS_COMPLETE_DECK];		//	デフォルトデッキの構成完成度
				mdd.is_available_deck = (int)DefaultDeckApi[ResponseNode.RESPONSE_DATA_IS_AVAILABLE_DECK];		//	デフォルトデッキ使用可能フラグ
				Data.Load.data.default_deck_list.Add(mdd);
			}

			// ユーザーランク情報
			if(ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_RANK] != null) 
			{
				// This block runs only when user_rank is present and not null. Otherwise user_rank
				// keeps the defaults of a new UserRank.
				Data.Load.data.user_rank.rank = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_RANK][ResponseNode.RESPONSE_DATA_RANK].ToInt();
				Data.Load.data.user_rank.rank_name = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_RANK][ResponseNode.RESPONSE_DATA_RANK_NAME].ToString();
				// The rank match total and the total win count are read from the data node itself,
				// not from inside user_rank, even though they are stored in user_rank.
				Data.Load.data.user_rank.rank_match_total_count = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_RANK_MATCH_TOTAL_COUNT].ToInt();
				Data.Load.data.user_rank.rank_match_total_win_count = ResponseData[ResponseNode.RESPONSE_DATA_DATA]["user_rank_match_total_win"].ToInt();
				Data.Load.data.user_rank.battle_point = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_RANK][ResponseNode.RESPONSE_DATA_BATTLE_POINT].ToInt();
				Data.Load.data.user_rank.master_point = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_RANK][ResponseNode.RESPONSE_DATA_MASTER_POINT].ToInt();
				Data.Load.data.user_rank.until_next_rank_point = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_RANK][ResponseNode.RESPONSE_DATA_UNTIL_NEXT_RANK_POINT].ToInt();
				Data.Load.data.user_rank.next_rank_necessary_point = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_RANK][ResponseNode.RESPONSE_DATA_NEXT_RANK_NECESSARY_POINT].ToInt();
				Data.Load.data.user_rank.successive_win_number = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_RANK][ResponseNode.RESPONSE_DATA_SUCCESSIVE_WIN_NUMBER].ToInt();
				Data.Load.data.user_rank.is_promotion = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_RANK][ResponseNode.RESPONSE_DATA_IS_PROMOTION].ToInt();
			}

			// 昇格マッチ(ランク戦)実行情報
			if (ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_PRMOTION_MATCH] != null)
			{
				// This block runs only when the promotion match node is present. Note that
				// is_promotion here is read as a boolean, while user_rank.is_promotion above is
				// read with ToInt.
				Data.Load.data.user_promotion_match.match_count = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_PRMOTION_MATCH][ResponseNode.RESPONSE_DATA_MATCH_COUNT].ToInt();
				Data.Load.data.user_promotion_match.battle_result = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_PRMOTION_MATCH][ResponseNode.RESPONSE_DATA_BATTLE_RESULT].ToInt();
				Data.Load.data.user_promotion_match.win = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_PRMOTION_MATCH]["win"].ToInt();
				Data.Load.data.user_promotion_match.lose = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_PRMOTION_MATCH]["lose"].ToInt();
				Data.Load.data.user_promotion_match.is_promotion = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_PRMOTION_MATCH][ResponseNode.RESPONSE_DATA_IS_PROMOTION].ToBoolean();
			}

			// ランク情報
			JsonData rankInfo = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_RANK_INFO];
			for (int cnt = 0; cnt < rankInfo.Count; cnt++)
			{
				JsonData rank = rankInfo[cnt];
				RankInfo rnf = new RankInfo();
				// The rank id from the server is stored in the tier field.
				rnf.tier = rank[ResponseNode.RESPONSE_DATA_RANK_ID].ToInt();
				rnf.rank_name = rank[ResponseNode.RESPONSE_DATA_RANK_NAME].ToString();
				rnf.necessary_point = rank[ResponseNode.RESPONSE_DATA_NECESSARY_POINT].ToInt();
				rnf.accumulate_point = rank[ResponseNode.RESPONSE_DATA_ACCUMULATE_POINT].ToInt();
				rnf.match_count = rank[ResponseNode.RESPONSE_DATA_MATCH_COUNT].ToInt();
				rnf.necessary_win = rank[ResponseNode.RESPONSE_DATA_NECESSARY_WIN].ToInt();
				rnf.reset_lose = rank[ResponseNode.RESPONSE_DATA_RESET_LOSE].ToInt();

				Data.Load.data.rank_info_list.Add(rnf);
			}

			// クラス経験値情報
			JsonData classExp = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_CLASS_EXP];
			// Each entry is one level's row of needed and accumulated experience, kept in server
			// order, with no sorting by level.
			for (int cnt = 0; cnt < classExp.Count; cnt++)
			{
				JsonData exp = classExp[cnt];
				ClassCharaExp cce = new ClassCharaExp();
				cce.level = exp[ResponseNode.RESPONSE_DATA_LEVEL].ToInt();
				cce.necessary_exp = exp[ResponseNode.RESPONSE_DATA_NECESSARY_EXP].ToInt();
				cce.accumulate_exp = exp[ResponseNode.RESPONSE_DATA_ACCUMULATE_EXP].ToInt();
				Data.Load.data.class_chara_exp_list.Add(cce);
			}

			// ロード用除外カードリスト
			JsonData loadExclusionCardList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_LOADING_EXCLUSION_CARD_LIST];
			for(int cnt =0; cnt<loadExclusionCardList.Count; cnt++)
			{
				// Each entry goes through its text form, so numbers and numeric strings both
				// convert, while any other text throws FormatException.
				Data.Load.data.loading_exclusion_card_list.Add(Convert.ToInt32(loadExclusionCardList[cnt].ToString()));
			}

			// 戦闘途中かどうか
			Data.Load.data.is_return_battle = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_IS_RETURN_BATTLE].ToBoolean();
			// login_bonus is optional. Keys.Contains is checked before indexing, so a missing key
			// gives null instead of throwing. Each of normal, continuous and special is built only
			// when its key exists, and a missing one leaves that field at its LoadDetail default.
			JsonData loginBonus = ResponseData[ResponseNode.RESPONSE_DATA_DATA].Keys.Contains("login_bonus") ? ResponseData[ResponseNode.RESPONSE_DATA_DATA]["login_bonus"] : null;
			if (loginBonus != null && loginBonus.Keys.Contains("normal")) Data.Load.data._normalLoginBonusData = new Wizard.UI.LoginBonus.NormalData(loginBonus["normal"]);
			if (loginBonus != null && loginBonus.Keys.Contains("continuous")) Data.Load.data._continuousLoginBonusData = new Wizard.UI.LoginBonus.ContinuousData(loginBonus["continuous"]);
			if (loginBonus != null && loginBonus.Keys.Contains("special")) Data.Load.data._specialLoginBonusData = new Wizard.UI.LoginBonus.SpecialData(loginBonus["special"]);

			return errorCode;
		}

		/// <summary>
		/// サーバーに送信するパラメータ.
		/// </summary>
		public class LoadTaskParam : BaseParam
		{
		}
	}
}
