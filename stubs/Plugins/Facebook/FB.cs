// Stand-in for the Facebook Unity SDK's sign-in (FB, AccessToken, IResult, ILoginResult, delegates): the SDK
// initializes, and every login answers cancelled, so the player stays signed out (no access token).
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult { }

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; private set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			if (callback != null) callback(new LoginResult());
		}

		public static void LogOut() { AccessToken.CurrentAccessToken = null; }

		class LoginResult : ILoginResult
		{
			public string Error { get { return null; } }
			public string RawResult { get { return "{\"cancelled\":true}"; } }
			public bool Cancelled { get { return true; } }
		}
	}
}
