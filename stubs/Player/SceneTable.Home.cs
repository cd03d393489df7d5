// The scene table, part: the home page: UIManager's home, footer and top-bar templates and the UI/MyPage prefabs.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static readonly string[] Menus = { "Home", "Quest", "Free", "Arena", "Card", "Shop", "Setting" };   // Constant.BattleType order
		static readonly string[] OtherButtons = { "Profile", "Ranking", "Setting", "Friend", "Help", "GameGuide", "ItemHistory", "Achievement",
			"Data", "AccountConnect", "Contact", "Notification", "TOS", "Copyright", "ReturnTitle", "VideoHosting" };   // MyPageUINew.OtherBtnType order

		static void RegisterHome()
		{
			Template("UIManager", "myPageOriginal", MyPage());
			Template("UIManager", "prefabFooter", O("Footer", "Footer").With(O("_footerMenuObj").With(Menus.Select(m => Button(m)).ToArray()))
				.Do(go => Set(go, "Footer", "_underButtons", Parts<UIButton>(go, Menus.Select(m => "_footerMenuObj/" + m).ToArray()))));
			Template("UIManager", "OriginalTopBar", O("TopBar", "NguiObjs").With(
				O("Money").With(O("RupyLabel", "UILabel"), O("CrystalLabel", "UILabel"), Button("BuyCrystalButton")),
				O("Title").With(O("TitleLabel", "UILabel")), Button("BackButton").With(O("Label", "UILabel"))).Do(go => Objs(go,
					new[] { "Money", "Title" }, null, new[] { "Title/TitleLabel", "Money/RupyLabel", "Money/CrystalLabel", "BackButton/Label" }, new[] { "BackButton", "Money/BuyCrystalButton" })));
			Runtime.RegisterPrefab("Template/MyPageCardDetail/prefabCardDetailWindow", O("CardDetailWindow", "CardDetailWindow").With(
				O("m_Bg", "UIEventListener"), O("m_DragScrollView", "UIDragScrollView", "UIEventListener")));
			Runtime.RegisterPrefab("UI/MyPage", MyPage());
			Runtime.RegisterPrefab("Prefab/UI/Menu/MaintenancePanel", O("MaintenancePanel", "NguiObjs").With(O("Label", "UILabel"))
				.Do(go => Objs(go, null, null, new[] { "Label" }, null)));
			foreach (string deco in new[] { "Name", "Atk", "Life", "Cost" }) Runtime.RegisterPrefab("Prefab/CardDeco/" + deco, O(deco).With(O(deco + "Label", "UILabel")
				.Do(go => go.GetComponent<UILabel>().material = new Material(Shader.Find("Unlit/Transparent Colored")))));
			Runtime.RegisterPrefab("CardDeco/CardBase", O("CardBase", "UnityEngine.BoxCollider", "UnityEngine.MeshRenderer", "UnityEngine.MeshFilter").With(O("CardBase_Specular", "UnityEngine.MeshFilter", "UnityEngine.MeshRenderer")));
			foreach (string card in new[] { "Unit", "Spell", "Field" }) {
				Runtime.RegisterPrefab("HandCard/" + card, O(card, "NguiObjs", "UnityEngine.LODGroup", "UnityEngine.BoxCollider").With(
					O("Front", "UnityEngine.MeshFilter", "UnityEngine.MeshRenderer"), O("Back", "UnityEngine.MeshFilter", "UnityEngine.MeshRenderer"), O("Frame", "UITexture"), O("Art", "UITexture"))
					.Do(go => go.GetComponent<NguiObjs>().textures = Parts<UITexture>(go, "Frame", "Art")));
				Runtime.RegisterPrefab("HandCardSpecular/Specular" + card, O("Specular" + card, "UnityEngine.MeshFilter", "UnityEngine.MeshRenderer"));
			}
			Runtime.RegisterPrefab("Prefab/CardDeco/SkillDisc", O("SkillDisc").With(O("Label", "UILabel")));
			Runtime.RegisterPrefab("UI/MyPageSub_OBT", O("MyPageSub_OBT", "MyPageUI").With(O("BgEffects").With(O("Day", "UnityEngine.ParticleSystem"),
				O("Night", "UnityEngine.ParticleSystem"), O("Morning", "UnityEngine.ParticleSystem")))
				.Do(go => Set(go, "MyPageUI", "BgEffects", Parts<ParticleSystem>(go, "BgEffects/Day", "BgEffects/Night", "BgEffects/Morning"))));
		}

		/// <summary>The home view: the menu groups (ButtonList, by Constant.BattleType) with their card buttons, the name frame,
		/// the currency and status corners, and the card circle (MyPageCardMoveNew with the home group's MyPageCharaMenu).</summary>
		static ObjectSpec MyPage()
		{
			return O("MyPage", "MyPageUINew", "MyPageCardMoveNew").With(
				Menu("Home", "MyPageCharaMenu", null), Menu("Quest", null, null, "Story", "Practice"),
				Menu("Free", null, new[] { O("_RankMatchCardMenuIcon", "UITexture"), Info("Info", 3, "CreateButton", "JoinButton") }, "Free", "Rank", "Room"),
				Menu("Arena", null, new[] { ArenaBase() }, "TwoPick"), Menu("Card", null, null, "Deck", "AllList"),
				Menu("Shop", null, new[] { Info("Info", 0, "SupplyButton") }, "Pack", "Sleeve", "Crystal"),
				OtherMenu(Menu("Setting", null, null, OtherButtons)),
				O("BackButton", "NguiObjs").With(O("TitleLabel", "UILabel"), Button("Button").With(O("Label", "UILabel")))
					.Do(go => Objs(go, null, null, new[] { "TitleLabel", "Button/Label" }, new[] { "Button" }))
			).Do(go => {
				Prefabs(go, "MyPageUINew");
				Set(go, "MyPageUINew", "ButtonList", Menus.Select(m => go.transform.Find("Menu" + m).GetComponent<NguiObjs>()).ToList());
				Transform menuHome = go.transform.Find("MenuHome"), notification = go.transform.Find("MenuSetting/Notification");
				Point(go, "MyPageUINew", "_RankMatchCardMenuIcon", go.transform.Find("MenuFree/_RankMatchCardMenuIcon").gameObject);
				Calls(go.transform.Find("MenuShop/Sleeve").gameObject, go.GetComponent(T("MyPageUINew")), "ClickShopSupply", go.transform.Find("MenuShop/Info").gameObject);
				Calls(go.transform.Find("MenuArena/TwoPick").gameObject, go.GetComponent(T("MyPageUINew")), "ClickArena", go.transform.Find("MenuArena/Base").gameObject);
				Point(go, "MyPageCardMoveNew", "cardMoveManager", menuHome.gameObject);
				Point(menuHome.gameObject, "MyPageCharaMenu", "cardManager", go);
				Point(go.transform.Find("m_CardDetail").gameObject, "MyPageCardDetail", "prefabCardDetailWindow", Resources.Load<GameObject>("Template/MyPageCardDetail/prefabCardDetailWindow"));
				Objs(notification.gameObject, new[] { "Info" }, null, null, new[] { "Info/TOS", "Info/Copyright" });
				Under(go, "NameFrameRoot", "NameFrame");
				Under(go, "NameFrameRoot/NameFrame", "UserNameLabel", "UserEmblemTexture");
				Under(go, "TopBase", "CrystalNumberLabel", "FreeCrystalNumberLabel", "BuyCrystalButton");
				Under(go, "LeftBase", "MailButton", "InfoButton", "MissionButton");
				Under(go, "LeftBase/MailButton", "MailNumberLabel");
				Under(go, "LeftBase/MissionButton", "MissionNumberLabel");
				SocialHome(go);
			});
		}

		/// <summary>A home menu group (NguiObjs + MyPageIconMove) with its card buttons (each with a Label) and a panel per button.</summary>
		static ObjectSpec Menu(string menu, string extra, ObjectSpec[] more, params string[] buttons)
		{
			var children = buttons.Select(b => b == "Notification" ? O(b, "UIButton", "UnityEngine.BoxCollider", "NguiObjs").With(O("Label", "UILabel"), O("Info").With(Button("TOS"), Button("Copyright")))
				: Button(b).With(O("Label", "UILabel"))).Concat(buttons.Select(b => O(b + "Panel"))).Concat(more ?? new ObjectSpec[0]).ToArray();
			return O("Menu" + menu, extra == null ? new[] { "NguiObjs", "MyPageIconMove" } : new[] { "NguiObjs", extra }).With(children)
				.Do(go => Objs(go, buttons.Select(b => b + "Panel").ToArray(), null, buttons.Select(b => b + "/Label").ToArray(), buttons));
		}

		/// <summary>The second panel a card button opens (inactive until then): its labels and buttons.</summary>
		static ObjectSpec Info(string name, int labels, params string[] buttons)
		{
			var spec = O(name, "NguiObjs").With(Enumerable.Range(0, labels).Select(i => O("Label" + i, "UILabel")).Concat(buttons.Select(b => Button(b))).ToArray())
				.Do(go => Objs(go, null, null, Enumerable.Range(0, labels).Select(i => "Label" + i).ToArray(), buttons));
			spec.Active = false;
			return spec;
		}

		static ObjectSpec Button(string name) { return O(name, "UIButton", "UnityEngine.BoxCollider"); }

		static T[] Parts<T>(GameObject go, params string[] paths) where T : Component
		{
			return paths.Select(p => go.transform.Find(p).GetComponent<T>()).ToArray();
		}

		/// <summary>Fills a NguiObjs' objs, sprites, labels and buttons with the objects at the given paths.</summary>
		static void Objs(GameObject go, string[] objs, string[] sprites, string[] labels, string[] buttons)
		{
			NguiObjs n = go.GetComponent<NguiObjs>();
			if (objs != null) n.objs = objs.Select(p => go.transform.Find(p).gameObject).ToList();
			if (sprites != null) n.sprites = Parts<UISprite>(go, sprites);
			if (labels != null) n.labels = Parts<UILabel>(go, labels);
			if (buttons != null) n.buttons = Parts<UIButton>(go, buttons);
		}

		/// <summary>Moves the children that the fill made for fields (named after them) under the object at path.</summary>
		static void Under(GameObject go, string path, params string[] names)
		{
			foreach (string n in names) go.transform.Find(n).SetParent(go.transform.Find(path), false);
		}
	}
}
