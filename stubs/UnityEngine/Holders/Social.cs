// Stand-in for UnityEngine.Social and the UnityEngine.SocialPlatforms interfaces: no platform service here, so the local user stays signed out and every request answers "not done".
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class SignedOutUser : ILocalUser
		{
			public string userName { get { return string.Empty; } }
			public string id { get { return string.Empty; } }
			public bool authenticated { get { return false; } }
			public bool underage { get { return false; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		}

		static readonly ILocalUser s_LocalUser = new SignedOutUser();

		public static ILocalUser localUser { get { return s_LocalUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { if (callback != null) callback(new IAchievementDescription[0]); }
		/// <summary>
		/// No achievements UI opens; the stub only logs a line, where Unity hands the request to
		/// the active social platform.
		/// </summary>
		public static void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI: not signed in to a platform service"); }
	}
}
