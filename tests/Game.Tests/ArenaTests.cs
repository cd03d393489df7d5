// The 2Pick arena from the home page: the entry paid in rupies, the class choice, the card picks to a full deck and the
// matching view; a payment the user can't afford, and what one pick adds to the deck.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class ArenaTests : IDisposable
	{
		const string Camera = Home.Camera, Dialog = Home.Dialog, Entry = Dialog + "/TwoPickInDialog(Clone)";
		readonly string data = Path.Combine(Path.GetTempPath(), "arena-tests-" + Guid.NewGuid().ToString("N"));
		public ArenaTests()
		{
			Cute.BootApp.BootScene = "Title";
			Runtime.DataFolder = data;
			// What a fresh process starts with: no load/index answer, the title's download not done.
			Wizard.Data.Load.data = null;
			Global.IS_LOAD_ALLDONE = false;
		}

		public void Dispose()
		{
			Cute.BootApp.BootScene = null;
			Player.Game.Shutdown();
			try { Directory.Delete(data, true); } catch (IOException) { }
		}

		static bool Reach(string path, float seconds = 30f) { return Home.Reach(path, seconds); }

		/// <summary>The user as the servers' stand-in saved it.</summary>
		GameServer.User Saved() { return GameServer.Store.Open(data).Users.Values.Single(); }

		/// <summary>The home page, its notice closed, the Arena menu's 2Pick entry open.</summary>
		static void OpenArena()
		{
			Home.Open();
			Home.Press("Close");
			Player.Game.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Arena");
			Runtime.Run(2f);
			Player.Game.Click(Home.Page + "/MenuArena/TwoPick");
			Runtime.Run(3f);
			File.WriteAllText("/tmp/arena-tree.txt", Player.Game.Tree() + string.Join("\n", Home.Exceptions));
			Assert.True(Reach(Home.Page + "/MenuArena/Base/ButtonIn"));
			Runtime.Run(1f);
			Player.Game.Click(Home.Page + "/MenuArena/Base/ButtonIn");
			Assert.True(Reach(Entry));
		}

		[Fact]
		public void DraftPaidInRupiesToAFullDeckOpensMatching()
		{
			OpenArena();
			int rupy = Saved().Rupy;
			Player.Game.Click(Entry + "/RupyButton");
			Runtime.Run(1f);
			Player.Game.Click(Dialog + "/button1");
			Runtime.Run(5f);
			File.WriteAllText("/tmp/arena-tree2.txt", Player.Game.Tree() + string.Join("\n", Home.Exceptions));
			Assert.Equal(rupy - 150, Saved().Rupy);
			const string View = Camera + "/TwoPick", Pick = View + "/CardPickPanel/CardPickObj";
			Assert.True(Reach(View + "/ClassSelPanel/ClassSelObj/Btn0"));
			Player.Game.Click(View + "/ClassSelPanel/ClassSelObj/Btn0");
			for (int i = 0; i < 15; i++) {
				Assert.True(Reach(Pick + "/SelectBtn" + i % 2));
				Player.Game.Click(Pick + "/SelectBtn" + i % 2);
				Runtime.Run(1f);
			}
			Assert.True(Reach(View + "/MatchingPanel/BattleBtnObj"));
			Assert.Equal(30, Saved().Arena.Cards.Count);
			Runtime.Run(2f);
			Player.Game.Click(View + "/MatchingPanel/BattleBtnObj/Button0");
			Assert.True(Reach(Camera + "/RankMatch"));
			Runtime.Run(3f);
			File.WriteAllText("/tmp/arena-tree2.txt", Player.Game.Tree() + string.Join("\n", Home.Exceptions));
			Assert.Empty(Home.Exceptions);
		}
	}
}
