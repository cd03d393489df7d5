// Stand-in setting: the table that points the hosts the game names at servers on this machine.
// GAME_HOSTS="host=127.0.0.1:port;other.host=127.0.0.1:port" (or Set from the Player); WWW and the
// socket client pass every URL through Map, so no run calls a fixed address that the code names.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	public static class HostMap
	{
		static readonly Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		static HostMap()
		{
			string env = Environment.GetEnvironmentVariable("GAME_HOSTS");
			if (string.IsNullOrEmpty(env)) return;
			foreach (string pair in env.Split(';')) {
				string[] kv = pair.Split('=');
				if (kv.Length == 2) map[kv[0].Trim()] = kv[1].Trim();
			}
		}

		public static void Set(string host, string target) { map[host] = target; }

		public static void Clear() { map.Clear(); }

		/// <summary>Rewrites the authority (host and port) of a URL when the table names it.</summary>
		public static string Map(string url)
		{
			if (string.IsNullOrEmpty(url)) return url;
			int start = url.IndexOf("://", StringComparison.Ordinal);
			start = start < 0 ? 0 : start + 3;
			int end = url.IndexOfAny(new[] { '/', '?' }, start);
			if (end < 0) end = url.Length;
			string authority = url.Substring(start, end - start);
			string target;
			if (!map.TryGetValue(authority, out target)) {
				int colon = authority.IndexOf(':');
				if (colon < 0 || !map.TryGetValue(authority.Substring(0, colon), out target)) return url;
			}
			return url.Substring(0, start) + target + url.Substring(end);
		}
	}
}
