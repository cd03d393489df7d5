// The scene table, part: the shop: the card pack view (UI/Gacha) and what its opening loads, the sleeve shop
// (UI/CardSleevePurchasePage), and the crystal list that UIManager opens (buyCrystalOriginal).
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterShop()
		{
			// The crystal list (CreateItemList): the user's crystals, the products' grid, the row each product copies and the
			// link to the fund settlement notice.
			Template("UIManager", "buyCrystalOriginal", O("BuyCrystal", "BuyCrystal", "CreateItemList").With(O("_crystalLabel", "UILabel"), O("_grid", "UIGrid"),
				Button("_itemTemplate").With(O("Label", "UILabel")), Button("FundSettlementButton"))
				.Do(go => Calls(go.transform.Find("FundSettlementButton").gameObject, go.GetComponent(T("CreateItemList")), "OnClickFundSettlement")));
			Runtime.RegisterPrefab("UI/Gacha", O("Gacha", "GachaUI").With(
				O("m_CardPackMgr", "CardPackManager").With(O("TouchObj", "NguiObjs").With(O("Label", "UILabel")).Do(go => Objs(go, null, null, new[] { "Label" }, null))),
				O("m_RateButton", "UIButton", "UnityEngine.BoxCollider"))
				.Do(go => {
					Prefabs(go, "GachaUI");
					Calls(go.transform.Find("m_RateButton").gameObject, go.GetComponent(T("GachaUI")), "OnBtnShowGachaRate", go.transform.Find("m_RateButton").gameObject);
				}));
			Template("GachaUI", "CardDetailPrefab", CardDetail());
			Template("GachaUI", "m_PrefabDialogPurchaseConfirm", O("PurchaseConfirm", "Wizard.PurchaseConfirm"));
			Template("GachaUI", "m_PrefabDialogSelectBuyNumber", O("SelectBuyNum", "Wizard.GachaSelectBuyNumPopup").Do(go => {
				Component popup = go.GetComponent(T("Wizard.GachaSelectBuyNumPopup"));
				Calls(Part(popup, "_buttonPurchase"), popup, "OnBtnPurchase");
				Calls(Part(popup, "_buttonMax"), popup, "OnBtnMax");
			}));
			Template("GachaUI", "m_PrefabDialogResult", O("ResultBuyCardPack", "Wizard.GachaResultBuyCardPack").With(O("Indicator", "UIGrid").With(O("Base", "UIToggle")))
				.Do(go => {
					Component result = go.GetComponent(T("Wizard.GachaResultBuyCardPack"));
					Point(go, "Wizard.GachaResultBuyCardPack", "m_IndicatorBase", go.transform.Find("Indicator/Base").gameObject);
					Calls(Part(result, "m_buttonNext"), result, "OnNextButton");
					Calls(Part(result, "m_buttonPrev"), result, "OnPrevButton");
				}));
			Runtime.RegisterPrefab("UI/CardSleevePurchasePage", O("CardSleevePurchasePage", "CardSleevePurchasePage").With(
				O("SleeveScrollView", "UIScrollView", "UIPanel").With(O("WrapContent", "UIWrapContent").With(Enumerable.Range(0, 3).Select(i => SleevePlate("Plate" + i)).ToArray())),
				SleevePlate("SleevePlateTemplate"))
				.Do(go => {
					go.transform.Find("SleeveScrollView").GetComponent<UIScrollView>().movement = UIScrollView.Movement.Horizontal;
					Point(go, "CardSleevePurchasePage", "_wrapContent", go.transform.Find("SleeveScrollView/WrapContent").gameObject);
					Prefabs(go, "CardSleevePurchasePage");
				}));
			Template("CardSleevePurchasePage", "SleevePurchaseDialog", O("SelectBuyMeans", "Wizard.CardSleeveSelectBuyMeansDialog").With(SleevePictures("_sleeveTextureGrid", "UIGrid"))
				.Do(go => {
					Component dialog = go.GetComponent(T("Wizard.CardSleeveSelectBuyMeansDialog"));
					Set(go, "Wizard.CardSleeveSelectBuyMeansDialog", "_uiSleeveTextureList", Parts<UITexture>(go.transform.Find("_sleeveTextureGrid").gameObject, "0", "1", "2", "3"));
					Calls(Part(dialog, "m_buttonCrystal"), dialog, "OnPushButtonCrystal");
					Calls(Part(dialog, "m_buttonRupy"), dialog, "OnPushButtonRupy");
				}));
			Template("CardSleevePurchasePage", "_PrefabDialogPurchaseConfirm", O("PurchaseConfirm", "Wizard.PurchaseConfirm"));
			Template("CardSleevePurchasePage", "_PrefabDialogSleeveDetail", O("SleeveDetail", "Wizard.CardSleeveDetailWindow").With(SleevePictures("_sleeveTextureGrid", "UIGrid"))
				.Do(go => Set(go, "Wizard.CardSleeveDetailWindow", "_uiSleeveTextureList", Parts<UITexture>(go.transform.Find("_sleeveTextureGrid").gameObject, "0", "1", "2", "3"))));
			Runtime.RegisterPrefab("Gacha/GachaObj", O("GachaObj", "GachaObj").With(O("m_ClanLabels")));
			// What the opening loads for the servers' stand-in's pack (10001): its box (an animation) and effects, the cards' effects.
			Runtime.RegisterPrefab("PackBox/md_gachabox_10001", O("md_gachabox_10001", "UnityEngine.Animation"));
			foreach (string effect in new[] { "gch_box_idle_1_10001", "gch_box_tap_1_10001", "gch_box_shine_1_10001", "cmn_gacha_stay_2", "cmn_gacha_stay_3", "cmn_gacha_stay_4" })
				Runtime.RegisterPrefab("Effect2D/" + effect, O(effect));
			Runtime.RegisterPrefab("Effect2D/cmn_gacha_move_1", O("cmn_gacha_move_1").With(O("Trail", "UnityEngine.TrailRenderer")));
			// The 2D card that the result lists show: name, (tribe), attack, life, cost, number, (evolved), new mark; image, frame, class icon.
			string[] cardLabels = { "Name", "Tribe", "Atk", "Life", "Cost", "Number", "Evolved", "New" }, cardTextures = { "Image", "Frame", "ClassIcon" };
			Runtime.RegisterPrefab("Prefab/Cards/CardListTemplate", O("CardListTemplate", "NguiObjs", "UITexture").With(
				cardLabels.Select(l => O(l, "UILabel")).Concat(cardTextures.Select(t => O(t, "UITexture"))).Concat(new[] { O("NumberBase", "UISprite") }).ToArray())
				.Do(go => { Objs(go, null, new[] { "NumberBase" }, cardLabels, null); go.GetComponent<NguiObjs>().textures = Parts<UITexture>(go, cardTextures); }));
		}

		/// <summary>A sleeve product's plate: its name, buy button and the four sleeve pictures.</summary>
		static ObjectSpec SleevePlate(string name)
		{
			return O(name, "CardSleevePlate").With(SleevePictures("Sleeves")).Do(go => Set(go, "CardSleevePlate", "_uiSleeveTextureList", Parts<UITexture>(go.transform.Find("Sleeves").gameObject, "0", "1", "2", "3")));
		}

		/// <summary>Four sleeve pictures (0..3) under one object.</summary>
		static ObjectSpec SleevePictures(string name, params string[] types)
		{
			return O(name, types).With(Enumerable.Range(0, 4).Select(i => O(i.ToString(), "UITexture")).ToArray());
		}

		/// <summary>The object a component's field holds (its own child, made by the fill).</summary>
		static GameObject Part(Component c, string field)
		{
			object v = Field(c, field).GetValue(c);
			return v is Component ? ((Component)v).gameObject : (GameObject)v;
		}

		/// <summary>A button's onClick set in the scene: the target's method, with the given arguments.</summary>
		static void Calls(GameObject button, Component target, string method, params object[] args)
		{
			EventDelegate call = new EventDelegate((MonoBehaviour)target, method);
			for (int i = 0; i < args.Length; i++) call.parameters[i].value = args[i];
			button.GetComponent<UIButton>().onClick.Add(call);
		}
	}
}
