// Story mode: home → Quest → Story → a class → its chapters on the area select → the chapter's scenario → its battle →
// story/finish → the result → the scenario after the battle → the area select with the next chapter open (the last: the Ending).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class StoryModeTests : GameTest
	{
		const string Camera = Home.Camera, Scenario = Camera + "/Scenario", Result = Camera + "/Battle/BattleContainer/BattleUIContainer/BattleResultNew";
		/// <summary>Home → Quest → Story → the first class: its area select.</summary>
		static void StorySelect()
		{
			Player.Game.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Quest");
			Runtime.Run(1f);
			Player.Game.Click(Home.Page + "/MenuQuest/Story");
			Assert.True(Home.Reach(Camera + "/ClassSelectionPage/Class1"));
			Runtime.Run(2f);
			Player.Game.Click(Camera + "/ClassSelectionPage/Class1");
		}

		static string Chapter(int index) { return Camera + "/AreaSelect/ChapterListScrollView/chapterlist_0" + index; }

		[Fact]
		public void StoryChapterGoesFromAreaSelectThroughItsBattleToTheNextChapter()
		{
			Home.Open();
			StorySelect();
			// story/info: the class's chapters, the first open; chapter 1 plays the class's default deck (story/start).
			Assert.True(Home.Reach(Chapter(0), 30f));
			Assert.Equal(Wizard.Data.Master.StoryWordDic["ST_chapter_01_01"], StoryTests.Text(Chapter(0) + "/NameLabel"));
			Assert.Null(Player.Game.Find(Chapter(1)));
			Runtime.Run(5f);
			Player.Game.Click(Chapter(0));
			Home.Press(Wizard.Data.SystemText.Get("Dia_ChapterSelect_001_Button"));
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			var quest = user.Story.Single(q => q.StoryId == 1 && q.ChapterId == 1);
			Assert.Equal(1, quest.Plays);
			// Chapter 1 opens with the class's prologue, then the scenario before the battle, then the class's story tutorial battle.
			Assert.True(Runtime.RunUntil(() => StoryTests.Text(Camera + "/Prologue/m_PrologueLabel") == Wizard.Data.SystemText.Get("Story_0021") && Player.Game.Find(Camera + "/Prologue/TapIcon") != null, 30f));
			Player.Game.Click(Camera + "/Prologue/BgArea");
			Assert.True(Runtime.RunUntil(() => StoryTests.Text(Scenario + "/m_labelMessage") == "Chapter 1 begins.", 30f));
			Assert.Equal("A rival blocks the road.", StoryTests.NextMessage());
			Runtime.Run(1f);
			Player.Game.Click(Scenario + "/m_objColliderBg");
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is Wizard.Battle.Tutorial.StoryTutorialElfBattleMgr b && b.GetState() == BattleMgrBase.STATE_TYPE.MAIN, 60f), string.Join("\n", Home.Exceptions));
			// Won (the debug menu's battle option): story/finish clears the chapter; the result's next button plays the scenario after the battle.
			DebugMenu.main.OnClickOptionBattleWin();
			Assert.True(Runtime.RunUntil(() => quest.Finish == 1, 60f), string.Join("\n", Home.Exceptions));
			// The result lists what the clear achieved (a mission and an achievement), one line after the other.
			Assert.True(Runtime.RunUntil(() => !string.IsNullOrEmpty(StoryTests.Text(Result + "/AchieveLogPanel/Label1")), 30f), string.Join("\n", Home.Exceptions));
			Assert.True(Home.Reach(Result + "/ButtonGrid/RetryBtnObj/Button", 30f));
			Assert.Equal(Wizard.Data.SystemText.Get("Story_0004"), StoryTests.Text(Result + "/ButtonGrid/RetryBtnObj/Label"));
			Player.Game.Click(Result + "/ButtonGrid/RetryBtnObj/Button");
			Assert.True(Runtime.RunUntil(() => StoryTests.Text(Scenario + "/m_labelMessage") == "Chapter 1 is over.", 30f), string.Join("\n", Home.Exceptions));
			Assert.Equal("The road goes on.", StoryTests.NextMessage());
			Runtime.Run(1f);
			Player.Game.Click(Scenario + "/m_objColliderBg");
			Assert.True(Home.Reach(Chapter(1), 30f));
			// The cleared chapter opens again: a tap on its row selects it, a second one starts it (story/start).
			Runtime.Run(10f);
			Player.Game.Click(Chapter(0));
			Player.Game.Click(Chapter(0));
			Home.Press(Wizard.Data.SystemText.Get("Dia_ChapterSelect_001_Button"));
			Assert.Equal(2, quest.Plays);
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void LastChapterWonGoesOnToTheEnding()
		{
			Home.Open();
			var user = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID);
			foreach (int cleared in new[] { 1, 2 }) user.Story.Add(new GameServer.Quest { StoryId = 1, ChapterId = cleared, Finish = 1 });
			StorySelect();
			// The third and last chapter: its summary, the deck window (a default deck), story/start, the scenario, the battle.
			Assert.True(Home.Reach(Chapter(2), 30f));
			Runtime.Run(5f);
			Player.Game.Click(Chapter(2));
			Assert.True(Home.Reach(Home.Dialog + "/DeckSelect(Clone)/TabeleBase/m_DefDeckListTable/0"));
			Player.Game.Click(Home.Dialog + "/DeckSelect(Clone)/TabeleBase/m_DefDeckListTable/0");
			Runtime.Run(1f);
			Player.Game.Click(Home.Dialog + "/button1");
			Home.Press(Wizard.Data.SystemText.Get("Dia_ChapterSelect_001_Button"));
			Assert.True(Runtime.RunUntil(() => StoryTests.Text(Scenario + "/m_labelMessage") == "Chapter 3 begins.", 30f), string.Join("\n", Home.Exceptions));
			Player.Game.Click(Scenario + "/m_objSkipBtn");
			Home.Press(Wizard.Data.SystemText.Get("Scenario_0004"));
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is SingleBattleMgr b && b.GetState() == BattleMgrBase.STATE_TYPE.MAIN, 60f), string.Join("\n", Home.Exceptions));
			DebugMenu.main.OnClickOptionBattleWin();
			var quest = user.Story.Single(q => q.StoryId == 1 && q.ChapterId == 3);
			Assert.True(Runtime.RunUntil(() => quest.Finish == 1, 60f), string.Join("\n", Home.Exceptions));
			Assert.True(Home.Reach(Result + "/ButtonGrid/RetryBtnObj/Button", 30f));
			Player.Game.Click(Result + "/ButtonGrid/RetryBtnObj/Button");
			// The scenario after the battle ends the story: the ending title types out, then the class selection shows again.
			Assert.True(Runtime.RunUntil(() => StoryTests.Text(Scenario + "/m_labelMessage") == "Chapter 3 is over.", 30f), string.Join("\n", Home.Exceptions));
			Player.Game.Click(Scenario + "/m_objColliderBg");
			Assert.True(Runtime.RunUntil(() => StoryTests.Text(Scenario + "/m_labelMessage") == "The End.", 10f));
			string ending = Scenario + "/m_objEndingRoot/EndingTitle(Clone)/MainPanel";
			Assert.True(Runtime.RunUntil(() => { Player.Game.Click(Scenario + "/m_objColliderBg"); Runtime.Run(0.5f); return Player.Game.Find(ending).GetComponent<UIPanel>().alpha == 1f; }, 10f));
			Assert.True(Home.Reach(Camera + "/ClassSelectionPage/Class1", 60f));
			Assert.Empty(Home.Exceptions);
		}

		/// <summary>Home → Story → the first class's chapter 1, its prologue and scenario skipped, up to its battle's main phase.</summary>
		static Wizard.Battle.Tutorial.StoryTutorialElfBattleMgr ChapterOneBattle()
		{
			Home.Open();
			StorySelect();
			Assert.True(Home.Reach(Chapter(0), 30f));
			Runtime.Run(5f);
			Player.Game.Click(Chapter(0));
			Home.Press(Wizard.Data.SystemText.Get("Dia_ChapterSelect_001_Button"));
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Camera + "/Prologue/TapIcon") != null, 30f));
			Player.Game.Click(Camera + "/Prologue/BgArea");
			Assert.True(Home.Reach(Scenario + "/m_objSkipBtn", 30f));
			Runtime.Run(1f);
			Player.Game.Click(Scenario + "/m_objSkipBtn");
			Home.Press(Wizard.Data.SystemText.Get("Scenario_0004"));
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is Wizard.Battle.Tutorial.StoryTutorialElfBattleMgr b && b.GetState() == BattleMgrBase.STATE_TYPE.MAIN, 60f), string.Join("\n", Home.Exceptions));
			return (Wizard.Battle.Tutorial.StoryTutorialElfBattleMgr)BattleMgrBase.GetIns();
		}

		[Fact]
		public void ChapterOneBattleTakesItsScriptedPlaysByTouchAndItsWinGoesOnToTheScenario()
		{
			var mgr = ChapterOneBattle();
			var me = mgr.BattlePlayer;
			// The first turn's popup, then the step's card: the deck's first card, drawn at the turn's start and kept in the hand.
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Dialog + "/button1") != null, 30f), string.Join("\n", Home.Exceptions));
			Player.Game.Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => mgr.IsActionTypeExecutable(Wizard.Battle.Tutorial.TutorialAction.ActionType.PLAY) && mgr.VfxMgr.IsEnd, 10f), string.Join("\n", Home.Exceptions));
			var card = me.HandCardList.Single(c => c.CardId == 100111060);
			BattleTests.Drag(BattleTests.ObjectPath(card), Camera + "/Battle/BattleContainer/Battle3DContainer/ClassRoot(Clone)#1/Collider");
			Assert.True(Runtime.RunUntil(() => me.ClassAndInPlayCardList.Contains(card) && mgr.IsActionTypeExecutable(Wizard.Battle.Tutorial.TutorialAction.ActionType.WAIT), 20f), string.Join("\n", Home.Exceptions));
			// The rest of the script, to the win; the first clear's rewards, then the tip after the win, whose OK goes on to the scenario after the battle.
			TutorialTests.PlaySteps(mgr);
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Dialog + "/button1") != null && StoryTests.Text(Home.Dialog + "/titleLabel") == Wizard.Data.SystemText.Get("Story_0029"), 60f), string.Join("\n", Home.Exceptions));
			Player.Game.Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Home.Dialog + "/button1") != null && StoryTests.Text(Home.Dialog + "/titleLabel") == "Tip 7", 10f), string.Join("\n", Home.Exceptions));
			Player.Game.Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => StoryTests.Text(Scenario + "/m_labelMessage") == "Chapter 1 is over.", 30f), string.Join("\n", Home.Exceptions));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void LostStoryBattleOffersTheRetry()
		{
			ChapterOneBattle();
			DebugMenu.main.OnClickOptionBattleLose();
			// story/finish reports the loss; the result offers the retry, which starts the chapter again (story/start).
			var quest = Player.Game.Server.Db.Get(Wizard.PlayerStaticData.UserViewerID).Story.Single(q => q.StoryId == 1 && q.ChapterId == 1);
			Assert.True(Runtime.RunUntil(() => quest.Lose == 1, 60f), string.Join("\n", Home.Exceptions));
			Assert.Equal(0, quest.Finish);
			Assert.True(Home.Reach(Result + "/ButtonGrid/HomeBtnObj/Button", 30f));
			Assert.Equal(Wizard.Data.SystemText.Get("Battle_0204"), StoryTests.Text(Result + "/ButtonGrid/HomeBtnObj/Label"));
			Player.Game.Click(Result + "/ButtonGrid/HomeBtnObj/Button");
			Assert.True(Runtime.RunUntil(() => quest.Plays == 2, 30f), string.Join("\n", Home.Exceptions));
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is Wizard.Battle.Tutorial.StoryTutorialElfBattleMgr b && b.GetState() == BattleMgrBase.STATE_TYPE.MAIN, 60f), string.Join("\n", Home.Exceptions));
			Assert.Empty(Home.Exceptions);
		}
	}
}
