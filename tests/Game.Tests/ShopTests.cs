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
	public class ShopTests : GameTest
	{
		const string Camera = Home.Camera, Dialog = Home.Dialog;

		/// <summary>
		/// The phone crystal test switches Application.platform to Android, and that setting is
		/// static, so it is put back to the desktop player here before the base teardown. Without
		/// this, later tests would run as if on a phone.
		/// </summary>
		public override void Dispose()
		{
			Application.platform = RuntimePlatform.WindowsPlayer;
			base.Dispose();
		}

		/// <summary>
		/// A wrapper for Home.Reach with a 30-second default, so the shop paths read shorter.
		/// </summary>
		static bool Reach(string path, float seconds = 30f) { return Home.Reach(path, seconds); }

		static string Text(string path) { return Home.Text(path); }

		/// <summary>The user as the servers' stand-in saved it.</summary>
		GameServer.User Saved() { return GameServer.Store.Open(data).Users.Values.Single(); }

		/// <summary>The home page with its notice (the information page it opens) closed.</summary>
		static void Open()
		{
			Home.Open();
			Home.Press("Close");
		}

		/// <summary>
		/// Opens the footer's Shop menu, then presses the named button under MenuShop ("Pack" or
		/// "Sleeve" here).
		/// </summary>
		static void Shop(string button)
		{
			Player.Game.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Shop");
			// The two seconds let the shop menu come up before its button is clicked.
			Runtime.Run(2f);
			Player.Game.Click(Home.Page + "/MenuShop/" + button);
		}

		[Fact]
		public void PacksBoughtWithRupiesAreOpenedAndTheirCardsAddedAndPaged()
		{
			Open();
			// These are the baselines for the final checks. Each pack costs 100 rupies and adds 8
			// cards, as the assertions below require.
			int rupy = Saved().Rupy, cards = Saved().Cards.Values.Sum();
			Shop("Pack");
			Assert.True(Reach(Camera + "/Gacha/m_drumrollManager/_grid/0"));
			Runtime.Run(1f);
			// The odds page.
			Player.Game.Click(Camera + "/Gacha/m_RateButton");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Dialog + "/titleLabel") != null && Text(Dialog + "/titleLabel") == Wizard.Data.SystemText.Get("Shop_0004"), 10f));
			// url is a private field of WebViewObject, so it is read by reflection.
			var url = typeof(WebViewObject).GetField("url", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			// The wait passes once any web view's url contains the odds path. The ?? "" keeps a
			// view whose url is still null from failing in Contains.
			Assert.True(Runtime.RunUntil(() => UnityEngine.Object.FindObjectsOfType<WebViewObject>().Any(w => ((string)url.GetValue(w) ?? "").Contains("/information/gacharate")), 10f));
			Home.Press("Close");
			Player.Game.Click(Camera + "/Gacha/m_ButtonPurchaseRupy");
			Assert.True(Reach(Dialog + "/SelectBuyNum(Clone)/_buttonPurchase"));
			Player.Game.Click(Dialog + "/SelectBuyNum(Clone)/_buttonMax");   // as many packs as the rupies pay for (at most 10)
			int packs = int.Parse(Text(Dialog + "/SelectBuyNum(Clone)/_labelBuyNum"));
			// Integer division: with 750 rupies, Max gives min(7, 10) = 7 packs; with 5000 it
			// stops at 10.
			Assert.Equal(Math.Min(rupy / 100, 10), packs);
			Player.Game.Click(Dialog + "/SelectBuyNum(Clone)/_buttonPurchase");
			Assert.True(Reach(Dialog + "/PurchaseConfirm(Clone)"));
			// The label shows the rupies left after the purchase: 750 - 100 * 7 = 50.
			Assert.Equal((rupy - 100 * packs).ToString(), Text(Dialog + "/PurchaseConfirm(Clone)/m_LabelAfterItemCnt"));
			Player.Game.Click(Dialog + "/button1");
			// The opening starts (its box and the drawn cards); skipping it shows the result list.
			Assert.True(Reach("_Game/GachaObj(Clone)/m_GachaBox/md_gachabox_10001(Clone)"));
			// The opening runs for a while before Skip, so the skip happens mid-animation.
			Runtime.Run(5f);
			Player.Game.Click(Camera + "/Gacha/m_CardPackMgr/SkipBtn");
			Assert.True(Reach(Dialog + "/ResultBuyCardPack(Clone)/cardObjPool", 30f));
			Runtime.Run(5f);
			var drawn = Wizard.Data.PackOpen.data.pack_list;
			// pack_list holds one entry per drawn card: 7 packs give 56.
			Assert.Equal(8 * packs, drawn.Count);
			// The drawn cards (each once) fill more than a page (the rarities' grids): Next shows the second, Prev the first again.
			const string Result = Dialog + "/ResultBuyCardPack(Clone)";
			// Joins the sorted first-label texts of the cards in the grid-named containers into
			// one string, so two pages compare regardless of the order their cards sit in.
			Func<string> shown = () => string.Join(",", Player.Game.Find(Result).GetComponentsInChildren<NguiObjs>().Where(c => c.transform.parent.name.StartsWith("grid")).Select(c => c.labels[0].text).OrderBy(n => n));
			string first = shown();
			// On the first page there is no Prev button; it only appears after Next.
			Assert.Null(Player.Game.Find(Result + "/m_buttonPrev"));
			Player.Game.Click(Result + "/m_buttonNext");
			Runtime.Run(5f);
			Assert.NotNull(Player.Game.Find(Result + "/m_buttonPrev"));
			Assert.NotEqual(first, shown());
			Player.Game.Click(Result + "/m_buttonPrev");
			Runtime.Run(5f);
			Assert.Equal(first, shown());
			Assert.Equal(rupy - 100 * packs, Saved().Rupy);
			// Saved().Cards maps cards to counts, so the sum is the total number of cards owned.
			Assert.Equal(cards + 8 * packs, Saved().Cards.Values.Sum());
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void PackResultPagedForwardBackAndForwardAgainWhileTheNextPageLoadsShowsIt()
		{
			Open();
			Shop("Pack");
			Assert.True(Reach(Camera + "/Gacha/m_drumrollManager/_grid/0"));
			Runtime.Run(1f);
			Player.Game.Click(Camera + "/Gacha/m_ButtonPurchaseRupy");
			Assert.True(Reach(Dialog + "/SelectBuyNum(Clone)/_buttonPurchase"));
			Player.Game.Click(Dialog + "/SelectBuyNum(Clone)/_buttonMax");
			Player.Game.Click(Dialog + "/SelectBuyNum(Clone)/_buttonPurchase");
			Assert.True(Reach(Dialog + "/PurchaseConfirm(Clone)"));
			Player.Game.Click(Dialog + "/button1");
			Assert.True(Reach("_Game/GachaObj(Clone)/m_GachaBox/md_gachabox_10001(Clone)"));
			Runtime.Run(5f);
			Player.Game.Click(Camera + "/Gacha/m_CardPackMgr/SkipBtn");
			Assert.True(Reach(Dialog + "/ResultBuyCardPack(Clone)/cardObjPool", 30f));
			Runtime.Run(5f);
			// Next starts the third page's load in the background; Prev and Next again, before it ends, show the second page once more.
			const string Result = Dialog + "/ResultBuyCardPack(Clone)";
			Func<string> shown = () => string.Join(",", Player.Game.Find(Result).GetComponentsInChildren<NguiObjs>().Where(c => c.transform.parent.name.StartsWith("grid")).Select(c => c.labels[0].text).OrderBy(n => n));
			// No time passes between these clicks, so Prev and Next land while the third page is
			// still loading. The page read right after Next must still show after Prev and Next
			// again.
			Player.Game.Click(Result + "/m_buttonNext");
			string second = shown();
			Player.Game.Click(Result + "/m_buttonPrev");
			Player.Game.Click(Result + "/m_buttonNext");
			Assert.Equal(second, shown());
			// Lets the background load finish before paging on.
			Runtime.Run(5f);
			// the third page then shows as loaded once
			Player.Game.Click(Result + "/m_buttonNext");
			Runtime.Run(5f);
			Assert.NotEqual(second, shown());
			// The third page must hold cards, not empty grids.
			Assert.NotEqual("", shown());
			Assert.Empty(Home.Exceptions);
		}

		/// <summary>Whether an open dialog shows the text (the dialogs stack under one name).</summary>
		static bool Shows(string text)
		{
			// Looks through every label under frontLayer, not one path, because stacked dialogs
			// share a name. It matches only labels named DetailMsg whose text is exactly the given
			// text.
			return Player.Game.Find("_Game/frontLayer").GetComponentsInChildren<UILabel>().Any(l => l.name == "DetailMsg" && l.text == text);
		}

		/// <summary>The home page's crystal button lists the products; the first one bought is answered unpaid.</summary>
		void BuyCrystalsUnpaid(string answer)
		{
			Open();
			// Both the saved total and the client's count must still equal this after the unpaid
			// answer.
			int crystals = Saved().TotalCrystal;
			Player.Game.Click(Home.Page + "/TopBase/BuyCrystalButton");
			// The 310 row appearing is the sign that the product list has been filled.
			Assert.True(Reach(Dialog + "/BuyCrystal(Clone)/_grid/crystal_310"));
			Assert.Equal(crystals.ToString(), Text(Dialog + "/BuyCrystal(Clone)/_crystalLabel"));
			Assert.StartsWith("60 Crystals", Text(Dialog + "/BuyCrystal(Clone)/_grid/crystal_60/Label"));
			// The settlement button opens a dialog titled by Shop_0077; it is closed before the
			// 60-crystal product is picked.
			Player.Game.Click(Dialog + "/BuyCrystal(Clone)/FundSettlementButton");
			Assert.True(Runtime.RunUntil(() => Player.Game.Find("_Game/frontLayer").GetComponentsInChildren<UILabel>().Any(l => l.name == "titleLabel" && l.text == Wizard.Data.SystemText.Get("Shop_0077")), 10f));
			Player.Game.Click(Dialog + "#1/button1");
			Player.Game.Click(Dialog + "/BuyCrystal(Clone)/_grid/crystal_60");
			Player.Game.Click(Dialog + "/button1");
			// answer is the system text key that the platform's unpaid reply should show.
			Assert.True(Runtime.RunUntil(() => Shows(Wizard.Data.SystemText.Get(answer)), 10f));
			Assert.Equal(crystals, Saved().TotalCrystal);
			Assert.Equal(crystals, Wizard.PlayerStaticData.UserCrystalCount);
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void CrystalsOnAPhoneAreListedAndAPurchaseIsAnsweredUnpaid()
		{
			// Dispose restores the desktop platform afterwards.
			Application.platform = RuntimePlatform.Android;
			BuyCrystalsUnpaid("Shop_0084");
			Assert.Equal("", Saved().PaymentStarted);   // started, then cancelled
		}

		[Fact]
		public void CrystalsOnTheDesktopAreListedAndAPurchaseIsAnsweredUnpaid()
		{
			BuyCrystalsUnpaid("Shop_0085");
			Assert.Equal("crystal_60", Saved().PaymentStarted);
		}

		const string Sleeves = Camera + "/CardSleevePurchasePage/SleeveScrollView/WrapContent";

		/// <summary>The sleeve shop from the home page's Shop → Sleeve → supply button.</summary>
		static void SleeveShop()
		{
			Shop("Sleeve");
			Assert.True(Reach(Home.Page + "/MenuShop/Info/SupplyButton"));
			Player.Game.Click(Home.Page + "/MenuShop/Info/SupplyButton");
			// The plates fill in after the list loads, so the shop is only ready once Plate finds
			// the first product.
			Assert.True(Runtime.RunUntil(() => Plate("Class Sleeves I") != null, 30f));
			Runtime.Run(1f);
		}

		/// <summary>The plate showing the product.</summary>
		static string Plate(string product)
		{
			var wrap = Player.Game.Find(Sleeves);
			// Returns null while the wrap is missing or no filled plate matches, so RunUntil can
			// poll it. A plate whose ProductInfo is still null is passed over.
			var plate = wrap == null ? null : wrap.GetComponentsInChildren<CardSleevePlate>().FirstOrDefault(p => p.ProductInfo != null && p.ProductInfo.name == product);
			// The plate is addressed by its object name under the wrap content.
			return plate == null ? null : Sleeves + "/" + plate.name;
		}

		/// <summary>Buys the product from its plate, paying with rupies or crystals, and confirms.</summary>
		static void BuySleeve(string product, string pay)
		{
			// Callers open the sleeve shop first, so Plate finds the product.
			Player.Game.Click(Plate(product) + "/m_BtnBuy");
			// pay names the buy-means button: m_buttonRupy or m_buttonCrystal.
			Assert.True(Reach(Dialog + "/SelectBuyMeans(Clone)/" + pay));
			Player.Game.Click(Dialog + "/SelectBuyMeans(Clone)/" + pay);
		}

		[Fact]
		public void SleeveBoughtWithRupiesIsOwnedShownAndSetOnADeck()
		{
			Open();
			int rupy = Saved().Rupy;
			var owned = Saved().Sleeves;
			SleeveShop();
			BuySleeve("Class Sleeves I", "m_buttonRupy");
			Assert.True(Reach(Dialog + "/PurchaseConfirm(Clone)"));
			// This sleeve costs 2000 rupies, so the confirm dialog shows the balance minus 2000.
			Assert.Equal((rupy - 2000).ToString(), Text(Dialog + "/PurchaseConfirm(Clone)/m_LabelAfterItemCnt"));
			Player.Game.Click(Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => Shows(Wizard.Data.SystemText.Get("Dia_PurchaseSuccess_001_Body", "Class Sleeves I")), 20f));
			Assert.True(Runtime.RunUntil(() => Player.Game.Find(Plate("Class Sleeves I") + "/m_LabelPurchased") != null, 20f));
			Assert.Null(Player.Game.Find(Plate("Class Sleeves I") + "/m_BtnBuy"));
			Assert.Equal(rupy - 2000, Saved().Rupy);
			// The top bar shows rupies on the label named FreeCrystalNumberLabel.
			Assert.Equal((rupy - 2000).ToString(), Text(Home.Page + "/TopBase/FreeCrystalNumberLabel"));   // the top bar's rupies
			// Assert.Equal compares sequences in order: the purchase must append sleeves 2 and 3
			// after those already owned.
			Assert.Equal(owned.Concat(new[] { 2, 3 }), Saved().Sleeves);
			// Set on a deck: the deck dialog hides its sleeve button (the code's own choice), so the call SleeveSelection's
			// decision makes is sent here.
			var save = new Wizard.DeckUpdateTask();
			// The deck update is sent and completed before the sleeve set, because Send waits for
			// each task in turn.
			save.SetParameter(1, 1, "Forest", 0, new int[0]);
			Send(save);
			var set = new Wizard.SleeveSetTask();
			set.SetParameter(1, 2);
			Send(set);
			// Both the client's deck data and the saved deck must carry sleeve 2.
			Assert.Equal(2, GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(1).GetDeckSleeveID());
			Assert.Equal(2, Saved().Decks[1].SleeveId);
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void NotEnoughCrystalsShowTheShortageInTheSleeveShopAndForPacks()
		{
			Open();
			var owned = Saved().Sleeves;
			SleeveShop();
			BuySleeve("Class Sleeves I", "m_buttonCrystal");
			Assert.True(Reach(Dialog + "/PurchaseConfirm(Clone)"));
			Player.Game.Click(Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => Shows(Wizard.Data.SystemText.Get("Dia_PurchaseSuccess_001_Body", "Class Sleeves I")), 20f));
			Home.Press("OK");
			BuySleeve("Class Sleeves III", "m_buttonCrystal");
			Assert.True(Reach(Dialog + "/PurchaseConfirm(Clone)"));
			Player.Game.Click(Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => Shows(Wizard.Data.SystemText.Get("Dia_PurchaseSuccess_001_Body", "Class Sleeves III")), 20f));
			Home.Press("OK");
			// Two crystal purchases spend every crystal, so the next crystal price can't be paid.
			Assert.Equal(0, Saved().TotalCrystal);
			// 200 crystals asked, none held: the shortage, and no purchase.
			BuySleeve("Class Sleeves II", "m_buttonCrystal");
			Assert.True(Runtime.RunUntil(() => Shows(Wizard.Data.SystemText.Get("Dia_CrystalShortage_001_Body")), 10f));
			Assert.Null(Player.Game.Find(Dialog + "/PurchaseConfirm(Clone)"));
			// The two successful purchases appended 2, 3 and then 6, 7, 8; the refused one added
			// none.
			Assert.Equal(owned.Concat(new[] { 2, 3, 6, 7, 8 }), Saved().Sleeves);
			// The day's crystal pack (50) the same.
			Home.Press("OK");
			// Leaves the sleeve page by its back button before opening the pack shop.
			Player.Game.Click(Camera + "/CardSleevePurchasePage/TopBar(Clone)/BackButton");
			Shop("Pack");
			Assert.True(Reach(Camera + "/Gacha/m_drumrollManager/_grid/0"));
			Runtime.Run(1f);
			Player.Game.Click(Camera + "/Gacha/m_ButtonPurchaseDaily");
			Assert.True(Runtime.RunUntil(() => Shows(Wizard.Data.SystemText.Get("Dia_CrystalShortage_001_Body")), 10f));
			Assert.Null(Player.Game.Find(Dialog + "/PurchaseConfirm(Clone)"));
			Assert.Empty(Home.Exceptions);
		}

		/// <summary>Sends a task as the game does (the pages that would send it have no opener) and waits for its success.</summary>
		static void Send(Cute.NetworkTask task)
		{
			bool done = false;
			// done flips when Connect calls back. The callback's argument is not checked, so the
			// wait ends on any reply within ten seconds.
			Cute.Toolbox.NetworkManager.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, c => done = true));
			Assert.True(Runtime.RunUntil(() => done, 10f));
		}

		[Fact]
		public void PrebuiltDeckCallsListBuyAndFindAnEmptySlot()
		{
			Open();
			var shop = new Wizard.Scripts.Network.Data.TaskData.BuildDeckPurchase.BuildDeckPurchaseInfoTask();
			shop.SetParameter();
			Send(shop);
			// Single throws unless exactly one series with exactly one product is listed.
			var product = Wizard.Data.BuildDeckPurchaseInfo.seriesList.Single().productList.Single();
			Assert.Equal(1500, product.saleInfo.costRupy);
			// The product's card counts add up to a 40-card deck.
			Assert.Equal(40, product.cardList.Sum(c => c._number));
			int rupy = Saved().Rupy, owned = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().Values.Sum();
			var buy = new Wizard.Scripts.Network.Data.TaskData.BuildDeckPurchase.BuildDeckBuyTask();
			buy.SetParameter(product.product_id, Wizard.ShopCommonUtility.SalesType.rupy);
			Send(buy);
			Assert.Equal(rupy - 1500, Saved().Rupy);
			// The rupy cost must show both in the saved user and in the client's loaded data.
			Assert.Equal(rupy - 1500, Wizard.Data.Load.data.user_crystal_count.rupy);
			Assert.Equal(owned + 40, GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().Values.Sum());
			// The info is requested again, because the first reply came before the purchase.
			// purchase_num_current must then read 1.
			Send(shop);
			Assert.Equal(1, Wizard.Data.BuildDeckPurchaseInfo.seriesList.Single().productList.Single().purchase_num_current);
			var empty = new Wizard.EmptyDeckInfoTask();
			empty.SetParameter();
			Send(empty);
			Assert.Equal(GameServer.Decks.EmptyNo(Saved()), Wizard.Data.EmptyDeckInfo.EmptyDeckID);
		}

		[Fact]
		public void LeaderSkinCallsBuyOneThenTheRestOfTheSeriesAndMarkThemAcquired()
		{
			Open();
			var dataMgr = GameMgr.GetIns().GetDataMgrIns();
			// Skin 2 starts unowned, so the checks after the series purchase show a change.
			Assert.False(dataMgr.GetCharaPrmBySkinId(2).IsAcquired);
			int crystals = Saved().TotalCrystal;
			var single = new Wizard.Scripts.Network.Data.TaskData.SkinPurchase.SkinBuySingleTask();
			single.SetParameter(301, Wizard.ShopCommonUtility.SalesType.crystal);
			Send(single);
			// A single skin bought with crystals lowers the client's total by 300.
			Assert.Equal(crystals - 300, Wizard.Data.Load.data.user_crystal_count.total_crystal);
			var rest = new Wizard.Scripts.Network.Data.TaskData.SkinPurchase.SkinBuyMultiRewardTask();
			rest.SetParameter(1);
			Send(rest);
			// After the series reward, the saved skins are 1 and 2, in that order.
			Assert.Equal(new[] { 1, 2 }, Saved().LeaderSkins);
			var info = new Wizard.LeaderSkinInfoTask();
			info.SetParameter();
			// The skin info call refreshes the client's data, so IsAcquired reads true for both
			// skins afterwards.
			Send(info);
			Assert.True(dataMgr.GetCharaPrmBySkinId(1).IsAcquired);
			Assert.True(dataMgr.GetCharaPrmBySkinId(2).IsAcquired);
			// The series reward costs no crystals beyond the single purchase's 300.
			Assert.Equal(crystals - 300, Saved().TotalCrystal);
		}
	}
}
