// A practice battle against the AI, played from the home page through the Player's commands to the result and back home.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class BattleTests : IDisposable
	{
		const string Dialog = Home.Dialog;
		readonly string data = Path.Combine(Path.GetTempPath(), "battle-tests-" + Guid.NewGuid().ToString("N"));

		public BattleTests()
		{
			Cute.BootApp.BootScene = "Title";
			Runtime.DataFolder = data;
			Wizard.Data.Load.data = null;
			Global.IS_LOAD_ALLDONE = false;
		}

		public void Dispose()
		{
			Cute.BootApp.BootScene = null;
			Player.Game.Shutdown();
			try { Directory.Delete(data, true); } catch (IOException) { }
		}

		static void Click(string path)
		{
			Assert.True(Home.Reach(path), "no " + path);
			Player.Game.Click(path);
			Runtime.Run(1f);
		}

		[Fact]
		public void PracticeBattleFromHomeToResultAndBackHome()
		{
			Home.Open();
			Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Quest");
			Click(Home.Page + "/MenuQuest/Practice");
			Click(Dialog + "/DeckSelect(Clone)/TabeleBase/m_DefDeckListTable/0");
			Click(Dialog + "/button1");
			Click(Home.Camera + "/ClassSelectionPage/Class2");
			Click(Home.Camera + "/ClassSelectionPage/m_LevelPanel/Level1");
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is SingleBattleMgr && BattleMgrBase.GetIns().GetState() == BattleMgrBase.STATE_TYPE.MAIN, 60f), string.Join("\n", Home.Exceptions));
			var mgr = BattleMgrBase.GetIns();
			Assert.Equal(2, GameMgr.GetIns().GetDataMgrIns().GetEnemyClassId());
			Assert.Equal(40, GameMgr.GetIns().GetDataMgrIns().GetCurrentEnemyDeckData().Count);
			// The player ends each turn with the turn-end button; the AI plays, attacks, and the leaders' life runs out.
			int maxPp = 0;
			for (int i = 0; i < 40 && !mgr.IsBattleEnd; i++) {
				Assert.True(Runtime.RunUntil(() => mgr.IsBattleEnd || mgr.BattlePlayer.IsSelfTurn && mgr.VfxMgr.IsEnd, 60f));
				if (mgr.IsBattleEnd) break;
				maxPp = Math.Max(maxPp, mgr.BattlePlayer.Pp);
				Player.Game.Click(Home.Camera + "/Battle/BattleContainer/BattleUIContainer/TurnEndBtn");
				Assert.True(Runtime.RunUntil(() => mgr.IsBattleEnd || !mgr.BattlePlayer.IsSelfTurn, 10f));
			}
			Assert.True(mgr.IsBattleEnd);
			Assert.True(mgr.BattlePlayer.Class.Life <= 0);
			Assert.True(mgr.BattleEnemy.ClassAndInPlayCardList.Count > 1 && maxPp > 1);
			// The result reports the loss (practice/finish) and its home button goes back to the home page.
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			Assert.True(Runtime.RunUntil(() => user.Stat("practice") == 1, 30f));
			string home = Home.Camera + "/Battle/BattleContainer/BattleUIContainer/BattleResultNew/ButtonGrid/HomeBtnObj/Button";
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(home) != null, 30f));
			Player.Game.Click(home);
			Assert.True(Home.Reach(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel", 30f));
		}
	}
}
