// The scene table, part: the dialog templates that UIManager opens (plain, input, setting, account, friend, shop, reward) and what they carry.
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static ObjectSpec Btn(string name) { return O(name, "UIButton", "UISprite", "UnityEngine.BoxCollider"); }

		static void RegisterDialogs()
		{
			Runtime.RegisterPrefab("Template/DialogBase/backViewOriginal", O("DialogBackView", "NguiObjs", "UIPanel").With(O("Back", "UISprite", "UnityEngine.BoxCollider"))
				.Do(go => Set(go, "NguiObjs", "sprites", new[] { go.GetComponentInChildren<UISprite>() })));
			Template("UIManager", "dialogOriginalClose", O("DialogClose", "DialogBase", "UIPanel").With(
				Btn("button1"), Btn("button2"), Btn("button3"), Btn("CloseButton"), Btn("contactButton"),
				O("scrollView", "UIScrollView", "UIPanel"), O("scrollRect", "UIPanel"), O("scrollBarRect", "UIWidget"),
				O("m_firstCollider", "UISprite", "UnityEngine.BoxCollider"))
				.Do(go => {
					UnityEngine.Object.DestroyImmediate(go.transform.Find("backViewOriginal").gameObject);
					Set(go, "DialogBase", "backViewOriginal", Resources.Load<GameObject>("Template/DialogBase/backViewOriginal"));
					Set(go, "DialogBase", "scrollRect", go.transform.Find("scrollRect").GetComponent<UIPanel>());
					Set(go, "DialogBase", "scrollBarRect", go.transform.Find("scrollBarRect").GetComponent<UIWidget>());
				}));
			Template("UIManager", "dialogInputOriginalClose", O("DialogInput", "NguiObjs").With(
				O("Input", "UIInputWizard", "UnityEngine.BoxCollider").With(O("label", "UILabel")),
				O("Placeholder", "UILabel"), O("EmblemName", "UILabel"), O("EmblemInfo", "UILabel"))
				.Do(go => Set(go, "NguiObjs", "labels", new[] { go.transform.Find("Input/label").GetComponent<UILabel>(),
					go.transform.Find("Placeholder").GetComponent<UILabel>(), go.transform.Find("EmblemName").GetComponent<UILabel>(),
					go.transform.Find("EmblemInfo").GetComponent<UILabel>() })));
			Template("UIManager", "MaintenancePanel", O("MaintenancePanel"));
			Template("UIManager", "roomIdInputObj", O("RoomIdInput"));
			Template("UIManager", "settingBaseOriginal", O("SettingBase", "Wizard.Dialog.Setting.SettingBase"));
			Template("UIManager", "buyCrystalOriginal", O("BuyCrystal", "BuyCrystal"));
			Template("UIManager", "friendBaseOriginal", O("FriendBase", "FriendBase"));
			Template("UIManager", "accountBaseOriginal", O("AccountBase", "Wizard.AccountBase"));
			Template("UIManager", "_rewardBase", O("RewardBase", "RewardBase"));
			Template("UIManager", "DeckSelectOriginal", O("DeckSelect"));
			Template("UIManager", "_support", O("Support"));
			Template("UIManager", "VideoHostingHUDPrefab", O("VideoHostingHUD", "VideoHostingHUD"));
			Template("UIManager", "VideoHostingSettingRootPrefab", O("VideoHostingSettingRoot", "VideoHostingSettingRoot"));
		}
	}
}
