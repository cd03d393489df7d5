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
	}
}
