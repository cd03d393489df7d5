// Stand-in for the app server's shop area: card packs drawn from the card master by rarity weight,
// sleeve, prebuilt-deck and leader-skin products, each paid from the user's crystal, rupy or tickets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Shop
	{
		const int CardsPerPack = 8;

		public static void Register(Api a)
		{
			a.On("pack/info", Info);
			a.On("pack/open", Open);
			a.On("sleeve/info", c => J.O("sleeve_list", J.L(c.T.C.sleeve_shop.Select(s => J.O("series_id", s.series_id, "product_info", J.L(s.products.Select(p => Product(c, p, J.O("sleeve_list", J.L(p.sleeves))))))))));
			a.On("sleeve/buy", c => {
				var p = Find(c.T.C.sleeve_shop, c.Int("product_id"));
				Buy(c, p, c.Int("sales_type"));
				foreach (int s in p.sleeves) Api.Grant(c.U, Api.R_SLEEVE, s, 1, "sleeve");
				return J.O("sleeve_list", J.L(c.U.Sleeves), "user_crystal_count", J.Crystal(c.U));
			});
			a.On("sleeve/list", c => J.L(c.Me.Sleeves.Select(id => J.O("sleeve_id", id))));
			a.On("build_deck/info", c => J.L(c.T.C.build_decks.Select(s => J.O("series_id", s.series_id, "is_new", s.is_new, "products", J.L(s.products.Select(p => Product(c, p,
				J.O("leader_id", p.leader_id, "deck_code", p.deck_code, "purchase_num_max", p.limit, "purchase_num_current", Bought(c.U, p), "is_first_price", Bought(c.U, p) == 0, "product_name", p.name,
					"rewards", J.L(p.rewards.Select(J.Reward))))))))));
			a.On("build_deck/buy", c => {
				var p = Find(c.T.C.build_decks, c.Int("product_id"));
				Buy(c, p, c.Int("sales_type"));
				foreach (int id in p.cards) Api.Grant(c.U, Api.R_CARD, id, 1, "build_deck");
				foreach (var r in p.rewards) Api.Grant(c.U, r, "build_deck");
				return J.O("user_crystal_count", J.Crystal(c.U), "card_list", J.L(p.cards.GroupBy(x => x).Select(g => J.O("card_id", g.Key, "number", g.Count()))));
			});
			a.On("leader_skin/buy_info", c => J.L(c.T.C.skins.Select(s => J.O("series_id", s.series_id, "is_new", s.is_new, "price_crystal", s.price_crystal, "price_rupy", s.price_rupy,
				"products", J.L(s.products.Select(p => Product(c, p, J.O("leader_id", p.leader_id, "rewards", J.L(p.rewards.Select(J.Reward))))))))));
			a.On("leader_skin/buy_single", c => {
				var p = Find(c.T.C.skins, c.Int("product_id"));
				Buy(c, p, c.Int("sales_type"));
				GiveSkin(c.U, p);
				return J.O("user_crystal_count", J.Crystal(c.U));
			});
			a.On("leader_skin/buy_multi_reward", c => {
				var s = c.T.C.skins.FirstOrDefault(x => x.series_id == c.Int("series_id")) ?? throw new ApiError(Api.RC_USER_STATUS);
				var left = s.products.Where(p => Bought(c.Me, p) == 0).ToList();
				if (left.Count == 0) throw new ApiError(Api.RC_USER_STATUS);
				Api.PayBy(c.U, c.Int("sales_type", 1), s.price_crystal, s.price_rupy);
				foreach (var p in left) { c.U.Purchases[p.product_id] = 1; GiveSkin(c.U, p); }
				return J.O("user_crystal_count", J.Crystal(c.U));
			});
			// Billing: the store never takes money here, so a started purchase is only ever cancelled and finishing one is refused.
			a.On("payment/item_list|payment_pc/item_list", c => J.L(c.T.C.payment.Select(p => J.O("id", p.id, "store_product_id", p.store_product_id, "name", p.name, "text", p.text, "price", p.price, "purchase_limit", p.purchase_limit))));
			a.On("payment/start|payment_pc/start", c => {
				var pay = c.Has("payment") ? c.P["payment"] as IDictionary<string, object> : null;
				string id = pay != null && pay.ContainsKey("product_id") ? Convert.ToString(pay["product_id"]) : c.Str("product_id");
				var p = c.T.C.payment.FirstOrDefault(x => x.store_product_id == id) ?? throw new ApiError(Api.RC_USER_STATUS);
				c.Me.PaymentStarted = p.store_product_id;
				return J.O("product_id", p.store_product_id, "price", p.price);
			});
			a.On("payment/finish|payment_pc/finish", c => throw new ApiError(303));
			a.On("payment/cancel", c => { c.Me.PaymentStarted = ""; return J.O(); });
			a.On("payment/send_log", c => J.O());
			a.On("item_acquire_history/info", c => J.O(ResponseNode.RESPONSE_DATA_HISTORIES, J.L(c.Me.Histories.Select(h => J.O("reward_type", h.RewardType, "reward_detail_id", h.RewardId, "reward_number", h.Count, "reason", h.Reason, "create_time", h.Time)))));
		}

		static void GiveSkin(User u, Product p)
		{
			if (p.leader_id != 0) Api.Grant(u, Api.R_SKIN, p.leader_id, 1, "skin");
			foreach (var r in p.rewards) Api.Grant(u, r, "skin");
		}

		static int Bought(User u, Product p) { int n; return u.Purchases.TryGetValue(p.product_id, out n) ? n : 0; }

		static Product Find(List<Series> shop, int productId) => shop.SelectMany(s => s.products).FirstOrDefault(p => p.product_id == productId) ?? throw new ApiError(Api.RC_USER_STATUS);

		static Dictionary<string, object> Product(Ctx c, Product p, Dictionary<string, object> extra)
		{
			var d = J.O("product_id", p.product_id, "name", p.name, "is_purchased_product", Bought(c.Me, p) >= p.limit);
			if (p.price_crystal >= 0) d["price_crystal"] = p.price_crystal;
			if (p.price_rupy >= 0) d["price_rupy"] = p.price_rupy;
			foreach (var kv in extra) d[kv.Key] = kv.Value;
			return d;
		}

		static void Buy(Ctx c, Product p, int salesType)
		{
			if (Bought(c.Me, p) >= p.limit) throw new ApiError(Api.RC_USER_STATUS);
			Api.PayBy(c.U, salesType, p.price_crystal, p.price_rupy);
			c.U.Purchases[p.product_id] = Bought(c.U, p) + 1;
		}

		static string Today => DateTime.Now.ToString("yyyyMMdd");

		static object Info(Ctx c)
		{
			var u = c.Me;
			return J.O("pack_config_list", J.L(c.T.C.packs.Select(p => J.O(
				"parent_gacha_id", p.parent_gacha_id, "gacha_type", p.gacha_type, "gacha_title", p.title, "gacha_detail", p.detail,
				"commence_date", p.commence, "complete_date", p.complete, "recommend_card_id", J.L(p.recommend),
				"child_gacha_info", J.L(p.child.Select(ch => {
					var d = J.O("gacha_id", ch.gacha_id, "type_detail", ch.type_detail, "cost", ch.cost, "count", ch.count);
					if (ch.type_detail == 4 || ch.type_detail == 5) { d["item_id"] = ch.item_id ?? "0"; d["item_number"] = u.ItemCount(TicketId(ch)); }
					if (ch.type_detail == 3) d["is_daily_single"] = u.Stat("daily_" + ch.gacha_id + "_" + Today) == 0;
					return d;
				}))))));
		}

		static int TicketId(PackChild ch) { int v; return int.TryParse(ch.item_id, out v) ? v : 0; }

		/// <summary>Opens packs: takes the price, draws eight cards a pack (the last one at least silver) and adds them.</summary>
		static object Open(Ctx c)
		{
			var u = c.Me;
			var p = c.T.C.packs.FirstOrDefault(x => x.parent_gacha_id == c.Int("parent_gacha_id")) ?? throw new ApiError(Api.RC_USER_STATUS);
			var ch = p.child.FirstOrDefault(x => x.gacha_id == c.Int("gacha_id")) ?? throw new ApiError(Api.RC_USER_STATUS);
			int packs = Math.Max(1, c.Int("pack_number", 1));
			if (packs > 10 || ((ch.type_detail == 1 || ch.type_detail == 3 || ch.type_detail == 4 || ch.type_detail == 6) && packs != 1)) throw new ApiError(Api.RC_USER_STATUS);
			var pool = c.T.Pool(p.card_sets);
			if (pool.Count == 0) throw new ApiError(Api.RC_USER_STATUS);
			int cost = ch.cost * packs;
			switch (ch.type_detail) {
				case 1: case 2: Api.Pay(u, cost, 0); break;
				case 3:
					string key = "daily_" + ch.gacha_id + "_" + Today;
					if (u.Stat(key) != 0) throw new ApiError(Api.RC_USER_STATUS);
					Api.Pay(u, cost, 0);
					u.AddStat(key);
					break;
				case 4: case 5:
					int t = TicketId(ch);
					if (u.ItemCount(t) < cost) throw new ApiError(Api.RC_NOT_ENOUGH);
					u.Items[t] = u.ItemCount(t) - cost;
					break;
				case 6: case 7: Api.Pay(u, 0, cost); break;
				default: throw new ApiError(Api.RC_USER_STATUS);
			}
			var drawn = new List<CardRow>();
			int perPack = ch.count > 0 && ch.count <= 15 ? ch.count : CardsPerPack;
			for (int i = 0; i < packs; i++)
				for (int k = 0; k < perPack; k++) drawn.Add(c.T.Draw(pool, k == perPack - 1 ? p.last_rates : p.rates));
			foreach (var card in drawn) u.AddCard(card.Id, 1);
			u.AddStat("pack_open", packs);
			return J.O("user_crystal_count", J.Crystal(u), "pack_list", J.L(drawn.Select(card => J.O("card_id", card.Id, "rarity", card.Rarity))), "achieved_info", Missions.Achieved(c));
		}
	}
}
