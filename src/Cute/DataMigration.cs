namespace Cute
{
	/// <summary>
	/// 移行/引き継ぎ.
	/// 処理状態を保持する。
	/// </summary>
	public class DataMigration
	{
		/// <summary>移行処理状態.</summary>
		public enum status
		{
			NONE,	//処理中.
			OVER,	//処理終了.
			FAIL,	//処理失敗.
		};

		// 処理中かを保持する.
		static bool inProgress = false;

		/// <summary>
		/// 引き継ぎできるか確認する.
		/// </summary>
		/// <returns>Trueで引き継ぎ確認できる.</returns>
		public static bool canCombine()
		{
			if (Certification.ViewerId == 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// 引き継ぎ処理開始.
		/// URLスキームを開く.
		/// <param> URLスキーム </param>
		/// </summary>
		public static void CombineStart(string url)
		{
			UnityEngine.Application.OpenURL(url);
			inProgress = true;
		}

		/// <summary>
		/// 引き継ぎが成功しているか確認する.
		/// </summary>
		/// <returns>True引き継ぎ済み.</returns>
		public static bool isCombineSucceed()
		{
			int flag = Toolbox.SavedataManager.GetInt("COMBINED",0);

			if (flag == 1)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 現在処理中かを返す.
		/// </summary>
		public static bool isProgressing()
		{
			return inProgress;
		}

		/// <summary>
		/// 処理終了.
		/// </summary>
		public static void ProgressOver()
		{
			inProgress = false;

			URLScheme.Clear();
		}

		/// <summary>
		/// 引き継ぎ処理結果記憶処理.
		/// 成功.
		/// </summary>
		public static void CombineSucceed()
		{
			Toolbox.SavedataManager.SetInt("COMBINED",1);
		}

		/// <summary>
		/// 引き継ぎ処理結果記憶処理.
		/// 失敗.
		/// </summary>
		public static void CombineFailed()
		{
			
		}

		/// <summary>
		/// アカウント移行.
		/// URLスキームを開く.
		/// <param> URLスキーム </param>
		/// </summary>
		public static void MigrationStart(string url)
		{
			UnityEngine.Application.OpenURL(url);
			inProgress = true;
		}

		/// <summary>
		/// アカウント移行処理結果記憶処理.
		/// 成功.
		/// </summary>
		public static void MigrationSucceed()
		{
			CombineSucceed();
		}

		/// <summary>
		/// アカウント移行処理結果記憶処理.
		/// 失敗.
		/// </summary>
		public static void MigrationFailed()
		{
			
		}
	}
}
