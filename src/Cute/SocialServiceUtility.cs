/*
 * A single, persistent component that signs the player in to and out of Google Play Games and
 * Facebook. It shows the network loading UI and runs a 30-second timeout while a login waits for a
 * reply. IsRunning is set before a request starts and is cleared either by the reply callback or
 * by checkTimeOut, which Update calls each frame while the timer is on. While it is set, new
 * sign-in and sign-out calls return at once. A Google reply that arrives after a timeout is
 * ignored because IsRunning has already been cleared. Awake activates Play Games and starts
 * Facebook initialization as soon as CreateInstance adds the component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using Facebook.Unity;

namespace Cute
{
	public class SocialServiceUtility: MonoBehaviour
	{
		public bool IsRunning { get; protected set; }
		
		public bool IsLoggedIn
		{
			get {
				// Both the flag stored by SignIn and the platform's live authentication must be
				// true. If the platform session ends, this reads false even while the stored flag
				// is still true.
				return isLogin_ && Social.localUser.authenticated;
			}
			protected set { isLogin_ = value; }
		}
		private bool isLogin_ = false;
		
		public string SocialServiceUserId { get; private set; }
		
		// Facebook
		public string FaceBookAccountId { get; private set; }
		
		public bool FaceBookIsLoggedIn
		{
			get	{ return FB.IsLoggedIn; }
		}

		public static SocialServiceUtility Instance { get; private set; }

		public static SocialServiceUtility CreateInstance() {
			if (null == Instance) {
				// Later calls return the same object. DontDestroyOnLoad keeps it, along with any
				// login in progress and its timer, across scene loads.
				Instance = new GameObject(typeof(SocialServiceUtility).Name).AddComponent<SocialServiceUtility>();
				DontDestroyOnLoad(Instance);
			}

			return Instance;
		}

		void Update() {
			// The timer only advances while a login is waiting, and it is switched on and off by
			// StartTimeCount and StopTimeCount.
			if (isCountTime) {
				checkTimeOut ();
			}
		}

		void Awake() {
			AndroidInit();
			FbInit();
		}
		
		void AndroidInit()
		{
			Debug.Log ("CuteSocialService.Initialize!!");

			Debug.Log("Activate the Google Play Games platform");
			PlayGamesPlatform.DebugLogEnabled = true;
			// Activating makes Play Games the active Social platform, so the Social.localUser
			// calls in SignIn go to Google Play Games.
			PlayGamesPlatform.Activate();
		}
		
		void FbInit()
		{
			// Initialization is requested only once; its result is logged but not stored, and
			// FaceBookIsLoggedIn reads FB directly.
			if (!FB.IsInitialized)
			{
				FB.Init(
					delegate() {
						if (FB.IsInitialized) {
							Debug.Log("@@@ FB init successful");
						} else {
							Debug.Log("Failed to Initialize the Facebook SDK");
						}
					});
			}
		}
		
		public void FbSignIn(Action<bool> onetimeCallback)
		{
			// While another request is running, this returns without calling onetimeCallback at
			// all.
			if (this.IsRunning) { return; }
			
			// Facebookにログイン済みならその結果をそのまま返す
			if (FaceBookIsLoggedIn && FaceBookAccountId != null) {
				if (onetimeCallback != null) {
					onetimeCallback(FaceBookIsLoggedIn);
				}
				return;
			}
			// The flag is set before the loading UI and the timer start, so a second call made
			// before the reply arrives is rejected.
			this.IsRunning = true;
			
			INetworkUI ui = Toolbox.NetworkManager.NetworkUI;
			ui.StartLoading();
			StartTimeCount();  // タイムアウト判定開始
			int requestNo = requestCount_;
			if (onetimeCallback == null) { onetimeCallback = delegate(bool loggedIn) {}; }
			
			FB.LogInWithReadPermissions(
				new List<string>(){ "public_profile", "user_friends" },
				delegate(ILoginResult result) {					
					if (requestNo != requestCount_) {
						return;
					}
					// The flag, the loading UI and the timer are all reset before the result is
					// checked, so every result leaves the component ready for a new request.
					this.IsRunning = false;
					ui.StopLoading();
					StopTimeCount();  // タイムアウト判定停止

					// The cases are checked in order: null, error, cancelled, then non-empty raw
					// result. If none of them matches, onetimeCallback is not called.
					if (result == null) {
						// null
						Debug.Log("Facebook Null Response\n");
						onetimeCallback(false);
					} else if (!string.IsNullOrEmpty(result.Error)) {
						// エラー
						Debug.Log("Facebook Error Response:\n" + result.Error);
						onetimeCallback(false);
					} else if (result.Cancelled) {
						// キャンセル
						Debug.Log("Facebook Cancelled Response:\n" + result.RawResult);
						onetimeCallback(false);
					} else if (!string.IsNullOrEmpty(result.RawResult)) {
						// 成功
						AccessToken token = AccessToken.CurrentAccessToken;
						// Storing the account id is what lets a later FbSignIn take the
						// early-return path while FB still reports a login.
						FaceBookAccountId = token.UserId;
						Debug.Log(result.RawResult);
						Debug.Log("facebook アカウントID："+token.UserId);
						// The value passed on is FB's current login state rather than a fixed
						// true.
						onetimeCallback(FaceBookIsLoggedIn);// ログインチェック
					}
				});
			
		}
		
		public void SignIn(Action<bool> onetimeCallback)
		{
			if (this.IsRunning) {
				Debug.Log("  SignIn IsRunning:" + this.IsRunning);
				return;
			}
			
			// The early return needs both a live login and a stored user id, so the first sign-in
			// always goes through Authenticate.
			if (IsLoggedIn && SocialServiceUserId != null) {
				Debug.Log("  SignIn IsLogin:" + this.IsLoggedIn);
				if (onetimeCallback != null) {
					onetimeCallback(IsLoggedIn);
				}
				return;
			}
			this.IsRunning = true;
			
			// 通信中ダイアログ表示開始
			INetworkUI ui = Toolbox.NetworkManager.NetworkUI;
			ui.StartLoading();
			StartTimeCount();  // タイムアウト判定開始
			
			Debug.Log("  Begin  SignIn");
			// サインイン
			Social.localUser.Authenticate(
				(bool success) =>
				{
					Debug.Log("SignIn 結果: " + success);
					
					// If checkTimeOut has already cleared IsRunning, this late reply changes
					// nothing. IsLoggedIn and the user id keep their old values, and the callback
					// is not called.
					if (!this.IsRunning) {  // キャンセルされている可能性あり
						return;
					}
					this.IsRunning = false;
					
					// 通信中ダイアログ表示停止
					ui.StopLoading();
					StopTimeCount();  // タイムアウト判定停止
					
					// The id is read whether or not sign-in succeeded, so after a failure it holds
					// whatever Social.localUser reports.
					this.IsLoggedIn	= success;
					this.SocialServiceUserId = Social.localUser.id;  // 端末ごとに固有のユーザID取得
					
					var socialServiceUserInfo = 
						string.Format("Username: {0}\nUser ID: {1}\nIsUnderage: {2}",
						              Social.localUser.userName,
						              Social.localUser.id,
						              Social.localUser.underage);
					
					Debug.Log("SocialServiceUserInfo : " + socialServiceUserInfo);
					
					if (onetimeCallback != null) {
						onetimeCallback(success);
					}
				}
			);
		}
		
		public void FbSignOut()
		{
			if (FaceBookIsLoggedIn) {
				Debug.Log(" SignOut前 FaceBookIsLoggedIn:" + FaceBookIsLoggedIn);
				FB.LogOut();
				Debug.Log("  SignOut後 FaceBookIsLoggedIn:" + FaceBookIsLoggedIn);
				// Clearing the id makes the next FbSignIn do a full login again instead of
				// returning early.
				FaceBookAccountId = null;
			}		
		}
		
		public void SignOut(Action onetimeCallback = null)
		{
			// Sign-out does nothing when the player is not signed in or a request is running, and
			// the callback is not called in that case.
			if ((!IsLoggedIn) || this.IsRunning) {
				Debug.Log("AccountBase DataTransfer SignOut IsRunning:" + this.IsRunning);
				Debug.Log("AccountBase DataTransfer SignOut IsLogin:" + this.IsLoggedIn);
				return;
			}
			
			this.IsRunning = true;
			
			Debug.Log("SignOut");
			// サインアウト
			PlayGamesPlatform.Instance.SignOut();
			
			// The Play Games sign-out call does not wait for a reply, so IsRunning is set and
			// cleared within this one call.
			this.IsRunning = false;
			this.IsLoggedIn = false;
			
			if (onetimeCallback != null) {
				onetimeCallback();
			}
			
			Debug.Log("SignOut Over");
		}
		
		public static string GetSocialServiceName() { return "Google Play Games Services"; }
		public static int GetSocialServiceType() { return (int)SocialServiceType.GOOGLE; }

		public void StartTimeCount() {
			isCountTime = true;
			requestCount_++;
		}

		public void StopTimeCount() {
			isCountTime = false;
			// Resetting the timer here makes each StartTimeCount count again from zero.
			timer = 0.0f;
		}

		private bool isCountTime = false;
		private int requestCount_ = 0;
		private float timer = 0.0f;
		private	void checkTimeOut() {
			timer += Time.deltaTime;
			// The timer adds up Time.deltaTime, so the 30 seconds are in scaled game time. At 60
			// frames per second that is about 1800 frames.
			if (timer >= 30.0f) {
				timer = 0.0f;
				INetworkUI ui = Toolbox.NetworkManager.NetworkUI;
				ui.StopLoading();
				StopTimeCount();
				ui.OpenSocialServiceNoResponseErrorPopup();
				// Clearing IsRunning allows a new request. It also makes SignIn ignore the Google
				// reply if that reply still arrives later.
				this.IsRunning = false;
			}
		}
	}
}
