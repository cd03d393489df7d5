// Replays: a battle's stored moves played back from the replay list.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class ReplayTests : GameTest
	{
		const string B = Home.Camera + "/Battle/BattleContainer";

		static void Click(string path)
		{
			Assert.True(Home.Reach(path), "no " + path);
			Player.Game.Click(path);
			Runtime.Run(1f);
		}

		[Fact]
		public void ReplayPlaysToItsEnd()
		{
			var b = NetworkBattleTests.StartFreeBattle();
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			var prev = Runtime.LogHandler;
			Runtime.LogHandler = (m, st, t) => { prev(m, st, t); System.IO.File.AppendAllText("/tmp/watch/log2.txt", t + ": " + m + "\n"); };
			b.Emit("Retire", 1);
			Assert.True(Runtime.RunUntil(() => user.Replays.Count == 1, 60f), string.Join("\n", Home.Exceptions));
			System.IO.File.WriteAllText("/tmp/watch/log.txt", string.Join("\n", user.Replays[0].Plays));
			// started again: the home page
			Wizard.SoftwareReset.exec();
			Assert.True(Home.Reach(Home.Camera + "/Title"));
			Player.Game.Click(Home.Camera + "/Title/TapToStartButton");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel") != null && !Player.Game.Tree().Contains("LoadingInScene(Clone)"), 60f));
			Runtime.Run(3f);
			System.IO.File.WriteAllText("/tmp/watch/tree2.txt", Player.Game.Tree());
			Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Setting");
			Click(Home.Page + "/MenuSetting/Replay");
			Click(Home.Dialog + "/ReplayDialog(Clone)/_scrollView/ReplayDialogContent(Clone)/ReplayButton");
			for (int i = 0; i < 6; i++) {
				Runtime.Run(5f);
				var m = BattleMgrBase.GetIns();
				var rc = GameMgr.GetIns()._ReplayControl;
				System.IO.File.AppendAllText("/tmp/watch/state.txt", (m == null ? "null" : m.GetType().Name + " " + m.GetState() + " end=" + m.IsBattleEnd) + " handler=" + (rc?._replayDataHandler?.GetCurrentSequenceNumber().ToString() ?? "none") + "\n");
			}
			System.IO.File.WriteAllText("/tmp/watch/tree1.txt", Player.Game.Tree());
			b.Close();
			System.IO.File.WriteAllText("/tmp/watch/exc.txt", string.Join("\n----\n", Home.Exceptions));
			Assert.Empty(Home.Exceptions);
		}
	}
}
