// The scene table, part: the social views (UI/Friend, UI/Profile, UI/Ranking) and UIManager's friend template, with
// the components and children their code reads and the button events their prefabs wire.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static readonly string[] FriendCategories = { "FriendButton", "ApplyButton", "ApplyReceivedButton", "BattleButton", "SearchButton" };   // Friend.CATEGORY order

		static void RegisterSocial()
		{
			Template("UIManager", "friendBaseOriginal", O("FriendBase", "FriendBase"));
			Runtime.RegisterPrefab("Template/Friend/FriendInfoObject", O("FriendInfoObject", "Wizard.UIFriend.FriendDataDialog"));
			Runtime.RegisterPrefab("UI/Friend", Friend());
			RegisterProfile();
			RegisterRanking();
		}

		/// <summary>Adds to a button's onClick the call of a method of a component (by its type) on another object.</summary>
		static void OnClick(GameObject button, GameObject target, string type, string method)
		{
			button.GetComponent<UIButton>().onClick.Add(new EventDelegate(target.GetComponent(T(type)) as MonoBehaviour, method));
		}

		/// <summary>The friend view: the category menu (friends, sent and received requests, played together, search), the
		/// wrapped list of rows (FriendData, each pointing back at the view), the search input and the dialog's player card.</summary>
		static ObjectSpec Friend()
		{
			const string F = "Wizard.UIFriend.Friend", M = "Wizard.UIFriend.FriendCategoryMenu";
			return O("Friend", F).With(
				O("CategoryMenu", M).With(FriendCategories.Select(b => Button(b).With(O("Label", "UILabel"))).Concat(new[] { O("MenuCursor"), O("PopSprite", "UISprite").With(O("PopLabel", "UILabel")) }).ToArray()),
				O("ScrollObject").With(O("ScrollContentsObject", "UISprite"), O("ScrollAreaObject"),
					O("ScrollViewObject", "UIPanel", "UIScrollView").With(O("WrapContents", "UIWrapContent").With(Enumerable.Range(0, 5).Select(i => FriendRow("Row" + i)).ToArray()),
						O("WrapScrollbarSize", "WrapContentsScrollBarSize", "UIWidget")),
					O("ScrollBarObject", "UIScrollBarWrapContent").With(O("Bar", "UISprite"))),
				O("PlayerSearchObject").With(O("UIInputObject", "UIInput", "UnityEngine.BoxCollider"), Button("PlayerSearchButton").With(O("PlayerSearchButtonLabel", "UILabel"))),
				O("NoneObject", "UISprite").With(O("NoneLabel", "UILabel")),
				O("AllSendApplyRemoveButton", "UIButton", "TweenColor", "UnityEngine.BoxCollider").With(O("AllSendApplyRemoveLabel", "UILabel")),
				O("AllGetApplyRemoveButton", "UIButton", "TweenColor", "UnityEngine.BoxCollider").With(O("AllGetApplyRemoveLabel", "UILabel"))
			).Do(go => {
				GameObject menu = go.transform.Find("CategoryMenu").gameObject;
				Point(menu, M, "FriendScript", go);
				Point(menu, M, "InitButton", menu.transform.Find("FriendButton").gameObject);
				Point(menu, M, "PopLabel", menu.transform.Find("PopSprite/PopLabel").gameObject);
				Set(menu, M, "ButtonObject", FriendCategories.Select(b => menu.transform.Find(b).gameObject).ToArray());
				string[] calls = { "FriendButtonCallBack", "ApplyButtonCallBack", "ApplyReceivedButtonCallBack", "BattleButtonCallBack", "SearchButtonCallBack" };
				for (int i = 0; i < calls.Length; i++) OnClick(menu.transform.Find(FriendCategories[i]).gameObject, menu, M, calls[i]);
				foreach (string p in new[] { "ScrollObject/ScrollContentsObject", "ScrollObject/ScrollAreaObject", "ScrollObject/ScrollViewObject", "ScrollObject/ScrollBarObject",
					"NoneObject/NoneLabel", "AllSendApplyRemoveButton/AllSendApplyRemoveLabel", "AllGetApplyRemoveButton/AllGetApplyRemoveLabel", "PlayerSearchObject/UIInputObject", "PlayerSearchObject/PlayerSearchButton",
					"PlayerSearchObject/PlayerSearchButton/PlayerSearchButtonLabel", "ScrollObject/ScrollViewObject/WrapContents", "ScrollObject/ScrollViewObject/WrapScrollbarSize" })
					Point(go, F, p.Substring(p.LastIndexOf('/') + 1), go.transform.Find(p).gameObject);
				Point(go, F, "FriendInfoObject", Resources.Load<GameObject>("Template/Friend/FriendInfoObject"));
				GameObject wrap = go.transform.Find("ScrollObject/ScrollViewObject/WrapContents").gameObject;
				// Five rows of 100 fill the list's clip area from its top, so none wraps round.
				UIPanel list = go.transform.Find("ScrollObject/ScrollViewObject").GetComponent<UIPanel>();
				list.clipping = UIDrawCall.Clipping.SoftClip;
				list.baseClipRegion = new Vector4(0, 0, 1000, 500);
				wrap.transform.localPosition = new Vector3(0, 200, 0);
				Point(go.transform.Find("ScrollObject/ScrollViewObject/WrapScrollbarSize").gameObject, "WrapContentsScrollBarSize", "wrapContent", wrap);
				foreach (Transform row in wrap.transform) Point(row.gameObject, "Wizard.UIFriend.FriendData", "FriendClass", go);
				var input = go.transform.Find("PlayerSearchObject/UIInputObject").GetComponent<UIInput>();
				input.onChange.Add(new EventDelegate(go.GetComponent(T(F)) as MonoBehaviour, "PlayerSearchInputOnChange"));
				OnClick(go.transform.Find("PlayerSearchObject/PlayerSearchButton").gameObject, go, F, "SearchButtonClickCallback");
				OnClick(go.transform.Find("AllSendApplyRemoveButton").gameObject, go, F, "FriendApplyAllRemoveButtonCallBack");
				OnClick(go.transform.Find("AllGetApplyRemoveButton").gameObject, go, F, "FriendGetApplyAllRemoveButtonCallBack");
			});
		}

		/// <summary>A row of the friend list (its other parts are filled after its fields): the two buttons with their labels.</summary>
		static ObjectSpec FriendRow(string name)
		{
			return O(name, "Wizard.UIFriend.FriendData").With(Button("RightButton").With(O("RightButtonLabel", "UILabel")), Button("LeftButton").With(O("LeftButtonLabel", "UILabel")))
				.Do(go => {
					Point(go, "Wizard.UIFriend.FriendData", "RightButtonLabel", go.transform.Find("RightButton/RightButtonLabel").gameObject);
					Point(go, "Wizard.UIFriend.FriendData", "LeftButtonLabel", go.transform.Find("LeftButton/LeftButtonLabel").gameObject);
				});
		}

		/// <summary>An NguiObjs with the children "labels0..", "textures0..", "objs0.." in its arrays; setup runs after.</summary>
		static ObjectSpec Objs(string name, int labels, int textures, int objs, System.Action<GameObject> setup = null)
		{
			return LdObjs(name, labels, textures, objs).Then(setup);
		}

		static ObjectSpec Hidden(ObjectSpec spec) { spec.Active = false; return spec; }

		/// <summary>Runs a second setup after the spec's own.</summary>
		static ObjectSpec Then(this ObjectSpec spec, System.Action<GameObject> setup)
		{
			var first = spec.Setup;
			return setup == null ? spec : spec.Do(go => { if (first != null) first(go); setup(go); });
		}

		static void RegisterProfile()
		{
			const string P = "Wizard.UI.Profile.ProfileUI";
			Runtime.RegisterPrefab("Template/Profile/_partsTab", O("Tab", "Wizard.UI.Common.Tab", "UnityEngine.BoxCollider"));
			Runtime.RegisterPrefab("Template/Profile/_partsClassPageItem", O("ClassPageItem", "Wizard.UI.Profile.ClassPageItem"));
			Runtime.RegisterPrefab("Template/Profile/_partsWinNumItem", O("WinNumItem", "Wizard.UI.Profile.ClassWinNumItem"));
			// The select list's page frame (a panel with its tweens) and item (collider, select and new marks, sprite, texture, name).
			foreach (string kind in new[] { "Emblem", "Degree", "Country" }) {
				Runtime.RegisterPrefab("Template/ProfileSelectList/m_parts" + kind + "Grid", O(kind + "Grid", "NguiObjs", "UIPanel", "TweenPosition", "TweenAlpha").Do(go => {
					var n = go.GetComponent<NguiObjs>();
					n.panels = new[] { go.GetComponent<UIPanel>() };
					n.tweenPosition = go.GetComponent<TweenPosition>();
					n.tweenAlpha = go.GetComponent<TweenAlpha>();
				}));
				Runtime.RegisterPrefab("Template/ProfileSelectList/m_parts" + kind + "Package", Objs(kind + "Package", 1, 1, 4, go => {
					go.transform.Find("objs0").gameObject.AddComponent<UISprite>();
					go.transform.Find("objs0").gameObject.AddComponent<BoxCollider>();
					go.transform.Find("objs1").gameObject.AddComponent<TweenAlpha>();
					go.transform.Find("objs2").gameObject.AddComponent<TweenPosition>();
					go.transform.Find("objs2").gameObject.AddComponent<TweenAlpha>();
				}));
			}
			Runtime.RegisterPrefab("Template/Profile/m_partsSelectList", O("SelectList", "Wizard.ProfileSelectList").Do(go => {
				foreach (string f in new[] { "Emblem", "Degree", "Country" })
					foreach (string part in new[] { "Grid", "Package" }) Point(go, "Wizard.ProfileSelectList", "m_parts" + f + part, Resources.Load<GameObject>("Template/ProfileSelectList/m_parts" + f + part));
			}));
			Runtime.RegisterPrefab("UI/Profile", O("Profile", P).With(
				O("m_objPreventTouch", "UISprite"),
				Hidden(Objs("m_nguiObjsMastersMenu", 8, 2, 8, go => go.transform.Find("objs4").gameObject.AddComponent<UIGrid>())),
				Hidden(O("m_nguiObjsPastMasterRanking", "NguiObjs").With(O("ScrollView", "UIPanel", "UIScrollView", "UIGrid"), Objs("RankingItem", 7, 0, 0))
					.Do(go => go.GetComponent<NguiObjs>().objs = new[] { "ScrollView", "RankingItem" }.Select(c => go.transform.Find(c).gameObject).ToList()))
			).Do(go => {
				foreach (string f in new[] { "_partsTab", "_partsClassPageItem", "_partsWinNumItem", "m_partsSelectList" })
					Point(go, P, f, Resources.Load<GameObject>("Template/Profile/" + f));
			}));
		}

		/// <summary>The ranking view: the menu (its older copy hidden), the normal and the class list and the parts they clone.</summary>
		static void RegisterRanking()
		{
			const string R = "Wizard.UI.Ranking.RankingUI", N = "Wizard.UI.Ranking.";
			foreach (string f in new[] { "_partsMenuItem_2Labels", "_partsMenuItem_3Labels" })
				Runtime.RegisterPrefab("Template/Ranking/" + f, O("MenuItem", N + "MenuItem", "UnityEngine.BoxCollider"));
			Runtime.RegisterPrefab("Template/Ranking/_partsHeader", O("Header", N + "Header").With(O("_obj_seasonBtn", "UIButton", "UnityEngine.BoxCollider")));
			Runtime.RegisterPrefab("Template/Ranking/_partsRankingItem", O("RankingItem", N + "RankingItem"));
			Runtime.RegisterPrefab("Template/Ranking/_partsErrorMsg", O("ErrorMsg", "UILabel"));
			Runtime.RegisterPrefab("Template/Ranking/_partsClassBtn", O("ClassBtn", N + "ClassBtnItem", "UISprite", "UnityEngine.BoxCollider"));
			Runtime.RegisterPrefab("UI/Ranking", O("Ranking", R).Do(go => {
				foreach (string f in new[] { "_partsMenuItem_2Labels", "_partsMenuItem_3Labels", "_partsHeader", "_partsRankingItem", "_partsErrorMsg", "_partsClassBtn" })
					Point(go, R, f, Resources.Load<GameObject>("Template/Ranking/" + f));
			}));
		}
	}
}
