// Replays: after a network battle, its stored moves played back from the replay list (replay/detail, NetworkReplayBattleMgr).
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class ReplayTests : GameTest
	{
		const string B = Home.Camera + "/Battle/BattleContainer";

		/// <summary>A free battle: each side swaps a card in the mulligan, the user plays a follower (PlayAFollower), a turn each
		/// goes by, the other side touches a card five times and retires (hands: both sides' hands then); then, from the result,
		/// the home page and the replay list's one row.</summary>
		static GameServer.Replay PlayedBattleInTheList(out BattleCardBase played, out (string, string) hands)
		{
			var b = NetworkTurnTests.StartBattle("Free", "free_battle");
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			played = PlayAFollower(b, swap: true);
			// a turn each goes by (the replay hands the turns over)
			var mgr = BattleMgrBase.GetIns();
			int ends = b.Received.Count(m => m["uri"].GetString() == "TurnEnd");
			Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 30f));
			Player.Game.Click(B + "/BattleUIContainer/TurnEndBtn");
			Assert.True(Runtime.RunUntil(() => b.Received.Count(m => m["uri"].GetString() == "TurnEnd") > ends && !mgr.BattlePlayer.IsSelfTurn, 30f));
			b.Emit("TurnStart", 1);
			b.Emit("TurnEnd", 1);
			Assert.True(Runtime.RunUntil(() => mgr.BattlePlayer.IsSelfTurn && mgr.VfxMgr.IsEnd, 30f), string.Join("\n", Home.Exceptions));
			hands = (Hand(mgr.BattlePlayer), Hand(mgr.BattleEnemy));
			for (int i = 0; i < 5; i++) b.Emit("Touch", 1, ("idx", 1), ("isSelf", 1));
			b.Emit("Retire", 1);
			Assert.True(Runtime.RunUntil(() => user.Replays.Count == 1, 60f), string.Join("\n", Home.Exceptions));
			b.Close();
			// the user won: from the result back home
			Home.Click(B + "/BattleUIContainer/BattleResultNew/ButtonGrid/HomeBtnObj/Button");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel") != null && !Player.Game.Tree().Contains("LoadingInScene(Clone)"), 60f));
			Home.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Setting");
			Home.Click(Home.Page + "/MenuSetting/Replay");
			return user.Replays[0];
		}

		/// <summary>Both opening hands decided, the user plays the follower on top of its hand (over as many of its turns as it
		/// takes to have one it affords there: a card under it can't be pressed); the other side has got the play.</summary>
		internal static BattleCardBase PlayAFollower(Opponent b, bool swap = false, System.Func<BattleCardBase, bool> wanted = null)
		{
			var mgr = NetworkTurnTests.Begin(b, swap, wanted);
			var me = mgr.BattlePlayer;
			BattleCardBase played;
			Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 30f));
			for (int turn = 1; !((played = me.HandCardList.Last()).IsUnit && played.Cost <= me.Pp); turn++) {
				Player.Game.Click(B + "/BattleUIContainer/TurnEndBtn");
				Assert.True(Runtime.RunUntil(() => b.Received.Count(m => m["uri"].GetString() == "TurnEnd") == turn && !me.IsSelfTurn, 30f));
				b.Emit("TurnStart", 1);
				b.Emit("TurnEnd", 1);
				Assert.True(Runtime.RunUntil(() => me.IsSelfTurn && mgr.TurnCount == turn + 1 && mgr.VfxMgr.IsEnd, 30f), string.Join("\n", Home.Exceptions));
			}
			BattleTests.Drag(BattleTests.ObjectPath(played), B + "/Battle3DContainer/ClassRoot(Clone)#1/Collider");
			Assert.True(Runtime.RunUntil(() => b.Got("PlayHand") != null, 30f), string.Join("\n", Home.Exceptions));
			return played;
		}

		static string Hand(BattlePlayerBase side) => string.Join(",", side.HandCardList.Select(c => c.Index));

		/// <summary>Each side's hand holds these cards, and its hand view shows them and no more, each in its place (on the hand
		/// object's Grid child, or on the hand object where it has none).</summary>
		static void HandsShow(BattleMgrBase mgr, (string, string) hands)
		{
			Assert.Equal(hands, (Hand(mgr.BattlePlayer), Hand(mgr.BattleEnemy)));
			bool Shown(BattlePlayerBase side) => side.HandCardList.Select((c, i) => (t: c.BattleCardView.Transform, i)).All(v =>
				(v.t.parent == side.HandControl.transform || v.t.parent.parent == side.HandControl.transform) && v.t.parent.childCount == side.HandCardList.Count
				&& (v.t.localPosition - side.HandControl.GetHandCardPos(v.i)).magnitude < 0.01f);
			Assert.True(Runtime.RunUntil(() => Shown(mgr.BattlePlayer) && Shown(mgr.BattleEnemy), 10f), "the hand views show other cards than the hands");
		}

		[Fact]
		public void ReplayPlaysToItsEnd()
		{
			var replay = PlayedBattleInTheList(out var card, out var hands);
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			int battles = user.Stat("battle");
			Home.Click(Home.Dialog + "/ReplayDialog(Clone)/_scrollView/ReplayDialogContent(Clone)/ReplayButton");
			// the replay battle opens with its controls and plays; paused, no move plays
			Assert.True(Runtime.RunUntil(() => GameMgr.GetIns()._ReplayControl?._replayDataHandler != null, 60f), string.Join("\n", Home.Exceptions));
			var mgr = (NetworkReplayBattleMgr)BattleMgrBase.GetIns();
			var moves = GameMgr.GetIns()._ReplayControl._replayDataHandler;
			var recorded = replay.Plays.Select(p => System.Text.Json.JsonDocument.Parse(p).RootElement).ToList();
			// paused in its opening (the hands as dealt, the mulligan screen up), no move plays
			Home.Click("_Game/frontLayer/BtnStopReplay(Clone)");
			var dealt = (Hand(mgr.BattlePlayer), Hand(mgr.BattleEnemy));
			HandsShow(mgr, dealt);
			Assert.NotNull(Player.Game.Find(B + "/BattleUIContainer/MulliganInfo"));
			Runtime.Run(5f);
			Assert.Equal(0, moves.GetCurrentSequenceNumber());
			// forward plays one move: each side's mulligan; then both opening hands show as the battle's sides sent them (a card
			// of each swapped, the new one in its place) and the mulligan screen has closed
			Home.Click("_Game/frontLayer/BtnReplayForward(Clone)");
			Assert.True(Runtime.RunUntil(() => moves.GetCurrentSequenceNumber() == 1, 30f));
			Home.Click("_Game/frontLayer/BtnReplayForward(Clone)");
			Assert.True(Runtime.RunUntil(() => moves.GetCurrentSequenceNumber() == 2 && mgr.VfxMgr.IsEnd, 30f));
			string Sent(int vid) => string.Join(",", recorded.First(m => m.GetProperty("uri").GetString() == "Ready" && m.GetProperty("vid").GetInt32() == vid)
				.GetProperty("firstCard").EnumerateArray().Select(e => e.GetInt32()));
			var sent = (Sent(Wizard.PlayerStaticData.UserViewerID), Sent(replay.OppoId));
			Assert.True(sent.Item1 != dealt.Item1 && sent.Item2 != dealt.Item2);
			HandsShow(mgr, sent);
			Assert.Null(Player.Game.Find(B + "/BattleUIContainer/MulliganInfo"));
			Assert.False(mgr.notMulliganEndToJudgeChecker.IsChecking);   // else it ends the replay 95 s after its opening
			// skipping runs the game five times faster
			Home.Click(B + "/BattleUIContainer/TurnEndBtn/BtnSkipReplay(Clone)");
			Assert.Equal(5f, Time.timeScale);
			// played on (pause again): the user's own follower comes onto the user's side; the other side's retirement ends the battle
			Home.Click("_Game/frontLayer/BtnStopReplay(Clone)");
			Assert.True(Runtime.RunUntil(() => mgr.BattlePlayer.InPlayCards.Any(c => c.Index == card.Index && c.CardId == card.CardId), 30f), string.Join("\n", Home.Exceptions));
			Assert.True(Runtime.RunUntil(() => mgr.IsBattleEnd && moves.GetCurrentSequenceNumber() == replay.Plays.Count, 30f), string.Join("\n", Home.Exceptions));
			// the hands are the battle's after its last turn end
			HandsShow(mgr, hands);
			// each side's turns started once, on its TurnStart moves: one play point each
			int Starts(int vid) => recorded.Count(m => m.GetProperty("uri").GetString() == "TurnStart" && m.GetProperty("vid").GetInt32() == vid);
			Assert.Equal((Starts(Wizard.PlayerStaticData.UserViewerID), Starts(replay.OppoId)), (mgr.BattlePlayer.Turn, mgr.BattleEnemy.Turn));
			Assert.Equal((mgr.BattlePlayer.Turn, mgr.BattleEnemy.Turn), (mgr.BattlePlayer.PpTotal, mgr.BattleEnemy.PpTotal));
			// the result shown, the replay list opens again on the home page, at normal speed
			Assert.True(Home.Reach(Home.Dialog + "/ReplayDialog(Clone)/_scrollView/ReplayDialogContent(Clone)", 60f), string.Join("\n", Home.Exceptions));
			Assert.Equal(1f, Time.timeScale);
			// a replay reports no battle
			Assert.Equal(battles, user.Stat("battle"));
			// the game is as before the replay: the list closed, a practice battle deals its hands
			Home.Click(Home.Dialog + "/button1");
			Assert.NotEmpty(BattleTests.StartPractice(open: false).BattlePlayer.HandCardList);
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void ReplayEndsWithTheBattlesResult()
		{
			var replay = PlayedBattleInTheList(out _, out _);
			Assert.Equal(1, replay.Win);
			Home.Click(Home.Dialog + "/ReplayDialog(Clone)/_scrollView/ReplayDialogContent(Clone)/ReplayButton");
			Assert.True(Runtime.RunUntil(() => GameMgr.GetIns()._ReplayControl?._replayDataHandler != null, 60f), string.Join("\n", Home.Exceptions));
			var mgr = BattleMgrBase.GetIns();
			// the other side's retirement, played back, ends the replay as the user's win
			Assert.True(Runtime.RunUntil(() => mgr.GetState() == BattleMgrBase.STATE_TYPE.RESULT, 120f), string.Join("\n", Home.Exceptions));
			Assert.Equal(1, mgr.isQuestSuccessful);
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void ReplayLeftFromItsMenuGoesBackToTheList()
		{
			PlayedBattleInTheList(out _, out _);
			Home.Click(Home.Dialog + "/ReplayDialog(Clone)/_scrollView/ReplayDialogContent(Clone)/ReplayButton");
			Assert.True(Runtime.RunUntil(() => GameMgr.GetIns()._ReplayControl?._replayDataHandler != null, 60f), string.Join("\n", Home.Exceptions));
			Home.Click("_Game/frontLayer/BtnStopReplay(Clone)");
			Player.Game.Touch(B + "/BattleUIContainer/MenuBtn", true, TouchPhase.Began);
			Player.Game.Touch(null, false, TouchPhase.Ended);
			Home.Click(Home.Dialog + "/button2");
			Home.Click(Home.Dialog + "/button1");
			Assert.True(Home.Reach(Home.Dialog + "/ReplayDialog(Clone)/_scrollView/ReplayDialogContent(Clone)", 60f), string.Join("\n", Home.Exceptions));
			Assert.Null(GameMgr.GetIns()._ReplayControl);
			// no matching goes on after it: the user stays off the relay
			Runtime.Run(10f);
			Assert.Null(Wizard.ToolboxGame.RealTimeNetworkBattle);
			Assert.False(Player.Game.Server.Api.Lobby.Online(Wizard.PlayerStaticData.UserViewerID));
			Assert.Empty(Home.Exceptions);
		}
	}
}
