// Cards and decks from the home page: a new deck built in the editor and saved, renamed and deleted in the deck list, chosen
// in the deck window and copied, its code exported and imported, the card list filtered and a card dismantled and crafted;
// then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;
using Wizard.DeckCardEdit;
using Xunit;

namespace Game.Tests
{
	public class DeckTests : GameTest
	{
		const string List = Home.Camera + "/DeckList", Rows = List + "/TabeleBase/m_DeckListTable", Editor = Home.Camera + "/DeckCardEdit",
			Cards = Home.Camera + "/CardAllList", Detail = Cards + "/CardDetail(Clone)", DeckDialog = Home.Dialog + "/DeckEditDialog(Clone)";
		static DataMgr Decks { get { return GameMgr.GetIns().GetDataMgrIns(); } }

		static void Click(string path, float wait = 1f)
		{
			Assert.True(Home.Reach(path), "no " + path);
			Player.Game.Click(path);
			Runtime.Run(wait);
		}

		/// <summary>Home → Card → the given card menu button.</summary>
		static void CardMenu(string button)
		{
			Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Card");
			Click(Home.Page + "/MenuCard/" + button, 3f);
		}

		/// <summary>The deck list's new-deck row (named after the number of decks before it) → new deck → the class → the editor,
		/// filled automatically and saved.</summary>
		static void NewDeck(int classId, int decks = 0)
		{
			Click(Rows + "/" + decks + "#0");
			Click(Home.Dialog + "/DeckCreateMenu(Clone)/m_btnCreateNew", 2f);
			Click(Home.Camera + "/ClassSelectionPage/Class" + classId, 3f);
			Click(Editor + "/m_autoButton");
			Assert.Equal("40/40", Home.Text(Editor + "/m_cardCountLabel"));
			Click(Editor + "/m_saveButton", 3f);
			Assert.True(Home.Reach(Rows));
		}

		[Fact]
		public void NewDeckIsBuiltInTheEditorAndSaved()
		{
			Home.Open();
			CardMenu("Deck");
			NewDeck(1);
			DeckData deck = Decks.GetCustomDeck_UsingDeckId(1);
			Assert.Equal(40, deck.GetCardIdList().Count);
			Assert.True(deck.GetDeckIsComplete());
			Assert.All(deck.GetCardIdList(), id => Assert.Contains((int)Wizard.CardMaster.GetInstance().GetCardParameterFromId(id).Clan, new[] { 0, 1 }));
			// After a restart (the Player started again on the same data) the deck list shows it.
			Player.Game.Shutdown();
			Wizard.Data.Load.data = null;
			Global.IS_LOAD_ALLDONE = false;
			Player.Game.Boot();
			Assert.True(Home.Reach(Home.Camera + "/Title"));
			Player.Game.Click(Home.Camera + "/Title/TapToStartButton");
			Assert.True(Home.Reach(Home.Page + "/NameFrameRoot/NameFrame/UserNameLabel", 60f));
			Runtime.Run(5f);
			CardMenu("Deck");
			Assert.True(Home.Reach(Rows + "/0/Sleeve"));
			Assert.Equal(deck.GetCardIdList(), Decks.GetCustomDeck_UsingDeckId(1).GetCardIdList());
			Assert.True(Home.Exceptions.Count == 0, string.Join("\n", Home.Exceptions));
		}

		/// <summary>A card of the editor dragged by touch (press, move, lift) to a drop area of the card drag state.</summary>
		static void Drag(string card, string area)
		{
			Player.Game.Touch(card, true, UnityEngine.TouchPhase.Began);
			Player.Game.Touch(Editor + "/m_stateCardDrag/" + area, true, UnityEngine.TouchPhase.Moved);
			Player.Game.Touch(null, false, UnityEngine.TouchPhase.Ended);
			Runtime.Run(1f);
		}

		[Fact]
		public void CardsAreAddedAndRemovedByTouch()
		{
			Home.Open();
			CardMenu("Deck");
			Click(Rows + "/0#0");
			Click(Home.Dialog + "/DeckCreateMenu(Clone)/m_btnCreateNew", 2f);
			Click(Home.Camera + "/ClassSelectionPage/Class1", 3f);
			var editor = Player.Game.Find(Editor).GetComponent<DeckCardEditUI>();
			int a = editor.PagingList.Cards[0].ids, b = editor.PagingList.Cards[1].ids;
			Drag(Editor + "/m_pageRoot/Card" + a, "m_areaInDeck");
			Drag(Editor + "/m_pageRoot/Card" + b, "m_areaInDeck");
			Drag(Editor + "/m_pageRoot/Card" + b, "m_areaInDeck");
			Assert.Equal("3/40", Home.Text(Editor + "/m_cardCountLabel"));
			Drag(Editor + "/m_deckRoot/Card" + a + "(Clone)", "m_areaOutDeck");   // a copy of the page card
			Drag(Editor + "/m_deckRoot/Card" + b + "(Clone)", "m_areaInDeck");   // dropped back on the deck: stays
			Assert.Equal("2/40", Home.Text(Editor + "/m_cardCountLabel"));
			Click(Editor + "/m_saveButton", 3f);
			Assert.Equal(new[] { b, b }, Decks.GetCustomDeck_UsingDeckId(1).GetCardIdList());
			Assert.NotNull(Player.Game.Find(Rows + "/0/Incomplete"));
			Assert.Equal(Wizard.Data.SystemText.Get("Card_0070"), Home.Text(Rows + "/0/Label2"));   // incomplete, not "Update Required"
			Click(Rows + "/0", 2f);
			Click(Home.Dialog + "/button1", 3f);   // edit: the saved count
			Assert.Equal("2/40", Home.Text(Editor + "/m_cardCountLabel"));
			Assert.True(Home.Exceptions.Count == 0, string.Join("\n", Home.Exceptions));
		}

		[Fact]
		public void DeckIsRenamedAndDeleted()
		{
			Home.Open();
			CardMenu("Deck");
			NewDeck(2);
			Click(Rows + "/0", 2f);
			Click(DeckDialog + "/Rename");
			Player.Game.Type(Home.Dialog + "/DialogInput(Clone)/Input", "Knights");
			Click(Home.Dialog + "/button1", 2f);
			Home.Press("OK");
			Assert.Equal("Knights", Decks.GetCustomDeck_UsingDeckId(1).GetDeckName());
			Assert.Equal("Knights", Home.Text(Rows + "/0/Label1"));

			Click(Home.Dialog + "/button2");   // the deck dialog's delete, then its confirmation
			Click(Home.Dialog + "/button1", 2f);
			Home.Press("OK");
			Assert.True(Decks.GetCustomDeck_UsingDeckId(1).IsNoCard());
			Assert.Null(Player.Game.Find(Rows + "/0/Sleeve"));
			Assert.True(Home.Exceptions.Count == 0, string.Join("\n", Home.Exceptions));
		}

		[Fact]
		public void DeckCodeIsExportedAndImported()
		{
			Home.Open();
			CardMenu("Deck");
			NewDeck(3);
			Click(Rows + "/0", 2f);
			Click(DeckDialog + "/DeckCode", 2f);
			string code = Wizard.Data.GenerateDeckCode.deck_code;
			Assert.Equal(Wizard.Data.SystemText.Get("Card_0128", code), Home.Text(Home.Dialog + "/DetailMsg"));
			Click(Home.Dialog + "/button2");
			Click(Home.Dialog + "/CloseButton");

			Click(Rows + "/1#0");
			Click(Home.Dialog + "/DeckCreateMenu(Clone)/m_btnDeckCode");
			Player.Game.Type(Home.Dialog + "/DialogInput(Clone)/Input", code);
			Click(Home.Dialog + "/button1", 2f);
			Home.Press("OK");
			Assert.True(Home.Reach(Editor + "/m_saveButton"));
			Click(Editor + "/m_saveButton", 3f);
			DeckData copy = Decks.GetCustomDeck_UsingDeckId(2);
			Assert.Equal(3, copy.GetDeckClassID());
			Assert.Equal(Decks.GetCustomDeck_UsingDeckId(1).GetCardIdList().OrderBy(id => id), copy.GetCardIdList().OrderBy(id => id));
			Assert.True(Home.Exceptions.Count == 0, string.Join("\n", Home.Exceptions));
		}

		[Fact]
		public void SavedDeckIsChosenInTheDeckWindowAndCopied()
		{
			Home.Open();
			CardMenu("Deck");
			NewDeck(4);
			Click(Rows + "/1#0");
			Click(Home.Dialog + "/DeckCreateMenu(Clone)/m_btnCopy", 2f);
			Click(Home.Dialog + "/DeckSelect(Clone)/TabeleBase/m_DeckListTable/0", 2f);
			Click(Home.Dialog + "/button1", 3f);   // copy
			var editor = Player.Game.Find(Editor).GetComponent<DeckCardEditUI>();
			Assert.Equal(Decks.GetCustomDeck_UsingDeckId(1).GetCardIdList().OrderBy(id => id), editor.DeckList.Cards.SelectMany(c => Enumerable.Repeat(c.ids, c.cardNum)));
			Assert.Equal(CardBasePrm.ClanType.DRAGON, DeckCardEditUI.CurrentClassType);
			Assert.True(Home.Exceptions.Count == 0, string.Join("\n", Home.Exceptions));
		}

		[Fact]
		public void CardListIsFilteredAndACardDismantledAndCrafted()
		{
			Home.Open();
			CardMenu("AllList");
			Click(Cards + "/CardSortingButton");
			Click(Cards + "/Filter/m_settings/Class/ClassButton4");
			Click(Cards + "/Filter/m_okButton", 3f);
			var shown = Player.Game.Find(Cards + "/AllCardGrid").GetComponentsInChildren<CharIdx>().Select(c => c.GetCardId()).ToList();
			Assert.NotEmpty(shown);
			Assert.All(shown, id => Assert.Equal(CardBasePrm.ClanType.DRAGON, Wizard.CardMaster.GetInstance().GetCardParameterFromId(id).Clan));

			int card = shown[0], ether = Wizard.PlayerStaticData.UserRedEtherCount, owned = Decks.GetUserOwnCardData()[card];
			var param = Wizard.CardMaster.GetInstance().GetCardParameterFromId(card);
			Click(Cards + "/AllCardGrid/Card" + card, 2f);
			Click(Detail + "/ButtonSell");
			Click(Home.Dialog + "/button1", 3f);
			Assert.Equal(owned - 1, Decks.GetUserOwnCardData()[card]);
			Assert.Equal(ether + param.GetRedEther, Wizard.PlayerStaticData.UserRedEtherCount);
			Assert.Equal((owned - 1).ToString(), Home.Text(Detail + "/Values/Label5"));
			Click(Detail + "/ButtonBuy");
			Click(Home.Dialog + "/button1", 3f);
			Assert.Equal(owned, Decks.GetUserOwnCardData()[card]);
			Assert.Equal(ether + param.GetRedEther - param.UseRedEther, Wizard.PlayerStaticData.UserRedEtherCount);
			Assert.True(Home.Exceptions.Count == 0, string.Join("\n", Home.Exceptions));
		}

		/// <summary>The deck's limits in the editor (40 cards, 3 copies, the owned ones), an incomplete deck saved, crafting without enough
		/// red ether, and an unknown deck code.</summary>
		[Fact]
		public void DeckAndCraftingRules()
		{
			Home.Open();
			CardMenu("Deck");
			NewDeck(1);
			Click(Rows + "/0", 2f);
			Click(Home.Dialog + "/button1", 3f);   // edit
			var editor = Player.Game.Find(Editor).GetComponent<DeckCardEditUI>();
			Assert.Equal(40, editor.DeckList.Cards.Sum(c => c.cardNum));
			CardObject page = editor.PagingList.Cards.First(c => editor.CountCardNumInDeck(c.ids, false) < 3);
			Assert.Equal(-1, editor.InsertToDeck(page));   // the deck is full
			CardObject full = editor.DeckList.Cards.First(c => c.cardNum == 3);
			editor.RemoveFromDeck(editor.DeckList.FindWithID(page.ids) ?? editor.DeckList.Cards.First(c => c.ids != full.ids));
			Assert.Equal(-1, editor.InsertToDeck(new CardObject(page.CardObj, page.ids, editor.CountCardNumInDeck(page.ids, false))));   // every owned copy in the deck
			Assert.Equal(-1, editor.InsertToDeck(editor.PagingList.FindWithID(full.ids) ?? full));   // three copies already
			Click(Editor + "/m_saveButton", 3f);
			Assert.False(Decks.GetCustomDeck_UsingDeckId(1).GetDeckIsComplete());   // 39 cards
			Assert.NotNull(Player.Game.Find(Rows + "/0/Incomplete"));

			// An unknown code opens no editor.
			Click(Rows + "/1#0");
			Click(Home.Dialog + "/DeckCreateMenu(Clone)/m_btnDeckCode");
			Player.Game.Type(Home.Dialog + "/DialogInput(Clone)/Input", "none");
			Click(Home.Dialog + "/button1", 3f);
			Assert.Null(Player.Game.Find(Editor));

			// A legendary of the deck dismantled once leaves the deck (re-read) and cannot be crafted back with the red ether it gave.
			Click(List + "/TopBar(Clone)/BackButton", 3f);
			CardMenu("AllList");
			var inDeck = Decks.GetCustomDeck_UsingDeckId(1).GetCardIdList();
			int legend = inDeck.First(id => Wizard.CardMaster.GetInstance().GetCardParameterFromId(id).Rarity == 4 && inDeck.Count(c => c == id) == Decks.GetUserOwnCardData()[id]);
			Assert.True(Wizard.PlayerStaticData.UserRedEtherCount + Wizard.CardMaster.GetInstance().GetCardParameterFromId(legend).GetRedEther
				< Wizard.CardMaster.GetInstance().GetCardParameterFromId(legend).UseRedEther);
			Click(Cards + "/CardSortingButton");
			Click(Cards + "/Filter/m_settings/Class/ClassButton" + (int)Wizard.CardMaster.GetInstance().GetCardParameterFromId(legend).Clan);
			Click(Cards + "/Filter/m_okButton", 3f);
			Click(Cards + "/AllCardGrid/Card" + legend, 2f);
			Click(Detail + "/ButtonSell");
			Click(Home.Dialog + "/button1", 3f);
			Assert.NotNull(Player.Game.Find(Detail + "/ButtonBuy_grey"));
			Assert.Equal(Decks.GetUserOwnCardData()[legend], Decks.GetCustomDeck_UsingDeckId(1).GetCardIdList().Count(id => id == legend));
		}
	}
}
