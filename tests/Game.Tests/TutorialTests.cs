// The tutorial: a new user from the Prologue through the three tutorial battles (tutorial/update at each win) to tutorial
// step 100 and the home page.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Wizard.Battle.Tutorial;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests : GameTest
	{
		const string Camera = Home.Camera, Scenario = Camera + "/Scenario", B = Camera + "/Battle/BattleContainer/";
		/// <summary>The Player's path of an object: the names from its root.</summary>
		static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

		static string ObjectPath(BattleCardBase card) { return PathOf(card.BattleCardView.Transform); }

		static void Drag(string from, string to)
		{
			Player.Game.Command("press " + from);
			Player.Game.Command("drag " + to);
			Player.Game.Command("release");
		}

		internal static void Tap(string path)
		{
			Player.Game.Command("press " + path);
			Runtime.Run(0.2f);
			Player.Game.Command("release " + path);
		}

		/// <summary>Picks the chapter on the tutorial's area select and starts it.</summary>
		static void StartChapter(int index)
		{
			string chapter = Camera + "/AreaSelect/ChapterListScrollView/chapterlist_0" + index;
			Assert.True(Home.Reach(chapter, 60f), Player.Game.Tree() + string.Join("\n", Home.Exceptions));
			Runtime.Run(5f);
			Player.Game.Click(chapter);
			Home.Press(Wizard.Data.SystemText.Get("Dia_ChapterSelect_001_Button"));
		}

		/// <summary>Skips the scenario on show to the battle it leads to.</summary>
		static T SkipScenarioTo<T>() where T : TutorialBattleMgrBase
		{
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Scenario + "/m_objSkipBtn") != null, 30f));
			Player.Game.Click(Scenario + "/m_objSkipBtn");
			Home.Press(Wizard.Data.SystemText.Get("Scenario_0004"));
			return InBattle<T>();
		}

		static T InBattle<T>() where T : TutorialBattleMgrBase
		{
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is T, 60f), string.Join("\n", Home.Exceptions));
			return (T)BattleMgrBase.GetIns();
		}

		/// <summary>Plays a scripted tutorial battle as its steps tell: closes each popup, makes the step's move by touch, ends
		/// the turn when no step is left; until the battle is over.</summary>
		internal static void PlaySteps(TutorialBattleMgrBase mgr)
		{
			var me = mgr.BattlePlayer;
			string leader = B + "Battle3DContainer/ClassRoot(Clone)#1/Collider";
			for (int i = 0; i < 200 && !mgr.IsBattleEnd; i++) {
				Runtime.Run(0.5f);
				if (Player.Game.Find(Home.Dialog + "/button1") != null) { Player.Game.Click(Home.Dialog + "/button1"); continue; }
				if (!me.IsSelfTurn || !mgr.VfxMgr.IsEnd) continue;
				if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.PLAY))
					Drag(ObjectPath(me.HandCardList.First(c => c.AreCanPlayConditionsFulfilled)), leader);
				else if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.ATTACK)) {
					var card = me.InPlayCards.First(c => c.AreCanAttackConditionsFulfilled);
					var target = mgr.BattleEnemy.ClassAndInPlayCardList.OrderBy(c => c.IsClass).First(c => c.AreCanBeAttackedConditionsFulfilled);
					Drag(ObjectPath(card), target.IsClass ? leader : ObjectPath(target));
				}
				else if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.SELECT_ENEMY)) {
					var target = mgr.BattleEnemy.ClassAndInPlayCardList.OrderBy(c => c.IsClass).First(c => c.AreCanBeSelectedConditionsFulfilled);
					Drag(ObjectPath(target), ObjectPath(target));
				}
				else if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.EVOLVE_DRAG)) {
					// As a user may: a tap on the card in hand first (refused; the hand zooms), then on an empty spot of the board,
					// which puts the hand back; then the evolution points' panel dragged onto the follower, and the confirming tap on it.
					Tap(ObjectPath(me.HandCardList.First()));
					Assert.Equal(HandControl.HandState.ZOOM, me.HandControl.GetHandState());
					Player.Game.Command("hold 100 360 0.1");
					Assert.Equal(HandControl.HandState.NORMAL, me.HandControl.GetHandState());
					var card = me.InPlayCards.Last(c => me.CanEvolution(c, false));
					Drag(B + "Battle3DContainer/EpPanel#0", ObjectPath(card));
					Runtime.Run(1f);
					Tap(ObjectPath(card));
				}
				else if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.OPEN_DETAIL))
					Tap(ObjectPath(me.InPlayCards.Last(c => mgr.IsCardSelectableDuringCurrentAction(c, TutorialAction.ActionType.OPEN_DETAIL))));
				else if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.EVOLVE_OPEN_DIALOGUE))
					Player.Game.Click(B + "BattleUIContainer/DetailPanel/MainPanel/EvolutionButton");
				else if (!mgr.IsActionTypeExecutable(TutorialAction.ActionType.WAIT) && !mgr.IsActionTypeExecutable(TutorialAction.ActionType.POPUP)) {
					Assert.DoesNotContain(Enum.GetValues(typeof(TutorialAction.ActionType)).Cast<TutorialAction.ActionType>(), mgr.IsActionTypeExecutable);
					Player.Game.Click(B + "BattleUIContainer/TurnEndBtn");
				}
			}
			Assert.True(mgr.IsBattleEnd, string.Join("\n", Home.Exceptions));
		}

		/// <summary>A new user past the Prologue (typed out, then tapped), on the tutorial's area select.</summary>
		static void PastThePrologue()
		{
			Home.NewUser("Aoi");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Camera + "/Prologue/TapIcon") != null && Home.Text(Camera + "/Prologue/m_PrologueLabel") == Wizard.Data.SystemText.Get("Story_0021"), 10f));
			Player.Game.Click(Camera + "/Prologue/BgArea");
		}

		[Fact]
		public void NewUserGoesFromThePrologueThroughTheThreeTutorialBattlesToTheHomePage()
		{
			PastThePrologue();
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			StartChapter(0);
			PlaySteps(SkipScenarioTo<Tutorial1BattleMgr>());
			// Each win is reported (tutorial/update) and the tutorial's area select opens on the next chapter.
			Assert.True(Runtime.RunUntil(() => user.TutorialStep == 11, 30f), string.Join("\n", Home.Exceptions));
			StartChapter(1);
			PlaySteps(SkipScenarioTo<Tutorial2BattleMgr>());
			Assert.True(Runtime.RunUntil(() => user.TutorialStep == 21, 30f), string.Join("\n", Home.Exceptions));
			StartChapter(2);
			// Tutorial3 opens with the mulligan: after its popups the two cards it names are dragged up to be given back, then it is decided.
			var third = InBattle<Tutorial3BattleMgr>();
			string zone = B + "BattleUIContainer/MulliganInfo/AbandonZone";
			var given = new System.Collections.Generic.List<BattleCardBase>();
			for (int i = 0; i < 40 && !third.IsMulliganSubmitted; i++) {
				Runtime.Run(1f);
				var first = third.m_MulliganMgr.PlayerMlgCtrl?.GetFirstDrawList();
				// Each popup of the mulligan lesson (the last one prompts its OK) shows its line.
				if (Player.Game.Find(Home.Dialog + "/button1") != null) { Assert.NotEmpty(Home.Text(Home.Dialog + "/TutorialPopupTypeD(Clone)/Text1")); Player.Game.Click(Home.Dialog + "/button1"); continue; }
				if (first == null || !third.VfxMgr.IsEnd) continue;
				var give = first.FirstOrDefault(c => third.IsCardSelectableDuringCurrentAction(c, TutorialAction.ActionType.MULLIGAN_DRAG));
				if (give != null) { given.Add(give); Drag(ObjectPath(give), zone); }
				else if (third.m_MulliganMgr.GetMulliganInfo().SubmitBtn.isEnabled) Player.Game.Click(B + "BattleUIContainer/MulliganInfo/SubmitBtn");
			}
			Assert.Equal(new[] { 100011050, 100111070 }, given.Select(c => c.CardId));
			Assert.True(Runtime.RunUntil(() => third.GetState() == BattleMgrBase.STATE_TYPE.MAIN, 30f));
			Assert.Empty(given.Intersect(third.BattlePlayer.HandCardList));
			// On screen the new cards' objects lie in the hand and the given-back ones are out of it.
			Assert.All(third.m_MulliganMgr.PlayerMlgCtrl.GetFirstDrawList(), c => Assert.Equal("Grid", c.BattleCardView.Transform.parent.name));
			Assert.All(given, c => Assert.NotEqual("Grid", c.BattleCardView.Transform.parent.name));
			// After the mulligan the battle is free: every affordable card is played and every follower attacks (a guard first).
			var me = third.BattlePlayer;
			for (int i = 0; i < 300 && !third.IsBattleEnd; i++) {
				Runtime.Run(0.5f);
				if (Player.Game.Find(Home.Dialog + "/button1") != null) { Player.Game.Click(Home.Dialog + "/button1"); continue; }
				if (!me.IsSelfTurn || !third.VfxMgr.IsEnd || third.BattlePlayer.PlayerBattleView.TurnEndButtonUI._isButtonForcedOff) continue;
				var play = me.HandCardList.Where(c => c.IsUnit && c.Cost <= me.Pp && !me.IsInPlayFull).OrderByDescending(c => c.Cost).FirstOrDefault();
				var attacker = me.InPlayCards.FirstOrDefault(c => c.AreCanAttackConditionsFulfilled);
				if (play != null) third.VfxMgr.RegisterSequentialVfx(third.OperateMgr.SetCard(play, true));
				else if (attacker != null) {
					var enemy = third.BattleEnemy.ClassAndInPlayCardList;
					third.VfxMgr.RegisterSequentialVfx(third.OperateMgr.Attack(attacker, enemy.FirstOrDefault(c => c.IsGuard) ?? third.BattleEnemy.Class, true));
				}
				else Player.Game.Click(B + "BattleUIContainer/TurnEndBtn");
			}
			Assert.True(third.IsBattleEnd && third.BattleEnemy.Class.Life <= 0, string.Join("\n", Home.Exceptions));
			// The win: tutorial/update to step 100, LoadTask, the closing scenario, then the home page.
			Assert.True(Runtime.RunUntil(() => user.TutorialStep == 100 && Player.Game.Find(Home.Dialog + "/button1") != null, 30f));
			Player.Game.Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Scenario + "/m_objSkipBtn") != null && Home.Text(Scenario + "/m_labelMessage") != "", 60f), string.Join("\n", Home.Exceptions));
			Player.Game.Click(Scenario + "/m_objSkipBtn");
			Home.Press(Wizard.Data.SystemText.Get("Scenario_0004"));
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel") != null, 60f), string.Join("\n", Home.Exceptions) + Player.Game.Tree());
			Assert.Equal(100, Wizard.Data.Load.data.user_tutorial.tutorial_step);
			// A second start goes straight to the home page.
			Wizard.SoftwareReset.exec();
			Assert.True(Home.Reach(Camera + "/Title"));
			Player.Game.Click(Camera + "/Title/TapToStartButton");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel") != null, 60f));
			Assert.Null(Player.Game.Find(Camera + "/AreaSelect"));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void FirstTutorialBattleAllowsOnlyTheStepsMoveTurnByTurn()
		{
			PastThePrologue();
			StartChapter(0);
			var mgr = SkipScenarioTo<Tutorial1BattleMgr>();
			Assert.True(Runtime.RunUntil(() => mgr.GetState() == BattleMgrBase.STATE_TYPE.MAIN, 60f), string.Join("\n", Home.Exceptions));
			var me = mgr.BattlePlayer;
			// The player goes first: its evolution points show the first side's two pips.
			Assert.Null(Player.Game.Find(B + "Battle3DContainer/EpPanel#0/Ep2"));
			// The scripted deck is dealt in order: the first turn's popup, then the one card the step names.
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Dialog + "/button1") != null, 30f));
			var card = me.HandCardList.Single();
			Assert.Equal(100011010, card.CardId);
			// While the popup is the step, the card can't be played, nor any attack made; closing it allows the card's play.
			Assert.True(mgr.IsActionTypeExecutable(TutorialAction.ActionType.POPUP));
			Assert.False(card.AreCanPlayConditionsFulfilled);
			Assert.False(mgr.IsActionTypeExecutable(TutorialAction.ActionType.ATTACK));
			Player.Game.Click(Home.Dialog + "/button1");
			Runtime.Run(1f);
			Assert.True(mgr.IsActionTypeExecutable(TutorialAction.ActionType.PLAY));
			Assert.True(card.AreCanPlayConditionsFulfilled);
			mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.SetCard(card, true));
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Dialog + "/button1") != null, 10f));
			Assert.Contains(card, me.ClassAndInPlayCardList);
			Player.Game.Click(Home.Dialog + "/button1");
			// No step left: the turn ends, and the scripted enemy plays its first card.
			Assert.True(Runtime.RunUntil(() => !mgr.IsActionTypeExecutable(TutorialAction.ActionType.POPUP) && mgr.VfxMgr.IsEnd, 10f));
			mgr.OperateMgr.PlayerTurnEnd(false);
			Assert.True(Runtime.RunUntil(() => me.IsSelfTurn && Player.Game.Find(Home.Dialog + "/button1") != null, 30f));
			var rival = mgr.BattleEnemy.InPlayCards.Single();
			Assert.Equal(900111010, rival.CardId);
			// The second turn: after its popup the step is the attack on that card; the drawn card can't be played meanwhile.
			var drawn = me.HandCardList.Single();
			Assert.Equal(100011020, drawn.CardId);
			Player.Game.Click(Home.Dialog + "/button1");
			Runtime.Run(1f);
			Assert.True(mgr.IsActionTypeExecutable(TutorialAction.ActionType.ATTACK));
			Assert.False(drawn.AreCanPlayConditionsFulfilled);
			// Touched outside the step: the drawn card dragged onto the board stays in the hand, its cost unpaid.
			int pp = me.Pp;
			Drag(ObjectPath(drawn), B + "Battle3DContainer/ClassRoot(Clone)#1/Collider");
			Runtime.Run(1f);
			Assert.Contains(drawn, me.HandCardList);
			Assert.Equal(pp, me.Pp);
			Assert.True(card.AreCanAttackConditionsFulfilled && rival.AreCanBeAttackedConditionsFulfilled);
			mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.Attack(card, rival, true));
			Assert.True(Runtime.RunUntil(() => mgr.IsActionTypeExecutable(TutorialAction.ActionType.POPUP) || Player.Game.Find(Home.Dialog + "/button1") != null, 10f));
			Assert.DoesNotContain(rival, mgr.BattleEnemy.InPlayCards);
			Assert.Empty(Home.Exceptions);
		}
	}
}
