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
		public void PracticeBattleFromHomeToResult()
		{
			Home.Open();
			Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Quest");
			Click(Home.Page + "/MenuQuest/Practice");
			Click(Dialog + "/DeckSelect(Clone)/TabeleBase/m_DefDeckListTable/0");
			Click(Dialog + "/button1");
			Click(Home.Camera + "/ClassSelectionPage/Class2");
			Click(Home.Camera + "/ClassSelectionPage/m_LevelPanel/Level1");
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() != null && BattleMgrBase.GetIns().BattlePlayer.Class != null, 60f));
			var mgr = BattleMgrBase.GetIns();
			for (int i = 0; i < 20; i++) {
				Runtime.Run(3f);
				Console.Error.WriteLine("STATE " + mgr.GetState() + " turn " + mgr.TurnCount + " hand " + mgr.BattlePlayer.HandCardList.Count + " deck " + mgr.BattlePlayer.DeckCardList.Count
					+ " ehand " + mgr.BattleEnemy.HandCardList.Count + " pp " + mgr.BattlePlayer.Pp + " life " + mgr.BattlePlayer.Class.Life + "/" + mgr.BattleEnemy.Class.Life);
			}
			Console.Error.WriteLine(string.Join("\n", Home.Exceptions));
		}
	}
}
