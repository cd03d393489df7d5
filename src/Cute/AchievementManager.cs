/*
 * A static wrapper that reports and loads achievements through Unity's Social API. Initialize
 * stores one callback object, which later receives the success flags of progress reports and the
 * results of the load calls. Before Initialize is called, progress is still reported but results
 * are only logged, and the two load methods return without asking the platform for anything.
 */
using System;
using UnityEngine;


namespace Cute
{
	/// <summary>
	/// 実績管理クラス.
	/// </summary>
	public static class AchievementManager {

		/// <summary>
		/// コールバック.
		/// </summary>
		private static IAchievementCallback mCallback = null;
		
		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="callback">成果コールバック.</param>
		public static void Initialize(IAchievementCallback callback) {
			Debug.Log ("AchievementManager.Initialize!!");
			// Each call replaces the previous receiver, so only the last callback passed in gets
			// results.
			AchievementManager.mCallback = callback;
		}
		
		/// <summary>
		/// 成果リストを表示する.
		/// </summary>
		public static void ShowAchievementsUI() {
			Debug.Log ("show AchievementUI");
			Social.ShowAchievementsUI();
		}
		
		/// <summary>
		/// 成果の解放.
		/// </summary>
		/// <param name="id">成果ID.</param>
		public static void ReleaseAchievement(string id) {
			// Reporting 100.0 marks the achievement as fully unlocked. The id is captured by the
			// lambda so the log line shows which report finished.
			Social.ReportProgress (id, 100.0d, (success) => {
				Debug.Log ("release Achievement [" + id + "] : " + success);
				if(mCallback != null){
					mCallback.OnReleaseAchievement(success);
				}
			});
		}
		
		/// <summary>
		/// 成果情報の更新.
		/// </summary>
		/// <param name="id">成果ID.</param>
		/// <param name="value">達成割合.</param>
		public static void ProceedAchievement(string id, float value) {
			// The value is passed on unchanged, so callers must use the same 0 to 100 percent
			// scale that ReleaseAchievement uses with 100.0.
			Social.ReportProgress (id, value, (success) => {
				Debug.Log ("proceed Achievement [" + id + "] : " + value + " => " + success);
				if(mCallback != null){
					mCallback.OnProceedAchievement(success);
				}
			});
		}
		
		/// <summary>
		/// 成果リセット.
		/// </summary>
		/// <param name="callback">処理が終わった後に実行する処理.</param>
		public static void ResetAchievements(Action<bool> callback) {
		}
		
		/// <summary>
		/// 成果データの読み込み.
		/// </summary>
		public static void LoadAchievements() {
			if(mCallback == null){
				Debug.Log ("LoadAchievements : AchievementCallback is null");
				return;
			}
			// The callback's method is passed directly, so the loaded achievements go straight to
			// the receiver with nothing done here in between.
			Social.LoadAchievements(mCallback.OnLoadAchievements);
		}
		
		/// <summary>
		/// 成果の説明情報読み込み.
		/// </summary>
		public static void LoadAchievementDescriptions() {
			if(mCallback == null){
				Debug.Log ("LoadAchievementDescriptions : AchievementCallback is null");
				return;
			}
			Social.LoadAchievementDescriptions(mCallback.OnLoadAchievementDescriptions);
		}
	}
}
