// A practice battle against the AI, played from the home page through the Player's commands to the result and back home.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class BattleTests : GameTest
	{
		const string Dialog = Home.Dialog;
		/// <summary>Home → Quest → Practice → the first default deck → the opponent's class (Royal unless given) at the first level, up to the battle's main phase
		/// (open: a new user's home page first, its notice closed as a user must: clicked past, the battle's scene change drops
		/// the dialog without its close message and the notice's web view box stays on the touches; else from the home page the game shows).</summary>
		internal static BattleMgrBase StartPractice(string opponent = "Class2", bool open = true)
		{
			if (open) { Home.Open(); Home.Press("Close"); }
			Home.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Quest");
			Home.Click(Home.Page + "/MenuQuest/Practice");
			Home.Click(Dialog + "/DeckSelect(Clone)/TabeleBase/m_DefDeckListTable/0");
			// The confirmation names the deck under its title.
			Assert.NotEmpty(Home.Text(Dialog + "/titleLabel"));
			Assert.NotEmpty(Home.Text(Dialog + "/DeckDecision(Clone)/m_text"));
			Home.Click(Dialog + "/button1");
			Home.Click(Home.Camera + "/ClassSelectionPage/" + opponent);
			Home.Click(Home.Camera + "/ClassSelectionPage/m_LevelPanel/Level1");
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is SingleBattleMgr && BattleMgrBase.GetIns().GetState() == BattleMgrBase.STATE_TYPE.MAIN, 60f), string.Join("\n", Home.Exceptions));
			return BattleMgrBase.GetIns();
		}

		static void WaitForPlayerTurn(BattleMgrBase mgr)
		{
			Assert.True(Runtime.RunUntil(() => mgr.IsBattleEnd || mgr.BattlePlayer.IsSelfTurn && mgr.VfxMgr.IsEnd, 60f));
		}

		/// <summary>The hand's followers (those wanted, if given) that the play points afford, after as many of the player's turns as it takes (the dealt hand is random).</summary>
		internal static System.Collections.Generic.List<BattleCardBase> Affordable(BattleMgrBase mgr, Func<BattleCardBase, bool> wanted = null)
		{
			var me = mgr.BattlePlayer;
			Func<BattleCardBase, bool> fits = c => c.IsUnit && c.Cost <= me.Pp && (wanted == null || wanted(c));
			for (int i = 0; i < 6 && !me.HandCardList.Any(fits); i++) {
				mgr.OperateMgr.PlayerTurnEnd(false);
				Runtime.Run(1f);
				WaitForPlayerTurn(mgr);
			}
			return me.HandCardList.Where(fits).ToList();
		}

		[Fact]
		public void PracticeBattleFromHomeToResultAndBackHome()
		{
			var mgr = StartPractice();
			Assert.Equal(2, GameMgr.GetIns().GetDataMgrIns().GetEnemyClassId());
			Assert.Equal(40, GameMgr.GetIns().GetDataMgrIns().GetCurrentEnemyDeckData().Count);
			// The player ends each turn with the turn-end button; the AI plays, attacks, and the leaders' life runs out.
			int maxPp = 0;
			for (int i = 0; i < 40 && !mgr.IsBattleEnd; i++) {
				WaitForPlayerTurn(mgr);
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
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void PlayPointsDrawPlayAttackAndEvolve()
		{
			var mgr = StartPractice();
			var me = mgr.BattlePlayer;
			WaitForPlayerTurn(mgr);
			// A hand card's object shows its cost on its cost label from the start.
			Assert.All(me.HandCardList, c => Assert.Equal(c.Cost.ToString(), c.BattleCardView.CardTemplate.NormalCostLabelTemp.text));
			// Play points: as many as the player's turns (at most 10), full at the turn's start; each turn draws one card.
			int pp = me.PpTotal, hand = me.HandCardList.Count;
			Assert.True(pp >= 1 && me.Pp == pp);
			mgr.OperateMgr.PlayerTurnEnd(false);
			Runtime.Run(1f);
			WaitForPlayerTurn(mgr);
			Assert.Equal(pp + 1, me.PpTotal);
			Assert.Equal(me.PpTotal, me.Pp);
			Assert.Equal(Math.Min(hand + 1, 9), me.HandCardList.Count);
			// Playing a follower pays its cost and puts it on the field; one without enough play points stays in hand.
			var unit = Affordable(mgr).OrderByDescending(c => c.Cost).First();
			var dear = me.HandCardList.FirstOrDefault(c => c.Cost > me.Pp);
			int before = me.Pp;
			mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.SetCard(unit, true));
			Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 20f));
			Assert.Equal(before - unit.Cost, me.Pp);
			Assert.Contains(unit, me.ClassAndInPlayCardList);
			Assert.DoesNotContain(unit, me.HandCardList);
			if (dear != null) {
				mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.SetCard(dear, true));
				Runtime.Run(1f);
				Assert.Contains(dear, me.HandCardList);
			}
			// The next turn the follower attacks the enemy leader for its attack.
			mgr.OperateMgr.PlayerTurnEnd(false);
			Runtime.Run(1f);
			WaitForPlayerTurn(mgr);
			if (me.ClassAndInPlayCardList.Contains(unit) && !mgr.BattleEnemy.ClassAndInPlayCardList.Any(c => !c.IsClass)) {
				int life = mgr.BattleEnemy.Class.Life;
				mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.Attack(unit, mgr.BattleEnemy.Class, true));
				Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 20f));
				Assert.Equal(life - unit.Atk, mgr.BattleEnemy.Class.Life);
			}
			// Once the side's waiting turns are over, a follower on the field evolves for evolution points, once a turn.
			for (int i = 0; i < 8 && !me.IsEvolve; i++) {
				var next = me.HandCardList.Where(c => c.IsUnit && c.Cost <= me.Pp).OrderByDescending(c => c.Cost).FirstOrDefault();
				if (next != null) mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.SetCard(next, true));
				Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 20f));
				mgr.OperateMgr.PlayerTurnEnd(false);
				Runtime.Run(1f);
				WaitForPlayerTurn(mgr);
			}
			var evolving = me.ClassAndInPlayCardList.FirstOrDefault(c => me.CanEvolution(c, false));
			if (evolving == null) {
				var play = Affordable(mgr).OrderBy(c => c.Cost).First();
				mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.SetCard(play, true));
				Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 20f));
				evolving = play;
			}
			int ep = me.EvolCount, atk = evolving.Atk;
			var other = me.ClassAndInPlayCardList.FirstOrDefault(c => c != evolving && me.CanEvolution(c, false));
			mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.Evolution(evolving, true, false));
			Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 20f));
			Assert.True(evolving.IsEvolution);
			Assert.Equal(ep - evolving.ConsumEp, me.EvolCount);
			Assert.Equal(atk + evolving.BaseParameter.EvoAtk - evolving.BaseParameter.Atk, evolving.Atk);
			if (other != null) Assert.False(me.CanEvolution(other, false));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void PlayACardAndAttackByTouch()
		{
			var mgr = StartPractice();
			var me = mgr.BattlePlayer;
			var enemy = mgr.BattleEnemy;
			string b = Home.Camera + "/Battle/BattleContainer/", leader = b + "Battle3DContainer/ClassRoot(Clone)#1/Collider";
			bool played = false, attacked = false;
			WaitForPlayerTurn(mgr);
			for (int i = 0; i < 15 && !attacked && !mgr.IsBattleEnd; i++) {
				// A follower on the field since the last turn, dragged onto the enemy leader (or a follower of theirs in the way), attacks it.
				var unit = me.ClassAndInPlayCardList.FirstOrDefault(c => !c.IsClass);
				if (unit != null) {
					var target = enemy.ClassAndInPlayCardList.Where(c => !c.IsClass).OrderByDescending(c => c.IsGuard).FirstOrDefault() ?? enemy.Class;
					int life = target.Life;
					Drag(ObjectPath(unit), target.IsClass ? leader : ObjectPath(target));
					Assert.True(Runtime.RunUntil(() => target.Life < life || !enemy.ClassAndInPlayCardList.Contains(target), 20f));
					attacked = true;
				}
				// The hand's last card lies on top: dragged onto the field, it is played for its cost (as many as the play points pay for) and its object stands on the field grid.
				for (var card = me.HandCardList.LastOrDefault(); !attacked && card != null && card.IsUnit && card.Cost <= me.Pp && !me.IsInPlayFull && (!played || enemy.ClassAndInPlayCardList.All(c => c.IsClass)); card = me.HandCardList.LastOrDefault()) {
					int pp = me.Pp;
					Drag(ObjectPath(card), leader);
					Assert.True(Runtime.RunUntil(() => me.ClassAndInPlayCardList.Contains(card) && mgr.VfxMgr.IsEnd, 20f));
					Assert.Equal(pp - card.Cost, me.Pp);
					Assert.Equal("FieldCard", card.BattleCardView.Transform.parent.name);
					played = true;
				}
				if (!attacked) EndTurn(mgr);
			}
			// The AI may clear the field or win first (the deal is random): the attack is checked whenever a follower lives to attack.
			Assert.True(played);
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void TargetedSpellPlayedByTouchResolvesOnTheChosenEnemyFollower()
		{
			var mgr = StartPractice();
			BattlePlayerBase me = mgr.BattlePlayer, enemy = mgr.BattleEnemy;
			string b = Home.Camera + "/Battle/BattleContainer/";
			WaitForPlayerTurn(mgr);
			// An enemy follower on the field and, on top of the hand, a spell dealing 1 damage to an enemy follower (put on the deck's top and drawn, for the test).
			var target = enemy.CreateNextIndexCard(100011020);
			mgr.VfxMgr.RegisterSequentialVfx(Wizard.Battle.View.Vfx.SequentialVfxPlayer.Create(enemy.ReturnCardToHand(target), enemy.PlayCard(target),
				target.Play(mgr.SkillProcessor), mgr.SkillProcessor.Process(mgr.GetBattlePlayerPair(false))));
			var spell = me.CreateNextIndexCard(100114010);
			me.DeckCardList.Insert(0, spell);
			mgr.VfxMgr.RegisterSequentialVfx(me.TurnStartDraw(mgr.SkillProcessor));
			Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 20f));
			// A first copy's choice left open when the turn is ended for the player (as the turn timer ends it) closes with the
			// turn: the next turn the turn-end button is back and touch goes to the second copy (the next draw) as below.
			var spent = spell;
			spell = me.CreateNextIndexCard(100114010);
			me.DeckCardList.Insert(0, spell);
			Drag(ObjectPath(spent), b + "Battle3DContainer/ClassRoot(Clone)#1/Collider");
			Assert.True(Runtime.RunUntil(() => me.PlayerBattleView.isSpellSelect() && mgr.VfxMgr.IsEnd, 20f));
			mgr.OperateMgr.PlayerTurnEnd(true);
			Assert.False(me.PlayerBattleView.isSpellSelect());
			WaitForPlayerTurn(mgr);
			Assert.Contains(spell, me.HandCardList);
			Assert.True(Player.Game.Find(b + "BattleUIContainer/TurnEndBtn").GetComponent<UIButton>().isEnabled);
			int pp = me.Pp, life = target.Life;
			// Dragged onto the field, the spell waits for its target (the cards take touch again once the selection has shown);
			// a press and release on the enemy card chooses it.
			Drag(ObjectPath(spell), b + "Battle3DContainer/ClassRoot(Clone)#1/Collider");
			Runtime.Run(2f);
			Player.Game.Command("press " + ObjectPath(target));
			Runtime.Run(0.2f);
			Player.Game.Command("release " + ObjectPath(target));
			Assert.True(Runtime.RunUntil(() => target.Life == life - 1 && mgr.VfxMgr.IsEnd, 20f), string.Join("\n", Home.Exceptions));
			Assert.Equal(pp - spell.Cost, me.Pp);
			Assert.Contains(spell, me.CemetaryList);
			// The battle goes on: the turn-end button hands the turn to the AI.
			Player.Game.Click(b + "BattleUIContainer/TurnEndBtn");
			Assert.True(Runtime.RunUntil(() => !me.IsSelfTurn, 10f));
			Assert.Empty(Home.Exceptions);
		}

		/// <summary>The Player's path of a card's object, under the battle container.</summary>
		internal static string ObjectPath(BattleCardBase card)
		{
			Transform t = card.BattleCardView.Transform;
			string path = t.name;
			for (t = t.parent; t.name != "BattleContainer"; t = t.parent) path = t.name + "/" + path;
			return Home.Camera + "/Battle/BattleContainer/" + path;
		}

		internal static void EndTurn(BattleMgrBase mgr)
		{
			mgr.OperateMgr.PlayerTurnEnd(false);
			Runtime.Run(1f);
			WaitForPlayerTurn(mgr);
		}

		/// <summary>A finger pressed on one object, moved to another's place and lifted, through the Player's commands.</summary>
		internal static void Drag(string from, string to)
		{
			Assert.True(Home.Reach(from), "no " + from);
			Player.Game.Command("press " + from);
			Player.Game.Command("drag " + to);
			Player.Game.Command("release");
		}

		[Fact]
		public void FirstLevelAIEvolvesForItsScriptAndKeepsItsLastPoint()
		{
			// Witch at the first level: its deck's row gives Familiar Owl an evolve bonus (the attack evolving adds), the common
			// style a penalty above it for spending the last evolution point. The owls are put in play for the test.
			const int Owl = 100321050;
			var mgr = StartPractice("Class3");
			var enemy = mgr.BattleEnemy;
			WaitForPlayerTurn(mgr);
			enemy.EvolveWaitTurnCount = 0; // as the debug menu's enemy EP max
			enemy.EvolCount = 2;
			var owls = new System.Collections.Generic.List<BattleCardBase>();
			for (int turn = 0; turn < 2; turn++) {
				var owl = enemy.CreateNextIndexCard(Owl);
				mgr.VfxMgr.RegisterSequentialVfx(Wizard.Battle.View.Vfx.SequentialVfxPlayer.Create(enemy.ReturnCardToHand(owl), enemy.PlayCard(owl),
					owl.Play(mgr.SkillProcessor), mgr.SkillProcessor.Process(mgr.GetBattlePlayerPair(false))));
				Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 20f));
				owls.Add(owl);
				EndTurn(mgr);
			}
			// The AI evolved an owl on its first turn (with two points) and none on its second (with the last one).
			Assert.True(owls[0].IsEvolution);
			Assert.False(owls[1].IsEvolution);
			Assert.Equal(1, enemy.EvolCount);
			Assert.Single(enemy.ClassAndInPlayCardList, c => c.IsEvolution);
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void RetireFromTheBattleMenuLoses()
		{
			var mgr = StartPractice();
			WaitForPlayerTurn(mgr);
			Player.Game.Touch(Home.Camera + "/Battle/BattleContainer/BattleUIContainer/MenuBtn", true, TouchPhase.Began);
			Player.Game.Touch(null, false, TouchPhase.Ended);
			Home.Click(Dialog + "/button2");
			// The confirmation tells what retiring does and labels its button.
			Assert.NotEmpty(Home.Text(Dialog + "/titleLabel"));
			Assert.NotEmpty(Home.Text(Dialog + "/DetailMsg"));
			Assert.NotEmpty(Home.Text(Dialog + "/button1_Label"));
			Home.Click(Dialog + "/button1");
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			Assert.True(Runtime.RunUntil(() => user.Stat("practice") == 1, 30f));
			Assert.True(mgr.IsBattleEnd);
			Assert.Equal(0, user.Stat("practice_win"));
			Assert.Empty(Home.Exceptions);
		}
	}
}
