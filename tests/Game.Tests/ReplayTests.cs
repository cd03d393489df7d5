// Replays: after a network battle, its stored moves played back from the replay list (replay/detail, NetworkReplayBattleMgr).
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class ReplayTests : GameTest
	{
		const string B = Home.Camera + "/Battle/BattleContainer";

		/// <summary>A free battle whose other side decided its opening hand, touched a card five times and retired; then, from the
		/// result, the home page and the replay list's one row.</summary>
		static GameServer.Replay PlayedBattleInTheList()
		{
			var b = NetworkBattleTests.StartFreeBattle();
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			b.Emit("Ready", 1, ("firstCard", new[] { 1, 2, 3 }));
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

		[Fact]
		public void ReplayPlaysToItsEnd()
		{
			var replay = PlayedBattleInTheList();
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			int battles = user.Stat("battle");
			Home.Click(Home.Dialog + "/ReplayDialog(Clone)/_scrollView/ReplayDialogContent(Clone)/ReplayButton");
			// the replay battle opens with its controls and plays; paused, no move plays
			Assert.True(Runtime.RunUntil(() => GameMgr.GetIns()._ReplayControl?._replayDataHandler != null, 60f), string.Join("\n", Home.Exceptions));
			var mgr = (NetworkReplayBattleMgr)BattleMgrBase.GetIns();
			var moves = GameMgr.GetIns()._ReplayControl._replayDataHandler;
			Home.Click("_Game/frontLayer/BtnStopReplay(Clone)");
			int played = moves.GetCurrentSequenceNumber();
			Assert.InRange(played, 1, 5);
			Runtime.Run(5f);
			Assert.Equal(played, moves.GetCurrentSequenceNumber());
			// forward plays one move; skipping runs the game five times faster
			Home.Click("_Game/frontLayer/BtnReplayForward(Clone)");
			Assert.Equal(played + 1, moves.GetCurrentSequenceNumber());
			Home.Click(B + "/BattleUIContainer/TurnEndBtn/BtnSkipReplay(Clone)");
			Assert.Equal(5f, Time.timeScale);
			// played on (pause again) to its last move; the other side's retirement ends the battle
			Home.Click("_Game/frontLayer/BtnStopReplay(Clone)");
			Assert.True(Runtime.RunUntil(() => mgr.IsBattleEnd && moves.GetCurrentSequenceNumber() == replay.Plays.Count, 30f), string.Join("\n", Home.Exceptions));
			// the result shown, the replay list opens again on the home page, at normal speed
			Assert.True(Home.Reach(Home.Dialog + "/ReplayDialog(Clone)/_scrollView/ReplayDialogContent(Clone)", 60f), string.Join("\n", Home.Exceptions));
			Assert.Equal(1f, Time.timeScale);
			// a replay reports no battle
			Assert.Equal(battles, user.Stat("battle"));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void ReplayLeftFromItsMenuGoesBackToTheList()
		{
			PlayedBattleInTheList();
			Home.Click(Home.Dialog + "/ReplayDialog(Clone)/_scrollView/ReplayDialogContent(Clone)/ReplayButton");
			Assert.True(Runtime.RunUntil(() => GameMgr.GetIns()._ReplayControl?._replayDataHandler != null, 60f), string.Join("\n", Home.Exceptions));
			Home.Click("_Game/frontLayer/BtnStopReplay(Clone)");
			Player.Game.Touch(B + "/BattleUIContainer/MenuBtn", true, TouchPhase.Began);
			Player.Game.Touch(null, false, TouchPhase.Ended);
			Home.Click(Home.Dialog + "/button2");
			Home.Click(Home.Dialog + "/button1");
			Assert.True(Home.Reach(Home.Dialog + "/ReplayDialog(Clone)/_scrollView/ReplayDialogContent(Clone)", 60f), string.Join("\n", Home.Exceptions));
			Assert.Null(GameMgr.GetIns()._ReplayControl);
			Assert.Empty(Home.Exceptions);
		}
	}
}
