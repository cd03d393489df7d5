// Stand-in for the app server's account area: start check, sign-up, load/index, tutorial, names and
// settings, the home page, account transfer, billing (always unpaid) and the small report calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Account
	{
		public static void Register(Api a)
		{
			a.On("check/game_start", StartCheck);
			a.On("tool/signup", SignUp);
			a.On("load/index", Load);
			a.On("tutorial/update|tutorial/debug_update", c => { var u = c.Me; u.TutorialStep = c.Int("tutorial_step"); return J.O("tutorial_step", u.TutorialStep); });
			a.On("account/update_name", UpdateName);
			a.On("account/update_region_code", c => { if (c.Int("initialize_flag") == 1) c.Me.Country = ""; return J.O("country_code", c.Me.Country); });
			a.On("account/update_birth", c => { c.Me.Birth = c.Str("birth", c.Str("birth_day")); return J.O(); });
			a.On("config/update", c => { c.Me.SkipGacha = c.Int("is_skip_gacha_effect"); return J.O("user_config", J.O("is_skip_gacha_effect", c.U.SkipGacha)); });
			a.On("config/update_country_code", c => { c.Me.Country = c.Str("country_code"); return J.O(); });
			a.On("invite/update_config", c => { c.Me.InviteFlags = c.Int("receive_invitation") | c.Int("receive_invitation_in_battle") << 1 | c.Int("receive_invitation_in_offline") << 2; return J.O(); });
			a.On("mypage/index", MyPage);
			a.On("mypage/refresh", c => J.O("friend_battle_invite_count", c.Db.Invites.Count(i => i.To == c.Me.ViewerId)));
			a.On("mypage/finish_battle", FinishBattle);
			a.On("mypage/code_input", SerialCode);
						// Keyed by the device language name (GetLanguageTask reads these both by index and by that name).
			a.On("check/get_language", c => J.O("allowed_languages", J.O("English", "Eng", "Japanese", "Jpn"), "languages_display", J.L(new[] { "English", "日本語" }), "font", J.O("English", "Eng", "Japanese", "Jpn")));
			a.On("transition/get_game_data_by_transition_code", ByTransitionCode);
			a.On("transition/publish_transition_code", PublishCode);
			a.On("transition/update_transition_code", UpdateCode);
			a.On("transition/get_game_data_by_social_account", c => J.O());   // no game data is ever linked to a social account
			a.On("transition/update_social_account", c => throw new ApiError(Api.RC_USER_STATUS));
			a.On("rank_battle/add_client_log", c => { c.Me.ClientLogs.Add(c.Str("log")); return J.O(); });
			a.On("report/battle_report|debug/memcache_flush", c => J.O());
			a.On("information/top", c => J.O("information_list", J.L(c.T.C.information.Select(n => J.O("id", n.id, "title", n.title, "update_time", n.time)))));
			a.On("information/detail/1", c => { var n = c.T.C.information.LastOrDefault(); if (n != null) c.Me.AnnounceRead = n.id; return n == null ? J.O() : J.O("id", n.id, "title", n.title, "body", n.body); });
			a.On("tournament/signup", c => {
				string pw;
				if (!c.T.C.tournaments.TryGetValue(c.Str("tournament_id"), out pw) || pw != c.Str("password")) throw new ApiError(Api.RC_USER_STATUS);
				c.Me.Stats["tournament_" + c.Str("tournament_id")] = 1;
				return J.O("tournament_id", c.Str("tournament_id"));
			});
			a.On("debug/plus_rupy|debug/plus_frupy", c => { c.Me.Rupy += Math.Max(c.Int("param_1"), 1000); return J.O(); });
			a.On("debug/reset_rupy|debug/reset_frupy", c => { c.Me.Rupy = 0; return J.O(); });
			a.On("debug/reset_card", c => { c.Me.Cards.Clear(); foreach (int id in c.T.BasicCards()) c.U.AddCard(id, c.T.C.start.basic_copies); return J.O(); });
			a.On("debug/update_card|debug/update_card_1|debug/update_card_2", c => { foreach (var k in c.T.Pool(null)) c.Me.AddCard(k.Id, Math.Max(0, Math.Max(1, c.Int("param_1")) - c.U.CardCount(k.Id))); return J.O(); });
			a.On("debug/reset_sleeve", c => { c.Me.Sleeves.Clear(); c.U.Sleeves.AddRange(c.T.C.start.sleeves); return J.O(); });
			a.On("debug/release_class_chara", c => { foreach (int id in c.T.ClassIds) c.Me.Class(id).Available = true; return J.O(); });
			a.On("rank_match/add_battle_point", c => { c.Me.BattlePoint += c.Int("param_1"); c.U.AddStat("total_bp", c.Int("param_1")); return J.O(); });
		}

		/// <summary>Creates a user for a device id, with the starting currencies, cards, sleeves and gifts.</summary>
		public static User Create(Ctx c, string udid)
		{
			var s = c.T.C.start;
			var u = new User {
				ViewerId = c.Db.NextViewerId++, Udid = string.IsNullOrEmpty(udid) ? Guid.NewGuid().ToString() : udid,
				ShortUdid = c.T.Rng.Next(100000000, 999999999), Rupy = s.rupy, FreeCrystal = s.crystal, RedEther = s.red_ether, FoilStone = s.foil_stone,
				Emblem = s.emblem, Degree = s.degree, TutorialStep = 1, Created = J.Time(DateTime.Now),
			};
			u.Sleeves.AddRange(s.sleeves.Count > 0 ? s.sleeves : c.T.SleeveIds.Take(1));
			u.Emblems.AddRange(s.emblems); u.Degrees.AddRange(s.degrees);
			if (u.Emblem != 0 && !u.Emblems.Contains(u.Emblem)) u.Emblems.Add(u.Emblem);
			if (u.Degree != 0 && !u.Degrees.Contains(u.Degree)) u.Degrees.Add(u.Degree);
			foreach (int id in c.T.BasicCards()) u.AddCard(id, s.basic_copies);
			foreach (int id in c.T.ClassIds) u.Class(id);
			foreach (var g in s.gifts) Api.SendMail(c.Db, u, g.type, g.id, g.number, "Welcome");
			c.Db.Users[u.ViewerId] = u;
			return u;
		}

		/// <summary>Makes the account of a device that has none; the same device signing up again keeps its account.</summary>
		static object SignUp(Ctx c)
		{
			if (c.U == null) c.U = Create(c, c.Udid);
			return J.O("viewer_id", c.U.ViewerId, "short_udid", c.U.ShortUdid, "udid", c.U.Udid);
		}

		static object StartCheck(Ctx c)
		{
			// No social account is ever linked: the sign-in services answer "signed out".
			return J.O("transition_account_data", new List<object>(), "now_tutorial_step", c.U?.TutorialStep ?? 0, "now_viewer_id", c.U?.ViewerId ?? 0);
		}

		static object Load(Ctx c)
		{
			var u = c.U ?? (c.U = Create(c, c.Udid));
			u.AddStat("login");
			var bonus = LoginBonus(u, c.T.C.login_bonus);
			var d = J.O(
				ResponseNode.RESPONSE_DATA_USER_INFO, J.O(ResponseNode.RESPONSE_DATA_USER_NAME, u.Name, ResponseNode.RESPONSE_DATA_USER_BIRTH, u.Birth,
					ResponseNode.RESPONSE_DATA_SELECTED_EMBLEM_ID, u.Emblem, ResponseNode.RESPONSE_DATA_SELECTED_DEGREE_ID, u.Degree, ResponseNode.RESPONSE_DATA_COUNTRY_CODE, u.Country),
				ResponseNode.RESPONSE_DATA_USER_CRYSTAL_COUNT, J.Crystal(u),
				ResponseNode.RESPONSE_DATA_USER_TUTORIAL, J.O(ResponseNode.RESPONSE_DATA_TUTORIAL_STEP, u.TutorialStep),
				ResponseNode.RESPONSE_DATA_USER_DECK_LIST, J.Decks(u, c.T),
				ResponseNode.RESPONSE_DATA_USER_EMBLEM_LIST, J.L(u.Emblems.Select(id => J.O(ResponseNode.RESPONSE_DATA_EMBLEM_ID, id))),
				ResponseNode.RESPONSE_DATA_USER_DEGREE_LIST, J.L(u.Degrees.Select(id => J.O(ResponseNode.RESPONSE_DATA_DEGREE_ID, id))),
				ResponseNode.RESPONSE_DATA_USER_SLEEVE_LIST, J.L(u.Sleeves.Select(id => J.O(ResponseNode.RESPONSE_DATA_SLEEVE_ID, id))),
				ResponseNode.RESPONSE_DATA_USER_CARD_LIST, J.L(u.Cards.OrderBy(k => k.Key).Select(k => J.O(ResponseNode.RESPONSE_DATA_CARD_ID, k.Key, ResponseNode.RESPONSE_DATA_NUMBER, k.Value))),
				ResponseNode.RESPONSE_DATA_USER_CLASS_LIST, J.ClassList(u, c.T),
				ResponseNode.RESPONSE_DATA_USER_RANK_MATCH_LIST, J.RankMatchList(u, c.T),
				ResponseNode.RESPONSE_DATA_DEFAULT_DECK_LIST, DefaultDecks(c),
				ResponseNode.RESPONSE_DATA_USER_RANK, J.Rank(u, c.T),
				ResponseNode.RESPONSE_DATA_USER_RANK_MATCH_TOTAL_COUNT, u.RankTotal,
				"user_rank_match_total_win", u.RankWin,
				ResponseNode.RESPONSE_DATA_USER_PRMOTION_MATCH, J.Promotion(u),
				ResponseNode.RESPONSE_DATA_RANK_INFO, J.L(c.T.C.ranks.Select(r => J.O(ResponseNode.RESPONSE_DATA_RANK_ID, r.tier, ResponseNode.RESPONSE_DATA_RANK_NAME, r.name,
					ResponseNode.RESPONSE_DATA_NECESSARY_POINT, r.necessary_point, ResponseNode.RESPONSE_DATA_ACCUMULATE_POINT, r.accumulate_point,
					ResponseNode.RESPONSE_DATA_MATCH_COUNT, r.match_count, ResponseNode.RESPONSE_DATA_NECESSARY_WIN, r.necessary_win, ResponseNode.RESPONSE_DATA_RESET_LOSE, r.reset_lose))),
				ResponseNode.RESPONSE_DATA_CLASS_EXP, J.L(c.T.C.class_exp.Select(e => J.O(ResponseNode.RESPONSE_DATA_LEVEL, e.level, ResponseNode.RESPONSE_DATA_NECESSARY_EXP, e.necessary_exp, ResponseNode.RESPONSE_DATA_ACCUMULATE_EXP, e.accumulate_exp))),
				ResponseNode.RESPONSE_DATA_LOADING_EXCLUSION_CARD_LIST, new List<object>(),
				ResponseNode.RESPONSE_DATA_IS_RETURN_BATTLE, u.UnfinishedBattle != 0 && c.Api.Lobby.ByViewer.TryGetValue(u.ViewerId, out var m) && m.Other(u.ViewerId)?.Result < 0,
				"user_config", J.O("is_skip_gacha_effect", u.SkipGacha));
			if (bonus != null) d["login_bonus"] = J.O("normal", bonus);
			return d;
		}

		/// <summary>The first load of a day gives the next day's reward of the login bonus (straight to the user) and
		/// answers the campaign with it; later loads that day answer none.</summary>
		static Dictionary<string, object> LoginBonus(User u, LoginBonusDef lb)
		{
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			if (lb.rewards.Count == 0 || u.LoginDay == today) return null;
			u.LoginDay = today;
			int i = u.LoginCount++ % lb.rewards.Count;
			Api.Grant(u, lb.rewards[i], "Login bonus " + (i + 1));
			return J.O("campaign_id", lb.campaign_id, "name", lb.name, "now_count", i + 1, "is_next_reward", i + 1 < lb.rewards.Count, "reward", J.L(lb.rewards.Select(J.Reward)));
		}

		/// <summary>The default deck of each class, built from the basic cards.</summary>
		public static List<object> DefaultDecks(Ctx c)
		{
			var basic = new HashSet<int>(c.T.BasicCards());
			return J.L(c.T.ClassIds.Select(id => {
				var cards = c.T.BuildDeck(id, card => basic.Contains(card) ? 3 : 0);
				return J.O(ResponseNode.RESPONSE_DATA_CLASS_ID, id, ResponseNode.RESPONSE_DATA_CARD_ID_ARRAY, J.L(cards),
					ResponseNode.RESPONSE_DATA_IS_COMPLETE_DECK, cards.Count == 40 ? 1 : 0, ResponseNode.RESPONSE_DATA_IS_AVAILABLE_DECK, 1);
			}));
		}

		static object UpdateName(Ctx c)
		{
			string name = c.Str("name").Trim();
			if (name.Length == 0 || name.Length > 12 || name.Any(ch => char.IsControl(ch))) throw new ApiError(207);
			c.Me.Name = name;
			return J.O("name", name);
		}

		static object MyPage(Ctx c)
		{
			var u = c.Me;
			var bp = c.T.C.total_bp;
			var notice = c.T.C.information.LastOrDefault();
			var d = J.O(
				"user_info", J.O("name", u.Name, "selected_emblem_id", u.Emblem, "selected_degree_id", u.Degree, "country_code", u.Country),
				"user_crystal_count", J.Crystal(u),
				"unreceived_mission_reward_count", Missions.Receivable(c),
				"unread_present_count", u.Mails.Count,
				"last_announce_id", notice?.id ?? 0, "last_announce_update_time", notice?.time ?? J.Time(DateTime.Now),
				"feature_maintenance_list", J.L(c.T.C.maintenance.Where(m => m >= 2000 && m < 3000)),
				"arena_info", J.L(new[] { Arena.Info(c) }),
				"check_unfinished_battle", u.UnfinishedBattle,
				"total_bp_period", Missions.BpPeriod(c),
				"is_master_point_ranking", c.T.C.master_rank > 0 ? 1 : 0,
				"previous_ranking_list", J.O("rank_match", 1, "master_point", c.T.C.master_rank > 0 ? 1 : 0, "two_pick", 1));
			if (u.UnfinishedBattle != 0) { Battle.Abandoned(c); AddRankBlock(c, d); }
			return d;
		}

		/// <summary>The rank, class and promotion block the home page and finish_battle send after an unfinished battle.</summary>
		static void AddRankBlock(Ctx c, Dictionary<string, object> d)
		{
			var u = c.U;
			d["user_class_list"] = J.ClassList(u, c.T);
			d["user_rank_match_list"] = J.RankMatchList(u, c.T);
			d["user_rank"] = J.Rank(u, c.T);
			d["user_rank_match_total_count"] = u.RankTotal;
			d["user_rank_match_total_win"] = u.RankWin;
			d["user_promotion_match"] = J.Promotion(u);
		}

		static object FinishBattle(Ctx c)
		{
			var d = J.O("check_unfinished_battle", c.Me.UnfinishedBattle);
			if (c.U.UnfinishedBattle != 0) { Battle.Abandoned(c); AddRankBlock(c, d); }
			c.U.UnfinishedBattle = 0;
			return d;
		}

		static object SerialCode(Ctx c)
		{
			string code = c.Str("serial_code").Trim();
			List<Reward> rewards;
			if (!c.T.C.serial_codes.TryGetValue(code, out rewards) || c.Me.UsedCodes.Contains(code)) throw new ApiError(1601);
			c.U.UsedCodes.Add(code);
			foreach (var r in rewards) Api.SendMail(c.Db, c.U, r.type, r.id, r.number, "Serial code " + code);
			return J.O("rewards", J.L(rewards.Select(J.Reward)));
		}

		static User CodeOwner(Ctx c, string code)
		{
			code = code.Trim();
			var other = code == "" ? null : c.Db.Users.Values.FirstOrDefault(x => x.TransitionCode == code);
			if (other == null) throw new ApiError(513);
			return other;
		}

		/// <summary>Looks up the account a transition code names; nothing changes until update_transition_code.</summary>
		static object ByTransitionCode(Ctx c)
		{
			var other = CodeOwner(c, c.Str("transition_code"));
			return J.O("chained_viewer_id", other.ViewerId.ToString(), "transition_code", other.TransitionCode, "name", other.Name, "rank", c.T.RankOf(other.BattlePoint).name,
				"now_name", c.U?.Name ?? "", "now_rank", c.U == null ? "" : c.T.RankOf(c.U.BattlePoint).name);
		}

		static string NewCode(Ctx c) => new string(Enumerable.Range(0, 10).Select(_ => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[c.T.Rng.Next(32)]).ToArray());

		static object PublishCode(Ctx c)
		{
			var u = c.Me;
			if (u.TransitionCode == "") u.TransitionCode = NewCode(c);
			Console.Error.WriteLine("GameServer: transition code " + u.TransitionCode + " of viewer " + u.ViewerId + " mailed to " + c.Str("mail_address"));
			return J.O("transition_code", u.TransitionCode, "viewer_id", u.ViewerId);
		}

		/// <summary>Moves this device to the account the code names (the code is used up); the answer headers carry the new viewer id.</summary>
		static object UpdateCode(Ctx c)
		{
			string code = c.P.Values.OfType<string>().FirstOrDefault(v => c.Db.Users.Values.Any(x => x.TransitionCode != "" && x.TransitionCode == v.Trim())) ?? c.Str("transition_code");
			var other = CodeOwner(c, code);
			var mine = c.U;
			if (mine != null && mine != other) mine.Udid = "moved-" + mine.Udid;
			if (c.Udid != "") other.Udid = c.Udid;
			other.TransitionCode = "";
			c.U = other;
			return J.O("viewer_id", other.ViewerId, "udid", other.Udid, "short_udid", other.ShortUdid, "achieved_info", Missions.Achieved(c));
		}
	}
}
