// The scene table, part: the social views (UI/Friend, UI/Profile, UI/Ranking), UIManager's friend template, and the room
// invitation parts (the room's RoomInviteFriend, the home page's invitation mark and the two invitation lists), with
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
			Runtime.RegisterPrefab("Template/MyPageUINew/InviteReceiveDialogPrefab", InviteList("RoomInviteReceiveDialog", "RoomInviteReceiveDialog", "RoomInviteFriendColum", "RoomBattle_0003"));
			Runtime.RegisterPrefab("Template/RoomInviteFriend/_FriendDialogPrefab", InviteList("RoomInviteDialog", "Wizard.RoomMatch.RoomInviteDialog", "RoomInviteFriendColum", "RoomBattle_0058").Then(go =>
				Point(go, "Wizard.RoomMatch.RoomInviteDialog", "_inviteCheckDialogPrefab", Resources.Load<GameObject>("Template/Friend/FriendInfoObject"))));
		}

		/// <summary>Adds to a button's onClick the call of a method of a component (by its type) on another object.</summary>
		static void OnClick(GameObject button, GameObject target, string type, string method)
		{
			button.GetComponent<UIButton>().onClick.Add(new EventDelegate(target.GetComponent(T(type)) as MonoBehaviour, method));
		}

		/// <summary>The friend view: the category menu (friends, sent and received requests, played together, search), the
		/// wrapped list of rows (FriendData, each pointing back at the view) with the requests' cancel-all and reject-all buttons
		/// (the search hides the list and them), the search input and the dialog's player card.</summary>
		static ObjectSpec Friend()
		{
			const string F = "Wizard.UIFriend.Friend", M = "Wizard.UIFriend.FriendCategoryMenu";
			return O("Friend", F).With(
				O("CategoryMenu", M).With(FriendCategories.Select(b => Button(b).With(O("Label", "UILabel"))).Concat(new[] { O("MenuCursor"), O("PopSprite", "UISprite").With(O("PopLabel", "UILabel")) }).ToArray()),
				O("ScrollObject").With(O("ScrollAreaObject"), O("ScrollContentsObject", "UISprite").With(
					O("ScrollViewObject", "UIPanel", "UIScrollView").With(O("WrapContents", "UIWrapContent").With(Enumerable.Range(0, 5).Select(i => FriendRow("Row" + i)).ToArray()),
						O("WrapScrollbarSize", "WrapContentsScrollBarSize", "UIWidget"))),
					O("ScrollBarObject", "UIScrollBarWrapContent").With(O("Bar", "UISprite")),
					O("AllSendApplyRemoveButton", "UIButton", "TweenColor", "UnityEngine.BoxCollider").With(O("AllSendApplyRemoveLabel", "UILabel")),
					O("AllGetApplyRemoveButton", "UIButton", "TweenColor", "UnityEngine.BoxCollider").With(O("AllGetApplyRemoveLabel", "UILabel"))),
				O("PlayerSearchObject").With(O("UIInputObject", "UIInput", "UnityEngine.BoxCollider"), Button("PlayerSearchButton").With(O("PlayerSearchButtonLabel", "UILabel"))),
				O("NoneObject", "UISprite").With(O("NoneLabel", "UILabel"))
			).Do(go => {
				Under(go, "ScrollObject", "CategoryTitleLabel", "CategoryNumber");   // the list's heading goes with it
				GameObject menu = go.transform.Find("CategoryMenu").gameObject;
				Point(menu, M, "FriendScript", go);
				Point(menu, M, "InitButton", menu.transform.Find("FriendButton").gameObject);
				Point(menu, M, "PopLabel", menu.transform.Find("PopSprite/PopLabel").gameObject);
				Set(menu, M, "ButtonObject", FriendCategories.Select(b => menu.transform.Find(b).gameObject).ToArray());
				string[] ids = { "OtherFriend_0002", "OtherFriend_0003", "OtherFriend_0004", "OtherFriend_0006", "OtherFriend_0001", "OtherFriend_0001", "Dia_Friend_009_Button", "Dia_Friend_005_Button" };
				Set(go, F, "StaticTextLabel", FriendCategories.Select(b => "CategoryMenu/" + b + "/Label").Concat(new[] { "PlayerSearchObject/PlayerSearchButton/PlayerSearchButtonLabel", "ScrollObject/AllSendApplyRemoveButton/AllSendApplyRemoveLabel", "ScrollObject/AllGetApplyRemoveButton/AllGetApplyRemoveLabel" })
					.Select((p, i) => new Wizard.UIFriend.Friend.LabelInfo { Label = go.transform.Find(p).GetComponent<UILabel>(), TextId = ids[i] }).ToArray());   // the fixed labels and their texts
				string[] calls = { "FriendButtonCallBack", "ApplyButtonCallBack", "ApplyReceivedButtonCallBack", "BattleButtonCallBack", "SearchButtonCallBack" };
				for (int i = 0; i < calls.Length; i++) OnClick(menu.transform.Find(FriendCategories[i]).gameObject, menu, M, calls[i]);
				foreach (string p in new[] { "ScrollObject/ScrollContentsObject", "ScrollObject/ScrollAreaObject", "ScrollObject/ScrollContentsObject/ScrollViewObject", "ScrollObject/ScrollBarObject",
					"NoneObject/NoneLabel", "ScrollObject/AllSendApplyRemoveButton", "ScrollObject/AllGetApplyRemoveButton", "ScrollObject/AllSendApplyRemoveButton/AllSendApplyRemoveLabel", "ScrollObject/AllGetApplyRemoveButton/AllGetApplyRemoveLabel", "PlayerSearchObject/UIInputObject", "PlayerSearchObject/PlayerSearchButton",
					"PlayerSearchObject/PlayerSearchButton/PlayerSearchButtonLabel", "ScrollObject/ScrollContentsObject/ScrollViewObject/WrapContents", "ScrollObject/ScrollContentsObject/ScrollViewObject/WrapScrollbarSize" })
					Point(go, F, p.Substring(p.LastIndexOf('/') + 1), go.transform.Find(p).gameObject);
				Point(go, F, "FriendInfoObject", Resources.Load<GameObject>("Template/Friend/FriendInfoObject"));
				GameObject wrap = go.transform.Find("ScrollObject/ScrollContentsObject/ScrollViewObject/WrapContents").gameObject;
				Clip(go.transform.Find("ScrollObject/ScrollContentsObject/ScrollViewObject").gameObject, wrap);
				Point(go.transform.Find("ScrollObject/ScrollContentsObject/ScrollViewObject/WrapScrollbarSize").gameObject, "WrapContentsScrollBarSize", "wrapContent", wrap);
				foreach (Transform row in wrap.transform) Point(row.gameObject, "Wizard.UIFriend.FriendData", "FriendClass", go);
				var input = go.transform.Find("PlayerSearchObject/UIInputObject").GetComponent<UIInput>();
				input.onChange.Add(new EventDelegate(go.GetComponent(T(F)) as MonoBehaviour, "PlayerSearchInputOnChange"));
				OnClick(go.transform.Find("PlayerSearchObject/PlayerSearchButton").gameObject, go, F, "SearchButtonClickCallback");
				OnClick(go.transform.Find("ScrollObject/AllSendApplyRemoveButton").gameObject, go, F, "FriendApplyAllRemoveButtonCallBack");
				OnClick(go.transform.Find("ScrollObject/AllGetApplyRemoveButton").gameObject, go, F, "FriendGetApplyAllRemoveButtonCallBack");
			});
		}

		/// <summary>A list's clipped scroll view: its five rows of 100 fill the clip area from its top, so none wraps round.</summary>
		static void Clip(GameObject scrollView, GameObject wrap)
		{
			UIPanel list = scrollView.GetComponent<UIPanel>();
			list.clipping = UIDrawCall.Clipping.SoftClip;
			list.baseClipRegion = new Vector4(0, 0, 1000, 500);
			wrap.transform.localPosition = new Vector3(0, 200, 0);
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
				GameObject main = go.transform.Find("_mainPage").gameObject;   // the points' labels sit under the root the rank shows
				Under(main, "_obj_battlePointRoot", "_label_headline_BP", "_label_BP", "_label_headline_nextBP", "_label_nextBP", "_sprite_BPGauge");
				Under(main, "_obj_masterPointRoot", "_label_headline_MP", "_label_MP");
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

		/// <summary>The home page's invitation mark (a button opening the received list) and the list's prefab.</summary>
		static void SocialHome(GameObject myPage)
		{
			GameObject icon = myPage.transform.Find("InviteIcon").gameObject;
			icon.AddComponent<UIButton>();
			icon.AddComponent<BoxCollider>();
			OnClick(icon, myPage, "MyPageUINew", "OnClickInviteIcon");
			Point(myPage, "MyPageUINew", "InviteReceiveDialogPrefab", Resources.Load<GameObject>("Template/MyPageUINew/InviteReceiveDialogPrefab"));
		}

		/// <summary>The room's invitation part (RoomInviteFriend beside the room view): the invite button, the normal and
		/// invite-cancel button groups, the opponent's side it greys while an invited friend is awaited, the friend list prefab.</summary>
		static void SocialRoom(GameObject room)
		{
			const string I = "Wizard.RoomMatch.RoomInviteFriend";
			GameObject invite = new GameObject("InviteFriend");
			invite.transform.SetParent(room.transform, false);
			Component part = invite.AddComponent(T(I));
			foreach (string f in new[] { "_NormalButtonRootObject", "_InviteCancelButtonRootObject", "_InviteButtonObject" }) {
				GameObject child = new GameObject(f);
				child.transform.SetParent(invite.transform, false);
				if (f != "_NormalButtonRootObject") { child.AddComponent<UIButton>(); child.AddComponent<BoxCollider>(); }
				Field(part, f).SetValue(part, child);
			}
			Field(part, "_GlayOutRootObject").SetValue(part, room.transform.Find("m_enemyInfo").gameObject);
			Field(part, "_roomUI").SetValue(part, room.GetComponent(T("Wizard.RoomMatch.RoomUI")));
			Field(part, "_FriendDialogPrefab").SetValue(part, Resources.Load<GameObject>("Template/RoomInviteFriend/_FriendDialogPrefab"));
			OnClick(invite.transform.Find("_InviteButtonObject").gameObject, invite, I, "OnInviteFriendButton");
			OnClick(invite.transform.Find("_InviteCancelButtonRootObject").gameObject, invite, I, "OnClickInviteCancel");
		}

		/// <summary>A list of players in a dialog (the room invitation lists): the wrapped rows, each with its button (its fixed label) and
		/// underline, in a clipped scroll view, with the scroll bar and area the list hides when all rows fit.</summary>
		static ObjectSpec InviteList(string name, string type, string row, string buttonTextId)
		{
			return O(name, type).With(O("ScrollViewObject", "UIPanel", "UIScrollView").With(
					O("WrapContents", "UIWrapContent").With(Enumerable.Range(0, 5).Select(i => O("Row" + i, row).With(Button("ButtonObject").With(Caption("ButtonLabel", buttonTextId)))
						.Do(go => Point(go, row, "ButtonLabel", go.transform.Find("ButtonObject/ButtonLabel").gameObject))).ToArray()),
					O("WrapScrollbarSize", "WrapContentsScrollBarSize", "UIWidget")),
				O("ScrollBarObject", "UIScrollBarWrapContent").With(O("Bar", "UISprite")), O("ScrollAreaObject")).Do(go => {
				GameObject wrap = go.transform.Find("ScrollViewObject/WrapContents").gameObject;
				Clip(go.transform.Find("ScrollViewObject").gameObject, wrap);
				Point(go, type, "WrapContents", wrap);
				Point(go, type, "WrapScrollbarSize", go.transform.Find("ScrollViewObject/WrapScrollbarSize").gameObject);
				Point(go.transform.Find("ScrollViewObject/WrapScrollbarSize").gameObject, "WrapContentsScrollBarSize", "wrapContent", wrap);
			});
		}
	}
}
