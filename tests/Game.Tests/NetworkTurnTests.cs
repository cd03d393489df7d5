// Network battles played to their end: turns over the relay, a retire, the finish report and its result screen, Free and Rank.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class NetworkTurnTests : GameTest
	{
		const string Ui = Home.Camera + "/Battle/BattleContainer/BattleUIContainer";

		/// <summary>Home → Free → Free (or Rank) → a default deck (the first class's, or the given row's); the other side (the
		/// test's) matches, the user goes first (or second), the battle loads on both sides and its opening starts.</summary>
		internal static Opponent StartBattle(string menu, string api, bool userFirst = true, int deck = 0)
		{
			Home.Open();
			foreach (var path in new[] { "_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Free", Home.Page + "/MenuFree/" + menu,
				Home.Dialog + "/DeckSelect(Clone)/TabeleBase/m_DefDeckListTable/" + deck, Home.Dialog + "/button1" }) {
				Assert.True(Home.Reach(path), "no " + path);
				Player.Game.Click(path);
				Runtime.Run(1f);
			}
			var lobby = Player.Game.Server.Api.Lobby;
			Assert.True(Runtime.RunUntil(() => lobby.Waiting.ContainsKey(Wizard.PlayerStaticData.UserViewerID), 30f));
			var b = new Opponent();
			b.Emit("InitBattle", 2);
			Runtime.Run(1f);
			lock (Player.Game.Server.Db.Sync) {
				Assert.Equal(3004, Convert.ToInt32(Opponent.Data(b.Call(api + "/do_matching", ("deck_no", 91)))["matching_state"]));
				lobby.ByViewer[b.ViewerId].FirstViewer = userFirst ? Wizard.PlayerStaticData.UserViewerID : b.ViewerId;
			}
			b.Emit("Matched", 2, ("isOwner", 0));
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is NetworkBattleMgr && BattleMgrBase.GetIns().m_SBattleLoad != null && BattleMgrBase.GetIns().m_SBattleLoad.isLoadEnd, 30f));
			b.Emit("Loaded", 2);
			Assert.True(Runtime.RunUntil(() => b.Received.Count(m => m["uri"].GetString() == "Loaded") >= 2, 30f));
			b.Emit("Alive", 2);
			b.Call(api + "/finish_load");
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns().GetState() != BattleMgrBase.STATE_TYPE.LOADING, 30f));
			return b;
		}

		/// <summary>The other side's own deck order as its client deals it: the battle's seed shuffles both decks in seat order
		/// (the first side's deck first); its indices run from 1 to its 40 cards.</summary>
		internal static System.Collections.Generic.List<int> OwnDeal(NetworkBattleMgr mgr)
		{
			var random = new System.Random(Wizard.ToolboxGame.RealTimeNetworkBattle.GetRandomSeed());
			var user = Enumerable.Range(1, GameMgr.GetIns().GetDataMgrIns().GetCurrentDeckData().Count).ToList();
			var other = Enumerable.Range(1, 40).ToList();
			foreach (var deck in mgr.m_FirstFlg ? new[] { user, other } : new[] { other, user }) {
				for (int i = deck.Count - 1; i > 0; i--) { int j = random.Next(i + 1); (deck[i], deck[j]) = (deck[j], deck[i]); }
			}
			return other;
		}

		/// <summary>Both mulligans are decided (the user's on its mulligan view; the other side's "Ready"): the user's battle
		/// starts, with the user's turn (after the other side's first turn where it goes first). A wanted card not dealt is put on top
		/// of the deck and the last opening card given back for it: the mulligan is recorded, so a resumed battle deals it too.</summary>
		internal static NetworkBattleMgr Begin(Opponent b, bool swap = false, Func<BattleCardBase, bool> wanted = null)
		{
			var mgr = (NetworkBattleMgr)BattleMgrBase.GetIns();
			// the opening plays (the relay's real clock: some seconds), then the mulligan view deals the three cards
			Assert.True(Home.Reach(Ui + "/MulliganInfo/SubmitBtn", 60f));
			Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 30f));
			// the other side decides first: the relay holds its redraw until the user's is in, so the user's mulligan stays open
			// (with swap each side gives back its third card: the other side's fourth dealt takes its place)
			var deal = OwnDeal(mgr);
			b.Emit("Ready", 1, ("firstCard", deal.Take(2).Append(deal[swap ? 3 : 2]).Cast<object>().ToList()));
			Runtime.Run(2f);
			Assert.False(mgr.IsMulliganSubmitted || mgr.BattlePlayer.IsSelfTurn || b.Got("Ready") != null);
			var me = mgr.BattlePlayer;
			if (wanted != null && !me.HandCardList.Any(wanted)) {
				var card = me.DeckCardList.First(wanted);
				me.DeckCardList.Remove(card);
				me.DeckCardList.Insert(0, card);
				swap = true;
			}
			if (swap) {
				BattleTests.Drag(BattleTests.ObjectPath(me.HandCardList.Last()), Ui + "/MulliganInfo/AbandonZone");
			}
			Player.Game.Click(Ui + "/MulliganInfo/SubmitBtn");
			Assert.True(Runtime.RunUntil(() => b.Got("Ready") != null && (wanted == null || me.HandCardList.Any(wanted)), 30f));
			Assert.Equal(3, b.Got("Ready")["firstCard"].GetArrayLength());
			if (!mgr.m_FirstFlg) { b.Emit("TurnStart", 1); b.Emit("TurnEnd", 1); }
			Assert.True(Runtime.RunUntil(() => mgr.BattlePlayer.IsSelfTurn && b.Got("TurnStart") != null, 30f), string.Join("\n", Home.Exceptions));
			return mgr;
		}

		[Fact]
		public void EachSidePlaysATurnOverTheRelay()
		{
			// the other side goes first: its deck is dealt first on both sides; the user plays the fourth class's default deck
			var b = StartBattle("Free", "free_battle", userFirst: false, deck: 3);
			var mgr = Begin(b);
			BattlePlayerBase me = mgr.BattlePlayer, enemy = mgr.BattleEnemy;
			Assert.Equal(1, mgr.TurnCount);
			// each side's first turn started once, one play point each (the other side's at the battle's start, not again on its TurnStart)
			Assert.Equal((1, 1, 1, 1), (me.Turn, me.PpTotal, enemy.Turn, enemy.PpTotal));
			// the user's second turn draws a follower whose evolve deals 2 damage to an enemy follower it names
			var fighter = me.AllCards.First(c => c.CardId == 100421010 && !c.IsOnField);
			if (!me.HandCardList.Contains(fighter)) { me.DeckCardList.Remove(fighter); me.DeckCardList.Insert(0, fighter); }
			Assert.True(Runtime.RunUntil(() => mgr.notTurnEndToLoseChecker.IsChecking, 30f));
			// the user ends the turn: the other side gets it, numbered after the turn's start
			Player.Game.Click(Ui + "/TurnEndBtn");
			Assert.True(Runtime.RunUntil(() => b.Got("TurnEnd") != null && !mgr.BattlePlayer.IsSelfTurn, 30f));
			Assert.True(b.Got("TurnEnd")["playSeq"].GetInt32() > b.Got("TurnStart")["playSeq"].GetInt32());
			// the turn end sent stops the count to the loss for a turn not ended, which ran through the user's turn
			Assert.False(mgr.notTurnEndToLoseChecker.IsChecking);
			// the other side plays its turn, a one-cost follower it drew this turn from its own deal (the card named as it goes
			// public): the user's battle puts it on the other side's field, once, and answers with one echo; then the user's
			// second turn starts
			// the other side's turn starts from its TurnStart, once: one draw, one play point
			int hand = enemy.HandCardList.Count;
			Runtime.Run(2f);
			Assert.False(enemy.IsSelfTurn);
			b.Emit("TurnStart", 1);
			Assert.True(Runtime.RunUntil(() => mgr.BattleEnemy.IsSelfTurn && mgr.VfxMgr.IsEnd, 30f));
			Assert.Equal((2, 2, hand + 1), (enemy.Turn, enemy.PpTotal, enemy.HandCardList.Count));
			// first Trainee Totem from its opening hand: the token it draws into its hand goes from there onto its field
			int totem = OwnDeal(mgr)[0];
			b.Emit("PlayHand", 1, ("playIdx", totem), ("knownList", new[] { new System.Collections.Generic.Dictionary<string, object> { { "idx", totem }, { "card_id", 100713010 }, { "to", 20 }, { "isSelf", 1 }, { "cost", 1 } } }));
			Assert.True(Runtime.RunUntil(() => mgr.BattleEnemy.InPlayCards.Any(c => c.CardId == 900711020) && b.Got("Echo") != null && mgr.VfxMgr.IsEnd, 30f), string.Join("\n", Home.Exceptions));
			var token = mgr.BattleEnemy.InPlayCards.Single(c => c.CardId == 900711020);
			int id = mgr.BattlePlayer.AllCards.First(c => c.IsUnit && c.Cost == 1).CardId, idx = OwnDeal(mgr)[mgr.BattleEnemy.HandCardList.Count - 1];
			b.Emit("PlayHand", 1, ("playIdx", idx), ("knownList", new[] { new System.Collections.Generic.Dictionary<string, object> { { "idx", idx }, { "card_id", id }, { "to", 20 }, { "isSelf", 1 }, { "cost", 1 } } }));
			Assert.True(Runtime.RunUntil(() => mgr.BattleEnemy.InPlayCards.Any(c => c.Index == idx && c.CardId == id) && b.Got("Echo")["playIdx"].GetInt32() == idx, 30f),
				$"idx {idx} hand {string.Join(",", mgr.BattleEnemy.HandCardList.Select(c => c.Index + ":" + c.CardId))} pp {mgr.BattleEnemy.Pp} turn {mgr.BattleEnemy.IsSelfTurn} vfx {mgr.VfxMgr.IsEnd} " +
				$"echo {mgr.IsEchoWait()} play {Wizard.ToolboxGame.RealTimeNetworkBattle.IsPlayReceiveDataOk()} got {string.Join(",", b.Received.Select(m => m["uri"].GetString()))}\n" + string.Join("\n", Home.Exceptions));
			Runtime.Run(2f);
			Assert.Equal(2, b.Received.Count(m => m["uri"].GetString() == "Echo"));
			Assert.NotNull(Player.Game.Find(Home.Camera + "/Battle/BattleContainer/EFieldCard/BattleCard_E" + idx));
			Assert.Null(Player.Game.Find(Home.Camera + "/Battle/BattleContainer/EHandDeck/BattleCard_E" + idx));
			Assert.Equal(idx, b.Got("Echo")["playIdx"].GetInt32());
			hand = me.HandCardList.Count;
			b.Emit("TurnEnd", 1);
			Assert.True(Runtime.RunUntil(() => mgr.BattlePlayer.IsSelfTurn && mgr.TurnCount == 2 && mgr.VfxMgr.IsEnd, 30f), mgr.TurnCount + string.Join("\n", Home.Exceptions));
			// its turn end starts the user's, once
			Assert.Equal((2, 2, hand + 1), (me.Turn, me.PpTotal, me.HandCardList.Count));
			Assert.True(Runtime.RunUntil(() => b.Received.Count(m => m["uri"].GetString() == "TurnStart") == 2, 30f));
			// the token stays on the other side's field when its hand is laid out again (the follower's play)
			Assert.StartsWith(Home.Camera + "/Battle/BattleContainer/EFieldCard/", BattleTests.ObjectPath(token));
			// the user plays that follower and, allowed to evolve at once (as the debug menu's EP max), evolves it from its detail
			// panel; once the evolve's effect has played, its choice takes the tap on the other side's follower: the evolve goes
			// out with that target and its damage lands
			Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd && me.PlayerBattleView.IsTouchable() && me.HandCardList.Contains(fighter), 30f));
			me.EvolveWaitTurnCount = 0;
			mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.SetCard(fighter, true));
			Assert.True(Runtime.RunUntil(() => fighter.IsOnField && mgr.VfxMgr.IsEnd && me.PlayerBattleView.IsTouchable(), 30f));
			string fighterPath = Home.Camera + "/Battle/BattleContainer/FieldCard/BattleCard_P" + fighter.Index;
			TutorialTests.Tap(fighterPath);
			var panel = mgr.m_DetailMgr.m_DetailPanelControl;
			Assert.True(Runtime.RunUntil(() => panel.IsShow, 5f), "no detail of the follower");
			Home.Click(Ui + "/DetailPanel/MainPanel/EvolutionButton");
			Home.Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => fighter.IsEvolution && mgr.VfxMgr.IsEnd && me.PlayerBattleView.IsTouchable(), 30f));
			Assert.True(me.PlayerBattleView.isSpellSelect());
			var target = mgr.BattleEnemy.InPlayCards.Single(c => c.Index == idx);
			int life = target.Life;
			Player.Game.Command("press " + Home.Camera + "/Battle/BattleContainer/EFieldCard/BattleCard_E" + idx);
			Player.Game.Command("release");
			Assert.True(Runtime.RunUntil(() => b.Got("PlayActions") != null && mgr.VfxMgr.IsEnd, 30f), "no evolve sent");
			var evolve = b.Got("PlayActions");
			Assert.Equal((int)NetworkBattleReceiver.NetworkBattleDataType.EVOLDATASEL, evolve["type"].GetInt32());
			Assert.Equal(fighter.Index, evolve["playIdx"].GetInt32());
			Assert.Equal(idx, evolve["oppoTargetList"][0].GetProperty("targetIdx").GetInt32());
			Assert.Equal(life - 2, target.Life);
			Assert.False(me.PlayerBattleView.isSpellSelect());
			// the user's third turn draws a spell dealing damage to an enemy follower: played, it waits for its target, and the turn
			// is ended for the user (as the turn timer ends it): the play goes out without a target, before the turn end
			var spell = me.AllCards.First(c => c.CardId == 100424060 && (me.HandCardList.Contains(c) || me.DeckCardList.Contains(c)));
			if (!me.HandCardList.Contains(spell)) { me.DeckCardList.Remove(spell); me.DeckCardList.Insert(0, spell); }
			Player.Game.Click(Ui + "/TurnEndBtn");
			Assert.True(Runtime.RunUntil(() => b.Received.Count(m => m["uri"].GetString() == "TurnEnd") == 2 && !me.IsSelfTurn, 30f));
			b.Emit("TurnStart", 1);
			b.Emit("TurnEnd", 1);
			Assert.True(Runtime.RunUntil(() => me.IsSelfTurn && mgr.TurnCount == 3 && mgr.VfxMgr.IsEnd && me.PlayerBattleView.IsTouchable(), 30f));
			mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.SetCard(spell, true));
			Assert.True(Runtime.RunUntil(() => me.PlayerBattleView.isSpellSelect() && mgr.VfxMgr.IsEnd, 30f));
			mgr.OperateMgr.PlayerTurnEnd(true);
			Assert.True(Runtime.RunUntil(() => b.Received.Count(m => m["uri"].GetString() == "TurnEnd") == 3, 30f), string.Join(",", b.Received.Select(m => m["uri"].GetString())));
			int played = b.Received.FindLastIndex(m => m["uri"].GetString().StartsWith("PlayHand") && m["playIdx"].GetInt32() == spell.Index);
			Assert.InRange(played, 0, b.Received.FindLastIndex(m => m["uri"].GetString().StartsWith("TurnEnd")) - 1);
			Assert.False(b.Received[played].ContainsKey("oppoTargetList"));
			b.Close();
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void AnEvolveAfterItsFanfaresChoiceTimedOutIsSent()
		{
			// the user goes second with the third class's default deck: its 100321030 deals 1 damage to an enemy follower it names
			var b = StartBattle("Free", "free_battle", userFirst: false, deck: 2);
			var mgr = Begin(b);
			BattlePlayerBase me = mgr.BattlePlayer, enemy = mgr.BattleEnemy;
			string B = Home.Camera + "/Battle/BattleContainer";
			var fighter = me.AllCards.First(c => c.CardId == 100321030 && me.DeckCardList.Contains(c));
			Player.Game.Click(Ui + "/TurnEndBtn");
			Assert.True(Runtime.RunUntil(() => b.Got("TurnEnd") != null && !me.IsSelfTurn && mgr.VfxMgr.IsEnd, 30f));
			me.DeckCardList.Remove(fighter); me.DeckCardList.Insert(0, fighter);
			// the other side plays a follower
			b.Emit("TurnStart", 1);
			Assert.True(Runtime.RunUntil(() => enemy.IsSelfTurn && mgr.VfxMgr.IsEnd, 30f));
			int idx = enemy.HandCardList[0].Index;
			b.Emit("PlayHand", 1, ("playIdx", idx), ("knownList", new[] { new System.Collections.Generic.Dictionary<string, object> { { "idx", idx }, { "card_id", 100011010 }, { "to", 20 }, { "isSelf", 1 }, { "cost", 1 } } }));
			Assert.True(Runtime.RunUntil(() => enemy.InPlayCards.Any(c => c.Index == idx) && mgr.VfxMgr.IsEnd, 30f));
			b.Emit("TurnEnd", 1);
			// the user's second turn plays the drawn 100321030 (dragged, the hand's last card) and the turn runs out during its choice
			Assert.True(Runtime.RunUntil(() => me.IsSelfTurn && mgr.VfxMgr.IsEnd && me.PlayerBattleView.IsTouchable() && me.HandCardList.Contains(fighter), 30f));
			BattleTests.Drag(BattleTests.ObjectPath(fighter), B + "/Battle3DContainer/ClassRoot(Clone)#1/Collider");
			Assert.True(Runtime.RunUntil(() => me.PlayerBattleView.isSpellSelect() && mgr.VfxMgr.IsEnd, 30f));
			mgr.OperateMgr.PlayerTurnEnd(true);
			Assert.True(Runtime.RunUntil(() => b.Received.Count(m => m["uri"].GetString() == "TurnEnd") == 2 && !me.IsSelfTurn && mgr.VfxMgr.IsEnd, 30f));
			b.Emit("TurnStart", 1);
			b.Emit("TurnEnd", 1);
			// the user's third turn, allowed to evolve: the follower's evolve (no choice of its own) goes out at once, not held as
			// if the closed choice still waited (a next play would have dropped it)
			Assert.True(Runtime.RunUntil(() => me.IsSelfTurn && mgr.VfxMgr.IsEnd && me.PlayerBattleView.IsTouchable(), 30f));
			me.EvolveWaitTurnCount = 0;
			TutorialTests.Tap(B + "/FieldCard/BattleCard_P" + fighter.Index);
			Assert.True(Runtime.RunUntil(() => mgr.m_DetailMgr.m_DetailPanelControl.IsShow, 5f), "no detail of the follower");
			Home.Click(Ui + "/DetailPanel/MainPanel/EvolutionButton");
			Home.Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => fighter.IsEvolution && b.Got("PlayActions") != null, 15f), "no evolve sent");
			Assert.Equal(fighter.Index, b.Got("PlayActions")["playIdx"].GetInt32());
			Assert.Equal((int)NetworkBattleReceiver.NetworkBattleDataType.EVOLDATA, b.Got("PlayActions")["type"].GetInt32());
			b.Close();
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void RetireIsReportedAndTheResultGoesHome()
		{
			var b = StartBattle("Free", "free_battle", userFirst: false);
			var mgr = Begin(b);
			// the user retires from the battle menu: the relay tells both sides, the user's loss goes to free_battle/finish
			Player.Game.Touch(Ui + "/MenuBtn", true, TouchPhase.Began);
			Player.Game.Touch(null, false, TouchPhase.Ended);
			Runtime.Run(1f);
			Player.Game.Click(Home.Dialog + "/button2");
			Runtime.Run(1f);
			Player.Game.Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => b.Got("Retire") != null, 30f));
			Assert.Equal(1, b.Got("Retire")["isWin"].GetInt32());
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			Assert.True(Runtime.RunUntil(() => user.Stat("battle") == 1, 30f));
			Assert.Equal(0, user.Stat("battle_win"));
			Assert.Equal((int)TaskManager.BattleFinishStatus.Retire_Lose, mgr.GetbattleFinishStatus());
			// the result screen's home button goes back to the home page
			string home = Ui + "/BattleResultNew/ButtonGrid/HomeBtnObj/Button";
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(home) != null, 60f), Player.Game.Tree());
			// the result sent the battle's trace log (the other side's turn start in it), which reaches the servers after the result shows
			Assert.True(Runtime.RunUntil(() => { lock (Player.Game.Server.Db.Sync) return user.ClientLogs.Any(l => l.Contains("ReceiveTurnStart")); }, 30f));
			Player.Game.Click(home);
			Assert.True(Home.Reach(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel", 60f));
			b.Close();
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void LeaderAtZeroLifeEndsTheBattle()
		{
			var b = StartBattle("Free", "free_battle");
			var mgr = Begin(b);
			BattlePlayerBase me = mgr.BattlePlayer, enemy = mgr.BattleEnemy;
			int ends = 0, life = me.Class.Life;
			while (me.Class.Life > 0) {
				Assert.True(mgr.TurnCount < 12, "the leader lives at " + me.Class.Life);
				// the user ends the turn; the other side attacks the user's leader with each follower it had on the field, then
				// plays the dearest follower its play points pay for (named as it goes public), each once, as the relay passes them
				Player.Game.Click(Ui + "/TurnEndBtn");
				Assert.True(Runtime.RunUntil(() => b.Received.Count(m => m["uri"].GetString() == "TurnEnd") > ends && !me.IsSelfTurn && mgr.VfxMgr.IsEnd, 30f));
				ends++;
				b.Emit("TurnStart", 1);
				Assert.True(Runtime.RunUntil(() => enemy.IsSelfTurn && mgr.VfxMgr.IsEnd, 30f));
				foreach (var unit in enemy.InPlayCards.ToList().TakeWhile(_ => me.Class.Life > 0)) {
					life -= unit.Atk;
					b.Emit("PlayActions", 1, ("playIdx", unit.Index), ("type", (int)NetworkBattleReceiver.NetworkBattleDataType.ATKDATA),
						("oppoTargetList", new[] { new System.Collections.Generic.Dictionary<string, object> { { "targetIdx", me.Class.Index }, { "isSelf", 0 } } }));
					Assert.True(Runtime.RunUntil(() => me.Class.Life <= life && mgr.VfxMgr.IsEnd, 30f), string.Join("\n", Home.Exceptions));
				}
				if (me.Class.Life <= 0) break;
				var card = me.AllCards.Where(c => c.IsUnit && c.Cost <= enemy.Pp).OrderByDescending(c => c.Cost).ThenByDescending(c => c.Atk).First();
				int idx = enemy.HandCardList[0].Index;
				b.Emit("PlayHand", 1, ("playIdx", idx), ("knownList", new[] { new System.Collections.Generic.Dictionary<string, object> { { "idx", idx }, { "card_id", card.CardId }, { "to", 20 }, { "isSelf", 1 }, { "cost", card.Cost } } }));
				Assert.True(Runtime.RunUntil(() => enemy.InPlayCards.Any(c => c.Index == idx) && mgr.VfxMgr.IsEnd, 30f), string.Join("\n", Home.Exceptions));
				b.Emit("TurnEnd", 1);
				Assert.True(Runtime.RunUntil(() => me.IsSelfTurn && mgr.VfxMgr.IsEnd, 30f), string.Join("\n", Home.Exceptions));
			}
			// the other side's battle sees the user's leader fall and says so: the relay sends its finish to both, the user's
			// loss goes to free_battle/finish and the result goes home
			Assert.Equal((int)TaskManager.BattleFinishStatus.Life_Lose, mgr.GetbattleFinishStatus());
			b.Emit("BattleFinish", 1, ("battleFinish", new System.Collections.Generic.Dictionary<string, object> { { "result", (int)TaskManager.BattleFinishStatus.Life_Win } }));
			Assert.True(Runtime.RunUntil(() => b.Got("BattleFinish") != null, 30f));
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			Assert.True(Runtime.RunUntil(() => user.Stat("battle") == 1, 30f), string.Join("\n", Home.Exceptions));
			Assert.Equal(0, user.Stat("battle_win"));
			Assert.Equal((int)TaskManager.BattleFinishStatus.Life_Lose, mgr.GetbattleFinishStatus());
			// each attack hit once, and the finish came once (the user's battle sends none on the other side's turn)
			Assert.Equal(life, me.Class.Life);
			Assert.Single(b.Received, m => m["uri"].GetString() == "BattleFinish");
			string home = Ui + "/BattleResultNew/ButtonGrid/HomeBtnObj/Button";
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(home) != null, 60f), Player.Game.Tree());
			Player.Game.Click(home);
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Ui) == null && Player.Game.Find(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel") != null, 60f));
			b.Close();
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void OpponentsTurnLeftUnansweredIsADisconnectionWin()
		{
			var b = StartBattle("Free", "free_battle", userFirst: false);
			var mgr = Begin(b);
			// the user ends its turn; the other side starts its own and then sends nothing
			Player.Game.Click(Ui + "/TurnEndBtn");
			Assert.True(Runtime.RunUntil(() => b.Got("TurnEnd") != null && !mgr.BattlePlayer.IsSelfTurn, 30f));
			b.Emit("TurnStart", 1);
			Assert.True(Runtime.RunUntil(() => mgr.BattleEnemy.IsSelfTurn && mgr.opponentTurnEndSender.IsChecking, 30f));
			// 95 s into that turn (its start moved back as if they had passed) the user's side ends it for the other: the relay
			// passes the TurnEndOppo on and allows it, which starts the count to the win
			mgr.opponentTurnEndSender.SetStartTickToStartChecker(DateTime.Now.AddSeconds(-95).Ticks);
			Assert.True(Runtime.RunUntil(() => b.Got("TurnEndOppo") != null, 30f));
			var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			object agentCoroutine = typeof(RealTimeNetworkBattleAgent).GetField("battleAgentCoroutine", flags).GetValue(Wizard.ToolboxGame.RealTimeNetworkBattle);
			var count = (RealTimeNetworkBattleAgentCoroutine.NetworkCoroutine)typeof(RealTimeNetworkBattleAgentCoroutine).GetField("allowTurnEndToVictory", flags).GetValue(agentCoroutine);
			Assert.True(Runtime.RunUntil(() => count.isStart(), 30f), "no count to the win");
			// 90 s later still no turn end from the other side: the user wins by its disconnection, reported and shown so
			typeof(RealTimeNetworkBattleAgentCoroutine.NetworkCoroutine).GetField("startTick", flags).SetValue(count, DateTime.Now.AddSeconds(-90).Ticks);
			Assert.True(Runtime.RunUntil(() => mgr.GetbattleFinishStatus() == (int)TaskManager.BattleFinishStatus.Disconnecte_Win, 30f), mgr.GetbattleFinishStatus() + string.Join("\n", Home.Exceptions));
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			Assert.True(Runtime.RunUntil(() => user.Stat("battle_win") == 1, 30f), string.Join("\n", Home.Exceptions));
			string says = Ui + "/BattleResultNew/ResultInfo/Label";
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(says) != null && Home.Text(says) == "Your opponent disconnected.", 60f), Player.Game.Tree());
			b.Close();
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void UserAwayInItsTurnLosesOnceTheOtherWinsByItsDisconnection()
		{
			var b = StartBattle("Free", "free_battle");
			var mgr = Begin(b);
			// the user's turn is left alone (no frame runs) until the other side has won by the user's disconnection and reported
			// it; back, the user's battle ends as a loss, reported once
			b.Call("free_battle/finish", ("result_type", (int)TaskManager.BattleFinishStatus.Disconnecte_Win));
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Ui + "/BattleResultNew/ButtonGrid/HomeBtnObj/Button") != null, 60f), Player.Game.Tree());
			Assert.Equal((int)TaskManager.BattleFinishStatus.Retire_Lose, mgr.GetbattleFinishStatus());
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			Assert.Equal((1, 0, 0), (user.Stat("battle"), user.Stat("battle_win"), user.UnfinishedBattle));
			Assert.Equal(1, Player.Game.Server.Db.Get(b.ViewerId).Stat("battle_win"));
			b.Close();
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void RankWinByRetireGivesRankPoints()
		{
			var b = StartBattle("Rank", "rank_battle");
			var mgr = Begin(b);
			int before = Wizard.PlayerStaticData.UserBattlePoint;
			// the other side retires: the user wins, rank_battle/finish gives the points and the result shows them
			b.Emit("Retire", 1);
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			Assert.True(Runtime.RunUntil(() => user.RankWin == 1, 30f), string.Join("\n", Home.Exceptions));
			Assert.Equal((int)TaskManager.BattleFinishStatus.Retire_Win, mgr.GetbattleFinishStatus());
			Assert.True(Runtime.RunUntil(() => Wizard.Data.RankMatchFinish.data != null && Wizard.Data.RankMatchFinish.data.battle_point > 0, 30f));
			Assert.Equal(user.BattlePoint - before, Wizard.Data.RankMatchFinish.data.battle_point);
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Ui + "/BattleResultNew/ButtonGrid/HomeBtnObj/Button") != null, 60f), Player.Game.Tree());
			b.Close();
			Assert.Empty(Home.Exceptions);
		}
	}
}
