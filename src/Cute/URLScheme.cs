/*
 * Decodes a return URL, keeps its parts in static fields, and reports a combine or migration
 * outcome to DataMigration. Each platform entry point fills the fields first (Android from two
 * PlayerPrefs keys, iOS from the message or a PlayerPrefs fallback), then ProcessSetting
 * dispatches on them. The host is split on dots: a sister-title prefix fills campaign data and app
 * type; otherwise it yields process, result and a third value.
 */
using System;
using UnityEngine;

// 自社 URLスキームに関する処理.
namespace Cute
{
	public class URLScheme
	{
		// 引き継ぎ成功
		const string COMBINE = "combine";
		// アカウント移行
		const string MIGRATION = "migration";
		// 成功
		const string OK = "ok";
		// 失敗
		const string NG = "ng";

		// 姉妹タイトル：狩猟迷宮・いおりちゃんのクエスト (ios)
		const string IORI = "cg"; 
		// 姉妹タイトル：放置防衛・ライフアライブ (ios)
		const string ALIVE = "pc"; 

		//プロモーションタイプ
		enum CPTYPE {
			IORI = 1,
			ALIVE = 2
		}

		//共通エラーコード
		public const string EC_MIGRATION_CANCEL = "3070"; //移行をキャンセルした
		public const string EC_COMBINE_CANCEL = "3060"; //引き継ぎをキャンセルした
		public const string EC_MIGRATION_ALREADY_RECORDED = "3061"; //アカウント移行は完了済み
		public const string EC_COMBINE_NO_URL = "3054"; //URLを開くことのできないデバイスで引き継ぎ実施した
		public const string EC_MIGRATION_NO_URL = "3063"; //URLを開くことのできないデバイスでアカウント移行実施
		public const string EC_COMBINE_EXEC_HAVE_RECORD = "3057"; //入力したシリアルの時間をオーバーした

		/// <summary>
		/// Filled only from a combine ok URL; IsCombineOK compares it with Certification.ShortUdid.
		/// </summary>
		static int short_udid = 0;
		static int app_type = 0;   //各社タイトルからの遷移確認（0:該当なし、1:狩猟・いおり、2:放置・ライフアライブ）

		/// <summary>
		/// Second host segment after a sister-title prefix; Clear leaves it alone, and only
		/// ClearCampaignData resets it.
		/// </summary>
		static string campaign_data = string.Empty;
		public static string CampaignData
		{
			get { return campaign_data; }
		}
		public static int AppType
		{
			get { return app_type; }
		}

		// URLスキームスタート.
		public static void URLSchemeStartAndroid()
		{
			//パラメータ取得
			GetURLSchemeParamsAndroid ();
			//プロセス設定
			ProcessSetting();
		}

		// URLスキームスタート.
		public static void URLSchemeStartiOS(string message)
		{
			//パラメータ取得.
			GetURLSchemeParamsiOS(message);
			//プロセス設定.
			ProcessSetting();
		}

		//引き継ぎ修了結果OK
		public static bool IsCombineOK()
		{
			// Success counts only when the returned number matches this device's short id, so an
			// ok URL for another id is not recorded.
			return process == COMBINE && result == OK && short_udid == Certification.ShortUdid;
		}
		//引き継ぎ修了結果NG
		public static bool IsCombineNG()
		{
			return process == COMBINE && result == NG && error_code != string.Empty;
		}

		//アカウント移行修了結果OK
		public static bool IsMigrationOK()
		{	
			// Migration compares the full udid string rather than the short numeric id.
			return process == MIGRATION && result == OK  && udid == Certification.Udid;
		}
		//アカウント移行修了結果NG
		public static bool IsMigrationNG()
		{
			return process == MIGRATION && result == NG && error_code != string.Empty;
		}

		//アカウント移行修了
		public static bool IsMigrationFinished()
		{
			// Anything matching this also satisfies IsMigrationNG, since both need result ng and a
			// non-empty code.
			return process == MIGRATION && result == NG && error_code == EC_MIGRATION_ALREADY_RECORDED;
		}

		public static string getErrorMessage()
		{
			string message = string.Empty;
			return message;
		}

		/// <summary>
		/// Resets everything parsed from the last URL except campaign_data and app_type.
		/// </summary>
		public static void Clear()
		{
			scheme = string.Empty;
			process = string.Empty;
			result = string.Empty;
			short_udid = 0;
			udid = string.Empty;
			error_code = string.Empty;
		}

		public static void ClearCampaignData()
		{
			campaign_data = string.Empty;
			app_type = 0;
		}

		static string process = string.Empty;
		static string result = string.Empty; 
		static string scheme = string.Empty;
		static string udid = string.Empty;
		static string error_code = string.Empty;

		//パラメータ取得 androidの場合
		static void GetURLSchemeParamsAndroid()
		{
			// Cleared first so values from an earlier callback cannot mix with this one.
			URLScheme.Clear();

			//プラグインからパラメータ取得
			Debug.Log("Android URL Scheme Scheme==============="+PlayerPrefs.GetString("androidUrlSchemeScheme",string.Empty));
			Debug.Log("Android URL Scheme Host==============="+PlayerPrefs.GetString("androidUrlSchemeHost",string.Empty));

			scheme = PlayerPrefs.GetString("androidUrlSchemeScheme",string.Empty);
			string host = PlayerPrefs.GetString("androidUrlSchemeHost",string.Empty);

			//使ったらプレイヤープリファレンスのデータは消す
			PlayerPrefs.DeleteKey("androidUrlSchemeScheme");
			// Deleting the keys makes a later start without a new callback read empty strings, so
			// the same result is not handled twice.
			PlayerPrefs.DeleteKey("androidUrlSchemeHost");

			//判定処理
			AnalysisResult(host);
		}

		//パラメータ取得 iOSの場合
		static void GetURLSchemeParamsiOS(string url)
		{
			URLScheme.Clear();

			Debug.Log ("iOSURLSchemeCallBack========="+url);

			// An empty message falls back to a URL stored under iOSUrlScheme, which is then
			// deleted.
			if (url == string.Empty)
			{
				url = PlayerPrefs.GetString("iOSUrlScheme",string.Empty);
				PlayerPrefs.DeleteKey("iOSUrlScheme");
				Debug.Log ("iOSURLSchemeFromPlayerPrefs========="+url);
			}

			//URLがなかったら何もしないで終了.
			if(url.IndexOf("://") < 0)
			{
				// Scheme stays empty from Clear, so ProcessSetting returns at once.
				return;
			}

			//スキーム取得.
			scheme = url.Substring(0,url.IndexOf("://"));

			//判定処理
			AnalysisResult(url.Substring(url.IndexOf("://")+3));
		}

		// プロセス設定
		static void ProcessSetting()
		{
			Debug.Log ("ProcessSetting()==urlscheme=="+scheme);

			// Empty scheme means nothing was parsed, so no DataMigration call is made.
			if(scheme == string.Empty)
			{
				return;
			}

			// 引き継ぎ完了
			if( IsCombineOK() )
			{
				DataMigration.CombineSucceed();
			}
			else if( IsCombineNG() )
			{
				DataMigration.CombineFailed();
			}
			// アカウント移行完了
			else if( IsMigrationOK() )
			{
				DataMigration.MigrationSucceed();
			}
			else if( IsMigrationNG() )
			{
				DataMigration.MigrationFailed();
			}
		}

		//処理結果判定
		static void AnalysisResult(string host)
		{
			//分割して判定する
			string[] analysisResult = host.Split('.');
			// Example: combine.ok.12345 gives three segments; cg.abc gives two and takes the
			// sister-title branch.
			int analysislen = analysisResult.Length;

			//姉妹タイトルからの遷移だったら
			if(analysislen > 1 && analysisResult[0] == IORI)
			{
				app_type = (int)CPTYPE.IORI;
				// Only the second segment is kept; process and result stay empty, so no Is* check
				// matches later.
				campaign_data = analysisResult[1];
			}
			else if(analysislen > 1 && analysisResult[0] == ALIVE)
			{
				app_type = (int)CPTYPE.ALIVE;
				campaign_data = analysisResult[1];
			}
			else
			{
				string serial_code = string.Empty;

				//urlスキームのホストを取得する
				for (int i=0; i<analysislen; ++i)
				{
					// Segments past the third are ignored; missing ones leave their field empty,
					// so combine.ok alone sets no short_udid.
					if (i == 0)
					{
						process = analysisResult[0]; //引き継ぎ処理なのか移行処理なのかを判定
					}
					if (i == 1)
					{
						result = analysisResult[1]; //処理結果を取得 okかngか
					}
					if (i == 2)
					{
						serial_code = analysisResult[2]; //okのときのシリアルリクエストコード、okのときのウデマエ、ngのときのエラーコード
					}
				}

				//空だったら何もしない
				if(!string.IsNullOrEmpty(serial_code))
				{
					// For combine.ok.12345, short_udid becomes 12345; a non-numeric value makes
					// Convert.ToInt32 throw.
					if(result == OK) //成功データ
					{
						if(process == COMBINE) //初回起動時.
						{
							short_udid = System.Convert.ToInt32(serial_code);
						}
						else if(process == MIGRATION) //移行起動時
						{
							udid = serial_code;
						}
					}
					else if(result == NG) //失敗データ
					{
						// Stored as-is: migration.ng.3061 sets error_code to 3061, which
						// IsMigrationFinished matches.
						error_code = serial_code;
					}
				}
			}
		}
	}
}
