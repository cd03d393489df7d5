// Stand-in for the app server's social area: friends and friend requests between the users it
// keeps, search, the played-together history, room invitations and the gift box (mail).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Social
	{
		const int MailPage = 20;

		public static void Register(Api a)
		{
			a.On("friend/info", c => J.O(ResponseNode.RESPONSE_DATA_FRIENDS, Friends(c), ResponseNode.RESPONSE_DATA_FRIEND_COUNT, c.U.Friends.Count, ResponseNode.RESPONSE_DATA_FRIEND_MAX_COUNT, c.T.C.friend_max));
			a.On("friend/send_apply_info", c => J.O(ResponseNode.RESPONSE_DATA_SEND_APPLIES, J.L(c.Db.Applies.Where(x => x.From == c.Me.ViewerId).Select(x => Apply(c, x, x.To))),
				ResponseNode.RESPONSE_DATA_REMAINING_APPLY_COUNT, Math.Max(0, c.T.C.apply_max - c.Db.Applies.Count(x => x.From == c.U.ViewerId)), ResponseNode.RESPONSE_DATA_SEND_APPLY_MAX_COUNT, c.T.C.apply_max));
			a.On("friend/receive_apply_info", c => J.O("receive_applies", J.L(c.Db.Applies.Where(x => x.To == c.Me.ViewerId).Select(x => Apply(c, x, x.From))),
				ResponseNode.RESPONSE_DATA_APPROVE_APPLY_COUNT, c.U.Friends.Count));
			a.On("friend/send_apply", SendApply);
			a.On("friend/approve_apply", c => {
				var x = c.Db.Applies.FirstOrDefault(p => p.Id == c.Int("apply_id") && p.To == c.Me.ViewerId) ?? throw new ApiError(1559);
				var other = c.Db.Get(x.From);
				c.Db.Applies.Remove(x);
				if (other == null) throw new ApiError(1559);
				if (c.U.Friends.Count >= c.T.C.friend_max) throw new ApiError(1551);
				if (other.Friends.Count >= c.T.C.friend_max) throw new ApiError(1552);
				MakeFriends(c.U, other);
				return J.O();
			});
			a.On("friend/cancel_apply", c => { if (c.Db.Applies.RemoveAll(p => p.Id == c.Int("apply_id") && p.From == c.Me.ViewerId) == 0) throw new ApiError(1559); return J.O(); });
			a.On("friend/cancel_apply_all", c => { c.Db.Applies.RemoveAll(p => p.From == c.Me.ViewerId); return J.O(); });
			a.On("friend/reject_apply", c => { if (c.Db.Applies.RemoveAll(p => p.Id == c.Int("apply_id") && p.To == c.Me.ViewerId) == 0) throw new ApiError(1559); return J.O(); });
			a.On("friend/reject_apply_all", c => { c.Db.Applies.RemoveAll(p => p.To == c.Me.ViewerId); return J.O(); });
			a.On("friend/reject_friend", c => {
				var other = c.Db.Get(c.Int("friend_id"));
				c.Me.Friends.Remove(c.Int("friend_id"));
				other?.Friends.Remove(c.U.ViewerId);
				return J.O();
			});
			a.On("friend/search_user", c => {
				var other = c.Db.Get(c.Int("search_viewer_id"));
				if (other == null || other == c.Me) throw new ApiError(1557);
				return J.O(ResponseNode.RESPONSE_DATA_USER_INFO, J.Friend(other));
			});
			a.On("friend/played_together_info", c => J.O(ResponseNode.RESPONSE_DATA_HISTORIES, J.L(c.Me.PlayedWith.Select(p => Played(c, p)).Where(x => x != null))));
			a.On("invite/get_friend_list", c => J.O("friends", Friends(c)));
			a.On("invite/invite_friend", c => {
				int to = c.Int("friend_viewer_id");
				if (!c.Me.Friends.Contains(to)) throw new ApiError(Api.RC_USER_STATUS);
				c.Db.Invites.RemoveAll(i => i.From == c.U.ViewerId && i.To == to);
				c.Db.Invites.Add(new Invite { From = c.U.ViewerId, To = to, RoomId = c.Int("room_id"), RoomType = c.Int("room_type") });
				return J.O();
			});
			a.On("invite/get_list", c => J.L(c.Db.Invites.Where(i => i.To == c.Me.ViewerId).Select(i => c.Db.Get(i.From)).Where(f => f != null).Select(f => (object)J.Friend(f))));
			a.On("invite/accept", c => {
				var inv = c.Db.Invites.FirstOrDefault(i => i.To == c.Me.ViewerId && i.From == c.Int("friend_viewer_id")) ?? throw new ApiError(Api.RC_USER_STATUS);
				c.Db.Invites.Remove(inv);
				if (!c.Api.Lobby.Rooms.ContainsKey(inv.RoomId)) throw new ApiError(Api.RC_USER_STATUS);
				return J.O("room_id", inv.RoomId, "room_type", inv.RoomType);
			});
			a.On("invite/cancel", c => { c.Db.Invites.RemoveAll(i => i.To == c.Int("receive_viewer_id") && i.From == c.Int("invite_viewer_id")); return J.O(); });
			a.On("gift/top", c => MailAnswer(c, Math.Max(1, c.Int("page", 1))));
			a.On("gift/receive_gift", Receive);
		}

		static List<object> Friends(Ctx c) => J.L(c.Me.Friends.Select(id => c.Db.Get(id)).Where(f => f != null).Select(J.Friend));

		static Dictionary<string, object> Apply(Ctx c, FriendApply x, int otherId)
		{
			var o = c.Db.Get(otherId);
			var d = o == null ? J.O("viewer_id", otherId, "name", "", "country_code", "", "rank", 1, "emblem_id", 0, "degree_id", 0, "last_play_time", x.Created) : J.Friend(o);
			d["id"] = x.Id;
			d["create_time"] = x.Created;
			return d;
		}

		public static void MakeFriends(User a, User b)
		{
			if (!a.Friends.Contains(b.ViewerId)) a.Friends.Add(b.ViewerId);
			if (!b.Friends.Contains(a.ViewerId)) b.Friends.Add(a.ViewerId);
			a.AddStat("friend"); b.AddStat("friend");
		}

		static object SendApply(Ctx c)
		{
			var u = c.Me;
			int to = c.Int("friend_id");
			var other = c.Db.Get(to);
			if (other == null || other == u) throw new ApiError(1557);
			if (u.Friends.Contains(to)) throw new ApiError(1553);
			if (c.Db.Applies.Any(x => x.From == u.ViewerId && x.To == to)) throw new ApiError(1555);
			if (c.Db.Applies.Any(x => x.From == to && x.To == u.ViewerId)) throw new ApiError(1556);
			if (u.Friends.Count >= c.T.C.friend_max) throw new ApiError(1551);
			if (other.Friends.Count >= c.T.C.friend_max) throw new ApiError(1552);
			if (c.Db.Applies.Count(x => x.From == u.ViewerId) >= c.T.C.apply_max) throw new ApiError(1554);
			if (c.Db.Applies.Count(x => x.To == to) >= c.T.C.apply_max) throw new ApiError(1558);
			c.Db.Applies.Add(new FriendApply { Id = c.Db.NextId++, From = u.ViewerId, To = to, Created = J.Time(DateTime.Now) });
			return J.O();
		}

		static Dictionary<string, object> Played(Ctx c, Played p)
		{
			var o = c.Db.Get(p.ViewerId);
			if (o == null) return null;
			var d = J.Friend(o);
			var sent = c.Db.Applies.FirstOrDefault(x => x.From == c.U.ViewerId && x.To == o.ViewerId);
			var got = c.Db.Applies.FirstOrDefault(x => x.To == c.U.ViewerId && x.From == o.ViewerId);
			d["friend_status"] = c.U.Friends.Contains(o.ViewerId) ? 1 : sent != null ? 2 : got != null ? 3 : 0;
			d["played_mode"] = p.Mode;
			d["played_time"] = p.Time;
			d["friend_apply_id"] = sent?.Id ?? got?.Id ?? 0;
			return d;
		}

		/// <summary>Records that two users played each other (newest first, at most 20).</summary>
		public static void PlayedTogether(User a, User b, int mode)
		{
			foreach (var (x, y) in new[] { (a, b), (b, a) }) {
				x.PlayedWith.RemoveAll(p => p.ViewerId == y.ViewerId);
				x.PlayedWith.Insert(0, new Played { ViewerId = y.ViewerId, Mode = mode, Time = J.Time(DateTime.Now) });
				if (x.PlayedWith.Count > 20) x.PlayedWith.RemoveAt(20);
			}
		}

		static Dictionary<string, object> MailJson(Mail m, bool history)
		{
			var d = J.O(ResponseNode.RESPONSE_DATA_PRESENT_ID, m.Id, ResponseNode.RESPONSE_DATA_MESSAGE, m.Message, ResponseNode.RESPONSE_DATA_REWARD_TYPE, m.RewardType,
				ResponseNode.RESPONSE_DATA_REWARD_DETAIL_ID, m.RewardId, ResponseNode.RESPONSE_DATA_REWARD_COUNT, m.RewardCount, ResponseNode.RESPONSE_DATA_ITEM_TYPE, m.ItemType,
				ResponseNode.RESPONSE_DATA_CREATE_TIME, m.Created);
			if (!history) { d["present_limit_type"] = m.LimitType; d[ResponseNode.RESPONSE_DATA_REWARD_LIMIT_TIME] = m.LimitTime; }
			return d;
		}

		static Dictionary<string, object> MailAnswer(Ctx c, int page)
		{
			var u = c.Me;
			return J.O(ResponseNode.RESPONSE_DATA_PRESENT_LIST, J.L(u.Mails.OrderByDescending(m => m.Id).Skip((page - 1) * MailPage).Take(MailPage).Select(m => MailJson(m, false))),
				ResponseNode.RESPONSE_DATA_PRESENT_HISTORY_LIST, page == 1 ? J.L(u.MailHistory.Take(MailPage).Select(m => MailJson(m, true))) : new List<object>(),
				"present_count", u.Mails.Count);
		}

		/// <summary>Receives (state 1) or deletes (state 3) the named gifts; received ones are granted and move to the history.</summary>
		static object Receive(Ctx c)
		{
			var u = c.Me;
			var ids = c.Ints("present_id_array");
			int state = c.Int("state", 1);
			var picked = u.Mails.Where(m => ids.Contains(m.Id)).ToList();
			if (picked.Count == 0) throw new ApiError(2001);
			var totals = new Dictionary<(int, int), int>();
			foreach (var m in picked) {
				u.Mails.Remove(m);
				if (state == 3) continue;
				Api.Grant(u, m.RewardType, m.RewardId, m.RewardCount, "gift");
				totals[(m.RewardType, m.RewardId)] = (totals.TryGetValue((m.RewardType, m.RewardId), out int n) ? n : 0) + m.RewardCount;
				u.MailHistory.Insert(0, m);
			}
			if (u.MailHistory.Count > 100) u.MailHistory.RemoveRange(100, u.MailHistory.Count - 100);
			var d = MailAnswer(c, 1);
			d[ResponseNode.RESPONSE_DATA_TOTAL_RECEIVE_COUNT_LIST] = J.L(totals.Select(kv => J.Reward(kv.Key.Item1, kv.Key.Item2, kv.Value)));
			d[ResponseNode.RESPONSE_DATA_USER_CRYSTAL_COUNT] = J.Crystal(u);
			d[ResponseNode.RESPONSE_DATA_IS_UNRECEIVED_PRESENT] = u.Mails.Count > 0;
			return d;
		}
	}
}
