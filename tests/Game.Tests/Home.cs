// Boots a new user past the tutorial (the debug menu's tutorial tool, as TitleTests does) to the home page, with the
// first-visit tips already seen, so that every home menu is open.
using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>A test class that boots the game: its own data folder, what a fresh process starts with (the debug boot to the
	/// title, no load/index answer, the title's download not done), and the game shut down after each test.</summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			Cute.BootApp.BootScene = "Title";
			Runtime.DataFolder = data;
			Wizard.Data.Load.data = null;
			Global.IS_LOAD_ALLDONE = false;
			// as a new process starts: a tutorial test left mid-battle (its battle never disposed) keeps its ordered draws
			BattleMgrBase.isRandomDraw = true;
		}

		public virtual void Dispose()
		{
			Cute.BootApp.BootScene = null;
			Runtime.LogHandler = null;
			Player.Game.Shutdown();
			try { Directory.Delete(data, true); } catch (IOException) { }
		}
	}

	public static class Home
	{
		public const string Camera = "_Game/UIRoot/CameraUI", Dialog = "_Game/frontLayer/DialogClose(Clone)", Page = Camera + "/MyPage";

		public static bool Reach(string path, float seconds = 30f) { return Runtime.RunUntil(() => Player.Game.Find(path) != null, seconds); }

		/// <summary>Clicks an object once it shows, then runs a second.</summary>
		public static void Click(string path)
		{
			Assert.True(Reach(path), "no " + path);
			Player.Game.Click(path);
			Runtime.Run(1f);
		}

		public static string Text(string path) { return Player.Game.Find(path).GetComponent<UILabel>().text; }

		/// <summary>Clicks the open dialog's first button once it shows the expected text on that button.</summary>
		public static void Press(string buttonText)
		{
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Dialog + "/button1_Label") != null && Text(Dialog + "/button1_Label") == buttonText, 20f));
			Player.Game.Click(Dialog + "/button1");
			Runtime.Run(1f);
		}

		/// <summary>The exceptions logged since NewUser: there should be none on the way to a job.</summary>
		public static readonly System.Collections.Generic.List<string> Exceptions = new System.Collections.Generic.List<string>();

		/// <summary>A new user to the Prologue: the title tap, terms, policy, name, download.</summary>
		public static void NewUser(string name)
		{
			SignUp(name);
			Press("OK");
			Assert.True(Reach(Camera + "/Prologue", 60f));
		}

		/// <summary>The title tap, the terms and the policy agreed, the name given.</summary>
		public static void SignUp(string name)
		{
			Exceptions.Clear();
			Runtime.LogHandler = (message, stack, type) => { if (type == UnityEngine.LogType.Exception) Exceptions.Add(message + "\n" + stack); };
			Player.Game.Boot();
			Assert.True(Reach(Camera + "/Title"));
			Player.Game.Click(Camera + "/Title/TapToStartButton");
			Press("Agree");
			Press("Agree");
			Assert.True(Reach(Dialog + "/DialogInput(Clone)/Input"));
			Player.Game.Type(Dialog + "/DialogInput(Clone)/Input", name);
			Player.Game.Click(Dialog + "/button1");
			Runtime.Run(1f);
		}

		/// <summary>A new user past the tutorial on the home page, done loading (no loading screen left).</summary>
		public static void Open(string name = "Aoi", bool tipsSeen = true)
		{
			NewUser(name);
			Runtime.Run(2f);
			DebugMenu.main.OnClickToolTutorialTest();
			Assert.True(Runtime.RunUntil(() => Wizard.Data.Load.data.user_tutorial.tutorial_step == 100, 10f));
			if (tipsSeen) Wizard.PlayerPrefsWrapper.SetValue(Wizard.PlayerPrefsWrapper.FIRST_TIPS, int.MaxValue.ToString());
			Wizard.SoftwareReset.exec();
			Assert.True(Reach(Camera + "/Title"));
			Player.Game.Click(Camera + "/Title/TapToStartButton");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Page + "/NameFrameRoot/NameFrame/UserNameLabel") != null
				&& Text(Page + "/NameFrameRoot/NameFrame/UserNameLabel") == name && !Player.Game.Tree().Contains("LoadingInScene(Clone)"), 60f));
			Assert.Empty(Exceptions);
		}
	}
}
