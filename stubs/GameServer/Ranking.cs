// Stand-in for the app server's rankings: each list is computed from the users the server keeps
// (rank wins, class wins, master points, best 2Pick run, battle points), for the current month.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Ranking
	{
		public static void Register(Api a)
		{
			a.On("ranking/rank_match_total_win_info", c => Monthly(c, u => u.RankWin, false));
			a.On("ranking/rank_match_total_win_previous_info", c => Monthly(c, u => u.RankWin, true));
			a.On("ranking/rank_match_class_win_info", c => { int id = c.Int("class_id"); return Monthly(c, u => u.Class(id).Win, false); });
			a.On("ranking/rank_match_class_win_previous_info", c => { int id = c.Int("class_id"); return Monthly(c, u => u.Class(id).Win, true); });
			a.On("ranking/master_point_info", c => Monthly(c, u => u.MasterPoint, false));
			a.On("ranking/master_point_previous_info", c => Monthly(c, u => u.MasterPoint, true));
			a.On("ranking/two_pick_win_info", c => Monthly(c, u => u.Stat("arena_best"), false));
			a.On("ranking/two_pick_win_previous_info", c => Monthly(c, u => u.Stat("arena_best"), true));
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

		/// <summary>Last month's lists are empty: the server keeps only running totals.</summary>
		static object Monthly(Ctx c, Func<User, int> score, bool previous) => J.O("ranking", previous ? new List<object>() : List(c, score), "period", Period(previous ? -1 : 0));
	}
}
