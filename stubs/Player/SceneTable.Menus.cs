// The scene table, part: the home page's menus: the gift box (UI/Mail), missions (UI/Mission), the other menu as MyPageOtherButtons
// and its dialogs (item history, settings, account transfer, contact).
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterMenus()
		{
			// The gift box: a scroll view with the row template (message, reward, date; receive button; time left), receive-all and history.
			Runtime.RegisterPrefab("UI/Mail", O("Mail", "Mail").With(
				O("_scrollView", "UIScrollView", "UIPanel").With(O("_mailItem", "NguiObjs", "MailStatus", "TimeLeftUpdate").With(
					O("Message", "UILabel"), O("Reward", "UILabel"), O("Date", "UILabel"), Button("ReceiveButton").With(O("Label", "UILabel")))
					.Do(go => Objs(go, null, null, new[] { "Message", "Reward", "Date" }, new[] { "ReceiveButton" }))),
				Button("_receiveAllButton").With(O("Label", "UILabel")), Button("_historyButton").With(O("_historyLabel", "UILabel")))
				.Do(go => {
					Point(go, "Mail", "_mailItem", go.transform.Find("_scrollView/_mailItem").gameObject);
					Point(go, "Mail", "_historyLabel", go.transform.Find("_historyButton/_historyLabel").gameObject);
				}));

			// The item acquisition history (the home page's and the newer other menu's) and the legal notices' menu.
			Template("MyPageUINew", "DialogRewardScroll", RewardScroll());
			Template("Wizard.MyPageOtherButtons", "_dialogRewardScroll", RewardScroll());
			Template("Wizard.MyPageOtherButtons", "_dialogNotificationMenu", O("NotificationMenu", "Wizard.NotificationMenu").With(Button("TOS"), Button("Copyright"), Button("PrivacyPolicy"))
				.Do(go => { foreach (string b in new[] { "TOS", "Copyright", "PrivacyPolicy" }) go.transform.Find(b).GetComponent<UIButton>().onClick.Add(new EventDelegate(go.GetComponent<Wizard.NotificationMenu>(), "OnBtn" + b)); }));

			// Missions: the list's scroll view and its row template (name, progress, reward; a retire or receive button).
			Runtime.RegisterPrefab("UI/Mission", O("Mission", "Mission").With(O("m_MissionBase", "MissionBase").With(O("MissionScrollView", "UIScrollView", "UIPanel").With(
				O("ListItemObjs", "NguiObjs").With(O("Name", "UILabel"), O("Progress", "UILabel"), O("Reward", "UILabel"), Button("Button").With(O("Label", "UILabel")))
					.Do(go => Objs(go, null, null, new[] { "Name", "Progress", "Reward" }, new[] { "Button" }))))
				.Do(go => Point(go, "MissionBase", "ListItemObjs", go.transform.Find("MissionScrollView/ListItemObjs").gameObject))));

			// Settings: the rows are prefabs of their own (a toggle and a volume slider; the parent field stays unset).
			Template("UIManager", "settingBaseOriginal", O("SettingBase", "Wizard.Dialog.Setting.SettingBase").With(O("m_scrollView"))
				.Do(go => Prefabs(go, "Wizard.Dialog.Setting.SettingBase")));
			Template("Wizard.Dialog.Setting.SettingBase", "m_itemToggle", O("ItemToggle", "Wizard.Dialog.Setting.ItemToggle"));
			Template("Wizard.Dialog.Setting.SettingBase", "m_itemSlider", O("ItemSlider", "Wizard.Dialog.Setting.ItemSlider").Do(go => Unset(go, "Wizard.Dialog.Setting.ItemSlider", "m_parant")));

			// Account transfer: the code and sign-in buttons with the issue button (TransferContainer), the texts above and
			// below them, and the mail address input with the privacy policy check (InputContainer).
			Template("UIManager", "accountBaseOriginal", O("AccountBase", "Wizard.AccountBase").With(
				O("TransferContainer").With(O("ButtonGrid", "UIGrid").With(Labelled("BtnTransferCode"), Labelled("BtnGameCenter"), Labelled("BtnGoogle"), Labelled("BtnFaceBook")), Labelled("ButtonGetCode")),
				O("TopContainer").With(O("CommonLabelTop", "UILabel")), O("TitleContainer").With(O("AccountInfoTop", "UILabel"), O("AccountInfoBtm", "UILabel")),
				O("OtherContainer").With(O("CommonLabelBtm", "UILabel")),
				O("InputContainer").With(O("UserInputArea", "UIInput", "UnityEngine.BoxCollider"), O("CheckBoxPrivacyPolicy", "UIToggle", "UnityEngine.BoxCollider"),
					O("CheckBoxPrivacyPolicyLabel", "UILabel"), Labelled("ButtonOpenPrivacyPolicy")))
				.Do(go => {
					foreach (string path in new[] { "TransferContainer/ButtonGrid", "TransferContainer/ButtonGrid/BtnTransferCode", "TransferContainer/ButtonGrid/BtnGameCenter", "TransferContainer/ButtonGrid/BtnGoogle",
						"TransferContainer/ButtonGrid/BtnFaceBook", "TransferContainer/ButtonGetCode", "TopContainer/CommonLabelTop", "TitleContainer/AccountInfoTop", "TitleContainer/AccountInfoBtm",
						"OtherContainer/CommonLabelBtm", "InputContainer/UserInputArea", "InputContainer/CheckBoxPrivacyPolicy", "InputContainer/CheckBoxPrivacyPolicyLabel", "InputContainer/ButtonOpenPrivacyPolicy" })
						Point(go, "Wizard.AccountBase", path.Substring(path.LastIndexOf('/') + 1), go.transform.Find(path).gameObject);
				}));

			// Contact: four check rows (user id, app version, OS version, device), each a check button and its label.
			Template("UIManager", "_support", O("Support", "DialogSupport").With(O("_table", "UITable").With(Enumerable.Range(0, 4).Select(i =>
				O("Row" + i).With(O("Check", "UIButton", "UISprite", "UnityEngine.BoxCollider").Do(go => go.GetComponent<UISprite>().spriteName = "btn_check_off"), O("Label", "UILabel"))).ToArray())));
		}

		static readonly string[] PoolButtons = { "Replay", "SwitchLanguage", "CodeInput", "PortalSite", "OffcialSite", "Shutdown" };   // MyPageOtherButtons' buttons the older menu lacks

		/// <summary>The home page's other menu (MenuSetting) is also the newer MyPageOtherButtons: its buttons are the menu's own, the
		/// menu is its grid, and the buttons only it has wait in its pool (those it lists move into the grid, the rest stay hidden).</summary>
		static ObjectSpec OtherMenu(ObjectSpec menu)
		{
			const string type = "Wizard.MyPageOtherButtons";
			menu.Components = menu.Components.Concat(new[] { type, "MyPageOtherButtonMove", "UIGrid" }.Select(T)).ToArray();
			menu.Children = menu.Children.Concat(new[] { O("_buttonPool").With(PoolButtons.Select(b => Button(b)).ToArray()) }).ToArray();
			System.Action<GameObject> setup = menu.Setup;
			menu.Setup = go => {
				setup(go);
				Prefabs(go, type);
				Point(go, type, "_girdButtons", go);
				Point(go, type, "_labelVideoHosting", go.transform.Find("VideoHosting/Label").gameObject);
				Point(go, "MyPageOtherButtonMove", "_myPageOtherBtns", go);
				foreach (string b in new[] { "Profile", "Ranking", "Setting", "Help", "GameGuide", "ItemHistory", "Achievement", "Data", "AccountConnect", "Contact", "Notification", "VideoHosting", "ReturnTitle" })
					Point(go, type, "_btn" + (b == "ItemHistory" ? "ItemsHistory" : b), go.transform.Find(b).gameObject);
				Component buttons = go.GetComponent(T(type));
				foreach (string b in PoolButtons) {
					GameObject button = go.transform.Find("_buttonPool/" + b).gameObject;
					Point(go, type, "_btn" + b, button);
					button.GetComponent<UIButton>().onClick.Add(new EventDelegate((MonoBehaviour)buttons, "OnBtn" + b));
				}
			};
			return menu;
		}

		/// <summary>The item acquisition history list: the wrap content's rows (copies of Item) in the scroll view, its bars and the empty text.</summary>
		static ObjectSpec RewardScroll()
		{
			var item = O("Item", "UISprite", "AchievementWindowBase");
			item.Active = false;
			return O("DialogRewardScroll", "DialogRewardScroll").With(O("ScrollView", "UIScrollView", "UIPanel").With(O("WrapContent", "UIWrapContentWizard")),
				O("ScrollBar", "UIScrollBarWrapContent"), O("WrapScrollbar", "WrapContentsScrollBarSize"), item, O("_emptyLabel", "UILabel")).Do(go => {
					GameObject wrap = go.transform.Find("ScrollView/WrapContent").gameObject;
					Point(go, "DialogRewardScroll", "WrapContent", wrap);
					Point(go.transform.Find("ScrollBar").gameObject, "UIScrollBarWrapContent", "m_WrapContents", wrap);
					Point(go.transform.Find("WrapScrollbar").gameObject, "WrapContentsScrollBarSize", "wrapContent", wrap);
				});
		}

		/// <summary>A NguiObjs button: its UIButton child "Button" (buttons[0]) and its label "Label" (labels[0]).</summary>
		static ObjectSpec Labelled(string name)
		{
			return O(name, "NguiObjs").With(Button("Button"), O("Label", "UILabel")).Do(go => Objs(go, null, null, new[] { "Label" }, new[] { "Button" }));
		}

		/// <summary>Leaves a field that nothing reads unset, dropping the child the fill made for it.</summary>
		static void Unset(GameObject go, string type, string field)
		{
			Object.DestroyImmediate(go.transform.Find(field).gameObject);
			Set(go, type, field, null);
		}
	}
}
