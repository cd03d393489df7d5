// Network battles: matching against the servers' stand-in, the relay and replays (rooms: RoomTests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>The second side of a battle, played by the test through the stand-in's API and a relay socket of its own.</summary>
	class Opponent
	{
		readonly GameServer.Server server = Player.Game.Server;
		readonly BestHTTP.SocketIO.SocketManager socket;
		readonly MsgPack.BoxingPacker packer = new MsgPack.BoxingPacker();
		public readonly string Udid = Guid.NewGuid().ToString();
		public readonly int ViewerId;
		public readonly List<Dictionary<string, JsonElement>> Received = new List<Dictionary<string, JsonElement>>();
		int seq;

		public Opponent()
		{
			ViewerId = Convert.ToInt32(Data(Call("tool/signup"))["viewer_id"]);
			socket = new BestHTTP.SocketIO.SocketManager(new Uri("http://" + server.Root + "/socket.io/"));
			socket.Socket.On("synchronize", (s, p, args) => Received.Add(JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(
				Cute.CryptAES.decryptForNode((string)packer.Unpack((byte[])args[0])))));
		}

		public Dictionary<string, object> Call(string route, params (string, object)[] p)
		{
			return server.Api.Handle(route, p.ToDictionary(x => x.Item1, x => x.Item2), Udid, 0, "");
		}

		public static Dictionary<string, object> Data(Dictionary<string, object> answer) { return (Dictionary<string, object>)answer["data"]; }

		public void Emit(string uri, int cat, params (string, object)[] p)
		{
			var msg = p.ToDictionary(x => x.Item1, x => x.Item2);
			msg["uri"] = uri; msg["cat"] = cat; msg["viewerId"] = ViewerId; msg["pubSeq"] = ++seq;
			socket.Socket.Emit("msg", (s, pk, a) => { }, packer.Pack(Cute.CryptAES.encryptForNode(JsonSerializer.Serialize(msg))));
		}

		public Dictionary<string, JsonElement> Got(string uri) { return Received.LastOrDefault(m => m["uri"].GetString() == uri); }

		public void Close() { socket.Close(); }
	}

	public class NetworkBattleTests : GameTest
	{
		/// <summary>Home → Free → Free → the deck window's first default deck: the matching view opens and the user waits in
		/// the stand-in's matching (it answers "retry").</summary>
		internal static DataMgr StartFreeMatching()
		{
			Home.Open();
			Home.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Free");
			Home.Click(Home.Page + "/MenuFree/Free");
			Home.Click(Home.Dialog + "/DeckSelect(Clone)/TabeleBase/m_DefDeckListTable/0");
			Home.Click(Home.Dialog + "/button1");
			Assert.True(Home.Reach(Home.Camera + "/RankMatch"));
			Assert.True(Runtime.RunUntil(() => Player.Game.Server.Api.Lobby.Waiting.ContainsKey(Wizard.PlayerStaticData.UserViewerID), 30f));
			return GameMgr.GetIns().GetDataMgrIns();
		}

		[Fact]
		public void FreeMatchPairsTwoUsers()
		{
			StartFreeBattle().Close();
			Assert.Empty(Home.Exceptions);
		}

		/// <summary>Both users matched in Free, the battle loaded on both sides and its opening started.</summary>
		internal static Opponent StartFreeBattle()
		{
			var dataMgr = StartFreeMatching();
			// the second side joins the relay and asks
			var b = new Opponent();
			b.Emit("InitBattle", 2);
			Runtime.Run(1f);
			Assert.Equal(3004, Convert.ToInt32(Opponent.Data(b.Call("free_battle/do_matching", ("deck_no", 91)))["matching_state"]));
			b.Emit("Matched", 2, ("isOwner", 0));
			// both sides are told whom they play: the user's matching takes the other's class as the enemy's
			Assert.True(Runtime.RunUntil(() => b.Got("Matched") != null && dataMgr.GetEnemyClassId() == 1, 30f));
			Assert.Equal("Aoi", b.Got("Matched")["oppoInfo"].GetProperty("userName").GetString());
			Assert.Equal(RealTimeNetworkBattleAgent.MatchingStatus.Entry, Wizard.ToolboxGame.RealTimeNetworkBattle.CurrentMatchingStatus);

			// the battle loads: both sides say "Loaded", the other's "Alive" lets the user report the load (finish_load)
			var match = Player.Game.Server.Api.Lobby.ByViewer[b.ViewerId];
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is NetworkBattleMgr && BattleMgrBase.GetIns().m_SBattleLoad != null && BattleMgrBase.GetIns().m_SBattleLoad.isLoadEnd, 30f));
			b.Emit("Loaded", 2);
			Assert.True(Runtime.RunUntil(() => b.Received.Count(m => m["uri"].GetString() == "Loaded") >= 2, 30f));
			b.Emit("Alive", 2);
			b.Call("free_battle/finish_load");
			Assert.True(Runtime.RunUntil(() => Wizard.ToolboxGame.RealTimeNetworkBattle.CurrentMatchingStatus == RealTimeNetworkBattleAgent.MatchingStatus.Prepared, 30f));
			Assert.True(match.Of(Wizard.PlayerStaticData.UserViewerID).Loaded);
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns().GetState() != BattleMgrBase.STATE_TYPE.LOADING, 30f));
			return b;
		}

		[Fact]
		public void OpponentLeavingIsAWin()
		{
			var b = StartFreeBattle();
			var mgr = (NetworkBattleMgr)BattleMgrBase.GetIns();
			// the other side's link drops: the relay reports it, and after the wait the user wins by disconnection
			b.Close();
			Assert.True(Runtime.RunUntil(() => mgr.opponentDisconnectToWinChecker.IsChecking, 30f));
			Assert.True(Runtime.RunUntil(() => mgr.GetbattleFinishStatus() == (int)TaskManager.BattleFinishStatus.Disconnecte_Win, 90f), mgr.GetbattleFinishStatus() + string.Join("\n", Home.Exceptions));
			// the win is reported to the servers (free_battle/finish)
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			Assert.True(Runtime.RunUntil(() => user.Stat("battle_win") == 1, 30f), mgr.GetState() + string.Join("\n", Home.Exceptions));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void MatchingCancelledGoesBackHome()
		{
			StartFreeMatching();
			Player.Game.Click(Home.Camera + "/RankMatch/CancelButton");
			Assert.True(Home.Reach(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel"));
			Assert.Null(Wizard.ToolboxGame.RealTimeNetworkBattle);
			Assert.Null(Player.Game.Find(Home.Camera + "/RankMatch"));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void MatchingTimedOutOffersARetry()
		{
			StartFreeMatching();
			// the matching gives up after the stand-in's timeout period (60 s, counted in real time by the code)
			var until = DateTime.Now.AddSeconds(90);
			while (DateTime.Now < until && Player.Game.Find(Home.Dialog + "/button1_Label") == null) Runtime.Run(1f);
			Assert.Equal("Retry", Home.Text(Home.Dialog + "/button1_Label"));
			Player.Game.Click(Home.Dialog + "/button1");
			// a retry opens the matching anew and the user waits in the stand-in's matching again
			Assert.True(Home.Reach(Home.Camera + "/RankMatch"));
			Assert.True(Runtime.RunUntil(() => Player.Game.Server.Api.Lobby.Waiting.ContainsKey(Wizard.PlayerStaticData.UserViewerID) && Wizard.ToolboxGame.RealTimeNetworkBattle != null, 30f));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void ReplayListFromTheOtherMenu()
		{
			// a new user has no replays yet: the list (replay/info) opens in a dialog and says so
			Home.Open();
			Home.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Setting");
			Home.Click(Home.Page + "/MenuSetting/Replay");
			Assert.True(Home.Reach(Home.Dialog + "/ReplayDialog(Clone)/_noReplayLabel"));
			Assert.Empty(Wizard.Data.ReplayInfo.Items);
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void RelayMessagesPlayInTheirOrder()
		{
			// a message ahead of a missing one waits; the missing one lets both play; one already held or played is dropped
			var stock = new StockReceiveMgr("playSeq");
			Func<int, Dictionary<string, object>> msg = n => new Dictionary<string, object> { { "uri", "PlayHand" }, { "playSeq", n } };
			Assert.True(stock.CheckStockData(msg(2)));
			stock.StockData(msg(2));
			stock.CalcMaxSequenceNumber();
			Assert.Equal(0, stock.SequenceNumberMax);
			Assert.False(stock.CheckStockData(msg(2)));
			stock.StockData(msg(1));
			stock.CalcMaxSequenceNumber();
			Assert.Equal(2, stock.SequenceNumberMax);
			Assert.Equal(1, stock.GetSequenceNumber(stock.GetFrontData()));
			Assert.False(stock.CheckStockData(msg(1)));
		}

		[Fact]
		public void TraceLogSentAtTitle()
		{
			Home.Open();
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			TaskManager.GetInstance().AccumulateTraceLog("ConductError");
			// the next start's title step sends what the last run gathered, and forgets it once the server has it
			Wizard.SoftwareReset.exec();
			Assert.True(Home.Reach(Home.Camera + "/Title"));
			Player.Game.Click(Home.Camera + "/Title/TapToStartButton");
			Assert.True(Runtime.RunUntil(() => user.ClientLogs.Any(l => l.Contains("ConductError")), 30f));
			Assert.StartsWith("ID:" + user.ViewerId, user.ClientLogs.Last());
			// forgotten as the answer comes back, which may be some frames after the server took it
			Assert.True(Runtime.RunUntil(() => !UnityEngine.PlayerPrefs.HasKey("TraceLog"), 30f));
		}

		[Fact]
		public void TraceLogGatheredWhileSendingStaysForTheNextSend()
		{
			Home.Open();
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			TaskManager.GetInstance().AccumulateTraceLog("ConductError");
			bool sent = false;
			TaskManager.GetInstance().SendTraceLog(() => sent = true);
			// a line gathered while the upload is on its way is not in it, so it stays for the next one
			TaskManager.GetInstance().AccumulateTraceLog("LateError");
			Assert.True(Runtime.RunUntil(() => sent, 30f));
			Assert.Contains(user.ClientLogs, l => l.Contains("ConductError") && !l.Contains("LateError"));
			string left = UnityEngine.PlayerPrefs.GetString("TraceLog", "");
			Assert.Contains("LateError", left);
			Assert.DoesNotContain("ConductError", left);
		}
	}
}
