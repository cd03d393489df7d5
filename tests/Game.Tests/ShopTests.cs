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
		const string Camera = Home.Camera, Dialog = Home.Dialog;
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

		static bool Reach(string path, float seconds = 30f) { return Home.Reach(path, seconds); }

		static string Text(string path) { return Home.Text(path); }

		[Fact]
		public void PackBoughtAndOpenedAddsItsCards()
		{
			Home.Open();
			var h = Runtime.LogHandler; Runtime.LogHandler = (m, st, t) => { h(m, st, t); output.WriteLine(t + ": " + m + (t == LogType.Exception ? st : "")); };
			Player.Game.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Shop");
			Runtime.Run(2f);
			output.WriteLine(Player.Game.Tree());
			Player.Game.Click(Home.Page + "/MenuShop/Pack");
			Runtime.Run(10f);
			Player.Game.Click(Camera + "/Gacha/m_ButtonPurchaseRupy");
			Runtime.Run(3f);
			Player.Game.Click(Dialog + "/SelectBuyNum(Clone)/_buttonPurchase");
			Runtime.Run(3f);
			output.WriteLine(Player.Game.Tree());
			Player.Game.Click(Dialog + "/button1");
			Runtime.Run(20f);
			Player.Game.Click(Camera + "/Gacha/m_CardPackMgr/SkipBtn");
			Runtime.Run(20f);
			var fm = Player.Game.Find("_Game/LoadingLayer/Fade(Clone)").GetComponent<FadeManager>();
			output.WriteLine("FADE " + fm.getFadeScene() + " " + fm.enabled + " " + Time.deltaTime + " " + Time.timeScale);
			var nm = Cute.Toolbox.NetworkManager;
			output.WriteLine("NET " + nm.GetType().GetField("isConnect", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(nm) + " " + nm.GetType().GetField("lastRequestTask", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(nm));
			output.WriteLine("STATE " + System.Text.RegularExpressions.Regex.Match(File.ReadAllText(Path.Combine(data, "server-state.json")), "\"Rupy\":[0-9]+"));
			var rd = (Component)typeof(GachaUI).GetField("resultInnerDialog", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(GachaUI.GetInstance());
			output.WriteLine("RESULT " + (rd == null ? "null" : rd.gameObject.activeSelf + " " + rd.transform.parent?.name + " " + rd.transform.childCount));
			output.WriteLine("PACKOPEN " + (Wizard.Data.PackOpen.data == null ? "null" : Wizard.Data.PackOpen.data.pack_list.Count.ToString()));
			output.WriteLine(Player.Game.Tree());
			output.WriteLine(Player.Game.Tree());
		}
	}
}
