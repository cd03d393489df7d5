// Stand-in for the app server's request dispatch: routes a decoded request to its area handler,
// with the user it belongs to, and wraps the answer in the data_headers/data envelope the client reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public class ApiError : Exception
	{
		public int Code;
		public ApiError(int code) : base("result code " + code) { Code = code; }
	}

	public delegate object Handler(Ctx c);

	/// <summary>One request: its user, its parameters and the helpers the handlers share.</summary>
	public class Ctx
	{
		public Api Api;
		public Store Db;
		public Tables T;
		public User U;
		public string Route, Udid;
		public IDictionary<string, object> P;

		public bool Has(string k) => P != null && P.ContainsKey(k) && P[k] != null;
		public string Str(string k, string d = "") => Has(k) ? (P[k] is byte[] b ? System.Text.Encoding.UTF8.GetString(b) : Convert.ToString(P[k], System.Globalization.CultureInfo.InvariantCulture)) : d;
		public long Long(string k, long d = 0) { long v; return Has(k) && long.TryParse(Str(k), out v) ? v : (Has(k) && P[k] is bool bb ? (bb ? 1 : 0) : d); }
		public int Int(string k, int d = 0) => (int)Long(k, d);
		public List<object> List(string k)
		{
			if (!Has(k)) return new List<object>();
			object v = P[k];
			if (v is string s && s.StartsWith("[")) return (LitJson.JsonMapper.ToObject(s) is LitJson.JsonData jd && jd.IsArray) ? Enumerable.Range(0, jd.Count).Select(i => (object)jd[i].ToString()).ToList() : new List<object>();
			return v is IEnumerable e && !(v is string) ? e.Cast<object>().ToList() : new List<object> { v };
		}
		public List<int> Ints(string k) => List(k).Select(o => { long v; return long.TryParse(Convert.ToString(o), out v) ? (int)v : 0; }).ToList();

		public User Me => U ?? throw new ApiError(Api.RC_USER_STATUS);
	}

	public partial class Api
	{
		public const int OK = 1, RC_USER_STATUS = 2103, RC_NOT_ENOUGH = 2051, RC_ETHER_NOT_ENOUGH = 1026;
		public readonly Store Db;
		public readonly Tables T;
		public readonly Lobby Lobby = new Lobby();
		readonly Dictionary<string, Handler> routes = new Dictionary<string, Handler>(StringComparer.OrdinalIgnoreCase);

		public Api(Store db, Tables t)
		{
			Db = db; T = t;
			Account.Register(this);
			Cards.Register(this);
			Decks.Register(this);
			Shop.Register(this);
			Social.Register(this);
			Missions.Register(this);
			Story.Register(this);
			Battle.Register(this);
			Arena.Register(this);
			Ranking.Register(this);
		}

		public void On(string route, Handler h) { foreach (var r in route.Split('|')) routes[r] = h; }

		/// <summary>Runs one request and returns the whole answer object.</summary>
		public Dictionary<string, object> Handle(string route, IDictionary<string, object> p, string udid, int viewerId, string sid)
		{
			var c = new Ctx { Api = this, Db = Db, T = T, Route = route, P = p ?? new Dictionary<string, object>(), Udid = udid };
			object data;
			int code = OK;
			lock (Db.Sync) {
				// The device id decides the account (a transferred account takes the new device's id);
				// the viewer id only serves calls that carry no device id.
				if (viewerId == 0) { int v; int.TryParse(c.Str("viewer_id"), out v); viewerId = v; }
				c.U = string.IsNullOrEmpty(udid) ? Db.Get(viewerId) : Db.ByUdid(udid);
				Ranking.Roll(Db);
				Handler h;
				if (!routes.TryGetValue(route, out h)) { Console.Error.WriteLine("GameServer: no endpoint " + route); h = _ => throw new ApiError(RC_USER_STATUS); }
				try { data = h(c) ?? new Dictionary<string, object>(); }
				catch (ApiError e) { code = e.Code; data = new Dictionary<string, object>(); }
				if (c.U != null) c.U.LastPlay = J.Time(DateTime.Now);
				Db.Save();
			}
			var head = new Dictionary<string, object> {
				{ "result_code", code }, { "servertime", J.Now }, { "viewer_id", c.U?.ViewerId ?? 0 },
				{ "udid", c.U?.Udid ?? udid ?? "" }, { "short_udid", c.U?.ShortUdid ?? 0 }, { "sid", sid ?? "" },
			};
			return new Dictionary<string, object> { { "data_headers", head }, { "data", data } };
		}

		// ---- shared state changes ----

		public const int R_RED_ETHER = 1, R_CRYSTAL = 2, R_FREE_CRYSTAL = 3, R_ITEM = 4, R_SLEEVE = 5, R_CARD = 6, R_EMBLEM = 7, R_DEGREE = 8, R_RUPY = 9, R_SKIN = 10;

		/// <summary>Gives one reward to a user and records it in the acquisition history.</summary>
		public static void Grant(User u, int type, int id, int n, string reason)
		{
			switch (type) {
				case R_RED_ETHER: u.RedEther += n; break;
				case R_CRYSTAL: u.Crystal += n; break;
				case R_FREE_CRYSTAL: u.FreeCrystal += n; break;
				case R_ITEM: u.Items[id] = u.ItemCount(id) + n; break;
				case R_SLEEVE: if (!u.Sleeves.Contains(id)) u.Sleeves.Add(id); break;
				case R_CARD: u.AddCard(id, n); break;
				case R_EMBLEM: if (!u.Emblems.Contains(id)) u.Emblems.Add(id); break;
				case R_DEGREE: if (!u.Degrees.Contains(id)) u.Degrees.Add(id); break;
				case R_RUPY: u.Rupy += n; break;
				case R_SKIN: if (!u.LeaderSkins.Contains(id)) u.LeaderSkins.Add(id); break;
			}
			u.Histories.Insert(0, new History { RewardType = type, RewardId = id, Count = n, Reason = reason, Time = J.Time(DateTime.Now) });
			if (u.Histories.Count > 100) u.Histories.RemoveAt(100);
		}

		public static void Grant(User u, Reward r, string reason) => Grant(u, r.type, r.id, r.number, reason);

		/// <summary>Takes a price in crystal (free first) or rupy; throws when the user holds too little.</summary>
		public static void Pay(User u, int crystal, int rupy)
		{
			if (crystal > 0) {
				if (u.TotalCrystal < crystal) throw new ApiError(RC_NOT_ENOUGH);
				int free = Math.Min(u.FreeCrystal, crystal);
				u.FreeCrystal -= free; u.Crystal -= crystal - free;
			}
			if (rupy > 0) {
				if (u.Rupy < rupy) throw new ApiError(RC_ETHER_NOT_ENOUGH);
				u.Rupy -= rupy;
			}
		}

		/// <summary>Pays for a product by sales type (0 free, 1 crystal, 2 rupy); a negative price means not sold that way.</summary>
		public static void PayBy(User u, int salesType, int crystal, int rupy)
		{
			if (salesType == 0) { if (crystal > 0 || rupy > 0) throw new ApiError(RC_USER_STATUS); return; }
			bool useRupy = salesType == 2;
			if (useRupy) { if (rupy < 0) throw new ApiError(RC_USER_STATUS); Pay(u, 0, rupy); }
			else { if (crystal < 0) throw new ApiError(RC_USER_STATUS); Pay(u, crystal, 0); }
		}

		public static void SendMail(Store db, User u, int type, int id, int n, string message)
		{
			u.Mails.Add(new Mail { Id = db.NextId++, RewardType = type, RewardId = id, RewardCount = n, ItemType = type == R_ITEM ? id : 0, Message = message, Created = J.Time(DateTime.Now) });
		}
	}

	/// <summary>Builders for the answer objects (dictionaries and lists of plain values, as msgpack carries them).</summary>
	public static class J
	{
		public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		public static string Time(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

		public static Dictionary<string, object> O(params object[] kv)
		{
			var d = new Dictionary<string, object>();
			for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
			return d;
		}

		public static List<object> L<T>(IEnumerable<T> items) => items.Cast<object>().ToList();

		/// <summary>A JSON text as plain dictionaries, lists, numbers, strings and booleans.</summary>
		public static object FromJson(string json) => Plain(System.Text.Json.JsonDocument.Parse(json).RootElement);

		public static object Plain(System.Text.Json.JsonElement e)
		{
			switch (e.ValueKind) {
				case System.Text.Json.JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Plain(p.Value));
				case System.Text.Json.JsonValueKind.Array: return e.EnumerateArray().Select(Plain).ToList();
				case System.Text.Json.JsonValueKind.String: return e.GetString();
				case System.Text.Json.JsonValueKind.Number: return e.TryGetInt64(out long l) ? (l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l) : e.GetDouble();
				case System.Text.Json.JsonValueKind.True: return true;
				case System.Text.Json.JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static Dictionary<string, object> Crystal(User u) => O("total_crystal", u.TotalCrystal, "free_crystal", u.FreeCrystal, "crystal", u.Crystal, "red_ether", u.RedEther, "rupy", u.Rupy, "foil_stone", u.FoilStone);

		public static Dictionary<string, object> Reward(int type, int id, int n) => O("reward_type", type, "reward_detail_id", id, "reward_number", n);
		public static Dictionary<string, object> Reward(Reward r) => Reward(r.type, r.id, r.number);

		public static Dictionary<string, object> Deck(Deck d, Tables t) => O(
			"deck_no", d.No, "class_id", d.ClassId, "sleeve_id", d.SleeveId, "deck_name", d.Name, "card_id_array", L(d.Cards),
			"is_complete_deck", d.Cards.Count == 40 ? 1 : 0, "is_available_deck", d.Cards.Any(id => t.C.maintenance.Contains(id)) ? 0 : 1,
			"maintenance_card_ids", L(d.Cards.Where(id => t.C.maintenance.Contains(id)).Distinct()));

		/// <summary>Every deck slot, an empty one with no class and no cards.</summary>
		public static List<object> Decks(User u, Tables t) => L(Enumerable.Range(1, GameServer.Decks.MaxDecks).Select(no => Deck(u.Decks.TryGetValue(no, out var d) ? d : new Deck { No = no }, t)));

		public static Dictionary<string, object> Friend(User f) => O(
			"viewer_id", f.ViewerId, "name", f.Name, "country_code", f.Country, "rank", f.Rank,
			"emblem_id", f.Emblem, "degree_id", f.Degree, "last_play_time", f.LastPlay == "" ? f.Created : f.LastPlay);

		public static Dictionary<string, object> Rank(User u, Tables t)
		{
			var r = t.RankOf(u.BattlePoint);
			var next = t.NextRank(r);
			return O("rank", r.tier, "rank_name", r.name, "battle_point", u.BattlePoint, "master_point", u.MasterPoint,
				"until_next_rank_point", next == null ? 0 : Math.Max(0, next.accumulate_point - u.BattlePoint),
				"next_rank_necessary_point", next == null ? 0 : next.necessary_point, "successive_win_number", u.SuccessiveWin,
				"is_promotion", u.Promotion ? 1 : 0, "is_master_rank", t.C.master_rank > 0 && r.tier >= t.C.master_rank ? 1 : 0);
		}

		public static Dictionary<string, object> Promotion(User u) => O("match_count", u.PromoCount, "battle_result", u.PromoResult, "win", u.PromoWin, "lose", u.PromoLose, "is_promotion", u.Promotion);

		public static List<object> ClassList(User u, Tables t) => L(t.ClassIds.Select(id => { var c = u.Class(id); return O("class_id", id, "level", c.Level, "exp", c.Exp, "is_available", c.Available, "leader_skin_id", c.SkinId); }));

		public static List<object> RankMatchList(User u, Tables t) => L(t.ClassIds.Select(id => { var c = u.Class(id); return O("class_id", id, "win", c.Win, "match_count", c.MatchCount); }));
	}
}
