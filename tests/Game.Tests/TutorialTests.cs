// The tutorial: a new user from the Prologue through the three tutorial battles (tutorial/update at each win) to tutorial
// step 100 and the home page.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Wizard.Battle.Tutorial;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class TutorialTests : GameTest
	{
		const string Camera = Home.Camera, Scenario = Camera + "/Scenario", B = Camera + "/Battle/BattleContainer/";
		readonly ITestOutputHelper output;
		public TutorialTests(ITestOutputHelper output) { this.output = output; }

		/// <summary>The Player's path of an object: the names from its root.</summary>
		static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

		static string ObjectPath(BattleCardBase card) { return PathOf(card.BattleCardView.Transform); }

		static void Drag(string from, string to)
		{
			Player.Game.Command("press " + from);
			Player.Game.Command("drag " + to);
			Player.Game.Command("release");
		}

		static void Tap(string path)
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
			Player.Game.Click(chapter + "/Frame");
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

		/// <summary>Plays a scripted tutorial battle as its steps tell: closes each popup, makes the step's move by touch (an
		/// attack through the operation entry, as the played card's object stays under the hand), ends the turn when no step
		/// is left; until the battle is over.</summary>
		void PlaySteps(TutorialBattleMgrBase mgr)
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
					mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.Attack(card, target, true));
				}
				else if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.SELECT_ENEMY)) {
					var target = mgr.BattleEnemy.ClassAndInPlayCardList.OrderBy(c => c.IsClass).First(c => c.AreCanBeSelectedConditionsFulfilled);
					Drag(ObjectPath(target), ObjectPath(target));
				}
				else if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.EVOLVE_DRAG)) {
					// The evolution points dragged onto the follower, then the confirming tap on it.
					var card = me.InPlayCards.Last(c => me.CanEvolution(c, false));
					Drag(PathOf(me.PlayerBattleView.EpIcon.transform), ObjectPath(card));
					Runtime.Run(1f);
					Tap(ObjectPath(card));
				}
				else if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.OPEN_DETAIL))
					Tap(ObjectPath(me.InPlayCards.Last(c => me.CanEvolution(c, false))));
				else if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.EVOLVE_OPEN_DIALOGUE))
					Player.Game.Click(B + "BattleUIContainer/DetailPanel/EvolutionButton");
				else if (!mgr.IsActionTypeExecutable(TutorialAction.ActionType.WAIT) && !mgr.IsActionTypeExecutable(TutorialAction.ActionType.POPUP)) {
					Assert.DoesNotContain(Enum.GetValues(typeof(TutorialAction.ActionType)).Cast<TutorialAction.ActionType>(), mgr.IsActionTypeExecutable);
					Player.Game.Click(B + "BattleUIContainer/TurnEndBtn");
				}
			}
			Assert.True(mgr.IsBattleEnd, string.Join("\n", Home.Exceptions));
		}

		[Fact]
		public void NewUserGoesFromThePrologueThroughTheThreeTutorialBattlesToTheHomePage()
		{
			Home.NewUser("Aoi");
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Camera + "/Prologue/TapIcon") != null && Home.Text(Camera + "/Prologue/m_PrologueLabel") == Wizard.Data.SystemText.Get("Story_0021"), 10f));
			Player.Game.Click(Camera + "/Prologue/BgArea");
			StartChapter(0);
			PlaySteps(SkipScenarioTo<Tutorial1BattleMgr>());
			output.WriteLine("t1 " + user.TutorialStep);
			Assert.True(Runtime.RunUntil(() => user.TutorialStep == 11, 30f), string.Join("\n", Home.Exceptions));
			StartChapter(1);
			PlaySteps(SkipScenarioTo<Tutorial2BattleMgr>());
			Assert.True(Runtime.RunUntil(() => user.TutorialStep == 21, 30f), string.Join("\n", Home.Exceptions));
			StartChapter(2);
			var third = InBattle<Tutorial3BattleMgr>();
			string zone = B + "BattleUIContainer/MulliganInfo/AbandonZone";
			for (int i = 0; i < 40 && !third.IsMulliganSubmitted; i++) {
				Runtime.Run(1f);
				var first = third.m_MulliganMgr.PlayerMlgCtrl?.GetFirstDrawList();
				output.WriteLine("step " + user.TutorialStep + " state " + third.GetState() + " dialog " + (Player.Game.Find(Home.Dialog + "/button1") != null) + " first " + string.Join(",", first?.Select(c => c.CardId) ?? new int[0]) + " submit " + (Player.Game.Find(zone) != null));
				if (Player.Game.Find(Home.Dialog + "/button1") != null) { Player.Game.Click(Home.Dialog + "/button1"); continue; }
				if (first == null || !third.VfxMgr.IsEnd) continue;
				var give = first.FirstOrDefault(c => third.IsCardSelectableDuringCurrentAction(c, TutorialAction.ActionType.MULLIGAN_DRAG));
				if (give != null) {
					var cam = third.m_BattleCamera.m_Camera;
					var sp = cam.WorldToScreenPoint(give.BattleCardView.Transform.position);
					var ray = cam.ScreenPointToRay(new Vector3(sp.x, sp.y, 0f));
					output.WriteLine("give " + give.CardId + " " + ObjectPath(give) + " sp " + sp + " zone " + Player.Game.Find(zone).transform.position + " hits " + string.Join(",", Physics.RaycastAll(ray.origin, ray.direction, float.PositiveInfinity).OrderBy(h => h.distance).Select(h => h.collider.transform.parent.name + "/" + h.collider.name)) + " card " + give.BattleCardView.Transform.position + " active " + give.BattleCardView.GameObject.activeInHierarchy);
					Drag(ObjectPath(give), zone);
				}
				else if (third.m_MulliganMgr.GetMulliganInfo().SubmitBtn.isEnabled) Player.Game.Click(B + "BattleUIContainer/MulliganInfo/SubmitBtn");
			}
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
	}
}
