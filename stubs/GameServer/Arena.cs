// Stand-in for the app server's 2Pick arena: entry paid in crystal, ticket or rupy, a class draft,
// fifteen picks of two cards drawn from the card master, battle results and rewards by wins.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Arena
	{
		public const int PayCrystal = 1, PayTicket = 3, PayRupy = 4;

		public static void Register(Api a)
		{
			a.On("arena_two_pick/top", c => Top(c));
			a.On("arena_two_pick/entry", Entry);
			a.On("arena_two_pick/class_choose", c => {
				var r = Run(c);
				int cls = c.Int("class_id");
				if (r.SelectedClass != 0 || (cls != r.Class1 && cls != r.Class2)) throw new ApiError(Api.RC_USER_STATUS);
				r.SelectedClass = cls;
				NextCandidates(c.T, r);
				return J.O("class_info", ClassInfo(r), "deck_info", DeckInfo(c.T, r), "candidate_card_list", Candidates(r));
			});
			a.On("arena_two_pick/card_choose", c => { Pick(c.T, Run(c), c.Int("selected_id")); return J.O("deck_info", DeckInfo(c.T, c.U.Arena), "candidate_card_list", Candidates(c.U.Arena)); });
			a.On("arena_two_pick/retire", c => { var r = Run(c); r.Retired = true; return J.O("rewards", Close(c)); });
			a.On("arena_two_pick/finish", c => { Run(c); return J.O("rewards", Close(c)); });
			a.On("arena_two_pick/reward_info", c => J.O("reward_list", RewardTable(c.T)));
		}

		public static ArenaRun Run(Ctx c) => c.Me.Arena ?? throw new ApiError(Api.RC_USER_STATUS);

		public static Dictionary<string, object> Info(Ctx c)
		{
			var d = c.T.C.arena;
			return J.O("mode", 0, "enable", !c.T.C.maintenance.Contains(2017), "is_join", c.U.Arena != null, "cost", d.crystal_cost, "rupy_cost", d.rupy_cost,
				"ticket_cost", d.ticket_cost, "ticket_number", c.U.ItemCount(d.ticket_id));
		}

		static Dictionary<string, object> ClassInfo(ArenaRun r) => J.O("class_id_1", r.Class1, "class_id_2", r.Class2, "selected_class_id", r.SelectedClass);

		public static Dictionary<string, object> DeckInfo(Tables t, ArenaRun r) => J.O("class_id", r.SelectedClass, "card_ids", J.L(r.Cards), "card_id_array", J.L(r.Cards),
			"is_select_completed", r.Cards.Count >= t.C.arena.deck_size);

		public static List<object> Candidates(ArenaRun r) => J.L(r.Candidates.Select((p, i) => J.O("id", i + 1, "card_id_1", p[0], "card_id_2", p[1])));

		static List<object> RewardTable(Tables t) => J.L(t.C.arena.rewards.Select((list, wins) => (object)J.L(list.Select(r => { var d = J.Reward(r); d["win_count"] = wins; return d; }))));

		/// <summary>The whole draft state, as the top page and the entry answer carry it.</summary>
		public static Dictionary<string, object> Top(Ctx c)
		{
			var r = c.Me.Arena;
			var d = J.O("reward_list", RewardTable(c.T), "arena_info", Info(c));
			if (r == null) { d["prepare_state"] = 0; return d; }
			d["prepare_state"] = r.SelectedClass == 0 ? 1 : r.Cards.Count < c.T.C.arena.deck_size ? 2 : 3;
			d["class_info"] = ClassInfo(r);
			d["deck_info"] = DeckInfo(c.T, r);
			d["candidate_card_list"] = Candidates(r);
			d["candidate_class_ids"] = J.L(new[] { r.Class1, r.Class2 });
			d["battle_result"] = J.O("result_list", J.L(r.Results), "win_count", r.Win);
			d["entry_info"] = J.O("max_battle_count", c.T.C.arena.max_battles, "current_battle_count", r.Battles, "win", r.Win, "lose", r.Lose, "lose_cheat", 0, "is_retire", r.Retired);
			return d;
		}

		static object Entry(Ctx c)
		{
			var u = c.Me;
			var d = c.T.C.arena;
			if (u.Arena != null) throw new ApiError(Api.RC_USER_STATUS);
			switch (c.Int("consume_item_type")) {
				case PayCrystal: Api.Pay(u, d.crystal_cost, 0); break;
				case PayRupy: Api.Pay(u, 0, d.rupy_cost); break;
				case PayTicket:
					if (u.ItemCount(d.ticket_id) < d.ticket_cost) throw new ApiError(Api.RC_NOT_ENOUGH);
					u.Items[d.ticket_id] -= d.ticket_cost;
					break;
				default: throw new ApiError(Api.RC_USER_STATUS);
			}
			var classes = c.T.ClassIds.OrderBy(_ => c.T.Rng.Next()).Take(2).ToList();
			u.Arena = new ArenaRun { Class1 = classes[0], Class2 = classes.Count > 1 ? classes[1] : classes[0] };
			var top = Top(c);
			top["user_crystal_count"] = J.Crystal(u);
			return top;
		}

		/// <summary>Two candidate pairs of one rarity from the class and neutral cards; none once the deck is full.</summary>
		public static void NextCandidates(Tables t, ArenaRun r)
		{
			r.Candidates.Clear();
			if (r.Cards.Count >= t.C.arena.deck_size) return;
			var pool = t.Pool(null, r.SelectedClass).Where(x => x.Clan == r.SelectedClass || x.Clan == 0).ToList();
			if (pool.Count == 0) return;
			var rarity = t.Draw(pool, new[] { 0, 5500, 3000, 1100, 400 }).Rarity;
			var of = pool.Where(x => x.Rarity == rarity).ToList();
			for (int i = 0; i < 2; i++) r.Candidates.Add(new[] { of[t.Rng.Next(of.Count)].Id, of[t.Rng.Next(of.Count)].Id });
		}

		public static void Pick(Tables t, ArenaRun r, int id)
		{
			if (r.SelectedClass == 0 || id < 1 || id > r.Candidates.Count) throw new ApiError(Api.RC_USER_STATUS);
			r.Cards.AddRange(r.Candidates[id - 1]);
			r.PickRound++;
			NextCandidates(t, r);
		}

		/// <summary>Records one arena battle; the run is over after the battle limit (the 2Pick view plays five, whatever their results).</summary>
		public static void Result(Tables t, ArenaRun r, bool win)
		{
			r.Battles++;
			r.Results.Add(win ? 1 : 0);
			if (win) r.Win++; else r.Lose++;
			if (r.Battles >= t.C.arena.max_battles) r.Finished = true;
		}

		/// <summary>Ends the run and gives the rewards for its win count.</summary>
		static List<object> Close(Ctx c)
		{
			var r = Run(c);
			var table = c.T.C.arena.rewards;
			var list = table.Count == 0 ? new List<Reward>() : table[Math.Min(r.Win, table.Count - 1)];
			foreach (var x in list) Api.Grant(c.U, x, "arena");
			c.U.AddStat("arena_finish");
			c.U.Stats["arena_best"] = Math.Max(c.U.Stat("arena_best"), r.Win);
			c.U.Arena = null;
			return J.L(list.Select(J.Reward));
		}
	}
}
