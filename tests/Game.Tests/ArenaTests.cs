// The 2Pick arena from the home page: the entry paid in rupies, the class choice, the card picks to a full deck and the
// matching view; the run's last battle against a second user, its result and the run's rewards; the retire; a payment the
// user can't afford, and what one pick adds to the deck.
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
		GameServer.User Saved() { return GameServer.Store.Open(data).Users.Values.Single(u => u.ViewerId == Wizard.PlayerStaticData.UserViewerID); }

		/// <summary>The home page, its notice closed, the Arena menu's 2Pick entry open.</summary>
		static void OpenArena()
		{
			Home.Open();
			Home.Press("Close");
			Player.Game.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Arena");
			Runtime.Run(2f);
			Player.Game.Click(Home.Page + "/MenuArena/TwoPick");
			Assert.True(Reach(Home.Page + "/MenuArena/Base/ButtonIn"));
			Runtime.Run(1f);
			Player.Game.Click(Home.Page + "/MenuArena/Base/ButtonIn");
			Assert.True(Reach(Entry));
		}

		const string View = Camera + "/TwoPick", Matching = View + "/MatchingPanel";

		/// <summary>The entry paid in rupies, the first class and fifteen picks: the matching panel shows.</summary>
		void Draft()
		{
			OpenArena();
			int rupy = Saved().Rupy;
			Player.Game.Click(Entry + "/RupyButton");
			Runtime.Run(1f);
			Player.Game.Click(Dialog + "/button1");
			Runtime.Run(5f);
			Assert.Equal(rupy - 150, Saved().Rupy);
			const string Pick = View + "/CardPickPanel/CardPickObj";
			Runtime.Run(3f);
			Player.Game.Click(View + "/ClassSelPanel/ClassSelObj/Btn0");
			for (int i = 0; i < 15; i++) {
				Assert.True(Reach(Pick + "/SelectBtn" + i % 2));
				Player.Game.Click(Pick + "/SelectBtn" + i % 2);
				Runtime.Run(1f);
			}
			Assert.True(Reach(Matching + "/BattleBtnObj"));
			Runtime.Run(2f);
		}

		[Fact]
		public void DraftPaidInRupiesToAFullDeckOpensMatching()
		{
			Draft();
			Assert.Equal(30, Saved().Arena.Cards.Count);
			Player.Game.Click(Matching + "/BattleBtnObj/Button0");
			Assert.True(Reach(Camera + "/RankMatch"));
			// the 2Pick matching (arena_two_pick_battle/do_matching) waits with the drafted deck for an opponent
			GameServer.Side waiting = null;
			Assert.True(Runtime.RunUntil(() => Player.Game.Server.Api.Lobby.Waiting.TryGetValue(Wizard.PlayerStaticData.UserViewerID, out waiting), 30f));
			Assert.Equal("arena", waiting.Mode);
			Assert.Equal(Saved().Arena.Cards, waiting.Cards);
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void LastArenaBattleWonShowsItsResultThenTheRunsRewards()
		{
			Draft();
			// four battles of the run already played, two won: this one is the last
			lock (Player.Game.Server.Db.Sync) {
				var r = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID).Arena;
				r.Results.AddRange(new[] { 1, 0, 0, 1 });
				r.Battles = 4; r.Win = 2; r.Lose = 2;
			}
			Player.Game.Click(Matching + "/BattleBtnObj/Button0");
			Assert.True(Reach(Camera + "/RankMatch"));
			Assert.True(Runtime.RunUntil(() => Player.Game.Server.Api.Lobby.Waiting.ContainsKey(Wizard.PlayerStaticData.UserViewerID), 30f));
			// the other user drafts too and asks for an arena match; both meet on the relay and the battle loads
			var b = new Opponent();
			b.Call("arena_two_pick/entry", ("consume_item_type", GameServer.Arena.PayRupy));
			b.Call("arena_two_pick/class_choose", ("class_id", Player.Game.Server.Db.Get(b.ViewerId).Arena.Class1));
			for (int i = 0; i < 15; i++) b.Call("arena_two_pick/card_choose", ("selected_id", 1));
			b.Emit("InitBattle", 2);
			Runtime.Run(1f);
			Assert.Equal(3004, Convert.ToInt32(Opponent.Data(b.Call("arena_two_pick_battle/do_matching", ("deck_no", 0)))["matching_state"]));
			b.Emit("Matched", 2, ("isOwner", 0));
			Assert.True(Runtime.RunUntil(() => b.Got("Matched") != null && BattleMgrBase.GetIns() is NetworkBattleMgr && BattleMgrBase.GetIns().m_SBattleLoad != null && BattleMgrBase.GetIns().m_SBattleLoad.isLoadEnd, 60f));
			b.Emit("Loaded", 2);
			Assert.True(Runtime.RunUntil(() => b.Received.Count(m => m["uri"].GetString() == "Loaded") >= 2, 30f));
			b.Emit("Alive", 2);
			b.Call("arena_two_pick_battle/finish_load");
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns().GetState() != BattleMgrBase.STATE_TYPE.LOADING, 30f));
			// the other retires: the user wins, the result is reported (arena_two_pick_battle/finish) and the result screen shows
			b.Emit("Retire", 1);
			Assert.True(Runtime.RunUntil(() => Saved().Arena.Win == 3, 60f));
			const string Buttons = Camera + "/Battle/BattleContainer/BattleUIContainer/BattleResultNew/ButtonGrid";
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Buttons + "/RetryBtnObj") != null && Home.Text(Buttons + "/RetryBtnObj/Label") != "", 60f));
			// back to the 2Pick view: the fifth orb a win, the run over; its button takes the rewards for three wins (arena_two_pick/finish)
			Player.Game.Click(Buttons + "/RetryBtnObj/Button");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Matching + "/BattleBtnObj/Label0") != null && Home.Text(Matching + "/BattleBtnObj/Label0") == "Results", 60f));
			Assert.Equal("orb_win", Player.Game.Find(Matching + "/Orb4/Sprite0").GetComponent<UISprite>().spriteName);
			int crystal = Saved().TotalCrystal;
			Runtime.Run(3f);
			Player.Game.Click(Matching + "/BattleBtnObj/Button0");
			Assert.True(Runtime.RunUntil(() => Saved().Arena == null, 30f));
			Assert.Equal(crystal + 50, Saved().TotalCrystal);
			Assert.True(Reach(Dialog + "/button1"));
			Runtime.Run(2f);
			Player.Game.Click(Dialog + "/button1");
			Assert.True(Reach(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel"));
			b.Close();
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void RetireEndsTheRunWithItsRewards()
		{
			Draft();
			var before = Saved();
			// retire, confirmed: the run ends with the rewards for no win (arena_two_pick/retire), shown in a dialog that leads home
			Player.Game.Click(Matching + "/RetireBtnObj/Button0");
			Runtime.Run(1f);
			Player.Game.Click(Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => Saved().Arena == null, 10f));
			Assert.Equal(before.Stat("arena_finish") + 1, Saved().Stat("arena_finish"));
			Assert.True(Reach(Dialog + "/button1"));
			Runtime.Run(2f);
			Player.Game.Click(Dialog + "/button1");
			Assert.True(Reach(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel"));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void RunRetiredBeforeTheViewOpensEndsWithItsRewardsFromTheResultsButton()
		{
			Draft();
			// two battles played, one won, and the run retired on the server (entry_info's is_retire) before the view opens again
			lock (Player.Game.Server.Db.Sync) {
				var r = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID).Arena;
				r.Results.AddRange(new[] { 1, 0 });
				r.Battles = 2; r.Win = 1; r.Lose = 1; r.Retired = true;
			}
			Wizard.SoftwareReset.exec();
			Assert.True(Reach(Camera + "/Title"));
			Player.Game.Click(Camera + "/Title/TapToStartButton");
			Assert.True(Reach(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel", 60f));
			Home.Press("Close");
			Player.Game.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Arena");
			Runtime.Run(2f);
			Player.Game.Click(Home.Page + "/MenuArena/TwoPick");
			Assert.True(Reach(Home.Page + "/MenuArena/Base/ButtonResume"));
			Runtime.Run(1f);
			Player.Game.Click(Home.Page + "/MenuArena/Base/ButtonResume");
			Assert.True(Reach(Dialog + "/button1"));
			Player.Game.Click(Dialog + "/button1");
			// the view shows the run's result: its Results button ends the run with the rewards for one win (arena_two_pick/finish)
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Matching + "/BattleBtnObj/Label0") != null && Home.Text(Matching + "/BattleBtnObj/Label0") == "Results", 60f));
			Runtime.Run(3f);
			Player.Game.Click(Matching + "/BattleBtnObj/Button0");
			Assert.True(Runtime.RunUntil(() => Saved().Arena == null, 30f));
			Assert.True(Reach(Dialog + "/button1"));
			Runtime.Run(2f);
			Player.Game.Click(Dialog + "/button1");
			Assert.True(Reach(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel"));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void EntryNotAffordableIsOffAndAPickAddsItsPair()
		{
			OpenArena();
			// a new user holds no ticket: its entry is off and leads nowhere; rupies and crystals are enough
			Assert.Equal(0, Saved().ItemCount(2));
			Assert.False(Player.Game.Find(Entry + "/TicketButton").GetComponent<UIButton>().isEnabled);
			Assert.True(Player.Game.Find(Entry + "/CrystalButton").GetComponent<UIButton>().isEnabled);
			Player.Game.Click(Entry + "/TicketButton");
			Runtime.Run(1f);
			Assert.Null(Player.Game.Find(Dialog + "/TwoPickBuyDialog(Clone)"));
			Player.Game.Click(Entry + "/CrystalButton");
			Runtime.Run(1f);
			Player.Game.Click(Dialog + "/button1");
			const string View = Camera + "/TwoPick";
			Assert.True(Runtime.RunUntil(() => Saved().Arena != null, 10f));
			Assert.Equal(350, Saved().TotalCrystal);
			Runtime.Run(3f);
			Player.Game.Click(View + "/ClassSelPanel/ClassSelObj/Btn1");
			Assert.True(Reach(View + "/CardPickPanel/CardPickObj/SelectBtn1"));
			int[] pair = Saved().Arena.Candidates[1];
			Assert.Equal(Saved().Arena.Class2, Saved().Arena.SelectedClass);
			Player.Game.Click(View + "/CardPickPanel/CardPickObj/SelectBtn1");
			Assert.True(Runtime.RunUntil(() => Saved().Arena.Cards.Count == 2, 10f));
			Assert.Equal(pair, Saved().Arena.Cards);
			Assert.Empty(Home.Exceptions);
		}
	}
}