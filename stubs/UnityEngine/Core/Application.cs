// Stand-in for UnityEngine.Application (paths under one data folder, Quit, OpenURL, log event, reachability, language,
// a desktop player's platform), with RuntimePlatform, NetworkReachability and SystemLanguage.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static string s_Root;

		/// <summary>The data folder: GAME_DATA_DIR, else a folder under the system temp folder.</summary>
		internal static string Root
		{
			get {
				if (s_Root == null) {
					string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					s_Root = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "game-data") : env;
				}
				return s_Root;
			}
			set { s_Root = value; PlayerPrefs.Unload(); }
		}

		static string Dir(string name) { string d = Path.Combine(Root, name); Directory.CreateDirectory(d); return d; }

		public static string persistentDataPath { get { return Dir("persistent"); } }
		public static string streamingAssetsPath { get { return Dir("StreamingAssets"); } }

		/// <summary>A desktop player's; tests set a phone's to run the phone paths.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static string version { get { return "1.0.0"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// <summary>Raised for logs made on the main thread, as the engine does.</summary>
		public static event LogCallback logMessageReceived;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback cb = logMessageReceived;
			if (cb == null || (Engine.MainThread != -1 && Engine.MainThread != Environment.CurrentManagedThreadId)) return;
			try { cb(condition, stackTrace, type); } catch (Exception e) { Console.Error.WriteLine("logMessageReceived handler failed: " + e.Message); }
		}

		/// <summary>Sends OnApplicationQuit and raises Runtime.QuitRequested; the Player ends the run.</summary>
		public static void Quit() { PlayerPrefs.Save(); Engine.Quit(); }

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}
}
