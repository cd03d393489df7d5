// ========================================
// シナリオフォーマット
// ========================================


namespace Wizard{
	/// <summary>
	/// シナリオフォーマット.
	/// </summary>
	public class ScenarioFormat
	{
		/// <summary>
		/// シナリオフォーマット共通部分プレフィックス.
		/// </summary>
		public const string 	PREFIX = "scenario_";

		/// <summary>
		/// 共通部分のマジックナンバー.
		/// </summary>
		public const string		MAGIC_NUMBER_COMMON = "SCENARIO_COMMON_DATA";

		/// <summary>
		/// 共通部分のバージョン.
		/// </summary>
		public const string		VERSION_COMMON = "01_01";

		/// <summary>
		/// 背景揺れのマジックナンバー.
		/// </summary>
		public const string		MAGIC_NUMBER_SWING_BG = "SCENARIO_SWING_BG_DATA";

		/// <summary>
		/// 背景揺れのバージョン.
		/// </summary>
		public const string		VERSION_SWING_BG = "01_01";

		/// <summary>
		/// 導入部分のマジックナンバー.
		/// </summary>
		public const string		MAGIC_NUMBER_INDIVIDUAL = "SCENARIO_INDIVIDUAL_DATA";

		/// <summary>
		/// 導入部分のバージョン.
		/// </summary>
		public const string		VERSION_INDIVIDUAL = "01_04";

		/// <summary>
		/// 共通部分.
		/// </summary>
		public enum COMMON_KEY
		{
			ヘッダ = 0,
			ラベル = ヘッダ,
			メッセージ_スピード,
			BGM_音量,
			環境音_音量,
			動画_音量,
			BGM_最初から再生_フェードイン時間,
			BGM_途中から再生_フェードイン時間,
			BGM_停止_フェードアウト時間,
			BGM_クロスフェード_フェードアウト時間,
			BGM_クロスフェード_フェードイン時間,
			環境音_再生_フェードイン時間,
			環境音_停止_フェードアウト時間,
			ボイス_停止_フェードアウト時間,
			SE_停止_フェードアウト時間,
			MAX,
		}

		/// <summary>
		/// 定義グループ.
		/// </summary>
		public enum DEF_GROUP
		{
			ヘッダ = 0,
			BGM定義,
			環境音定義,
			ボイスのキューシート定義,
			SEのキューシート定義,
			背景定義,
			キャラ定義,
			Prefab定義,
			背景エフェクト定義,
			キャラエフェクト定義,
			メッセージ定義,
			シナリオ定義,
			シナリオ定義区切り,
			エンディング定義,
			動画定義,
			MAX,
		}

		/// <summary>
		/// 設定種類
		/// </summary>
		public enum SETTING_TYPE
		{
			BGM_音量,
			BGM_再生,
			BGM_停止,
			BGM_クロスフェード,
			環境音_音量,
			環境音_再生,
			環境音_停止,
			ボイス,
			SE_再生,
			SE_停止,
			背景,
			キャラ,
			Prefab,
			背景エフェクト,
			キャラエフェクト,
			メッセージ,
			遷移条件,
			フェードイン_黒,
			フェードアウト_黒,
			フェードイン_白,
			フェードアウト_白,
			エンディング_UI切り替え,
			エンディング_再生,
			動画_UI切り替え,
			動画_音量,
			動画_再生,
			動画_表示終了,
			揺れ_背景,
			MAX,
		}

		/// <summary>
		/// Tag numbers of the scenario definition (same order as SETTING_TYPE).
		/// </summary>
		public enum TAG_NO
		{
			BGM_音量変更 = 0,
			BGM_再生,
			BGM_停止,
			BGM_クロスフェード,
			環境音_音量変更,
			環境音_再生,
			環境音_停止,
			ボイス_再生,
			SE_再生,
			SE_停止,
			背景,
			キャラ,
			プレファブ,
			フォント,
			音声,
			メッセージ,
			遷移条件,
			黒帯,
			黒帯解除,
			白フェード,
			白フェード解除,
			エンディングUI変更,
			エンディング再生,
			動画UI変更,
			動画_音量変更,
			動画再生,
			動画終了演出表示,
			ゆらゆら背景,
			MAX,
		}

		/// <summary>
		/// フェードイン_黒
		/// </summary>
		public enum FADEIN_BLACK_KEY
		{
			時間 = 0,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// フェードアウト_黒
		/// </summary>
		public enum FADEOUT_BLACK_KEY
		{
			時間 = 0,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// フェードイン_白
		/// </summary>
		public enum FADEIN_WHITE_KEY
		{
			時間 = 0,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// フェードアウト_白
		/// </summary>
		public enum FADEOUT_WHITE_KEY
		{
			時間 = 0,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// エンディング_UI切り替え
		/// </summary>
		public enum ENDING_CHANGEUI_KEY
		{
			実行遅延時間 = 0,
			MAX,
		}

		/// <summary>
		/// エンディング_再生
		/// </summary>
		public enum ENDING_PLAY_KEY
		{
			実行遅延時間 = 0,
			MAX,
		}

		/// <summary>
		/// 動画_UI切り替え
		/// </summary>
		public enum MOVIE_CHANGEUI_KEY
		{
			実行遅延時間 = 0,
			MAX,
		}

		/// <summary>
		/// 動画_音量
		/// </summary>
		public enum MOVIE_VOLUME_KEY
		{
			音量 = 0,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// 動画_再生
		/// </summary>
		public enum MOVIE_PLAY_KEY
		{
			ID = 0,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// 動画_表示終了
		/// </summary>
		public enum MOVIE_DISPLAYEND_KEY
		{
			実行遅延時間 = 0,
			MAX,
		}

		/// <summary>
		/// BGM再生
		/// </summary>
		public enum BGM_PLAY_KEY
		{
			ID = 0,
			開始位置,
			フェードイン時間,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// BGM停止
		/// </summary>
		public enum BGM_STOP_KEY
		{
			フェードアウト時間 = 0,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// BGM音量
		/// </summary>
		public enum BGM_VOLUME_KEY
		{
			音量 = 0,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// BGMクロスフェード
		/// </summary>
		public enum BGM_CROSSFADE_KEY
		{
			ID = 0,
			開始位置,
			フェードアウト時間,
			フェードイン時間,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// 環境音_再生
		/// </summary>
		public enum ENVSOUND_PLAY_KEY
		{
			ID = 0,
			開始位置,
			フェードイン時間,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// 環境音_停止
		/// </summary>
		public enum ENVSOUND_STOP_KEY
		{
			ID = 0,
			フェードアウト時間,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// 環境音_音量
		/// </summary>
		public enum ENVSOUND_VOLUME_KEY
		{
			音量 = 0,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// ボイス
		/// </summary>
		public enum VOICE_KEY
		{
			ID = 0,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// SE再生
		/// </summary>
		public enum SE_PLAY_KEY
		{
			ID = 0,
			開始位置,
			フェードイン時間,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// SE停止
		/// </summary>
		public enum SE_STOP_KEY
		{
			ID = 0,
			フェードアウト時間,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// 背景
		/// </summary>
		public enum BG_KEY
		{
			ID = 0,
			R,
			G,
			B,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// 揺れ_背景
		/// </summary>
		public enum SWING_BG_KEY
		{
			ID = 0,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// キャラ
		/// </summary>
		public enum CHARA_KEY
		{
			ID = 0,
			スイッチ,
			有効期間,
			有効期間_時間,
			位置X,
			位置Y,
			前後関係,
			向き,
			スケール,
			表情,
			動き,
			ボイス終了後の表情,
			ボイス終了後の動き,
			実行遅延時間,
			MAX,
		}

		/// <summary>
		/// キャラ名表示位置
		/// </summary>
		public enum NAME_DISP_POS
		{
			左 = 0,
			中央,
			右,
			MAX,
		}

		/// <summary>
		/// プレハブ
		/// </summary>
		public enum PREFAB_KEY
		{
			タイプ = 0,
			ID,
			スイッチ,
			有効期間,
			有効期間_時間,
			位置X,
			位置Y,
			向き,
			スケール,
			キャラ追従,
			キャラ追従位置オフセットX,
			キャラ追従位置オフセットY,
			前後関係,
			実行遅延時間,
			可視,
			MAX,
		}

		/// <summary>
		/// プレハブ種類
		/// </summary>
		public enum PREFAB_TYPE
		{
			背景エフェクト = 0,
			キャラエフェクト,
			MAX,
		}

		/// <summary>
		/// Chara表示前後
		/// </summary>
		public enum CHARA_LAYER
		{
			前 = 0,
			中間,
			後,
			手前 = 前,
			背景 = 後,
			MAX,
		}

		/// <summary>
		/// プレハブ向き
		/// </summary>
		public enum PREFAB_DIR
		{
			通常 = 0,
			左右反転,
			MAX,
		}

		/// <summary>
		/// キャラ向き
		/// </summary>
		public enum CHARA_DIR
		{
			通常 = 0,
			左右反転,
			MAX,
		}

		/// <summary>
		/// キャラスイッチ
		/// </summary>
		public enum CHARA_SWITCH
		{
			ON = 0,
			OFF,
			MAX,
		}

		/// <summary>
		/// プレハブスイッチ
		/// </summary>
		public enum PREFAB_SWITCH
		{
			ON = 0,
			OFF,
			MAX,
		}

		/// <summary>
		/// キャラ有効期間
		/// </summary>
		public enum CHARA_VALID_PERIOD
		{
			メッセージが終わるまで = 0,
			次に遷移するまで,
			MAX,
		}

		/// <summary>
		/// プレハブ有効期間
		/// </summary>
		public enum PREFAB_VALID_PERIOD
		{
			メッセージが終わるまで = 0,
			次に遷移するまで,
			MAX,
		}

		/// <summary>
		/// プレハブ可視
		/// </summary>
		public enum PREFAB_VISIBILITY
		{
			ON = 0,
			OFF,
			MAX,
		}

		/// <summary>
		/// メッセージ
		/// </summary>
		public enum MESSAGE_KEY
		{
			ID = 0,
			内容,
			スピード,
			MAX,
		}

		/// <summary>
		/// 遷移条件
		/// </summary>
		public enum TRANS_CONDITION_KEY
		{
			条件 = 0,
			条件_時間,
			MAX,
		}

		/// <summary>
		/// 遷移条件
		/// </summary>
		public enum TRANS_CONDITION
		{
			メッセージ終了後にタップされたら = 0,
			動画再生が終了したら,
			MAX,
		}

		/// <summary>
		/// 表示前後に使用するソーティング名.
		/// </summary>
		public enum CHARA_SORTING_LAYER_NAME
		{
			Scenario_Chara_Front = 0,
			Scenario_Chara,
			Scenario_Chara_Back,
			MAX,
		}

		/// <summary>
		/// ダミー値
		/// </summary>
		public const string NONE = "-";

		/// <summary>
		/// 表示前後に使用するソーティング名の取得.
		/// </summary>
		/// <returns>LayerName</returns>
		/// <param name="layer">Layer.</param>
		public static string GetCharaSortingLayerName( CHARA_LAYER layer )
		{
			return ((CHARA_SORTING_LAYER_NAME)layer).ToString();
		}
	}
}
