/*
 * Controls a debug overlay that persists across scene loads: at start it finds its menu, page and
 * memory components, registers itself with Toolbox and captures Unity errors into the page's trace
 * log. While enabled, Update reads Fire1 in a top-centre hot zone (x between 40% and 60% of screen
 * width, y above 80% of height) to toggle the menu by long press, close the page by long press, or
 * advance pages by double tap. Its logging methods are Conditional on USE_DBGSYS, so calls to them
 * remain only in source files that define that symbol.
 */
#define USE_DBGSYS

using UnityEngine;
using System;
using System.Diagnostics;


namespace Cute
{
	public class DebugManager :MonoBehaviour
	{
		public static bool DEBUG_FLAG = true;

		public enum LOG_LEVEL
		{
			NORMAL,
			HIGH,
			VERY_HIGH,
			VERY_HIGH2,
			VERY_HIGH3,
			VERY_HIGH4
		}
		/// <summary>
		/// Log(object, level) prints only levels at or above this, so with VERY_HIGH4 the HIGH
		/// messages from Log(string) and SoundLog do not reach the Unity console.
		/// </summary>
		private static LOG_LEVEL DEBUG_LEVEL = LOG_LEVEL.VERY_HIGH4;


		private const float long_tap_timer_ = 1.0f;
		/// <summary>
		/// Double-tap window in seconds: a second tap must come within 0.5 s of the first.
		/// </summary>
		private float interval_ = 0.5f;

		public bool isEnable
		{
			get { return this._isEnable; }
			set { this._isEnable = value; }
		}
		private bool _isEnable = false;

		public MemoryCalculation MemoryCalculation
		{
			get; set;
		}

		public DebugMenu DebugMenu
		{
			get; set;
		}

		public DebugPage DebugPage
		{
			get; set;
		}

		private bool touch_cnt_ = false;
		private bool doubletap_action_ = false;

		private float delta_ = 0.0f;
		private float judge_timer_ = 0.0f;

		private UIPanel _DebugUiPanel;
		private UIPanel _DebugCamera;


		void Awake()
		{
			DontDestroyOnLoad(this.gameObject);
		}

		void Start()
		{
			this.MemoryCalculation = this.GetComponent<MemoryCalculation>();
			this.DebugMenu = this.GetComponentInChildren<DebugMenu>();
			this.DebugPage = this.GetComponentInChildren<DebugPage>();

			// Expects a child named UIRootDebug; the menu and page build their UI under it.
			GameObject root = this.gameObject.transform.FindChild("UIRootDebug").gameObject;
			if (this.DebugMenu != null)
			{
				this.DebugMenu.SetRootObject(root);
			}
			if (this.DebugPage != null)
			{
				this.DebugPage.CreatePage(root);
				this.DebugPage.SetVisible(false);
				this._isEnable = false;
			}

			this.judge_timer_ = DebugManager.long_tap_timer_;
			this.HookExceptionLog();

			Toolbox.DebugManager = this;
		}

		void Update()
		{
			// Nothing below runs until SetVisible(true) enables the manager.
			if (!this._isEnable) return;

			if (!this.DebugPage.IsEnable)
			{
				if (Input.GetButton("Fire1"))
				{
					if (judge_timer_ > 0.0f)
					{
						if (Screen.width * 0.6f > Input.mousePosition.x)
						{
							if (Screen.width * 0.4f < Input.mousePosition.x)
							{
								if (Screen.height * 0.8f < Input.mousePosition.y)
								{
									// The countdown drops only while Fire1 is held inside the hot
									// zone and is not reset on release, so held time adds up
									// across presses; at 1 s it reloads and the menu toggles.
									judge_timer_ -= Time.deltaTime;
									if (judge_timer_ <= 0.0f)
									{
										judge_timer_ = DebugManager.long_tap_timer_;
										this.DebugMenu.SetVisible(!(this.DebugMenu.IsEnable));
									}
								}
							}
						}
					}
				}
			}

			if (this.DebugPage.IsEnable)
			{
				if (Input.GetButton("Fire1"))
				{
					if (judge_timer_ > 0.0f)
					{
						if (Screen.width * 0.6f > Input.mousePosition.x)
						{
							if (Screen.width * 0.4f < Input.mousePosition.x)
							{
								if (Screen.height * 0.8f < Input.mousePosition.y)
								{
									judge_timer_ -= Time.deltaTime;
									if (judge_timer_ <= 0.0f)
									{
										judge_timer_ = DebugManager.long_tap_timer_;
										this.DebugPage.SetVisible(false);
									}
								}
							}
						}
					}
				}
			}

			if (delta_ > 0.0f)
			{
				delta_ -= Time.deltaTime;
			}
			// Once the 0.5 s window runs out, a pending first tap is forgotten.
			if (delta_ < 0.0f)
			{
				doubletap_action_ = false;
				touch_cnt_ = false;
				delta_ = 0.0f;
			}
			if (!this.DebugMenu.IsEnable) {
				if (Input.GetButtonDown("Fire1"))
				{
					// The first tap may land anywhere and only opens the window; the second must
					// be inside the hot zone to count.
					if (touch_cnt_)
					{
						if (Screen.width * 0.6f > Input.mousePosition.x)
						{
							if (Screen.width * 0.4f < Input.mousePosition.x)
							{
								if (Screen.height * 0.8f < Input.mousePosition.y){
									doubletap_action_ = true;
									touch_cnt_ = false;
								}
							}
						}
					}
					else
					{
						touch_cnt_ = true;
						delta_ = interval_;
					}
				}


				if (doubletap_action_)
				{
					this.DebugPage.NextPage();
					doubletap_action_ = false;
					touch_cnt_ = false;
				}
			}
		}

		void OnDestroy()
		{
		}

		private void HookExceptionLog()
		{
			// The handler acts only on Error and Exception entries.
			Application.logMessageReceived += LogCallbackHandler;
		}
		private void LogCallbackHandler(string condition, string stackTrace, LogType type) {
			if (type == LogType.Exception || type == LogType.Error) {
				// Each error replaces the page contents: it shows the page, clears it, switches to
				// TraceLog and appends the message with level 2.
				if (this._isEnable && this.DebugPage != null) {
					this.DebugPage.SetVisible(true);
					this.DebugPage.ClearLog();
					this.DebugPage.SetPage(Cute.DebugPage.PageType.TraceLog);
					this.DebugPage.AppendLog(2, ("!!!") + type.ToString() + "!!!\n" + condition + "\n" + "--- StackTrace ---" + "\n" + stackTrace);
				}
			}
		}

		public void SetVisible(bool enable)
		{
			this.DebugMenu.SetVisible(enable);
			this.DebugPage.SetVisible(false);
			// This flag gates both Update's gesture handling and the error capture in
			// LogCallbackHandler.
			this._isEnable = enable;
		}

		[Conditional("USE_DBGSYS")]
		public void Log(string text)
		{
			if( DEBUG_FLAG ) {
				Log(text, LOG_LEVEL.HIGH);
			}
		}

		[Conditional("USE_DBGSYS")]
		public void LogWarning(string text)
		{
			if( DEBUG_FLAG ) {
				UnityEngine.Debug.LogWarning (text);
				this.DebugPage.AppendLog (1, text);
			}
		}

		[Conditional("USE_DBGSYS")]
		public void LogAppendWarning(string text)
		{
			// Unlike LogWarning, the Append variants ignore DEBUG_FLAG and write only to the page,
			// not to the Unity console.
			this.DebugPage.AppendLog(1, text);
		}

		public void ClearLog()
		{
			this.DebugPage.ClearLog();
		}

		[Conditional("USE_DBGSYS")]
		public void SoundLog(string text)
		{
			if( DEBUG_FLAG ) {
				Log(text, LOG_LEVEL.HIGH);
				this.DebugPage.AppendSoundLog(0, text, false);
			}	
		}

		[Conditional("USE_DBGSYS")]
		public void SoundLogWarning(string text)
		{
			if( DEBUG_FLAG ) {
				UnityEngine.Debug.LogWarning (text);
				this.DebugPage.AppendSoundLog (1, text, false);
			}
		}

		[Conditional("USE_DBGSYS")]
		public void SoundLogAppend(string text)
		{
			this.DebugPage.AppendSoundLog(0, text, false);
		}

		[Conditional("USE_DBGSYS")]
		public void SoundLogAppendWarning(string text)
		{
			this.DebugPage.AppendSoundLog(1, text, false);
		}

		[Conditional("USE_DBGSYS")]
		public void ClearSoundLog()
		{
			this.DebugPage.ClearSoundLog();
		}

		[Conditional("USE_DBGSYS")]
		public void Log(object log, LOG_LEVEL level)
		{
			if (DEBUG_FLAG && level >= DEBUG_LEVEL) {
				UnityEngine.Debug.Log (log.ToString ());
			}
		}
		[Conditional("USE_DBGSYS")]
		public void LogError(object log)
		{
			if( DEBUG_FLAG ) {
				UnityEngine.Debug.LogError (log.ToString ());
			}
		}
	}
}
