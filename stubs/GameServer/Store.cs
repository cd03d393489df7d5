// Stand-in for the game servers' database: every user and what the requests change, kept in memory
// and saved as one JSON file in the data folder when one is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public class Deck
	{
		public int No, ClassId, SleeveId;
		public string Name = "";
		public List<int> Cards = new List<int>();
	}

	public class ClassState
	{
		public int Level = 1, Exp, Win, MatchCount, SkinId;
		public bool Available = true;
	}

	public class Mail
	{
		public int Id, RewardType, RewardId, RewardCount, ItemType, LimitType;
		public string Message = "", Created = "";
		public long LimitTime;
	}

	public class Quest
	{
		public int StoryId, ChapterId, Finish, Plays, Win, Lose;
	}

	public class ArenaRun
	{
		public int Mode, Class1, Class2, Class3, SelectedClass, PickRound, Win, Lose, Battles, CandidateSet;
		public bool Retired, Finished;
		public List<int> Cards = new List<int>();
		public List<int[]> Candidates = new List<int[]>();
		public List<int> Results = new List<int>();
	}

	public class Replay
	{
		public long BattleId;
		public int BattleType, ClassId, OppoId, OppoClassId, Win, Seed, FieldId, FirstTurn;
		public string Start = "";
		public List<int> Deck = new List<int>(), OppoDeck = new List<int>();
		public List<string> Plays = new List<string>();
	}

	public class History
	{
		public int RewardType, RewardId, Count;
		public string Reason = "", Time = "";
	}

	public class Played
	{
		public int ViewerId, Mode;
		public string Time = "";
	}

	public class User
	{
		public int ViewerId;
		public string Udid = "", Name = "", Birth = "", Country = "", TransitionCode = "", Created = "", LastPlay = "";
		public long ShortUdid;
		public int Emblem, Degree, Rupy, FreeCrystal, Crystal, RedEther, FoilStone, TutorialStep, SkipGacha;
		public int Rank = 1, BattlePoint, MasterPoint, SuccessiveWin, RankTotal, RankWin;
		public int PromoCount, PromoWin, PromoLose, PromoResult;
		public bool Promotion;
		public int InviteFlags = 7, AnnounceRead, UnfinishedBattle;
		public string LoginDay = "", PaymentStarted = "";
		public int LoginCount;
		public Dictionary<int, int> Cards = new Dictionary<int, int>(), Items = new Dictionary<int, int>();
		public List<int> Protected = new List<int>(), Sleeves = new List<int>(), Emblems = new List<int>(), Degrees = new List<int>(), LeaderSkins = new List<int>();
		public Dictionary<int, Deck> Decks = new Dictionary<int, Deck>();
		public Dictionary<int, ClassState> Classes = new Dictionary<int, ClassState>();
		public List<Mail> Mails = new List<Mail>(), MailHistory = new List<Mail>();
		public Dictionary<string, int> Stats = new Dictionary<string, int>();
		public Dictionary<int, int> MissionReceived = new Dictionary<int, int>();
		public List<int> MissionsRetired = new List<int>();
		public Dictionary<int, int> AchievementLevel = new Dictionary<int, int>();
		public List<int> TotalBpReceived = new List<int>();
		public Dictionary<int, int> Purchases = new Dictionary<int, int>();
		public List<string> UsedCodes = new List<string>();
		public List<Quest> Story = new List<Quest>();
		public ArenaRun Arena;
		public List<Replay> Replays = new List<Replay>();
		/// <summary>The trace logs the client uploaded (rank_battle/add_client_log).</summary>
		public List<string> ClientLogs = new List<string>();
		public List<History> Histories = new List<History>();
		public List<Played> PlayedWith = new List<Played>();
		public List<int> Friends = new List<int>();
		public List<int> MasterHistory = new List<int>();
		/// <summary>The ranking lists' scores of each ended season (month id, list), and the totals the current season counts from.</summary>
		public Dictionary<int, Dictionary<string, int>> Seasons = new Dictionary<int, Dictionary<string, int>>();
		public Dictionary<string, int> SeasonBase = new Dictionary<string, int>();

		public int Stat(string key) { int v; return Stats.TryGetValue(key, out v) ? v : 0; }
		public void AddStat(string key, int n = 1) { Stats[key] = Stat(key) + n; }
		public int CardCount(int id) { int v; return Cards.TryGetValue(id, out v) ? v : 0; }
		public int ItemCount(int id) { int v; return Items.TryGetValue(id, out v) ? v : 0; }
		public void AddCard(int id, int n) { Cards[id] = CardCount(id) + n; if (Cards[id] <= 0) Cards.Remove(id); }
		public int TotalCrystal => FreeCrystal + Crystal;
		public ClassState Class(int id) { ClassState c; if (!Classes.TryGetValue(id, out c)) Classes[id] = c = new ClassState { SkinId = id }; return c; }
	}

	public class FriendApply
	{
		public int Id, From, To;
		public string Created = "";
	}

	public class DeckCode
	{
		public int Clan, Type;
		public List<int> Cards = new List<int>();
		public string Created = "";
	}

	public class Invite
	{
		public int From, To, RoomId, RoomType;
	}

	/// <summary>All saved state; the lock object guards every change.</summary>
	public class Store
	{
		public int NextViewerId = 100000001, NextId = 1;
		public long NextBattleId = 1;
		/// <summary>The ranking season (month id) the scores count in.</summary>
		public int Season;
		public Dictionary<int, User> Users = new Dictionary<int, User>();
		public List<FriendApply> Applies = new List<FriendApply>();
		public List<Invite> Invites = new List<Invite>();
		public Dictionary<string, DeckCode> DeckCodes = new Dictionary<string, DeckCode>();

		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = false };
		[System.Text.Json.Serialization.JsonIgnore] public string Path;
		[System.Text.Json.Serialization.JsonIgnore] public readonly object Sync = new object();

		public static Store Open(string dir)
		{
			Store s = null;
			string path = dir == null ? null : System.IO.Path.Combine(dir, "server-state.json");
			if (path != null && File.Exists(path)) s = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), Options);
			s = s ?? new Store();
			s.Path = path;
			return s;
		}

		public void Save()
		{
			if (Path == null) return;
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
			string tmp = Path + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(this, Options));
			File.Move(tmp, Path, true);
		}

		public User ByUdid(string udid) => string.IsNullOrEmpty(udid) ? null : Users.Values.FirstOrDefault(u => u.Udid == udid);

		public User Get(int viewerId) { User u; return Users.TryGetValue(viewerId, out u) ? u : null; }
	}
}
