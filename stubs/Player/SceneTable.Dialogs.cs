// The scene table, part: the dialog templates that UIManager opens (plain, input, setting, account, friend, shop, reward) and what they carry.
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterDialogs()
		{
			Template("UIManager", "dialogOriginalClose", O("DialogClose", "DialogBase"));
			Template("UIManager", "dialogInputOriginalClose", O("DialogInput", "NguiObjs"));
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
