// Stand-in for the app server's rankings: each list is computed from the users the server keeps
// (rank wins, class wins, master points, best 2Pick run, battle points), for the current month; each
// month's scores are kept when it ends, for the previous season's lists.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Ranking
	{
		public static void Register(Api a)
		{
			a.On("ranking/rank_match_total_win_info", c => Monthly(c, "rank_win", false));
			a.On("ranking/rank_match_total_win_previous_info", c => Monthly(c, "rank_win", true));
			a.On("ranking/rank_match_class_win_info", c => Monthly(c, ClassWin + c.Int("class_id"), false));
			a.On("ranking/rank_match_class_win_previous_info", c => Monthly(c, ClassWin + c.Int("class_id"), true));
			a.On("ranking/master_point_info", c => Monthly(c, "master_point", false));
			a.On("ranking/master_point_previous_info", c => Monthly(c, "master_point", true));
			a.On("ranking/two_pick_win_info", c => Monthly(c, "arena_best", false));
			a.On("ranking/two_pick_win_previous_info", c => Monthly(c, "arena_best", true));
			a.On("ranking/battle_point_info", c => J.O("ranking", List(c, u => u.BattlePoint)));
			a.On("ranking/my_master_point_histories", c => J.O("histories", J.L(new[] { Period(0) }.Select(p => {
				var d = new Dictionary<string, object>(p);
				var rank = List(c, u => u.MasterPoint).Cast<Dictionary<string, object>>().FirstOrDefault(x => (int)x["viewer_id"] == c.Me.ViewerId);
				d["period_id"] = p["id"]; d["score"] = c.U.MasterPoint; d["rank"] = rank == null ? 0 : rank["ranking_rank"]; d["is_calculated"] = false;
				return d;
			}))));
			a.On("ranking/period_list", c => J.O("period_list", J.L(new[] { Period(0), Period(-1) })));
		}

		/// <summary>The month n months from now as a ranking period.</summary>
		static Dictionary<string, object> Period(int n)
		{
			var start = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(n);
			return J.O("id", start.Year * 100 + start.Month, "begin_time", J.Time(start), "end_time", J.Time(start.AddMonths(1).AddSeconds(-1)), "has_history", n < 0);
		}

		static List<object> List(Ctx c, Func<User, int> score)
		{
			int place = 0;
			return J.L(c.Db.Users.Values.Where(u => score(u) > 0).OrderByDescending(score).ThenBy(u => u.ViewerId).Take(100).Select(u => J.O(
				"viewer_id", u.ViewerId, "name", u.Name, "country_code", u.Country, "rank", u.Rank, "emblem_id", u.Emblem, "degree_id", u.Degree,
				"ranking_rank", ++place, "score", score(u))));
		}

		const string ClassWin = "class_win_";

		/// <summary>A user's running total of a monthly list's score: rank wins, a class's wins (class_win_ID), master points; and the season's best 2Pick run.</summary>
		static int Total(User u, string key)
		{
			switch (key) {
				case "rank_win": return u.RankWin;
				case "master_point": return u.MasterPoint;
				case "arena_best": return u.Stat("arena_best");
				default: ClassState s; return u.Classes.TryGetValue(int.Parse(key.Substring(ClassWin.Length)), out s) ? s.Win : 0;
			}
		}

		static IEnumerable<string> Keys(User u) => new[] { "rank_win", "master_point", "arena_best" }.Concat(u.Classes.Keys.Select(id => ClassWin + id));

		static int Base(User u, string key) { int v; return u.SeasonBase.TryGetValue(key, out v) ? v : 0; }

		/// <summary>At the first request of a new month the season before it ends: each user's scores in it are kept, and the
		/// new season counts from the totals as they stand (the best 2Pick run from none: a season's best, not a growth).</summary>
		public static void Roll(Store db)
		{
			int now = (int)Period(0)["id"];
			if (db.Season == now) return;
			if (db.Season != 0)
				foreach (User u in db.Users.Values) {
					u.Seasons[db.Season] = Keys(u).ToDictionary(k => k, k => Total(u, k) - Base(u, k));
					u.Stats.Remove("arena_best");
					u.SeasonBase = Keys(u).ToDictionary(k => k, k => Total(u, k));
				}
			db.Season = now;
		}

		/// <summary>This month's list (what the totals grew by since the season began) or last month's (the scores kept when it ended).</summary>
		static object Monthly(Ctx c, string key, bool previous)
		{
			int last = (int)Period(-1)["id"];
			Func<User, int> score = u => u.Seasons.TryGetValue(last, out var kept) && kept.TryGetValue(key, out int v) ? v : 0;
			return J.O("ranking", List(c, previous ? score : u => Total(u, key) - Base(u, key)), "period", Period(previous ? -1 : 0));
		}
	}
}
