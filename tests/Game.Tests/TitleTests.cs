// From the title to the first view: the title steps' dialogs, a new user's way to the Prologue, a returning user's
// home page with the server's data, and the recovery prompt.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class TitleTests : GameTest
	{
		/// <summary>
		/// Camera is the UI root that the tested views hang under; Dialog is the dialog object
		/// whose DetailMsg label the recovery prompt is read from.
		/// </summary>
		const string Camera = "_Game/UIRoot/CameraUI", Dialog = "_Game/frontLayer/DialogClose(Clone)";
		static bool Reach(string path, float seconds = 30f) { return Home.Reach(path, seconds); }

		static string Text(string path) { return Home.Text(path); }

		[Fact]
		public void NewUserPassesNameInputAndGoesToThePrologue()
		{
			Home.NewUser("Aoi");
			Assert.Equal("Aoi", Wizard.Data.Load.data.user_info.name);
			// Name input alone leaves the loaded user data at tutorial step 1.
			Assert.Equal(1, Wizard.Data.Load.data.user_tutorial.tutorial_step);
		}

		[Fact]
		public void UserWhoseTutorialIsDoneReachesTheHomePageWithTheServersDataAndItsFirstVisitTips()
		{
			// With tipsSeen false, the home page's first-visit tips are expected to open over it.
			Home.Open("Aoi", tipsSeen: false);
			Assert.Equal(Wizard.Data.Load.data.user_crystal_count.total_crystal.ToString(), Text(Camera + "/MyPage/TopBase/CrystalNumberLabel"));
			Assert.Equal(Wizard.Data.Load.data.user_crystal_count.rupy.ToString(), Text(Camera + "/MyPage/TopBase/FreeCrystalNumberLabel"));
			Assert.True(Reach(Camera + "/FirstTips(Clone)"));
			Player.Game.Click(Camera + "/FirstTips(Clone)");
			// Closing the tips is confirmed through the MyPage tips state before OK is pressed.
			Assert.True(Runtime.RunUntil(() => !Wizard.FirstTips.IsFirstTipsOpen(Wizard.FirstTips.TipsType.MyPage), 10f));
			Home.Press("OK");
		}

		[Fact]
		public void RecoveryPromptShowsWhenARecoveryFileExists()
		{
			Directory.CreateDirectory(Application.persistentDataPath + "/recovery");
			// The recovery file has to exist before sign-up so that the title's steps meet it; an
			// empty JSON object is enough for the prompt.
			File.WriteAllText(Application.persistentDataPath + "/recovery/recovery_single.json", "{}");
			Home.SignUp("Aoi");
			// The dialog's label is found first, then its text is compared with Title_0019, within
			// 20 s.
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Dialog + "/DetailMsg") != null && Text(Dialog + "/DetailMsg") == Wizard.Data.SystemText.Get("Title_0019"), 20f));
		}
	}
}
