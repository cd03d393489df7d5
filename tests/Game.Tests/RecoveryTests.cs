// Battle recovery: a network (or practice) battle left mid-way keeps its recovery file; the next start's title step asks to resume it,
// yes rebuilds the battle and rejoins it on the relay, no deletes the file.
using System;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class RecoveryTests : GameTest
	{
		static string RecoveryFile => Wizard.Battle.Recovery.OperationRecorder.RecordDirectoryPath + Wizard.Battle.Recovery.RecoveryRecoerdManager.DEFAULT_RECOVERY_NETWORK_FILE_NAME;

		/// <summary>A Free battle against a second user, loaded on both sides; then the game is started again (as after a quit)
		/// and tapped past its title: the recovery question shows (or the dialog whose first button is the one named).</summary>
		static Opponent LeaveABattleAndStartAgain(Action<Opponent> play = null, string button = "Resume")
		{
			var b = NetworkBattleTests.StartFreeBattle();
			// the battle is recorded for recovery as it goes
			Assert.True(File.Exists(RecoveryFile));
			if (play != null) play(b);
			StartAgain(button);
			return b;
		}

		/// <summary>The game started again (as after a quit) and tapped past its title: the recovery question shows (or the
		/// dialog whose first button is the one named).</summary>
		static void StartAgain(string button = "Resume")
		{
			Wizard.SoftwareReset.exec();
			Assert.True(Home.Reach(Home.Camera + "/Title"));
			Player.Game.Click(Home.Camera + "/Title/TapToStartButton");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Dialog + "/button1_Label") != null && Home.Text(Home.Dialog + "/button1_Label") == button, 30f));
		}

		/// <summary>Every hand card lies in its place in the hand (B/HandDeck/Grid), to be pressed.</summary>
		static bool HandInPlace(BattlePlayerBase me)
		{
			return me.HandCardList.All(c => c.BattleCardView.Transform.parent.name == "Grid"
				&& Enumerable.Range(0, me.HandCardList.Count).Any(i => (c.BattleCardView.Transform.localPosition - me.HandControl.GetHandCardPos(i)).magnitude < 0.01f));
		}

		[Fact]
		public void ResumedBattleRejoinsTheRelay()
		{
			var b = LeaveABattleAndStartAgain();
			int me = Wizard.PlayerStaticData.UserViewerID;
			var match = Player.Game.Server.Api.Lobby.ByViewer[me];
			// resumed: the battle is built again from the record, with the deck it was played with, and rejoins the relay
			Player.Game.Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => Player.Game.Server.Api.Lobby.Online(me) && BattleMgrBase.GetIns() is NetworkBattleMgr && !BattleMgrBase.GetIns().IsDisposed
				&& BattleMgrBase.GetIns().GetState() != BattleMgrBase.STATE_TYPE.LOADING, 60f));
			Assert.Equal(match.Of(me).Cards, GameMgr.GetIns().GetDataMgrIns().GetCurrentDeckData());
			Assert.Equal(match.Id, Wizard.ToolboxGame.RealTimeNetworkBattle.GetBattleId());
			// the other side's moves reach the resumed battle: its retire is the user's win, reported to the servers
			b.Emit("Retire", 1);
			var user = Player.Game.Server.Db.Get(me);
			Assert.True(Runtime.RunUntil(() => user.Stat("battle_win") == 1, 60f));
			b.Close();
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void ResumedBattleHoldsTheCardPlayedBeforeTheQuit()
		{
			BattleCardBase played = null, spell = null;
			int spent = 0;
			// a spell for damage to a follower is dealt to the user (through the mulligan, so the resumed battle deals it too)
			Func<BattleCardBase, bool> targeted = c => c.IsSpell && c.Skills.HasWhenPlaySelectTargetSkill;
			var b = LeaveABattleAndStartAgain(o => {
				played = ReplayTests.PlayAFollower(o, wanted: targeted);
				// the turns go by until the user may evolve; the follower evolves
				var mgr = BattleMgrBase.GetIns();
				for (int turn = mgr.TurnCount; !mgr.BattlePlayer.IsEvolve; turn++) {
					Player.Game.Click(Home.Camera + "/Battle/BattleContainer/BattleUIContainer/TurnEndBtn");
					Assert.True(Runtime.RunUntil(() => !mgr.BattlePlayer.IsSelfTurn, 30f));
					o.Emit("TurnStart", 1);
					o.Emit("TurnEnd", 1);
					Assert.True(Runtime.RunUntil(() => mgr.BattlePlayer.IsSelfTurn && mgr.TurnCount == turn + 1 && mgr.VfxMgr.IsEnd, 30f), string.Join("\n", Home.Exceptions));
				}
				mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.Evolution(played, true, false));
				Assert.True(Runtime.RunUntil(() => played.IsEvolution && mgr.VfxMgr.IsEnd, 30f));
				Player.Game.Click(Home.Camera + "/Battle/BattleContainer/BattleUIContainer/TurnEndBtn");
				Assert.True(Runtime.RunUntil(() => o.Got("TurnEnd") != null && !BattleMgrBase.GetIns().BattlePlayer.IsSelfTurn, 30f));
				// the other side plays a follower, and the user's spell, whose turn it let end during the choice (no target sent);
				// the user's next turn plays the spell, and the turn is ended while it waits for its target (as the turn timer ends
				// it): the play went out without a target before the turn end
				var me = mgr.BattlePlayer;
				spell = me.HandCardList.First(targeted);
				o.Emit("TurnStart", 1);
				Assert.True(Runtime.RunUntil(() => mgr.BattleEnemy.IsSelfTurn && mgr.VfxMgr.IsEnd, 30f));
				var deal = NetworkTurnTests.OwnDeal((NetworkBattleMgr)mgr);
				int id = me.AllCards.First(c => c.IsUnit && c.Cost == 1).CardId, idx = deal[mgr.BattleEnemy.HandCardList.Count - 1];
				spent = deal[mgr.BattleEnemy.HandCardList.Count - 2];
				o.Emit("PlayHand", 1, ("playIdx", idx), ("knownList", new[] { new System.Collections.Generic.Dictionary<string, object> { { "idx", idx }, { "card_id", id }, { "to", 20 }, { "isSelf", 1 }, { "cost", 1 } } }));
				o.Emit("PlayHand", 1, ("playIdx", spent), ("knownList", new[] { new System.Collections.Generic.Dictionary<string, object> { { "idx", spent }, { "card_id", spell.CardId }, { "to", 30 }, { "isSelf", 1 }, { "cost", spell.Cost } } }));
				Assert.True(Runtime.RunUntil(() => mgr.BattleEnemy.InPlayCards.Any(c => c.Index == idx) && mgr.BattleEnemy.CemetaryList.Any(c => c.Index == spent) && mgr.VfxMgr.IsEnd, 30f), string.Join("\n", Home.Exceptions));
				o.Emit("TurnEnd", 1);
				Assert.True(Runtime.RunUntil(() => me.IsSelfTurn && mgr.VfxMgr.IsEnd && me.PlayerBattleView.IsTouchable(), 30f));
				mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.SetCard(spell, true));
				Assert.True(Runtime.RunUntil(() => me.PlayerBattleView.isSpellSelect() && mgr.VfxMgr.IsEnd, 30f));
				int ends = o.Received.Count(m => m["uri"].GetString() == "TurnEnd");
				mgr.OperateMgr.PlayerTurnEnd(true);
				Assert.True(Runtime.RunUntil(() => o.Received.Count(m => m["uri"].GetString() == "TurnEnd") > ends && !me.IsSelfTurn && mgr.VfxMgr.IsEnd, 30f));
			});
			// resumed: the recorded moves are played again, the follower stands on the user's field, and the record goes on
			var left = BattleMgrBase.GetIns();
			Player.Game.Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is NetworkBattleMgr && BattleMgrBase.GetIns() != left && BattleMgrBase.GetIns().GetState() == BattleMgrBase.STATE_TYPE.MAIN
				&& BattleMgrBase.GetIns().BattlePlayer.InPlayCards.Any(c => c.Index == played.Index && c.CardId == played.CardId), 60f), string.Join("\n", Home.Exceptions));
			Assert.Contains("\"play\"", File.ReadAllText(RecoveryFile));
			// the shared random goes on where the battle left it (started again from the seed once dealt, as the first run's)
			Assert.Equal(left.StableRandom(1000000), BattleMgrBase.GetIns().StableRandom(1000000));
			// the evolution is replayed and so is the turn end after it: the other's turn ends into the user's
			var me = BattleMgrBase.GetIns().BattlePlayer;
			Assert.True(Runtime.RunUntil(() => me.InPlayCards.Single(c => c.Index == played.Index).IsEvolution && !me.IsSelfTurn && BattleMgrBase.GetIns().VfxMgr.IsEnd, 30f));
			Assert.Contains("\"evolve\"", File.ReadAllText(RecoveryFile));
			// the spell played without a target before the turn end is spent on the resumed side too, and its choice is closed
			Assert.Contains(me.CemetaryList, c => c.Index == spell.Index);
			Assert.DoesNotContain(me.HandCardList, c => c.Index == spell.Index);
			Assert.False(me.PlayerBattleView.isSpellSelect());
			// and so is the other side's
			Assert.Contains(BattleMgrBase.GetIns().BattleEnemy.CemetaryList, c => c.Index == spent);
			// the replayed turn end started the other's turn: its TurnStart, sent after the quit, does not start it again, and its
			// turn end starts the user's once (one draw, one play point)
			var enemy = BattleMgrBase.GetIns().BattleEnemy;
			Assert.True(enemy.IsSelfTurn);
			var before = (me.Turn + 1, me.PpTotal + 1, me.HandCardList.Count + 1, enemy.Turn, enemy.PpTotal, enemy.HandCardList.Count);
			b.Emit("TurnStart", 1);
			b.Emit("TurnEnd", 1);
			Assert.True(Runtime.RunUntil(() => me.IsSelfTurn && BattleMgrBase.GetIns().VfxMgr.IsEnd, 30f), string.Join("\n", Home.Exceptions));
			Assert.Equal(before, (me.Turn, me.PpTotal, me.HandCardList.Count, enemy.Turn, enemy.PpTotal, enemy.HandCardList.Count));
			// every hand card, a replayed draw's too, is in its place in the hand (B/HandDeck/Grid), to be pressed
			Assert.True(Runtime.RunUntil(() => HandInPlace(me), 10f));
			b.Close();
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void ResumedPracticeBattleGoesOn()
		{
			// a practice battle quit after a follower's play (its fanfare's choice, if any, closed by the turn end), the AI's turn and
			// another follower's play: the next start asks to resume it (the single-play file)
			var left = BattleTests.StartPractice();
			var unit = BattleTests.Affordable(left).First();
			left.VfxMgr.RegisterSequentialVfx(left.OperateMgr.SetCard(unit, true));
			Assert.True(Runtime.RunUntil(() => left.VfxMgr.IsEnd && left.BattlePlayer.InPlayCards.Contains(unit), 20f));
			int turn = left.BattlePlayer.Turn;
			left.OperateMgr.PlayerTurnEnd(false);
			Assert.True(Runtime.RunUntil(() => left.BattlePlayer.Turn == turn + 1 && left.VfxMgr.IsEnd, 60f));
			var second = BattleTests.Affordable(left, c => !c.Skills.HasWhenPlaySelectTargetSkill).First();
			left.VfxMgr.RegisterSequentialVfx(left.OperateMgr.SetCard(second, true));
			Assert.True(Runtime.RunUntil(() => left.VfxMgr.IsEnd && left.BattlePlayer.InPlayCards.Contains(second), 20f));
			turn = left.BattlePlayer.Turn;
			Func<BattlePlayerBase, string> seen = p => string.Join(",", p.Turn, p.Pp, p.PpTotal, p.Class.Life, string.Join(" ", p.HandCardList.Select(c => c.Index)), string.Join(" ", p.InPlayCards.Select(c => c.Index)));
			var was = (seen(left.BattlePlayer), seen(left.BattleEnemy));
			StartAgain();
			// resumed: hands, fields, play points and turn as left
			Player.Game.Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is SingleBattleMgr && BattleMgrBase.GetIns() != left && BattleMgrBase.GetIns().GetState() == BattleMgrBase.STATE_TYPE.MAIN
				&& BattleMgrBase.GetIns().VfxMgr.IsEnd && BattleMgrBase.GetIns().BattlePlayer.Turn == turn, 60f), string.Join("\n", Home.Exceptions));
			var mgr = BattleMgrBase.GetIns();
			var me = mgr.BattlePlayer;
			Assert.Equal(was, (seen(me), seen(mgr.BattleEnemy)));
			// the replayed effects end at once, but a card the last play drew (a token shown mid-board, over the followers) still flies
			// into the hand: as the user does, the taps wait for every hand card to lie in its place
			Assert.True(Runtime.RunUntil(() => HandInPlace(me), 10f));
			// a tap on each follower played before the quit shows its detail panel (no replayed play leaves it shrunk away or at the hand's
			// scale and fan)
			var panel = mgr.m_DetailMgr.m_DetailPanelControl;
			foreach (var follower in me.InPlayCards.ToList()) {
				TutorialTests.Tap(BattleTests.ObjectPath(follower));
				Assert.True(Runtime.RunUntil(() => panel.IsShow && panel._card == follower, 5f), "no detail of " + follower.BaseParameter.CardName);
				Runtime.Run(0.5f);
			}
			// and it goes on: the turn end passes to the AI, which plays its turn and ends it; the user's next turn has a play point more
			int pp = me.PpTotal, enemyTurn = mgr.BattleEnemy.Turn;
			Player.Game.Click(Home.Camera + "/Battle/BattleContainer/BattleUIContainer/TurnEndBtn");
			Assert.True(Runtime.RunUntil(() => !me.IsSelfTurn, 10f));
			Assert.True(Runtime.RunUntil(() => me.IsSelfTurn && mgr.VfxMgr.IsEnd, 60f));
			Assert.Equal((Math.Min(pp + 1, 10), enemyTurn + 1), (me.PpTotal, mgr.BattleEnemy.Turn));
			Assert.Empty(Home.Exceptions);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void DeclinedDeletesTheRecoveryFile(bool decided)
		{
			// decided: the other side won by the user's disconnection and reported it; the title step asks nothing and deletes the
			// record, and the home page's notice tells the loss
			var b = LeaveABattleAndStartAgain(decided ? o => o.Call("free_battle/finish", ("result_type", (int)TaskManager.BattleFinishStatus.Disconnecte_Win)) : null, decided ? "OK" : "Resume");
			if (!decided) Player.Game.Click(Home.Dialog + "/button2");
			Assert.True(Home.Reach(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel", 60f));
			Assert.False(File.Exists(RecoveryFile));
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Dialog + "/titleLabel") != null && Home.Text(Home.Dialog + "/titleLabel") == "Battle Result", 30f));
			// the abandoned battle counts as lost, once, on this home page, and nothing is left unfinished for the next one to ask
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			Assert.True(Runtime.RunUntil(() => user.Stat("battle") == 1 && user.UnfinishedBattle == 0 && user.Stat("unfinished_type") == 0, 30f));
			Assert.False(Player.Game.Server.Api.Lobby.ByViewer.ContainsKey(user.ViewerId));
			b.Close();
			Assert.Empty(Home.Exceptions);
		}
	}
}
