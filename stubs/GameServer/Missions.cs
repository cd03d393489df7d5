// Stand-in for the app server's mission, achievement and total-BP reward areas. Progress comes from
// counters the other areas raise (wins, packs opened, cards created...); rewards go to the user.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Missions
	{
		public static void Register(Api a)
		{
			a.On("mission/info", c => Info(c));
			a.On("mission/receive_reward", c => {
				var m = Def(c, c.Int("id", c.Int("mission_id")));
				if (Progress(c.Me, m) < m.require) throw new ApiError(Api.RC_USER_STATUS);
				Api.Grant(c.U, m.reward, "mission");
				Restart(c.U, m);
				var d = Info(c);
				d["rewards"] = J.L(new[] { J.Reward(m.reward) });
				return d;
			});
			a.On("mission/retire", c => { var m = Def(c, c.Int("id")); Restart(c.Me, m); c.U.MissionsRetired.Add(m.id); return Info(c); });
			a.On("mission/buy_additional_right", c => { Api.Pay(c.Me, 0, 0); return Info(c); });
			a.On("achievement/receive_reward", c => {
				var def = c.T.C.achievements.FirstOrDefault(x => x.type == c.Int("achievement_type")) ?? throw new ApiError(Api.RC_USER_STATUS);
				int done = Level(c.Me, def.type);
				var lv = def.levels.FirstOrDefault(l => l.level == c.Int("level"));
				if (lv == null || lv.level != done + 1 || c.U.Stat(def.stat) < lv.require) throw new ApiError(Api.RC_USER_STATUS);
				c.U.AchievementLevel[def.type] = lv.level;
				Api.Grant(c.U, lv.reward, "achievement");
				return Info(c);
			});
			a.On("total_bp_reward/period_info", c => { var d = BpPeriod(c); d["is_notified"] = (int)d["is_notified"] == 1; return d; });
			a.On("total_bp_reward/reward_info", c => J.O("period", Period(c.T.C.total_bp), "total_bp", c.Me.Stat("total_bp"),
				"rewards", J.L(c.T.C.total_bp.rewards.Select(r => J.O("id", r.id, "reward_type", r.reward.type, "reward_detail_id", r.reward.id, "reward_number", r.reward.number,
					"required_point", r.required_point, "require_number", r.required_point, "status", BpStatus(c.U, r))))));
			a.On("total_bp_reward/receive", c => {
				var r = c.T.C.total_bp.rewards.FirstOrDefault(x => x.id == c.Int("reward_id")) ?? throw new ApiError(Api.RC_USER_STATUS);
				if (c.Int("period_id") != c.T.C.total_bp.id || BpStatus(c.Me, r) != 1) throw new ApiError(Api.RC_USER_STATUS);
				c.U.TotalBpReceived.Add(r.id);
				Api.Grant(c.U, r.reward, "total_bp");
				return J.O("reward", J.Reward(r.reward));
			});
			a.On("total_bp_reward/receive_all", c => {
				var got = c.T.C.total_bp.rewards.Where(r => BpStatus(c.Me, r) == 1).ToList();
				foreach (var r in got) { c.U.TotalBpReceived.Add(r.id); Api.Grant(c.U, r.reward, "total_bp"); }
				return J.O("total_receive_count_list", J.L(got.GroupBy(r => (r.reward.type, r.reward.id)).Select(g => J.Reward(g.Key.type, g.Key.id, g.Sum(r => r.reward.number)))));
			});
		}

		static MissionDef Def(Ctx c, int id) => c.T.C.missions.FirstOrDefault(m => m.id == id) ?? throw new ApiError(Api.RC_USER_STATUS);

		static int Base(User u, MissionDef m) { int b; return u.MissionReceived.TryGetValue(m.id, out b) ? b : 0; }
		static int Progress(User u, MissionDef m) => Math.Max(0, u.Stat(m.stat) - Base(u, m));
		static void Restart(User u, MissionDef m) { u.MissionReceived[m.id] = u.Stat(m.stat); u.Stats.Remove("noted_m" + m.id); }
		static int Level(User u, int type) { int v; return u.AchievementLevel.TryGetValue(type, out v) ? v : 0; }

		public static int Receivable(Ctx c) => c.T.C.missions.Count(m => Progress(c.Me, m) >= m.require)
			+ c.T.C.achievements.Count(a => { var next = a.levels.FirstOrDefault(l => l.level == Level(c.U, a.type) + 1); return next != null && c.U.Stat(a.stat) >= next.require; });

		static Dictionary<string, object> Mission(User u, MissionDef m) => J.O(
			"id", m.id, "mission_id", m.id, "mission_status", Progress(u, m) >= m.require ? 1 : 0, "total_count", Math.Min(Progress(u, m), m.require),
			"mission_title", m.title, "mission_name", m.name, "display_order", m.order, "require_number", m.require, "reward_name", m.reward_name,
			"reward_type", m.reward.type, "reward_id", m.reward.id, "reward_detail_id", m.reward.id, "reward_number", m.reward.number, "reward_detail", "",
			"start_time", 0L, "achieved_message", m.name, "default_flag", false);

		static Dictionary<string, object> Achievement(User u, AchievementDef a, AchievementLevel l) => J.O(
			"achievement_type", a.type, "level", l.level, "total_count", Math.Min(u.Stat(a.stat), l.require), "require_number", l.require,
			"status", Level(u, a.type) >= l.level ? 2 : u.Stat(a.stat) >= l.require ? 1 : 0,
			"reward_type", l.reward.type, "reward_detail_id", l.reward.id, "reward_number", l.reward.number, "achieved_message", l.name);

		public static Dictionary<string, object> Info(Ctx c)
		{
			var u = c.Me;
			return J.O("user_mission_list", J.L(c.T.C.missions.OrderBy(m => m.order).Select(m => Mission(u, m))),
				"user_achievement_list", J.L(c.T.C.achievements.Select(a => a.levels.FirstOrDefault(l => l.level == Level(u, a.type) + 1) is AchievementLevel l ? Achievement(u, a, l) : null).Where(x => x != null)),
				ResponseNode.RESPONSE_DATA_USER_CRYSTAL_COUNT, J.Crystal(u));
		}

		/// <summary>What this request newly achieved (each mission and achievement level is announced once).</summary>
		public static Dictionary<string, object> Achieved(Ctx c)
		{
			var u = c.U;
			var missions = new List<object>();
			var achievements = new List<object>();
			if (u != null) {
				foreach (var m in c.T.C.missions.Where(m => Progress(u, m) >= m.require && u.Stat("noted_m" + m.id) == 0)) { u.Stats["noted_m" + m.id] = 1; missions.Add(Mission(u, m)); }
				foreach (var a in c.T.C.achievements)
					foreach (var l in a.levels.Where(l => l.level > Level(u, a.type) && u.Stat(a.stat) >= l.require && u.Stat("noted_a" + a.type + "_" + l.level) == 0)) {
						u.Stats["noted_a" + a.type + "_" + l.level] = 1;
						achievements.Add(Achievement(u, a, l));
					}
			}
			return J.O("achieved_mission_list", missions, "achieved_achievement_list", achievements, "rewards", new List<object>());
		}

		static Dictionary<string, object> Period(TotalBp p) => J.O("id", p.id, "announce_time", p.announce, "begin_time", p.begin, "end_time", p.end);

		/// <summary>The battle-point period, and whether the user was told of it: a user who saw an earlier period is told of
		/// a new one once (the first period a user sees counts as told).</summary>
		public static Dictionary<string, object> BpPeriod(Ctx c)
		{
			int seen = c.Me.Stat("bp_period_seen");
			c.U.Stats["bp_period_seen"] = c.T.C.total_bp.id;
			return J.O("period", Period(c.T.C.total_bp), "is_notified", seen == 0 || seen == c.T.C.total_bp.id ? 1 : 0);
		}

		static int BpStatus(User u, BpReward r) => u.TotalBpReceived.Contains(r.id) ? 2 : u.Stat("total_bp") >= r.required_point ? 1 : 0;
	}
}
