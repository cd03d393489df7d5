// Stand-in for the app server's card area: crafting, dismantling, foil, protection, emblems,
// degrees and leader skins, all checked against and applied to the user's holdings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Cards
	{
		public static void Register(Api a)
		{
			a.On("card/create", Create);
			a.On("card/destruct", Destruct);
			a.On("card/foil", Foil);
			a.On("card/protect", c => {
				int id = c.Int("card_id");
				c.Me.Protected.Remove(id);
				if (c.Long("is_protected") != 0) c.U.Protected.Add(id);
				return J.O("card_id", id, "is_protected", c.U.Protected.Contains(id));
			});
			a.On("emblem/emblem_list", c => J.O("user_emblem_list", J.L(c.Me.Emblems.Select(id => J.O("emblem_id", id)))));
			a.On("emblem/update_emblem", c => { int id = c.Int("emblem_id"); if (!c.Me.Emblems.Contains(id)) throw new ApiError(Api.RC_USER_STATUS); c.U.Emblem = id; return J.O("emblem_id", id); });
			a.On("degree/degree_list", c => J.O("user_degree_list", J.L(c.Me.Degrees.Select(id => J.O("degree_id", id)))));
			a.On("degree/update_degree", c => { int id = c.Int("degree_id"); if (!c.Me.Degrees.Contains(id)) throw new ApiError(Api.RC_USER_STATUS); c.U.Degree = id; return J.O("degree_id", id); });
			a.On("leader_skin/info", c => J.O("user_leader_skin_ids", J.L(c.Me.LeaderSkins)));
			a.On("leader_skin/update", c => {
				int cls = c.Int("class_id"), skin = c.Int("leader_skin_id");
				int owner;
				bool ok = skin == cls || (c.Me.LeaderSkins.Contains(skin) && (!c.T.SkinClass.TryGetValue(skin, out owner) || owner == cls));
				if (!ok) throw new ApiError(Api.RC_USER_STATUS);
				c.U.Class(cls).SkinId = skin;
				return J.O("class_id", cls, "leader_skin_id", skin);
			});
		}

		static CardRow Row(Ctx c, int id)
		{
			CardRow r;
			if (!c.T.Cards.TryGetValue(id, out r)) throw new ApiError(1403);
			return r;
		}

		static object Create(Ctx c)
		{
			var u = c.Me;
			int id = c.Int("card_id"), n = Math.Max(1, c.Int("number", 1));
			var r = Row(c, id);
			if (r.UseEther <= 0) throw new ApiError(1403);
			if (u.RedEther < r.UseEther * n) throw new ApiError(Api.RC_ETHER_NOT_ENOUGH);
			u.RedEther -= r.UseEther * n;
			u.AddCard(id, n);
			u.AddStat("card_create", n);
			return J.O("red_ether", u.RedEther, "card_id", id, "number", u.CardCount(id), "achieved_info", Missions.Achieved(c));
		}

		static object Destruct(Ctx c)
		{
			var u = c.Me;
			var want = new Dictionary<int, int>();
			string json = c.Str("card_id_number_array");
			if (json.StartsWith("{")) {
				var jd = LitJson.JsonMapper.ToObject(json);
				foreach (string key in jd.Keys) { int id, n; if (int.TryParse(key, out id) && int.TryParse(jd[key].ToString(), out n) && n > 0) want[id] = n; }
			}
			if (want.Count == 0) throw new ApiError(1401);
			foreach (var kv in want) {
				var r = Row(c, kv.Key);
				if (r.GetEther <= 0 || u.CardCount(kv.Key) < kv.Value || u.Protected.Contains(kv.Key)) throw new ApiError(1402);
			}
			foreach (var kv in want) {
				u.AddCard(kv.Key, -kv.Value);
				u.RedEther += Row(c, kv.Key).GetEther * kv.Value;
				u.AddStat("card_destruct", kv.Value);
			}
			RemoveMissingFromDecks(u);
			return J.O("red_ether", u.RedEther, "achieved_info", Missions.Achieved(c));
		}

		/// <summary>Turns copies of a card into its foil version for foil stones.</summary>
		static object Foil(Ctx c)
		{
			var u = c.Me;
			int id = c.Int("card_id"), n = Math.Max(1, c.Int("number", 1));
			var r = Row(c, id);
			int cost = c.T.C.foil_cost * n;
			if (r.IsFoil || r.FoilId == 0 || r.FoilId == id || u.CardCount(id) < n) throw new ApiError(1403);
			if (u.FoilStone < cost) throw new ApiError(Api.RC_NOT_ENOUGH);
			u.FoilStone -= cost;
			u.AddCard(id, -n);
			u.AddCard(r.FoilId, n);
			return J.O("foil_stone", u.FoilStone, "card_id", r.FoilId);
		}

		/// <summary>After cards leave the collection, decks keep only the copies still held.</summary>
		public static void RemoveMissingFromDecks(User u)
		{
			foreach (var d in u.Decks.Values) {
				var kept = new List<int>();
				foreach (int id in d.Cards) if (kept.Count(x => x == id) < u.CardCount(id)) kept.Add(id);
				d.Cards = kept;
			}
		}
	}
}
