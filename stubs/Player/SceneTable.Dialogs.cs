// The scene table, part: the dialog templates that UIManager opens (plain, input, setting, account, friend, shop, reward) and what they carry.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		/// <summary>Fields of an abstract NGUI type (UIRect) take the rect on the child named after the field.</summary>
		static void Rects(GameObject go, string type, params string[] fields)
		{
			foreach (string f in fields) Set(go, type, f, go.transform.Find(f).GetComponent<UIRect>());
		}

		static ObjectSpec SpriteButton(string name) { return O(name, "UIButton", "UISprite", "UnityEngine.BoxCollider"); }

		static void RegisterDialogs()
		{
			Template("UIManager", "dialogOriginalClose", O("DialogClose", "DialogBase", "UIPanel").With(O("backViewOriginal", "UIPanel", "NguiObjs", "UISprite", "UnityEngine.BoxCollider").Do(go => Set(go, "NguiObjs", "sprites", new[] { go.GetComponent<UISprite>() })), 
				O("scrollView", "UIScrollView", "UIPanel"), O("scrollRect", "UIPanel"), O("scrollBarRect", "UIWidget"),
				SpriteButton("button1"), SpriteButton("button2"), SpriteButton("button3"), SpriteButton("contactButton"), SpriteButton("CloseButton"), O("m_firstCollider", "UISprite", "UnityEngine.BoxCollider"))
				.Do(go => Rects(go, "DialogBase", "scrollRect", "scrollBarRect")));
			Template("UIManager", "dialogInputOriginalClose", O("DialogInput", "NguiObjs").With(
				O("Input", "UIInputWizard", "UnityEngine.BoxCollider").With(O("label", "UILabel")), O("Placeholder", "UILabel"), O("Caption", "UILabel"), O("Note", "UILabel"))
				.Do(go => Set(go, "NguiObjs", "labels", new[] { "Input/label", "Placeholder", "Caption", "Note" }.Select(p => go.transform.Find(p).GetComponent<UILabel>()).ToArray())));
			Template("UIManager", "MaintenancePanel", O("MaintenancePanel"));
			Template("UIManager", "_rewardBase", O("RewardBase", "RewardBase"));
			Template("UIManager", "VideoHostingHUDPrefab", O("VideoHostingHUD", "VideoHostingHUD"));
			Template("UIManager", "VideoHostingSettingRootPrefab", O("VideoHostingSettingRoot", "VideoHostingSettingRoot"));
		}
	}
}
