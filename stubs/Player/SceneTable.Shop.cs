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
			Runtime.RegisterPrefab("UI/Gacha", O("Gacha", "GachaUI").With(
				O("m_CardPackMgr", "CardPackManager").With(O("TouchObj", "NguiObjs").With(O("Label", "UILabel")).Do(go => Objs(go, null, null, new[] { "Label" }, null))),
				O("m_RateButton", "UIButton", "UnityEngine.BoxCollider"))
				.Do(go => {
					Prefabs(go, "GachaUI");
					Calls(go.transform.Find("m_RateButton").gameObject, go.GetComponent(T("GachaUI")), "OnBtnShowGachaRate", go.transform.Find("m_RateButton").gameObject);
				}));
			Template("GachaUI", "CardDetailPrefab", O("CardDetail", "CardDetailUI"));
			Template("GachaUI", "m_PrefabDialogPurchaseConfirm", O("PurchaseConfirm", "Wizard.PurchaseConfirm"));
			Template("GachaUI", "m_PrefabDialogSelectBuyNumber", O("SelectBuyNum", "Wizard.GachaSelectBuyNumPopup").Do(go => {
				Component popup = go.GetComponent(T("Wizard.GachaSelectBuyNumPopup"));
				Calls(Part(go, popup, "_buttonPurchase"), popup, "OnBtnPurchase");
				Calls(Part(go, popup, "_buttonMax"), popup, "OnBtnMax");
			}));
			Template("GachaUI", "m_PrefabDialogResult", O("ResultBuyCardPack", "Wizard.GachaResultBuyCardPack"));
			Runtime.RegisterPrefab("Gacha/GachaObj", O("GachaObj", "GachaObj").With(O("m_ClanLabels")));
		}

		/// <summary>The object a component's field holds (its own child, made by the fill).</summary>
		static GameObject Part(GameObject go, Component c, string field)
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
