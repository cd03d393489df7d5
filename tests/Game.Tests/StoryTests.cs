// Tutorial and story: a new user from the Prologue through the tutorial's area select to its scenario, the scenario
// player paging its script to the end.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class StoryTests : GameTest
	{
		const string Camera = Home.Camera, Scenario = Camera + "/Scenario";
		internal static string Text(string path) { GameObject go = Player.Game.Find(path); return go == null ? null : go.GetComponent<UILabel>().text; }

		/// <summary>Taps the scenario's background, then returns the next message once it typed out.</summary>
		internal static string NextMessage()
		{
			Player.Game.Click(Scenario + "/m_objColliderBg");
			Runtime.Run(0.5f);
			Player.Game.Click(Scenario + "/m_objColliderBg");
			return Text(Scenario + "/m_labelMessage");
		}

		/// <summary>A new user past the Prologue, on the tutorial's area select, starting its first chapter.</summary>
		static void FirstTutorialChapter()
		{
			Home.NewUser("Aoi");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Camera + "/Prologue/TapIcon") != null && Text(Camera + "/Prologue/m_PrologueLabel") != "", 10f));
			Player.Game.Click(Camera + "/Prologue/BgArea");
			string chapter = Camera + "/AreaSelect/ChapterListScrollView/chapterlist_00";
			Assert.True(Home.Reach(chapter, 30f));
			Runtime.Run(3f);
			Player.Game.Click(chapter);
			Home.Press(Wizard.Data.SystemText.Get("Dia_ChapterSelect_001_Button"));
		}

		[Fact]
		public void NewUserGoesFromThePrologueThroughAreaSelectAndTheScenarioToTheFirstTutorialBattle()
		{
			Home.NewUser("Aoi");
			// The typewriter types the prologue text out, then the tap icon shows.
			Assert.True(Runtime.RunUntil(() => Text(Camera + "/Prologue/m_PrologueLabel") == Wizard.Data.SystemText.Get("Story_0021") && Player.Game.Find(Camera + "/Prologue/TapIcon") != null, 10f));
			Player.Game.Click(Camera + "/Prologue/BgArea");
			string chapter = Camera + "/AreaSelect/ChapterListScrollView/chapterlist_00";
			Assert.True(Home.Reach(chapter, 30f));
			Assert.Equal(Wizard.Data.Master.TutorialDic["TT_chaptertitle_01"], Text(chapter + "/NameLabel"));
			Runtime.Run(3f);
			Player.Game.Click(chapter);
			Home.Press(Wizard.Data.SystemText.Get("Dia_ChapterSelect_001_Button"));
			// The script (scenario_0_0_1) opens with a full-screen movie as long as its clip (3 s), then pages on tap: the first
			// message types out, a tap shows the next with its voice cue.
			Assert.True(Runtime.RunUntil(() => Cute.Toolbox.MovieTextureManager.fullScreen.IsPlaying(), 30f));
			Assert.Equal(3000, Cute.Toolbox.MovieTextureManager.fullScreen.GetDuration());
			Runtime.Run(2.5f);
			Assert.True(Cute.Toolbox.MovieTextureManager.fullScreen.IsPlaying());
			Assert.True(Runtime.RunUntil(() => Text(Scenario + "/m_labelMessage") == "This is the Prologue's lesson.", 30f));
			Assert.Equal("Let's learn to battle with cards.", NextMessage());
			Assert.Equal("Guide", Text(Scenario + "/NameTag/NameLabel"));
			Assert.True(GameMgr.GetIns().GetSoundMgrIns().IsVoicePlaying());
			Assert.True(Player.Game.Find(Scenario + "/m_objCharaRoot/chara_guide(Clone)") != null);
			Assert.NotNull(Player.Game.Find(Scenario + "/m_spriteBackBg").GetComponent<SpriteRenderer>().sprite);
			Runtime.Run(1f);
			Player.Game.Click(Scenario + "/m_objColliderBg");
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is Wizard.Battle.Tutorial.Tutorial1BattleMgr, 10f));
			Assert.Empty(Home.Exceptions);
		}
	

		[Fact]
		public void ScenarioSkipShowsTheSummaryAndGoesOnToTheNextStep()
		{
			FirstTutorialChapter();
			Assert.True(Runtime.RunUntil(() => Text(Scenario + "/m_labelMessage") == "This is the Prologue's lesson.", 30f));
			Player.Game.Click(Scenario + "/m_objSkipBtn");
			Assert.True(Runtime.RunUntil(() => (Text(Home.Dialog + "/DetailMsg") ?? "").Replace("\n", " ") == "Your first battle awaits.", 5f));
			Home.Press(Wizard.Data.SystemText.Get("Scenario_0004"));
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is Wizard.Battle.Tutorial.Tutorial1BattleMgr, 10f));
		}

		[Fact]
		public void UserBetweenTutorialBattlesStartsAgainOnTheAreaSelectAtThatStep()
		{
			Home.NewUser("Aoi");
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			// Step 11 (the first battle won): its chapter's scenario after the battle leads to the second battle.
			user.TutorialStep = 11;
			Wizard.SoftwareReset.exec();
			Assert.True(Home.Reach(Camera + "/Title"));
			Player.Game.Click(Camera + "/Title/TapToStartButton");
			string chapter = Camera + "/AreaSelect/ChapterListScrollView/chapterlist_01";
			Assert.True(Home.Reach(chapter, 60f));
			Assert.Null(Player.Game.Find(Camera + "/AreaSelect/ChapterListScrollView/chapterlist_02"));
			Runtime.Run(5f);
			Player.Game.Click(chapter);
			Home.Press(Wizard.Data.SystemText.Get("Dia_ChapterSelect_001_Button"));
			Assert.True(Runtime.RunUntil(() => Text(Scenario + "/m_labelMessage") == "Well done. Another rival is waiting.", 30f));
			Player.Game.Click(Scenario + "/m_objSkipBtn");
			Home.Press(Wizard.Data.SystemText.Get("Scenario_0004"));
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is Wizard.Battle.Tutorial.Tutorial2BattleMgr, 10f));
			// Step 21 (the second battle won): its chapter goes straight to the third battle, the one with the mulligan.
			user.TutorialStep = 21;
			Wizard.SoftwareReset.exec();
			Assert.True(Home.Reach(Camera + "/Title"));
			Player.Game.Click(Camera + "/Title/TapToStartButton");
			chapter = Camera + "/AreaSelect/ChapterListScrollView/chapterlist_02";
			Assert.True(Home.Reach(chapter, 60f));
			Runtime.Run(5f);
			Player.Game.Click(chapter);
			Home.Press(Wizard.Data.SystemText.Get("Dia_ChapterSelect_001_Button"));
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is Wizard.Battle.Tutorial.Tutorial3BattleMgr, 10f));
		}
	}
}
