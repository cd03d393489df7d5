// The tutorial: a new user from the Prologue through the three tutorial battles to tutorial step 100 and the home page.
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
		const string Cam = Home.Camera, Scenario = Cam + "/Scenario", B = Cam + "/Battle/BattleContainer/";
		readonly ITestOutputHelper output;
		public TutorialTests(ITestOutputHelper output) { this.output = output; }

		/// <summary>The Player's path of an object: the names from its root.</summary>
		static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

		static string ObjectPath(BattleCardBase card) { return PathOf(card.BattleCardView.Transform); }

		static string Proc(BattleMgrBase mgr) { var f = typeof(OldTouchControl).GetField("_touchProcessor", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance); return f.GetValue(mgr.TouchControl)?.GetType().Name ?? "none"; }

		static void Drag(string from, string to)
		{
			Player.Game.Command("press " + from);
			Player.Game.Command("drag " + to);
			Player.Game.Command("release");
		}

		/// <summary>Plays a scripted tutorial battle as its steps tell, by touch: closes each popup, makes the step's move,
		/// ends the turn when no step is left; until the battle is over.</summary>
		void PlaySteps(TutorialBattleMgrBase mgr)
		{
			var me = mgr.BattlePlayer;
			string leader = B + "Battle3DContainer/ClassRoot(Clone)#1/Collider";
			for (int i = 0; i < 200 && !mgr.IsBattleEnd; i++) {
				Runtime.Run(0.5f);
				if (Player.Game.Find(Home.Dialog + "/button1") != null) { output.WriteLine("popup"); Player.Game.Click(Home.Dialog + "/button1"); continue; }
				if (!me.IsSelfTurn || !mgr.VfxMgr.IsEnd) continue;
				if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.PLAY)) {
					var card = me.HandCardList.First(c => c.AreCanPlayConditionsFulfilled);
					output.WriteLine("play " + card.CardId);
					Drag(ObjectPath(card), leader);
				}
				else if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.ATTACK)) {
					var card = me.InPlayCards.First(c => c.AreCanAttackConditionsFulfilled);
					var target = mgr.BattleEnemy.ClassAndInPlayCardList.OrderBy(c => c.IsClass).First(c => c.AreCanBeAttackedConditionsFulfilled);
					output.WriteLine("attack " + card.CardId + " " + target.CardId + " field " + string.Join(",", mgr.BattleEnemy.ClassAndInPlayCardList.Select(c => c.CardId + ":" + c.AreCanBeAttackedConditionsFulfilled)));
					mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.Attack(card, target, true));
				}
				else if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.SELECT_ENEMY)) {
					var target = mgr.BattleEnemy.ClassAndInPlayCardList.OrderBy(c => c.IsClass).First(c => c.AreCanBeSelectedConditionsFulfilled);
					output.WriteLine("select " + target.CardId);
					output.WriteLine("spellselect " + me.PlayerBattleView.isSpellSelect() + " list " + string.Join(",", me.PlayerBattleView.GetSelectCardList().Select(c => c.CardId)) + " st " + mgr.TouchControl.GetState() + " path " + ObjectPath(target));
					Drag(ObjectPath(target), ObjectPath(target));
				}
				else if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.EVOLVE_DRAG)) {
					var card = me.InPlayCards.Last(c => me.CanEvolution(c, false));
					output.WriteLine("evolve " + card.CardId);
					Player.Game.Command("press " + PathOf(me.PlayerBattleView.EpIcon.transform));
					{ var cam = mgr.m_BattleCamera.m_Camera; var ray = cam.ScreenPointToRay(UnityEngine.Input.mousePosition);
					output.WriteLine("hits " + string.Join(",", Physics.RaycastAll(ray.origin, ray.direction, float.PositiveInfinity).OrderBy(h => h.distance).Select(h => h.collider.name + "/" + h.collider.tag + "/" + h.distance)) + " st " + mgr.TouchControl.GetState() + " evolve " + me.IsEvolve + " touchable " + me.PlayerBattleView.IsTouchable() + " mouse " + UnityEngine.Input.mousePosition + " ep " + me.PlayerBattleView.EpPanel.transform.position + " zoom " + me.PlayerBattleView.HandControl.GetHandState() + " proc " + Proc(mgr)); }
					Player.Game.Command("drag " + ObjectPath(card));
					output.WriteLine("after drag " + mgr.TouchControl.GetState() + " proc " + Proc(mgr) + " mouse " + UnityEngine.Input.mousePosition + " card " + mgr.m_BattleCamera.m_Camera.WorldToScreenPoint(card.BattleCardView.Collider.transform.position) + " canevolve " + mgr.CanEvolve(card));
					Player.Game.Command("release");
					output.WriteLine("after release proc " + Proc(mgr));
				}
				else if (mgr.IsActionTypeExecutable(TutorialAction.ActionType.WAIT) || mgr.IsActionTypeExecutable(TutorialAction.ActionType.POPUP)) continue;
				else if (Enum.GetValues(typeof(TutorialAction.ActionType)).Cast<TutorialAction.ActionType>().Any(mgr.IsActionTypeExecutable)) {
					output.WriteLine("step " + string.Join(",", Enum.GetValues(typeof(TutorialAction.ActionType)).Cast<TutorialAction.ActionType>().Where(mgr.IsActionTypeExecutable)));
					break;
				}
				else { output.WriteLine("turn end"); Player.Game.Click(B + "BattleUIContainer/TurnEndBtn"); }
			}
		}

		[Fact]
		public void Scratch()
		{
			Home.NewUser("Aoi");
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			user.TutorialStep = 11;
			Wizard.SoftwareReset.exec();
			Assert.True(Home.Reach(Cam + "/Title"));
			Player.Game.Click(Cam + "/Title/TapToStartButton");
			string chapter = Cam + "/AreaSelect/ChapterListScrollView/chapterlist_01";
			Assert.True(Home.Reach(chapter, 60f));
			Runtime.Run(5f);
			Player.Game.Click(chapter + "/Frame");
			Home.Press(Wizard.Data.SystemText.Get("Dia_ChapterSelect_001_Button"));
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Scenario + "/m_objSkipBtn") != null, 30f));
			Player.Game.Click(Scenario + "/m_objSkipBtn");
			Home.Press(Wizard.Data.SystemText.Get("Scenario_0004"));
			Wizard.PlayerPrefsWrapper.SetBool(Wizard.PlayerPrefsWrapper.CONFIRM_EVOLVE, false);
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is Tutorial2BattleMgr b && b.GetState() == BattleMgrBase.STATE_TYPE.MAIN, 60f));
			PlaySteps((TutorialBattleMgrBase)BattleMgrBase.GetIns());
			for (int i = 0; i < 30; i++) {
				Runtime.Run(1f);
				if (Player.Game.Find(Home.Dialog + "/button1") != null) { output.WriteLine("dialog " + Player.Game.Tree().Split('\n').FirstOrDefault(l => l.Contains("DetailMsg") || l.Contains("Text1"))); Player.Game.Click(Home.Dialog + "/button1"); }
			}
			output.WriteLine(string.Join("\n", Home.Exceptions));
			output.WriteLine("step " + user.TutorialStep);
			output.WriteLine(Player.Game.Tree());
		}
	}
}
