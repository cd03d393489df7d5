/*
 * Holds network lookup tables: a fixed map of server result codes that need only a closable
 * dialog, and the maintenance codes for whole features and for each class and level of practice
 * battles. IsCloseOnlyDialogError is the only reader of the map, and
 * NetworkUI.isCloseDialogGroupError passes result codes straight to it.
 */
using System.Collections.Generic;
using Wizard.ErrorDialog;

namespace Wizard
{
    public static class NetworkDefine
	{
		/// <summary>
		/// Maps each result code to its name string. Only the presence of the key matters to the
		/// lookup, and each value must stay non-empty or the code reads as absent. A repeated code
		/// in this initializer makes Dictionary.Add throw when the class is first used, so add each
		/// code only once.
		/// </summary>
		static Dictionary<int, string>	closeDialogErrorCode = new Dictionary<int, string>
		{
			// カード破壊(数字が無い)
			{	1401,	"RC_CARD_NUMBER_DESTRUCT_ERROR"				},	//	カード破壊で破壊数の取得ができませんでした
			{	1402,	"RC_CARD_NOT_DESTRUCT_ERROR"				},	//	カードが破壊できませんでした
																					// カード作成(数字がある)
			{	1403,	"RC_CARD_NOT_CREATE_ERROR"					},	//	カードが作成できませんでした
																					// ルーピー不足
			{	1026,	"RC_RED_ETHER_NOT_ENOUGH_ERROR"				},	//	ルーピーが足りませんでした。
																					// フレンド申請
			{	1551,	"RC_FRINED_COUNT_OVER_ERROR"				},	//	あなたのフレンド人数が上限に達していますので、フレンドを増やすことはできません。
			{	1552,	"RC_PARTNER_FRIEND_COUNT_OVER_ERROR"		},	//	相手のフレンド人数が上限に達していますので、フレンドに追加することはできません。
			{	1553,	"RC_IS_FRIEND_ERROR"						},	//	既にフレンドです。
			{	1554,	"RC_REQUEST_MAX_ERROR"						},	//	あなたの送信数が上限に達していますので、フレンド申請ができません。申請済みフレンドからの返事をお待ちください。
			{	1555,	"RC_IS_FRIEND_APPLY_ERROR"					},	//	既にフレンドへ申請済みです
			{	1556,	"RC_GET_UNREAD_FRIEND_REQUEST"				},	//	他のプレイヤーからのフレンド申請が届いていますので、承認または却下を行なってください。
			{	1557,	"RC_SEARCH_USER_NOT_FOUND"					},	//	指定したプレイヤーは見つかりませんでした
			{	1558,	"RC_FRIEND_UNREAD_REQUEST_MAX_ERROR"		},	//	相手のフレンド申請受信上限に達していますので、申請受取に失敗しました。
			{	1559,	"RC_FRIEND_APPLY_NOT_FOUND_ERROR"			},	//	申請済みフレンドが見つかりませんでした
			{	1560,	"RC_FRIEND_DENY_NOT_FOUND_ERROR"			},	//	受信フレンドが見つからなかったため、却下できませんでした
			{	1561,	"RC_FRIEND_CANSEL_NOT_FOUND_ERROR"			},	//	申請済みフレンドが見つからなかったため、キャンセルできませんでした
			{	1562,	"RC_FRIEND_ACCEPT_NOT_FOUND_ERROR"			},	//	受信フレンド申請が見つかりませんでした
																				// プレゼント
			{	1601,	"RC_NG_PRESENT_INVALID_ACCESS"				},	//	該当のプレゼントは無効です。
																				// Ngワードチェック
			{	207,	"RC_NG_WORD_ERROR"							},	//	入力された文字の中に使用できない文字が含まれています
																				// プレゼント受け取り
			{	2001,	"RC_PRESENT_RECEIVE_ERROR_NO_PRESRNT"		},	//	受取対象の贈り物がありません
																				// ItemBoxExpandItem
			{	2051,	"RC_NOT_ENOUGH_ERROR"						},	//	不足アイテムがあります
																				// ItemBoxExpandItem
			{	2102,	"RC_STAMINA_MAX_ERROR"						},
			{	2103,	"RC_USER_STATUS_ERROR"						},	//	ユーザの状態に誤りがある
																				// 課金処理
			{	300,	"RC_PAYMENT_HISTORY_ERROR"					},	//	購入履歴のチェックエラー
			{	301,	"RC_PAYMENT_ALREADY_ERROR"					},	//	レシートトランザクションからの購入済み
			{	302,	"RC_PRODUCT_DATA_CSV_ERROR"					},	//	商品アドオンデータエラー
			{	303,	"RC_PAYMENT_RECEIPT_ERROR"					},	//	レシートのチェックエラー
			{	304,	"RC_PAYMENT_LIMIT_ERROR"					},	//	年齢_課金上限エラー
			{	305,	"RC_PAYMENT_TIMEOUT_ERROR"					},	//	購入処理のタイムアウト
			{	306,	"RC_PAYMENT_RESPONSE_ERROR"					},	//	購入処理のレスポンスエラー
			{	307,	"RC_PAYMENT_AGE_GROUP_ERROR"				},	//	年齢_課金上限が設定されておらず、初回の課金可能額を超えて課金
			{	308,	"RC_PAYMENT_VALIDATION_ERROR"				},
																				// トランスファー
			{	513,	"RC_TRANSITION_CODE_NODATA_ERROR"			},	//	該当トランスワードのデータがありません
			{	514,	"RC_TRANSITION_CODE_PUBLIC_ERROR"			},	//	そのトランスワードは未公開です
			{	515,	"RC_TRANSITION_CODE_EXPIRE_ERROR"			},	//	そのトランスワードは、使用可能期間外です
																				// メールアドレス連携
			{	530,	"RC_EMAIL_VALIDATION_ERROR"					},	//	入力されたメールアドレスが正しくありません。
			{	531,	"RC_EMAIL_SEND_ERROR"						},	//	入力されたメールアドレスにメールの送信が出来ませんでした。
		};

		/// <summary>
		/// Returns true exactly when the code is a key in the map. For 1553 it finds
		/// RC_IS_FRIEND_ERROR and returns true; for 9999 it finds nothing and returns false.
		/// </summary>
		public static bool IsCloseOnlyDialogError(int ResultCode)
		{
			// Starts as string.Empty, but TryGetValue overwrites it with null on a miss, which
			// IsNullOrEmpty also treats as absent.
			string code = string.Empty;
			closeDialogErrorCode.TryGetValue(ResultCode, out code);
			return string.IsNullOrEmpty(code) == false;
		}

		/// <summary>
		/// The values are fixed codes matched against server results, so they must not be
		/// renumbered. The whole-feature entries run from 2001 to 2022.
		/// </summary>
		public enum MAINTENANCE_TYPE
		{
			PROFILE_MAINTENANCE = 2001, // プロフィール
			MYPAGE_MAINTENANCE = 2002, // MyPage
			GIFT_MAINTENANCE = 2003, // プレゼント
			SIGNUP_MAINTENANCE = 2004, // ユーザー登録
			PAYMENT_MAINTENANCE_iOS = 2005, // 課金(iOS)
			PAYMENT_MAINTENANCE_ANDROID = 2006, // 課金(Android)
			CARDPACK_MAINTENANCE = 2007, // パック
			SLEEVE_MAINTENANCE = 2008, // スリーブ
			ACHIEVEMENT_MAINTENANCE = 2009, // 実績
			MISSION_MAINTENANCE = 2010, // ミッション
			BP_POINT_MAINTENANCE = 2011, // BPポイント
			FREEBATTLE_MAINTENANCE = 2012, // フリー対戦
			RANKBATTLE_MAINTENANCE = 2013, // ランクバトル対戦
			ROOMBATTLE_MAINTENANCE = 2014, // ルーム対戦
			STORY_MAINTENANCE = 2015, // ストーリー対戦
			PRACTICE_MAINTENANCE = 2016, // 練習対戦
			ARENA_MAINTENANCE = 2017, // アリーナ
			CARD_MAINTENANCE = 2018, // カード
			DECK_MAINTENANCE = 2019, // デッキ
			TUTORIAL_MAINTENANCE = 2020, // チュートリアル
			ACCOUNT_MAINTENANCE = 2021, // アカウント
			FRIEND_MAINTENANCE = 2022, // フレンド
			/// <summary>
			/// The practice entries follow the pattern shown in their names: the third digit picks
			/// the class, from 1 for ELF up to 7 for BISHOP, and the last digit picks the level, 1
			/// for beginner, 2 for medium and 3 for hard. For example, 2243 is DRAGON hard.
			/// </summary>
			PRACTICE_ELF_BEGGINER_MAINTENANCE = 2211, // 2211	練習対戦-エルフ　VS　初級	
			PRACTICE_ELF_MEDIUM_MAINTENANCE = 2212, // 2212	練習対戦-エルフ　VS　中級	
			PRACTICE_ELF_HARD_MAINTENANCE = 2213, // 2213	練習対戦-エルフ　VS　上級	
			PRACTICE_ROYAL_BEGGINER_MAINTENANCE = 2221, // 2221	練習対戦-ロイヤル　VS　初級	
			PRACTICE_ROYAL_MEDIUM_MAINTENANCE = 2222, // 2222	練習対戦-ロイヤル　VS　中級	
			PRACTICE_ROYAL_HARD_MAINTENANCE = 2223, // 2223	練習対戦-ロイヤル　VS　上級	
			PRACTICE_WITCH_BEGGINER_MAINTENANCE = 2231, // 2231	練習対戦-ウィッチ　VS　初級	
			PRACTICE_WITCH_MEDIUM_MAINTENANCE = 2232, // 2232	練習対戦-ウィッチ　VS　中級	
			PRACTICE_WITCH_HARD_MAINTENANCE = 2233, // 2233	練習対戦-ウィッチ　VS　上級	
			PRACTICE_DRAGON_BEGGINER_MAINTENANCE = 2241, // 2241	練習対戦-ドラゴン　VS　初級	
			PRACTICE_DRAGON_MEDIUM_MAINTENANCE = 2242, // 2242	練習対戦-ドラゴン　VS　中級	
			PRACTICE_DRAGON_HARD_MAINTENANCE = 2243, // 2243	練習対戦-ドラゴン　VS　上級	
			PRACTICE_NECRO_BEGGINER_MAINTENANCE = 2251, // 2251	練習対戦-ネクロ　VS　初級	
			PRACTICE_NECRO_MEDIUM_MAINTENANCE = 2252, // 2252	練習対戦-ネクロ　VS　中級	
			PRACTICE_NECRO_HARD_MAINTENANCE = 2253, // 2253	練習対戦-ネクロ　VS　上級	
			PRACTICE_VAMP_BEGGINER_MAINTENANCE = 2261, // 2261	練習対戦-ヴァンプ　VS　初級	
			PRACTICE_VAMP_MEDIUM_MAINTENANCE = 2262, // 2262	練習対戦-ヴァンプ　VS　中級	
			PRACTICE_VAMP_HARD_MAINTENANCE = 2263, // 2263	練習対戦-ヴァンプ　VS　上級	
			PRACTICE_BISHOP_BEGGINER_MAINTENANCE = 2271, // 2271	練習対戦-ビショップ　VS　初級	
			PRACTICE_BISHOP_MEDIUM_MAINTENANCE = 2272, // 2272	練習対戦-ビショップ　VS　中級	
			PRACTICE_BISHOP_HARD_MAINTENANCE = 2273, // 2273	練習対戦-ビショップ　VS　上級	
		}
	}
}
