// Stand-in for the app server's deck area and the deck-builder portal's deck codes: decks are kept
// per user and checked against the cards held; a code names a saved class and card list.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Decks
	{
		public const int MaxDecks = 30;

		public static void Register(Api a)
		{
			// deck 0: every deck (the client re-reads them all after cards were dismantled)
			a.On("deck/info", c => J.O("user_deck", c.Int("deck_no") == 0 ? J.Decks(c.Me, c.T) : One(c, c.Int("deck_no"))));
			a.On("deck/update", Update);
			a.On("deck/update_name", c => {
				var d = Get(c, c.Int("deck_no"));
				string name = c.Str("deck_name").Trim();
				if (name.Length == 0 || name.Length > 20) throw new ApiError(207);
				d.Name = name;
				return J.O("user_deck", One(c, d.No));
			});
			a.On("deck/set_deck_redis", c => { if (c.Int("deck_no") < 90) Get(c, c.Int("deck_no")); return J.O("deck_no", c.Int("deck_no"), "class_id", c.Int("class_id")); });
			a.On("deck/empty_deck_info", c => J.O("empty_deck_num", EmptyNo(c.Me)));
			a.On("sleeve/set", c => {
				var d = Get(c, c.Int("deck_no"));
				int s = c.Int("sleeve_id");
				if (!c.U.Sleeves.Contains(s)) throw new ApiError(Api.RC_USER_STATUS);
				d.SleeveId = s;
				return J.O("user_deck", J.Deck(d, c.T));
			});
			// deck-builder portal
			a.On("deck_code", Generate);
			a.On("deck", FromCode);
		}

		public static int EmptyNo(User u)
		{
			for (int i = 1; i <= MaxDecks; i++) if (!u.Decks.ContainsKey(i)) return i;
			return 0;
		}

		static Deck Get(Ctx c, int no)
		{
			Deck d;
			if (!c.Me.Decks.TryGetValue(no, out d)) throw new ApiError(Api.RC_USER_STATUS);
			return d;
		}

		static List<object> One(Ctx c, int no)
		{
			Deck d;
			return c.Me.Decks.TryGetValue(no, out d) ? new List<object> { J.Deck(d, c.T) } : new List<object>();
		}

		/// <summary>Checks a card list for a class: held copies, at most three of a card, class or neutral cards, at most 40.</summary>
		public static void Check(Ctx c, int classId, List<int> cards, bool owned)
		{
			if (cards.Count > 40) throw new ApiError(Api.RC_USER_STATUS);
			foreach (var g in cards.GroupBy(x => x)) {
				CardRow r;
				if (c.T.Cards.Count > 0 && (!c.T.Cards.TryGetValue(g.Key, out r) || (r.Clan != 0 && r.Clan != classId))) throw new ApiError(Api.RC_USER_STATUS);
				if (g.Count() > 3 || (owned && c.U.CardCount(g.Key) < g.Count())) throw new ApiError(Api.RC_USER_STATUS);
			}
		}

		static object Update(Ctx c)
		{
			var u = c.Me;
			int no = c.Int("deck_no");
			if (c.Int("is_delete") == 1) u.Decks.Remove(no);
			else {
				if (no <= 0 || no > MaxDecks) no = EmptyNo(u);
				if (no == 0) throw new ApiError(Api.RC_USER_STATUS);
				int cls = c.Int("class_id");
				if (!c.T.ClassIds.Contains(cls)) throw new ApiError(Api.RC_USER_STATUS);
				var cards = c.Ints("card_id_array");
				Check(c, cls, cards, true);
				Deck d;
				if (!u.Decks.TryGetValue(no, out d)) u.Decks[no] = d = new Deck { No = no, SleeveId = u.Sleeves.FirstOrDefault() };
				d.ClassId = cls;
				d.Name = c.Str("deck_name", d.Name);
				d.Cards = cards;
				u.AddStat("deck_save");
			}
			return J.O("user_deck", J.Decks(u, c.T), "achieved_info", Missions.Achieved(c));
		}

		static object Generate(Ctx c)
		{
			int clan = c.Int("clan", c.Int("clan_id", c.Int("class_id")));
			var cards = c.Ints(c.Has("cards") ? "cards" : c.Has("card_ids") ? "card_ids" : "card_id_array");
			if (cards.Count == 0 || !c.T.ClassIds.Contains(clan)) throw new ApiError(Api.RC_USER_STATUS);
			Check(c, clan, cards, false);
			string code;
			do code = new string(Enumerable.Range(0, 4).Select(_ => "abcdefghijkmnpqrstuvwxyz23456789"[c.T.Rng.Next(32)]).ToArray());
			while (c.Db.DeckCodes.ContainsKey(code));
			c.Db.DeckCodes[code] = new DeckCode { Clan = clan, Type = c.Int("submit_deck_type", c.Int("deck_type")), Cards = cards, Created = J.Time(DateTime.Now) };
			return J.O("deck_code", code);
		}

		static object FromCode(Ctx c)
		{
			DeckCode d;
			if (!c.Db.DeckCodes.TryGetValue(c.Str("deck_code").Trim().ToLowerInvariant(), out d)) throw new ApiError(Api.RC_USER_STATUS);
			return J.O(ResponseNode.RESPONSE_DATA_DECK, J.O(ResponseNode.RESPONSE_DATA_DECK_CLAN, d.Clan, "cardID", J.L(d.Cards)));
		}
	}
}
