// Stand-in for the servers' own tables: the shipped ServerData/server.json (packs, story, missions,
// shops, ranks...) plus the game's master data files (cards, classes, sleeves, emblems, degrees).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace GameServer
{
	public class Reward { public int type, id, number; }
	public class PackChild { public int gacha_id, type_detail, cost, count, item_number; public string item_id; public bool is_daily_single; }
	public class Pack
	{
		public int parent_gacha_id, gacha_type;
		public string title = "", detail = "", commence = "", complete = "";
		public List<int> card_sets = new List<int>(), recommend = new List<int>();
		public List<PackChild> child = new List<PackChild>();
		public int[] rates = { 0, 6750, 2500, 600, 150 }, last_rates = { 0, 0, 9250, 600, 150 };
	}
	public class Chapter
	{
		public int story_id, chapter_id, enemy_class_id, enemy_ai_level, landmark, field, skin, available_deck = 1, exp = 100;
		public string x = "0", y = "0", bg = "";
		public List<Reward> rewards = new List<Reward>();
	}
	public class MissionDef { public int id, order, require; public string title = "", name = "", stat = "", reward_name = ""; public Reward reward = new Reward(); }
	public class AchievementLevel { public int level, require; public string name = ""; public Reward reward = new Reward(); }
	public class AchievementDef { public int type; public string stat = ""; public List<AchievementLevel> levels = new List<AchievementLevel>(); }
	public class RankDef { public int tier, necessary_point, accumulate_point, match_count, necessary_win, reset_lose; public string name = ""; }
	public class ExpDef { public int level, necessary_exp, accumulate_exp; }
	public class Product
	{
		public int product_id, price_crystal = -1, price_rupy = -1, leader_id, limit = 1;
		public string name = "", deck_code = "";
		public List<int> sleeves = new List<int>(), cards = new List<int>();
		public List<Reward> rewards = new List<Reward>();
	}
	public class Series { public int series_id; public bool is_new; public int price_crystal = -1, price_rupy = -1; public List<Product> products = new List<Product>(); }
	public class Notice { public int id; public string title = "", body = "", time = ""; }
	public class PaymentProduct { public int id; public string store_product_id = "", name = "", text = "", price = ""; public int purchase_limit; }
	public class Start
	{
		public int rupy, crystal, red_ether, foil_stone, basic_copies = 3, emblem, degree;
		public List<int> basic_sets = new List<int>(), sleeves = new List<int>(), emblems = new List<int>(), degrees = new List<int>();
		public List<Reward> gifts = new List<Reward>();
	}
	public class ArenaDef
	{
		public int crystal_cost = 150, rupy_cost = 150, ticket_id = 1, ticket_cost = 1, max_battles = 5, deck_size = 30;
		public List<List<Reward>> rewards = new List<List<Reward>>();
	}
	public class LoginBonusDef { public int campaign_id = 1; public string name = ""; public List<Reward> rewards = new List<Reward>(); }
	public class BpReward { public int id, required_point; public Reward reward = new Reward(); }
	public class TotalBp { public int id = 1; public string announce = "", begin = "", end = ""; public List<BpReward> rewards = new List<BpReward>(); }
	public class Config
	{
		public Start start = new Start();
		public List<RankDef> ranks = new List<RankDef>();
		public List<ExpDef> class_exp = new List<ExpDef>();
		public List<Pack> packs = new List<Pack>();
		public List<Chapter> story = new List<Chapter>();
		public List<MissionDef> missions = new List<MissionDef>();
		public List<AchievementDef> achievements = new List<AchievementDef>();
		public List<Series> sleeve_shop = new List<Series>(), build_decks = new List<Series>(), skins = new List<Series>();
		public List<Notice> information = new List<Notice>();
		public List<PaymentProduct> payment = new List<PaymentProduct>();
		public Dictionary<string, List<Reward>> serial_codes = new Dictionary<string, List<Reward>>();
		public Dictionary<string, string> tournaments = new Dictionary<string, string>();
		public ArenaDef arena = new ArenaDef();
		public TotalBp total_bp = new TotalBp();
		public LoginBonusDef login_bonus = new LoginBonusDef();
		public List<int> maintenance = new List<int>();
		public int friend_max = 20, apply_max = 10, win_bp = 100, lose_bp = 50, master_rank = 0, battle_exp = 100, foil_cost = 10;
	}

	/// <summary>One card row of the game's card master.</summary>
	public class CardRow
	{
		public int Id, FoilId, Clan, CharType, Rarity, GetEther, UseEther, Set;
		public bool IsFoil;
	}

	public class Tables
	{
		public Config C;
		public string DataRoot;
		public Dictionary<int, CardRow> Cards = new Dictionary<int, CardRow>();
		public List<int> ClassIds = new List<int>(), Skins = new List<int>(), SleeveIds = new List<int>(), EmblemIds = new List<int>(), DegreeIds = new List<int>();
		public Dictionary<int, int> SkinClass = new Dictionary<int, int>(), SleeveSeries = new Dictionary<int, int>();
		public readonly Random Rng = new Random();

		public static Tables Load(string dataRoot, string configPath)
		{
			var t = new Tables { DataRoot = dataRoot };
			var opt = new JsonSerializerOptions { IncludeFields = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			t.C = File.Exists(configPath) ? JsonSerializer.Deserialize<Config>(File.ReadAllText(configPath), opt) : new Config();
			foreach (var r in t.Rows("card_master")) {
				if (r.Length < 48) continue;
				var c = new CardRow { Id = I(r[0]), FoilId = I(r[1]), IsFoil = I(r[3]) != 0, CharType = I(r[5]), Clan = I(r[6]), Rarity = I(r[14]), GetEther = I(r[46]), UseEther = I(r[47]) };
				c.Set = c.Id / 1000000;
				if (c.Id > 0) t.Cards[c.Id] = c;
			}
			foreach (var r in t.Rows("class_chara_master")) {
				int id = I(r[0]), clan = r.Length > 4 ? I(r[4]) : id;
				if (id <= 0) continue;
				if (id == clan) t.ClassIds.Add(id); else t.Skins.Add(id);
				t.SkinClass[id] = clan;
			}
			if (t.ClassIds.Count == 0) t.ClassIds.AddRange(Enumerable.Range(1, 7));
			foreach (var r in t.Rows("sleeve_master")) { int id = I(r[0]); if (id > 0) { t.SleeveIds.Add(id); t.SleeveSeries[id] = r.Length > 3 ? I(r[3]) : 0; } }
			foreach (var r in t.Rows("emblem_data")) { int id = I(r[0]); if (id > 0) t.EmblemIds.Add(id); }
			foreach (var r in t.Rows("degree_data")) { int id = I(r[0]); if (id > 0) t.DegreeIds.Add(id); }
			// Without a sleeve shop in the table, every sleeve the master names past the starting ones is sold alone.
			if (t.C.sleeve_shop.Count == 0)
				foreach (var g in t.SleeveIds.Skip(1).Where(id => !t.C.start.sleeves.Contains(id)).GroupBy(id => t.SleeveSeries[id]))
					t.C.sleeve_shop.Add(new Series { series_id = g.Key, products = g.Select(id => new Product { product_id = 100000 + id, name = id.ToString(), price_crystal = 100, price_rupy = 300, sleeves = { id } }).ToList() });
			if (t.C.start.emblem == 0) t.C.start.emblem = t.EmblemIds.FirstOrDefault();
			if (t.C.start.degree == 0) t.C.start.degree = t.DegreeIds.FirstOrDefault();
			return t;
		}

		static int I(string s) { int v; return int.TryParse((s ?? "").Trim(), out v) ? v : 0; }

		/// <summary>Rows of a master CSV found by its base name anywhere under the data folder; the header row is skipped.</summary>
		public IEnumerable<string[]> Rows(string baseName)
		{
			if (DataRoot == null || !Directory.Exists(DataRoot)) yield break;
			string file = Directory.EnumerateFiles(DataRoot, "*", SearchOption.AllDirectories)
				.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), baseName, StringComparison.OrdinalIgnoreCase));
			if (file == null) yield break;
			bool first = true;
			foreach (var row in ParseCsv(File.ReadAllText(file))) {
				if (first) { first = false; int v; if (row.Length == 0 || !int.TryParse(row[0].Trim(), out v)) continue; }
				yield return row;
			}
		}

		static IEnumerable<string[]> ParseCsv(string text)
		{
			var row = new List<string>();
			var cell = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++) {
				char ch = text[i];
				if (quoted) {
					if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
					else if (ch == '"') quoted = false;
					else cell.Append(ch);
				}
				else if (ch == '"') quoted = true;
				else if (ch == ',') { row.Add(cell.ToString()); cell.Clear(); }
				else if (ch == '\n' || ch == '\r') {
					if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
					row.Add(cell.ToString()); cell.Clear();
					if (row.Count > 1 || row[0].Length > 0) yield return row.ToArray();
					row = new List<string>();
				}
				else cell.Append(ch);
			}
			row.Add(cell.ToString());
			if (row.Count > 1 || row[0].Length > 0) yield return row.ToArray();
		}

		/// <summary>Cards a pack or a draft may give: not foil, craftable, from the given sets (all sets when none given).</summary>
		public List<CardRow> Pool(IEnumerable<int> sets, int clan = -1)
		{
			var s = sets == null ? new HashSet<int>() : new HashSet<int>(sets);
			return Cards.Values.Where(c => !c.IsFoil && c.UseEther > 0 && c.Rarity > 0 && (s.Count == 0 || s.Contains(c.Set)) && (clan < 0 || c.Clan == clan || c.Clan == 0)).ToList();
		}

		/// <summary>Draws one card by rarity weight (weights in 1/10000 per rarity 1..4).</summary>
		public CardRow Draw(List<CardRow> pool, int[] rates)
		{
			if (pool.Count == 0) return null;
			int roll = Rng.Next(Math.Max(1, rates.Sum())), rarity = 1;
			for (int r = 1; r < rates.Length; r++) { if (roll < rates[r]) { rarity = r; break; } roll -= rates[r]; }
			var of = pool.Where(c => c.Rarity == rarity).ToList();
			if (of.Count == 0) of = pool;
			return of[Rng.Next(of.Count)];
		}

		public List<int> BasicCards() => Cards.Values.Where(c => !c.IsFoil && C.start.basic_sets.Contains(c.Set)).Select(c => c.Id).ToList();

		/// <summary>A 40-card deck for a class from the cards the user holds (class cards first, then neutrals, cheapest first).</summary>
		public List<int> BuildDeck(int clan, Func<int, int> owned)
		{
			var deck = new List<int>();
			foreach (var c in Cards.Values.Where(c => !c.IsFoil && (c.Clan == clan || c.Clan == 0) && owned(c.Id) > 0)
				.OrderBy(c => c.Clan == 0 ? 1 : 0).ThenBy(c => c.Rarity).ThenBy(c => c.Id))
				for (int i = 0; i < Math.Min(3, owned(c.Id)) && deck.Count < 40; i++) deck.Add(c.Id);
			return deck;
		}

		public RankDef RankOf(int bp)
		{
			RankDef cur = C.ranks.FirstOrDefault() ?? new RankDef { tier = 1, name = "Beginner 0" };
			foreach (var r in C.ranks) if (bp >= r.accumulate_point) cur = r;
			return cur;
		}

		public RankDef NextRank(RankDef r) => C.ranks.FirstOrDefault(x => x.tier == r.tier + 1);

		public int LevelOf(int exp)
		{
			int lv = 1;
			foreach (var e in C.class_exp) if (exp >= e.accumulate_exp) lv = e.level;
			return lv;
		}
	}
}
