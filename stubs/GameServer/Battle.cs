// Stand-in for the app server's battle area: matchmaking for free, rank and 2Pick battles, private
// rooms, load and finish reports (rank points, class experience, replays), practice and watching.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public class Side
	{
		public int ViewerId, DeckNo, ClassId, SleeveId, Result = -1;
		public string Mode = "";
		public List<int> Cards = new List<int>();
		public bool Loaded, Reported;
		public DateTime Seen = DateTime.Now;
	}

	public class Match
	{
		public long Id;
		public string Mode = "";
		public int RoomId, Seed, FieldId, FirstViewer;
		public Side A, B;
		public bool Announced;
		public string Start = J.Time(DateTime.Now);
		public readonly List<string> Log = new List<string>();
		public Side Of(int vid) => A != null && A.ViewerId == vid ? A : B != null && B.ViewerId == vid ? B : null;
		public Side Other(int vid) => A != null && A.ViewerId == vid ? B : A;
		public bool Full => A != null && B != null;
	}

	public class Room
	{
		public int Id, Type = 1, Owner, Visitor;
		public Match Match;
		public Dictionary<int, ArenaRun> Drafts = new Dictionary<int, ArenaRun>();
		public Dictionary<int, int> Wins = new Dictionary<int, int>();
		public bool Ready(int vid) => Readies.Contains(vid);
		public HashSet<int> Readies = new HashSet<int>();
	}

	/// <summary>Live matchmaking state of one server, shared with its battle relay (not saved); guarded by the store's lock.</summary>
	public class Lobby
	{
		public readonly Dictionary<int, Side> Waiting = new Dictionary<int, Side>();
		public readonly Dictionary<int, Match> ByViewer = new Dictionary<int, Match>();
		public readonly Dictionary<int, Room> Rooms = new Dictionary<int, Room>();
		/// <summary>Set by the relay: called when a match has both players, to tell them.</summary>
		public Action<Match> Ready;
		/// <summary>Set by the relay: whether a user has a live relay connection.</summary>
		public Func<int, bool> Online = _ => true;
		/// <summary>Set by the relay: called when a user reports its win by the other's disconnection, to tell the other it lost.</summary>
		public Action<Match, int> DisconnectionWin;

		public Room RoomOf(int vid) => Rooms.Values.FirstOrDefault(r => r.Owner == vid || r.Visitor == vid);
	}

	public static class Battle
	{
		public const int MATCH_RETRY = 3002, MATCH_SUCCEEDED = 3004, LOAD_ILLEGAL = 3101;
		public const int TYPE_FREE = 1, TYPE_RANK = 2, TYPE_ROOM = 3, TYPE_TWO_PICK = 4, TYPE_STORY = 5, TYPE_PRACTICE = 6;

		public static void Register(Api a)
		{
			a.On("free_battle/do_matching", c => DoMatching(c, "free"));
			a.On("rank_battle/do_matching", c => DoMatching(c, "rank"));
			a.On("arena_two_pick_battle/do_matching", c => DoMatching(c, "arena"));
			a.On("free_battle/finish_load|rank_battle/finish_load|arena_two_pick_battle/finish_load|open_room_battle/finish_load|open_room_two_pick_battle/finish_load", FinishLoad);
			a.On("free_battle/finish", c => Finish(c, TYPE_FREE));
			a.On("rank_battle/finish", c => Finish(c, TYPE_RANK));
			a.On("arena_two_pick_battle/finish", c => Finish(c, TYPE_TWO_PICK));
			a.On("open_room_battle/finish|open_room_two_pick_battle/finish", c => Finish(c, TYPE_ROOM));
			a.On("free_battle/force_finish|rank_battle/force_finish|open_room_battle/force_finish", c => { Leave(c, c.Me.ViewerId); return J.O(); });
			a.On("open_room_battle/create_room", CreateRoom);
			a.On("open_room_battle/enter_room", EnterRoom);
			a.On("open_room_battle/set_deck", c => { var r = MyRoom(c); Resolve(c, c.Int("deck_no"), "room"); r.Readies.Remove(c.U.ViewerId); c.U.Stats["room_deck"] = c.Int("deck_no"); return J.O(); });
			a.On("open_room_battle/kick_room", c => { var r = MyRoom(c); if (r.Owner != c.U.ViewerId) throw new ApiError(Api.RC_USER_STATUS); r.Visitor = 0; r.Readies.Clear(); return J.O(); });
			a.On("open_room_battle/leave_room", c => { var r = MyRoom(c); if (r.Visitor == c.U.ViewerId) { r.Visitor = 0; r.Readies.Clear(); } return J.O(); });
			a.On("open_room_battle/close_room", c => { var r = c.Api.Lobby.RoomOf(c.Me.ViewerId); if (r != null && r.Owner == c.U.ViewerId) { c.Api.Lobby.Rooms.Remove(r.Id); c.Db.Invites.RemoveAll(i => i.RoomId == r.Id); } return J.O(); });
			a.On("open_room_battle/do_matching|open_room_two_pick_battle/do_matching", RoomMatching);
			a.On("open_room_battle/initialize_room_battle", c => { var r = MyRoom(c); r.Match = null; r.Readies.Clear(); return J.O(); });
			a.On("open_room_battle/watch", Watch);
			a.On("open_room_two_pick_battle/begin_create_deck", c => {
				var r = MyRoom(c);
				var classes = c.T.ClassIds.OrderBy(_ => c.T.Rng.Next()).Take(3).ToList();
				r.Drafts[c.U.ViewerId] = new ArenaRun { Class1 = classes[0], Class2 = classes.Count > 1 ? classes[1] : classes[0], Class3 = classes.Count > 2 ? classes[2] : classes[0] };
				return J.O("candidate_class_ids", J.L(classes));
			});
			a.On("open_room_two_pick_battle/deck_reset", c => { MyRoom(c).Drafts.Remove(c.U.ViewerId); return J.O(); });
			a.On("open_room_two_pick_battle/select_class", c => {
				var d = Draft(c);
				int cls = c.Int("class_id");
				if (d.SelectedClass != 0 || (cls != d.Class1 && cls != d.Class2 && cls != d.Class3)) throw new ApiError(Api.RC_USER_STATUS);
				d.SelectedClass = cls;
				Arena.NextCandidates(c.T, d);
				return J.O("candidate_card_list", Arena.Candidates(d));
			});
			a.On("open_room_two_pick_battle/select_card", c => {
				var d = Draft(c);
				Arena.Pick(c.T, d, c.Int("card_set_id"));
				var res = J.O("deck_info", Arena.DeckInfo(c.T, d));
				if (d.Candidates.Count > 0) res["candidate_card_list"] = Arena.Candidates(d);
				return res;
			});
			a.On("practice/finish", PracticeFinish);
			a.On("practice/info", c => J.O("practice_available_flags", J.L(c.T.ClassIds.Select(id => J.O("class_id", id, "difficulty",
				J.O("1", true, "2", Won(c.Me, id, 1), "3", Won(c.U, id, 2), "4", Won(c.U, id, 3), "5", Won(c.U, id, 4)))))));
			a.On("replay/info", c => J.L(c.Me.Replays.Select(r => ReplayItem(c, r))));
			a.On("replay/detail", ReplayDetail);
		}

		static bool Won(User u, int cls, int level) => u.Stat("practice_win_" + cls + "_" + level) > 0;

		/// <summary>The deck a battle uses: the 2Pick draft, a default deck (class + 90) or one of the user's complete decks.</summary>
		public static Side Resolve(Ctx c, int deckNo, string mode)
		{
			var u = c.Me;
			var s = new Side { ViewerId = u.ViewerId, DeckNo = deckNo, Mode = mode, SleeveId = u.Sleeves.FirstOrDefault() };
			Room room;
			if (mode == "arena") {
				var r = Arena.Run(c);
				if (r.Finished || r.Cards.Count < c.T.C.arena.deck_size) throw new ApiError(Api.RC_USER_STATUS);
				s.ClassId = r.SelectedClass; s.Cards = r.Cards.ToList();
			}
			else if (mode == "room" && (room = c.Api.Lobby.RoomOf(u.ViewerId)) != null && room.Drafts.ContainsKey(u.ViewerId)) {
				ArenaRun d;
				if (!room.Drafts.TryGetValue(u.ViewerId, out d) || d.Cards.Count < c.T.C.arena.deck_size) throw new ApiError(Api.RC_USER_STATUS);
				s.ClassId = d.SelectedClass; s.Cards = d.Cards.ToList();
			}
			else if (deckNo >= 90) {
				s.ClassId = deckNo - 90;
				if (!c.T.ClassIds.Contains(s.ClassId)) throw new ApiError(Api.RC_USER_STATUS);
				var basic = new HashSet<int>(c.T.BasicCards());
				s.Cards = c.T.BuildDeck(s.ClassId, id => basic.Contains(id) ? 3 : 0);
			}
			else {
				Deck d;
				if (!u.Decks.TryGetValue(deckNo, out d) || d.Cards.Count != 40) throw new ApiError(Api.RC_USER_STATUS);
				s.ClassId = d.ClassId; s.SleeveId = d.SleeveId; s.Cards = d.Cards.ToList();
			}
			return s;
		}

		static Match NewMatch(Ctx c, string mode, Side a, Side b)
		{
			var m = new Match { Id = c.Db.NextBattleId++, Mode = mode, A = a, B = b, Seed = c.T.Rng.Next(1, int.MaxValue), FieldId = c.T.Rng.Next(1, 6) };
			if (a != null) c.Api.Lobby.ByViewer[a.ViewerId] = m;
			if (b != null) c.Api.Lobby.ByViewer[b.ViewerId] = m;
			return m;
		}

		static void Leave(Ctx c, int vid)
		{
			c.Api.Lobby.Waiting.Remove(vid);
			c.Api.Lobby.ByViewer.Remove(vid);
		}

		/// <summary>Pairs two users of the same mode; a user with no partner yet is told to ask again.</summary>
		static object DoMatching(Ctx c, string mode)
		{
			var u = c.Me;
			Match m;
			if (c.Api.Lobby.ByViewer.TryGetValue(u.ViewerId, out m) && m.Mode == mode && m.Of(u.ViewerId).Result < 0) return MatchingAnswer(MATCH_SUCCEEDED);
			c.Api.Lobby.ByViewer.Remove(u.ViewerId);
			var me = Resolve(c, c.Int("deck_no"), mode);
			var other = c.Api.Lobby.Waiting.Values.FirstOrDefault(s => s.Mode == mode && s.ViewerId != u.ViewerId && (DateTime.Now - s.Seen).TotalSeconds < 15 && c.Api.Lobby.Online(s.ViewerId));
			if (other == null) {
				c.Api.Lobby.Waiting[u.ViewerId] = me;
				return MatchingAnswer(MATCH_RETRY);
			}
			c.Api.Lobby.Waiting.Remove(other.ViewerId);
			c.Api.Lobby.Waiting.Remove(u.ViewerId);
			m = NewMatch(c, mode, other, me);
			m.FirstViewer = c.T.Rng.Next(2) == 0 ? other.ViewerId : me.ViewerId;
			c.Api.Lobby.Ready?.Invoke(m);
			return MatchingAnswer(MATCH_SUCCEEDED);
		}

		static Dictionary<string, object> MatchingAnswer(int state) => J.O("matching_state", state, "timeout_period", 60, "retry_period", 2, "battle_state", 0);

		static object FinishLoad(Ctx c)
		{
			Match m;
			if (!c.Api.Lobby.ByViewer.TryGetValue(c.Me.ViewerId, out m) || !m.Full) return J.O("matching_state", LOAD_ILLEGAL);
			m.Of(c.U.ViewerId).Loaded = true;
			c.U.UnfinishedBattle = 1;
			c.U.Stats["unfinished_type"] = m.Mode == "rank" ? TYPE_RANK : m.Mode == "free" ? TYPE_FREE : m.Mode == "arena" ? TYPE_TWO_PICK : TYPE_ROOM;
			return J.O("matching_state", 0);
		}

		static bool IsWin(int resultType) => resultType == (int)TaskManager.BattleFinishStatus.Life_Win || resultType == (int)TaskManager.BattleFinishStatus.ShortageDeck_Win || resultType == (int)TaskManager.BattleFinishStatus.Retire_Win || resultType == (int)TaskManager.BattleFinishStatus.Disconnecte_Win;

		/// <summary>Class experience for one battle; returns the gained amount.</summary>
		public static int GiveExp(Ctx c, int classId, int gain)
		{
			var cs = c.U.Class(classId);
			cs.Exp += gain;
			cs.Level = Math.Max(cs.Level, c.T.LevelOf(cs.Exp));
			return gain;
		}

		static void ExpBlock(Ctx c, Dictionary<string, object> d, int classId, int gain)
		{
			var cs = c.U.Class(classId);
			d["get_class_experience"] = gain;
			d["class_experience"] = cs.Exp;
			d["class_level"] = cs.Level;
			d["class_id"] = classId;
		}

		/// <summary>A battle result: counters, rank points (rank battles), class experience, the replay and the played-together history.</summary>
		static object Finish(Ctx c, int type)
		{
			var u = c.Me;
			int resultType = c.Int("result_type");
			bool win = IsWin(resultType);
			int classId = c.Int("class_id");
			Match m;
			c.Api.Lobby.ByViewer.TryGetValue(u.ViewerId, out m);
			var side = m?.Of(u.ViewerId);
			if (side != null) { side.Result = resultType; classId = side.ClassId; }
			if (side != null && resultType == (int)TaskManager.BattleFinishStatus.Disconnecte_Win && m.Other(u.ViewerId)?.Result < 0) c.Api.Lobby.DisconnectionWin?.Invoke(m, u.ViewerId);
			var d = J.O("result_decision", 1);
			u.UnfinishedBattle = 0;
			u.Stats.Remove("unfinished_type");
			u.AddStat("battle"); if (win) u.AddStat("battle_win");
			u.AddStat("evolve", Math.Max(0, c.Int("evolve_count")));
			if (win) u.AddStat("class_win_" + classId);
			var cs = u.Class(classId);
			if (type == TYPE_RANK) {
				int beforeBp = u.BattlePoint, beforeMp = u.MasterPoint;
				u.RankTotal++; cs.MatchCount++;
				if (win) { u.RankWin++; cs.Win++; u.SuccessiveWin++; u.AddStat("rank_win"); }
				else u.SuccessiveWin = 0;
				int bonus = win && u.SuccessiveWin >= 2 ? c.T.C.win_bp / 2 : 0;
				int floor = c.T.RankOf(beforeBp).accumulate_point;
				u.BattlePoint = win ? u.BattlePoint + c.T.C.win_bp + bonus : Math.Max(floor, u.BattlePoint - c.T.C.lose_bp);
				if (win) u.AddStat("total_bp", c.T.C.win_bp + bonus);
				u.Rank = c.T.RankOf(u.BattlePoint).tier;
				d["before_battle_point"] = beforeBp; d["after_battle_point"] = u.BattlePoint;
				d["before_master_point"] = beforeMp; d["after_master_point"] = u.MasterPoint;
				d["user_rank"] = u.Rank; d["rank_name"] = c.T.RankOf(u.BattlePoint).name;
				d["successive_win_number"] = u.SuccessiveWin; d["successive_win_bonus"] = bonus;
				d["user_rank_match_total_count"] = u.RankTotal; d["user_rank_match_total_win"] = u.RankWin;
				d["user_promotion_match"] = J.Promotion(u);
			}
			else if (type == TYPE_FREE) { if (win) u.AddStat("free_win"); }
			else if (type == TYPE_TWO_PICK) { var r = Arena.Run(c); Arena.Result(c.T, r, win); d["battle_result"] = J.O("result_list", J.L(r.Results), "win_count", r.Win); }
			else if (type == TYPE_ROOM) {
				var room = c.Api.Lobby.RoomOf(u.ViewerId);
				if (room != null && win) room.Wins[u.ViewerId] = (room.Wins.TryGetValue(u.ViewerId, out int w) ? w : 0) + 1;
				if (room != null && side != null && m.Other(u.ViewerId)?.Result >= 0) room.Match = null;
			}
			ExpBlock(c, d, classId, GiveExp(c, classId, type == TYPE_ROOM ? 0 : win ? c.T.C.battle_exp : c.T.C.battle_exp / 2));
			if (m != null && side != null && !side.Reported) {
				side.Reported = true;
				var oppo = c.Db.Get(m.Other(u.ViewerId)?.ViewerId ?? 0);
				if (oppo != null) { Social.PlayedTogether(u, oppo, type); SaveReplay(c, m, type, u, oppo, win); }
			}
			c.Api.Lobby.ByViewer.Remove(u.ViewerId);
			d["achieved_info"] = Missions.Achieved(c);
			d["user_crystal_count"] = J.Crystal(u);
			return d;
		}

		/// <summary>A battle left without a finish report (the client went away) counts as lost, once: the user is home again
		/// (it was not resumed), so the battle is over for it and it leaves the match.</summary>
		public static void Abandoned(Ctx c)
		{
			var u = c.U;
			if (u.UnfinishedBattle == 0) return;
			Leave(c, u.ViewerId);
			int type = u.Stat("unfinished_type");
			u.UnfinishedBattle = 0;
			u.Stats.Remove("unfinished_type");
			u.AddStat("battle");
			if (type == TYPE_RANK) {
				u.RankTotal++; u.SuccessiveWin = 0;
				u.BattlePoint = Math.Max(c.T.RankOf(u.BattlePoint).accumulate_point, u.BattlePoint - c.T.C.lose_bp);
				u.Rank = c.T.RankOf(u.BattlePoint).tier;
			}
			else if (type == TYPE_TWO_PICK && u.Arena != null) Arena.Result(c.T, u.Arena, false);
		}

		static void SaveReplay(Ctx c, Match m, int type, User u, User oppo, bool win)
		{
			var me = m.Of(u.ViewerId);
			var op = m.Other(u.ViewerId);
			u.Replays.Insert(0, new Replay {
				BattleId = m.Id, BattleType = type, ClassId = me.ClassId, OppoId = oppo.ViewerId, OppoClassId = op.ClassId, Win = win ? 1 : 0,
				Seed = m.Seed, FieldId = m.FieldId, FirstTurn = m.FirstViewer, Start = m.Start, Deck = me.Cards.ToList(), OppoDeck = op.Cards.ToList(),
				Plays = m.Log.ToList(),
			});
			if (u.Replays.Count > 10) u.Replays.RemoveRange(10, u.Replays.Count - 10);
		}

		static Dictionary<string, object> ReplayItem(Ctx c, Replay r)
		{
			var o = c.Db.Get(r.OppoId);
			return J.O("battle_type", r.BattleType, "battle_id", r.BattleId, "opponent_name", o?.Name ?? "", "class_id", r.ClassId, "opponent_class_id", r.OppoClassId,
				"opponent_country_code", o?.Country ?? "", "opponent_emblem_id", (o?.Emblem ?? 0).ToString(), "opponent_degree_id", (o?.Degree ?? 0).ToString(),
				"is_win", r.Win.ToString(), "battle_start_time", r.Start);
		}

		static object ReplayDetail(Ctx c)
		{
			var owner = c.Db.Get(c.Int("viewer_id")) ?? c.Me;
			var r = owner.Replays.FirstOrDefault(x => x.BattleId == c.Long("battle_id")) ?? throw new ApiError(Api.RC_USER_STATUS);
			var o = c.Db.Get(r.OppoId) ?? new User();
			var d = J.O("battleId", r.BattleId, "seed", r.Seed, "fieldId", r.FieldId, "firstTurn", r.FirstTurn, "playlist", ReplayMoves.Playlist(r.Plays, owner.ViewerId, r.OppoId));
			foreach (var (n, u, cls, deck) in new[] { ("1", owner, r.ClassId, r.Deck), ("2", o, r.OppoClassId, r.OppoDeck) }) {
				d["vid" + n] = u.ViewerId; d["name" + n] = u.Name; d["charaId" + n] = cls; d["emblemId" + n] = u.Emblem; d["degreeId" + n] = u.Degree;
				d["countryCode" + n] = u.Country; d["sleeveId" + n] = u.Sleeves.FirstOrDefault(); d["battlePoint" + n] = u.BattlePoint; d["masterPoint" + n] = u.MasterPoint;
				d["rank" + n] = u.Rank; d["deck" + n] = J.L(deck.Select((id, i) => J.O("idx", i + 1, "card_id", id)));
			}
			return d;
		}

		static Room MyRoom(Ctx c) => c.Api.Lobby.RoomOf(c.Me.ViewerId) ?? throw new ApiError(Api.RC_USER_STATUS);

		static ArenaRun Draft(Ctx c)
		{
			ArenaRun d;
			if (!MyRoom(c).Drafts.TryGetValue(c.U.ViewerId, out d)) throw new ApiError(Api.RC_USER_STATUS);
			return d;
		}

		static object CreateRoom(Ctx c)
		{
			var u = c.Me;
			var old = c.Api.Lobby.RoomOf(u.ViewerId);
			if (old != null && old.Owner == u.ViewerId) c.Api.Lobby.Rooms.Remove(old.Id);
			else if (old != null) old.Visitor = 0;
			int id;
			do id = c.T.Rng.Next(10000, 100000); while (c.Api.Lobby.Rooms.ContainsKey(id));
			c.Api.Lobby.Rooms[id] = new Room { Id = id, Owner = u.ViewerId, Type = c.Int("room_type", 1) == 2 ? 2 : 1 };
			return J.O("room_id", id);
		}

		static object EnterRoom(Ctx c)
		{
			var u = c.Me;
			Room r;
			if (!c.Api.Lobby.Rooms.TryGetValue(c.Int("room_id"), out r) || r.Owner == u.ViewerId || (r.Visitor != 0 && r.Visitor != u.ViewerId)) throw new ApiError(Api.RC_USER_STATUS);
			r.Visitor = u.ViewerId;
			var o = c.Db.Get(r.Owner);
			return J.O("result_reason", 0, "is_friend", u.Friends.Contains(r.Owner) ? 1 : 0, "room_type", r.Type,
				"oppo_info", J.O("oppoId", o.ViewerId, "battlePoint", o.BattlePoint, "degreeId", o.Degree, "emblemId", o.Emblem, "country_code", o.Country, "rank", o.Rank, "userName", o.Name));
		}

		/// <summary>A room battle starts when both members have asked; the owner is told to wait, the visitor that it matched.</summary>
		static object RoomMatching(Ctx c)
		{
			var r = MyRoom(c);
			if (r.Visitor == 0) throw new ApiError(Api.RC_USER_STATUS);
			var me = Resolve(c, c.Int("deck_no"), "room");
			if (r.Match == null || r.Match.A?.Result >= 0 || r.Match.B?.Result >= 0) {
				r.Match = NewMatch(c, "room", null, null);
				r.Match.RoomId = r.Id;
				r.Match.FirstViewer = c.T.Rng.Next(2) == 0 ? r.Owner : r.Visitor;
			}
			if (r.Owner == c.U.ViewerId) r.Match.A = me; else r.Match.B = me;
			c.Api.Lobby.ByViewer[c.U.ViewerId] = r.Match;
			if (r.Match.Full) c.Api.Lobby.Ready?.Invoke(r.Match);
			return J.O("battle_state", 0, "matching_state", r.Owner == c.U.ViewerId ? 1 : 2);
		}

		static object Watch(Ctx c)
		{
			Room r;
			if (!c.Api.Lobby.Rooms.TryGetValue(c.Int("room_id"), out r) || r.Match == null || !r.Match.Full) return J.O("result_reason", 1, "is_admin", 0);
			Func<int, Dictionary<string, object>> info = vid => { var u = c.Db.Get(vid); return J.O("viewer_id", u.ViewerId, "battlePoint", u.BattlePoint, "degreeId", u.Degree, "emblemId", u.Emblem, "country_code", u.Country, "rank", u.Rank, "userName", u.Name); };
			return J.O("result_reason", 0, "owner_info", info(r.Owner), "visitor_info", info(r.Visitor), "node_server_url", "http://" + Wizard.SystemDefine._nodeServerUrl, "is_admin", 0);
		}

		static object PracticeFinish(Ctx c)
		{
			var u = c.Me;
			bool win = c.Int("is_win") == 1;
			int enemy = c.Int("enemy_class_id", c.Int("opponent_class_id", c.Int("class_id")));
			int level = c.Int("enemy_ai_level", c.Int("ai_level", c.Int("difficulty", c.Int("level"))));
			int deckNo = c.Int("deck_no");
			Deck deck;
			int classId = deckNo >= 90 ? deckNo - 90 : u.Decks.TryGetValue(deckNo, out deck) ? deck.ClassId : 0;
			u.AddStat("practice");
			if (win) { u.AddStat("practice_win"); u.AddStat("practice_win_" + enemy + "_" + level); }
			var d = J.O("achieved_info", Missions.Achieved(c));
			ExpBlock(c, d, classId, classId == 0 ? 0 : GiveExp(c, classId, win ? c.T.C.battle_exp / 2 : c.T.C.battle_exp / 4));
			return d;
		}
	}
}
