// The scene table, part: cards and decks: the deck list (UI/DeckList) with its rows, deck dialog and new-deck menu.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterDecks()
		{
			Runtime.RegisterPrefab("UI/DeckList", DeckList());
			Runtime.RegisterPrefab("UI/DeckCardEdit", DeckCardEdit());
			Runtime.RegisterPrefab("UI/CardAllList", CardAllList());
			Runtime.RegisterPrefab("Effect2D/cmn_craft_track_1", O("cmn_craft_track_1"));   // the red ether's track when a card is crafted or dismantled
		}

		/// <summary>Labels named Label0..Label(n-1).</summary>
		static ObjectSpec[] Labels(int n) { return Enumerable.Range(0, n).Select(i => O("Label" + i, "UILabel")).ToArray(); }

		static string[] Names(string prefix, int n) { return Enumerable.Range(0, n).Select(i => prefix + i).ToArray(); }

		static void Textures(GameObject go, params string[] paths) { go.GetComponent<NguiObjs>().textures = Parts<UITexture>(go, paths); }

		/// <summary>The deck list view: a row template for a deck (labels 1 name, 2 state; objs 0 the incomplete mark; textures 0 the sleeve),
		/// for the new-deck slot and for an empty slot, the deck dialog (labels 0-6, objs 0 cost curve and 1 class level bar, textures 0-5,
		/// buttons 0 deck code, 1 sleeve, 2 rename), the window frame (buttons 0-1 the page arrows, objs 0 the flick area) and the new-deck menu.</summary>
		static ObjectSpec DeckList()
		{
			Template("DeckListUI", "_deckEditDialogOriginal", O("DeckEditDialog", "NguiObjs").With(Labels(7).Concat(Enumerable.Range(0, 6).Select(i => O("Texture" + i, "UITexture")))
				.Concat(new[] { CostCurve(), O("ClassLevel", "UIProgressBar"), Button("DeckCode"), Button("Sleeve"), Button("Rename") }).ToArray())
				.Do(go => { Objs(go, new[] { "CostCurve", "ClassLevel" }, null, Names("Label", 7), new[] { "DeckCode", "Sleeve", "Rename" }); Textures(go, Names("Texture", 6)); }));
			Template("DeckListUI", "m_DeckCreateMenuPrefab", O("DeckCreateMenu", "DeckCreateMenuUI", "UIWidget").With(Button("m_btnCreateNew"), Button("m_btnCopy"), Button("m_btnDeckCode")));
			Template("DeckListUI", "_cardDetailPrefab", CardDetail());
			Template("DeckListUI", "_sleeveSelectOriginal", O("SleeveSelection", "SleeveSelection").With(O("Objs", "NguiObjs").With(
				O("List", "UITable"), O("Frame"), O("Scroll", "UIScrollView"), O("Selected"), O("Chosen", "UITexture"), O("Item", "UITexture", "UIButton", "UnityEngine.BoxCollider"), O("Name", "UILabel"))
				.Do(go => { Objs(go, new[] { "List", "Frame", "Scroll", "Selected" }, null, new[] { "Name" }, null); Textures(go, "Chosen", "Item"); go.transform.Find("Item").gameObject.SetActive(false); })));
			Template("DeckListUI", "_deckPreviewPrefab", O("DeckPreview", "UICardList").With(O("_itemTemplate", "NguiObjs").With(Labels(3).Concat(new[] { O("Header", "UITexture") }).ToArray())
				.Do(go => { Objs(go, null, null, Names("Label", 3), null); Textures(go, "Header"); }), Button("_closeButton")));
			Template("DeckListUI", "_deckSleeveOriginal", O("DeckSleeve", "NguiObjs"));
			return O("DeckList", "DeckListUI", "UIPanel").With(
				O("m_DeckExistOrigin", "NguiObjs", "UIButton", "UITexture", "DeckIndex", "UnityEngine.BoxCollider").With(Labels(3).Concat(new[] { O("Incomplete"), O("Sleeve", "UITexture") }).ToArray())
					.Do(go => { Objs(go, new[] { "Incomplete" }, null, Names("Label", 3), null); Textures(go, "Sleeve"); }),
				O("m_DeckNewOrigin", "NguiObjs", "UIButton", "DeckIndex", "UnityEngine.BoxCollider"),
				O("m_DeckEmptyOrigin", "NguiObjs", "DeckIndex"),
				O("dialogWindowBase", "NguiObjs").With(Button("Left"), Button("Right"), O("FlickArea"))
					.Do(go => Objs(go, new[] { "FlickArea" }, null, null, new[] { "Left", "Right" })),
				O("TabeleBase"), O("m_DeckListTable", "UIGrid"), O("m_DefDeckListTable", "UIGrid"),
				O("Radios").With(O("Radio0", "UISprite"), O("Radio1", "UISprite"))
			).Do(go => {
				Prefabs(go, "DeckListUI");
				Under(go, "TabeleBase", "m_DeckListTable", "m_DefDeckListTable");
				Set(go, "DeckListUI", "Radios", Parts<UISprite>(go, "Radios/Radio0", "Radios/Radio1"));
			});
		}

		/// <summary>The card detail (CardDetailUI) with CardMake: the shadow with its texture, the captions and the values
		/// (0 tribe, 1 class, 2 red ether held, 3 got by dismantling, 4 used by crafting, 5 owned); the rest is the fill's.</summary>
		static ObjectSpec CardDetail()
		{
			Template("CardDetailUI", "PurchaseConfirmPrefab", O("PurchaseConfirm", "Wizard.PurchaseConfirm"));
			return O("CardDetail", "CardDetailUI", "CardMake").With(O("CardShadow").With(O("ShadowTexture", "UITexture")),
				O("Labels").With(Labels(15)), O("Values").With(Labels(6))).Do(go => {
					Prefabs(go, "CardDetailUI");
					Set(go, "CardDetailUI", "Labels", Parts<UILabel>(go, Names("Labels/Label", 15)));
					Set(go, "CardDetailUI", "LabelsValue", Parts<UILabel>(go, Names("Values/Label", 6)));
				});
		}

		/// <summary>The filter (FilterController): the settings panel (DeckDisplaySettings: 9 cost, 9 class, 5 type and 4 rarity buttons) and OK/cancel.</summary>
		static ObjectSpec Filter(string name)
		{
			string[] cost = Names("Cost/CostButton", 9), cls = Names("Class/ClassButton", 9), type = Names("Type/TypeButton", 5), rarity = Names("Type/RarityButton", 4);
			return O(name, "FilterController").With(O("m_settings", "DeckDisplaySettings").With(
					O("Cost").With(Names("CostButton", 9).Select(b => Button(b)).ToArray()),
					O("Class").With(Names("ClassButton", 9).Select(b => O(b, "UIButton", "UITexture", "UnityEngine.BoxCollider")).ToArray()),
					O("Type").With(Names("TypeButton", 5).Concat(Names("RarityButton", 4)).Select(b => Button(b)).ToArray())).Do(go => {
						Set(go, "DeckDisplaySettings", "CostButtons", Parts<UIButton>(go, cost));
						Set(go, "DeckDisplaySettings", "ClassButtons", Parts<UIButton>(go, cls));
						Set(go, "DeckDisplaySettings", "TypeButtons", Parts<UIButton>(go, type));
						Set(go, "DeckDisplaySettings", "RarityButtons", Parts<UIButton>(go, rarity));
					}),
				Button("m_okButton"), Button("m_cancelButton"));
		}

		/// <summary>The deck editor: the state scene with the deck-edit and card-drag states (the drop areas: the deck on the left, the
		/// owned cards on the right), the deck and page grids, the card template (touched through its collider), the filter, the name,
		/// count and page labels and the buttons.</summary>
		static ObjectSpec DeckCardEdit()
		{
			var sleeve = O("m_sleeveOriginal", "UITexture", "UnityEngine.BoxCollider").Do(go => go.GetComponent<BoxCollider>().size = new Vector3(160f, 220f, 1f));
			sleeve.Active = false;
			return O("DeckCardEdit", "Wizard.DeckCardEdit.DeckCardEditUI").With(
				O("m_stateScene", "MecanimSceneBase"),
				O("m_stateDeckEdit", "Wizard.DeckCardEdit.DeckCardEditUI_State_DeckEdit"),
				O("m_stateCardDrag", "Wizard.DeckCardEdit.DeckCardEditUI_State_CardDrag").With(Area("m_areaInDeck", -320f), Area("m_areaOutDeck", 320f))
					.Do(go => { Set(go, "Wizard.DeckCardEdit.DeckCardEditUI_State_CardDrag", "m_closeStateName_Insert", "Insert"); Set(go, "Wizard.DeckCardEdit.DeckCardEditUI_State_CardDrag", "m_closeStateName_Remove", "Remove"); }),
				O("m_deckRoot", "Wizard.DeckCardEdit.DeckCardEditUI_Positioning"), O("m_pageRoot", "Wizard.DeckCardEdit.DeckCardEditUI_Positioning"),
				sleeve, Filter("m_filter"),
				Button("m_saveButton"), Button("m_autoButton"), Button("m_nameButton"), Button("m_filterButton"), Button("m_nextPageButton"), Button("m_prevPageButton")
			).Do(go => {
				GameObject edit = go.transform.Find("m_stateDeckEdit").gameObject, drag = go.transform.Find("m_stateCardDrag").gameObject;
				Point(edit, "Wizard.DeckCardEdit.DeckCardEditUI_State_DeckEdit", "m_scene", go);
				Point(edit, "Wizard.DeckCardEdit.DeckCardEditUI_State_DeckEdit", "m_stateCardDrag", drag);
				Point(edit, "Wizard.DeckCardEdit.DeckCardEditUI_State_DeckEdit", "m_deckPositioning", go.transform.Find("m_deckRoot").gameObject);
				Point(edit, "Wizard.DeckCardEdit.DeckCardEditUI_State_DeckEdit", "m_pagePositioning", go.transform.Find("m_pageRoot").gameObject);
				Point(drag, "Wizard.DeckCardEdit.DeckCardEditUI_State_CardDrag", "m_scene", go);
				Point(drag, "Wizard.DeckCardEdit.DeckCardEditUI_State_CardDrag", "m_stateDeckEdit", edit);
				go.transform.Find("m_deckRoot").localPosition = new Vector3(-560f, 240f, 0f);
				go.transform.Find("m_pageRoot").localPosition = new Vector3(80f, 240f, 0f);
			});
		}

		/// <summary>A drop area of the card drag: half the screen, at x.</summary>
		static ObjectSpec Area(string name, float x)
		{
			return O(name, "UnityEngine.BoxCollider").Do(go => { go.transform.localPosition = new Vector3(x, 0f, 0f); go.GetComponent<BoxCollider>().size = new Vector3(640f, 720f, 1f); });
		}

		/// <summary>The cost curve: a bar (with its count) for each cost 0 to 8 and over.</summary>
		static ObjectSpec CostCurve()
		{
			return O("CostCurve", "CostCurveUI").With(Names("Bar", 9).Select(b => O(b, "UISprite")).Concat(Names("Count", 9).Select(c => O(c, "UILabel"))).ToArray()).Do(go => {
				Set(go, "CostCurveUI", "_bars", Parts<UISprite>(go, Names("Bar", 9)).Cast<UIWidget>().ToArray());
				Set(go, "CostCurveUI", "_countLabels", Parts<UILabel>(go, Names("Count", 9)));
			});
		}

		/// <summary>The card list: the card grid and its card template, the page buttons, the counts, the filter and search, the list and
		/// craft tabs, and the sell-all view (its rarity rows: labels 0 rarity, 1 cards, 2 red ether) with CardMake beside.</summary>
		static ObjectSpec CardAllList()
		{
			Template("CardAllListUI", "CardDetailPrefab", CardDetail());
			var sleeve = O("SleeveOriginal", "UITexture");
			sleeve.Active = false;
			var sellAll = O("SellAll", "UnityEngine.BoxCollider").With(Names("Rarity", 4).Select(r => O(r, "NguiObjs").With(Labels(3)).Do(go => Objs(go, null, null, Names("Label", 3), null)))
				.Concat(Names("Value", 3).Select(v => O(v, "UILabel"))).ToArray());
			sellAll.Active = false;
			return O("CardAllList", "CardAllListUI", "CardMake").With(
				O("AllCardGrid", "Wizard.DeckCardEdit.DeckCardEditUI_Positioning"), sleeve, sellAll,
				Button("BtnNextPage"), Button("BtnPrevPage"), O("BtnNextPageGrayout"), O("BtnPrevPageGrayout"), Button("CardSortingButton"), Button("BtnSellAll"),
				Button("BtnCardList"), Button("BtnCardCraft"), O("CardShadow", "UITexture"), O("_searchInput", "UIInput", "UnityEngine.BoxCollider").With(O("Label", "UILabel")),
				O("Sell").With(Labels(3)), Filter("Filter")
			).Do(go => {
				Prefabs(go, "CardAllListUI");
				Set(go, "CardAllListUI", "SellAllDialogObjs", Parts<NguiObjs>(go, Names("SellAll/Rarity", 4)));
				Set(go, "CardAllListUI", "LabelsValueSell", Parts<UILabel>(go, Names("SellAll/Value", 3)));
				Set(go, "CardAllListUI", "LabelsSell", Parts<UILabel>(go, Names("Sell/Label", 3)));
			});
		}
	}
}
