// From the title to the first view: the title steps' dialogs, a new user's way to the Prologue, a returning user's
// home page with the server's data, and the recovery prompt.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class TitleTests : IDisposable
	{
		const string Camera = "_Game/UIRoot/CameraUI", Dialog = "_Game/frontLayer/DialogClose(Clone)";
		readonly string data = Path.Combine(Path.GetTempPath(), "title-tests-" + Guid.NewGuid().ToString("N"));

		public TitleTests()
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

		static bool Reach(string path, float seconds = 30f) { return Runtime.RunUntil(() => Player.Game.Find(path) != null, seconds); }

		static string Text(string path) { return Player.Game.Find(path).GetComponent<UILabel>().text; }

		static void Tap()
		{
			Assert.True(Reach(Camera + "/Title"));
			Player.Game.Click(Camera + "/Title/TapToStartButton");
		}

		/// <summary>Clicks the open dialog's first button once it shows the expected text on that button.</summary>
		static void Press(string buttonText)
		{
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Dialog + "/button1_Label") != null && Text(Dialog + "/button1_Label") == buttonText, 20f));
			Player.Game.Click(Dialog + "/button1");
			Runtime.Run(1f);
		}

		/// <summary>A new user: agrees to the terms and the policy, gives a name (then the download is offered).</summary>
		static void NewUser(string name)
		{
			Player.Game.Boot();
			Tap();
			Press("Agree");
			Press("Agree");
			Assert.True(Reach(Dialog + "/DialogInput(Clone)/Input"));
			Player.Game.Type(Dialog + "/DialogInput(Clone)/Input", name);
			Player.Game.Click(Dialog + "/button1");
			Runtime.Run(1f);
		}

		[Fact]
		public void NewUserPassesNameInputAndGoesToThePrologue()
		{
			NewUser("Aoi");
			Press("OK");
			Assert.True(Reach(Camera + "/Prologue", 60f));
			Assert.Equal("Aoi", Wizard.Data.Load.data.user_info.name);
			Assert.Equal(1, Wizard.Data.Load.data.user_tutorial.tutorial_step);
		}

		[Fact]
		public void UserWhoseTutorialIsDoneReachesTheHomePageWithTheServersData()
		{
			NewUser("Aoi");
			Press("OK");
			Assert.True(Reach(Camera + "/Prologue", 60f));
			DebugMenu.main.OnClickToolTutorialTest();
			Assert.True(Runtime.RunUntil(() => Wizard.Data.Load.data.user_tutorial.tutorial_step == 100, 10f));
			Wizard.SoftwareReset.exec();
			Tap();
			string name = Camera + "/MyPage/NameFrameRoot/NameFrame/UserNameLabel";
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(name) != null && Text(name) == "Aoi", 60f));
			Assert.Equal(Wizard.Data.Load.data.user_crystal_count.total_crystal.ToString(), Text(Camera + "/MyPage/TopBase/CrystalNumberLabel"));
			Assert.Equal(Wizard.Data.Load.data.user_crystal_count.rupy.ToString(), Text(Camera + "/MyPage/TopBase/FreeCrystalNumberLabel"));
		}

		[Fact]
		public void RecoveryPromptShowsWhenARecoveryFileExists()
		{
			Directory.CreateDirectory(Application.persistentDataPath + "/recovery");
			File.WriteAllText(Application.persistentDataPath + "/recovery/recovery_single.json", "{}");
			NewUser("Aoi");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Dialog + "/DetailMsg") != null && Text(Dialog + "/DetailMsg") == Wizard.Data.SystemText.Get("Title_0019"), 20f));
		}
	}
}
