// Stand-in for Google Play Games' PlayGamesPlatform: activation holds its flag; nobody is signed in, so sign-out only
// confirms that (the Social.localUser answers come from the engine stand-in).
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform s_instance;

		public static bool DebugLogEnabled { get; set; }
		public static PlayGamesPlatform Instance { get { if (s_instance == null) s_instance = new PlayGamesPlatform(); return s_instance; } }
		bool activated;

		public static PlayGamesPlatform Activate()
		{
			Instance.activated = true;
			if (DebugLogEnabled) UnityEngine.Debug.Log("PlayGamesPlatform activated (signed out)");
			return Instance;
		}

		public void SignOut()
		{
			if (DebugLogEnabled) UnityEngine.Debug.Log("PlayGamesPlatform: signed out");
		}
	}
}
