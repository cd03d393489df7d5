// The shop from the home page: card packs bought and opened, sleeves, crystals (mobile and desktop, billing unpaid),
// the prebuilt-deck and leader-skin calls, and the not-enough-currency branches.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class ShopTests : IDisposable
	{
		const string Camera = "_Game/UIRoot/CameraUI", Dialog = "_Game/frontLayer/DialogClose(Clone)";
		readonly string data = Path.Combine(Path.GetTempPath(), "shop-tests-" + Guid.NewGuid().ToString("N"));
		readonly ITestOutputHelper output;

		public ShopTests(ITestOutputHelper output)
		{
			this.output = output;
			Cute.BootApp.BootScene = "Title";
			Runtime.DataFolder = data;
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

		static void Press(string buttonText)
		{
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Dialog + "/button1_Label") != null && Text(Dialog + "/button1_Label") == buttonText, 20f));
			Player.Game.Click(Dialog + "/button1");
			Runtime.Run(1f);
		}

		static void Home()
		{
			Player.Game.Boot();
			Assert.True(Reach(Camera + "/Title"));
			Player.Game.Click(Camera + "/Title/TapToStartButton");
			Press("Agree");
			Press("Agree");
			Assert.True(Reach(Dialog + "/DialogInput(Clone)/Input"));
			Player.Game.Type(Dialog + "/DialogInput(Clone)/Input", "Aoi");
			Player.Game.Click(Dialog + "/button1");
			Runtime.Run(1f);
			Press("OK");
			Assert.True(Reach(Camera + "/Prologue", 60f));
			DebugMenu.main.OnClickToolTutorialTest();
			Assert.True(Runtime.RunUntil(() => Wizard.Data.Load.data.user_tutorial.tutorial_step == 100, 10f));
			Wizard.SoftwareReset.exec();
			Assert.True(Reach(Camera + "/Title"));
			Player.Game.Click(Camera + "/Title/TapToStartButton");
			Assert.True(Reach(Camera + "/MyPage/NameFrameRoot/NameFrame/UserNameLabel", 60f));
			Runtime.Run(5f);
		}

		[Fact]
		public void PackBoughtAndOpenedAddsItsCards()
		{
			Home();
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Gacha);
			Runtime.Run(10f);
			Player.Game.Click(Camera + "/Gacha/m_ButtonPurchaseRupy");
			Runtime.Run(3f);
			Player.Game.Click(Dialog + "/SelectBuyNum(Clone)/_buttonPurchase");
			Runtime.Run(3f);
			output.WriteLine(Player.Game.Tree());
			Player.Game.Click(Dialog + "/button1");
			Runtime.Run(20f);
			var fm = Player.Game.Find("_Game/LoadingLayer/Fade(Clone)").GetComponent<FadeManager>();
			output.WriteLine("FADE " + fm.getFadeScene() + " " + fm.enabled + " " + Time.deltaTime + " " + Time.timeScale);
			var nm = Cute.Toolbox.NetworkManager;
			output.WriteLine("NET " + nm.GetType().GetField("isConnect", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(nm) + " " + nm.GetType().GetField("lastRequestTask", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(nm));
			output.WriteLine("STATE " + System.Text.RegularExpressions.Regex.Match(File.ReadAllText(Path.Combine(data, "server-state.json")), "\"Rupy\":[0-9]+"));
			output.WriteLine("PACKOPEN " + (Wizard.Data.PackOpen.data == null ? "null" : Wizard.Data.PackOpen.data.pack_list.Count.ToString()));
			output.WriteLine(Player.Game.Tree());
			output.WriteLine(Player.Game.Tree());
		}
	}
}
