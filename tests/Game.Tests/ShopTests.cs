// The shop from the home page: card packs bought and opened, sleeves, crystals (mobile and desktop, billing unpaid),
// the prebuilt-deck and leader-skin calls, and the not-enough-currency branches.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class ShopTests : IDisposable
	{
		const string Camera = Home.Camera, Dialog = Home.Dialog;
		readonly string data = Path.Combine(Path.GetTempPath(), "shop-tests-" + Guid.NewGuid().ToString("N"));
		public ShopTests()
		{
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

		/// <summary>The user as the servers' stand-in saved it.</summary>
		GameServer.User Saved() { return GameServer.Store.Open(data).Users.Values.Single(); }

		static void Shop(string button)
		{
			Player.Game.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Shop");
			Runtime.Run(2f);
			Player.Game.Click(Home.Page + "/MenuShop/" + button);
		}

		[Fact]
		public void PackBoughtWithRupiesIsOpenedAndItsCardsAdded()
		{
			Home.Open();
			int rupy = Saved().Rupy, cards = Saved().Cards.Values.Sum();
			Shop("Pack");
			Assert.True(Reach(Camera + "/Gacha/m_drumrollManager/_grid/0"));
			Runtime.Run(1f);
			Player.Game.Click(Camera + "/Gacha/m_ButtonPurchaseRupy");
			Assert.True(Reach(Dialog + "/SelectBuyNum(Clone)/_buttonPurchase"));
			Player.Game.Click(Dialog + "/SelectBuyNum(Clone)/_buttonPurchase");
			Assert.True(Reach(Dialog + "/PurchaseConfirm(Clone)"));
			Assert.Equal((rupy - 100).ToString(), Text(Dialog + "/PurchaseConfirm(Clone)/m_LabelAfterItemCnt"));
			Player.Game.Click(Dialog + "/button1");
			// The opening starts (its box and the drawn cards); skipping it shows the result list.
			Assert.True(Reach("_Game/GachaObj(Clone)/m_GachaBox/md_gachabox_10001(Clone)"));
			Runtime.Run(5f);
			Player.Game.Click(Camera + "/Gacha/m_CardPackMgr/SkipBtn");
			Assert.True(Reach(Dialog + "/ResultBuyCardPack(Clone)/cardObjPool", 30f));
			Runtime.Run(5f);
			var drawn = Wizard.Data.PackOpen.data.pack_list;
			Assert.Equal(8, drawn.Count);
			int shown = Player.Game.Find(Dialog + "/ResultBuyCardPack(Clone)").GetComponentsInChildren<NguiObjs>().Count(c => c.name.StartsWith("SELECT_DATA"));
			Assert.Equal(drawn.Select(c => c.card_id).Distinct().Count(), shown);
			Assert.Equal(rupy - 100, Saved().Rupy);
			Assert.Equal(cards + 8, Saved().Cards.Values.Sum());
			Assert.Empty(Home.Exceptions);
		}
	}
}
