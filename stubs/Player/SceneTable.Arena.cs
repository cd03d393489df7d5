// The scene table, part: the 2Pick arena: the entry panel on the home page's Arena menu (TwoPickIn) with its entry
// dialog (TwoPickInDialog, TwoPickBuyDialog), and the 2Pick view (UI/TwoPick: class choice, card picks, matching panel).
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterArena()
		{
			string[] pays = { "Ticket", "Rupy", "Crystal" };
			Template("TwoPickInDialog", "BuyDialogObject", O("TwoPickBuyDialog", "Wizard.TwoPickBuyDialog"));
			Template("TwoPickIn", "TwoPickInDialog", O("TwoPickInDialog", "TwoPickInDialog").With(pays.Select(p => O(p + "Button", "UIButton", "UnityEngine.BoxCollider", "TweenColor")).ToArray())
				.Do(go => {
					Prefabs(go, "TwoPickInDialog");
					var d = go.GetComponent(T("TwoPickInDialog"));
					foreach (string p in pays) Calls(go.transform.Find(p + "Button").gameObject, d, p + "InButtonCallBack");
				}));
			Template("TwoPickIn", "RewardDialogObject", O("TwoPickRewardDialog", "TwoPickRewardDialog"));
			// the 2Pick view: the class choice panel (two classes, a decide button each), the card pick panel (two pairs, a
			// select button each), the matching panel (battle orbs, rewards, the battle/deck/reward/retire buttons)
			Template("TwoPickUI", "_cardListPrefab", O("CardList", "UICardList").With(O("_itemTemplate", "NguiObjs").With(Labels(3).Concat(new[] { O("Header", "UITexture") }).ToArray())
				.Do(go => { Objs(go, null, null, Names("Label", 3), null); Textures(go, "Header"); })));
			Template("TwoPickUI", "CardDetailPrefab", CardDetail());
			Template("TwoPickUI", "RewardDialogObject", O("TwoPickRewardDialog", "TwoPickRewardDialog"));
			Runtime.RegisterPrefab("UI/TwoPick", O("TwoPick", "TwoPickUI").With(
				O("ClassSelPanel", "UIPanel").With(O("ClassSelObj", "TwoPickUIClassSelect").With(Ngui("TitleObj", 0, 0, 1, 0), Ngui("ClassObj0", 0, 0, 0, 0, 3),
					Ngui("ClassObj1", 0, 0, 0, 0, 3), NguiButton("Btn0"), NguiButton("Btn1"))),
				O("CardPickPanel", "UIPanel").With(O("CardPickObj", "TwoPickUICardPick").With(Ngui("ClassObj", 0, 0, 0, 0, 2), Ngui("PickCntObj", 0, 0, 3, 0),
					Ngui("DeckCntObj", 0, 0, 2, 0), Ngui("DeckBtnObj", 0, 0, 1, 1), NguiButton("SelectBtn0"), NguiButton("SelectBtn1"), O("Cards0"), O("Cards1"))),
				O("MatchingPanel", "UIPanel").With(new[] { Ngui("ClassObj", 0, 0, 1, 0, 2), Ngui("WinCntObj", 0, 1, 1, 0), Ngui("SelecterObj", 1, 0, 1, 0),
					O("RewardGrpObj", "NguiObjs").With(O("Get"), O("Arrow"), O("Next"), O("GetGrid", "UIGrid").With(Rewards("Get")), O("NextGrid", "UIGrid").With(Rewards("Next")), O("Label0", "UILabel"), O("Label1", "UILabel"))
						.Do(go => Objs(go, new[] { "Get", "Arrow", "Next", "GetGrid", "NextGrid" }, null, new[] { "Label0", "Label1" }, null)), Ngui("BattleBtnObj", 2, 0, 1, 1), Ngui("DeckBtnObj", 0, 0, 1, 1), Ngui("RewardBtnObj", 0, 0, 1, 1),
					Ngui("RetireBtnObj", 0, 0, 2, 1) }.Concat(Enumerable.Range(0, 5).Select(i => Ngui("Orb" + i, 2, 1, 3, 0))).ToArray())
			).Do(go => {
				Prefabs(go, "TwoPickUI");
				// the card list and the card detail are made by the code from the prefabs above, not by the prefab
				foreach (string n in new[] { "CardDetail", "_uiCardListClass" }) { Set(go, "TwoPickUI", n, null); Object.DestroyImmediate(go.transform.Find(n).gameObject); }
				Transform cls = go.transform.Find("ClassSelPanel/ClassSelObj"), pick = go.transform.Find("CardPickPanel/CardPickObj"), match = go.transform.Find("MatchingPanel");
				Point(go, "TwoPickUI", "ClassSelObj", cls.gameObject);
				Point(go, "TwoPickUI", "CardPickObj", pick.gameObject);
				foreach (string n in new[] { "ClassObj", "WinCntObj", "SelecterObj", "RewardGrpObj", "BattleBtnObj", "DeckBtnObj", "RewardBtnObj", "RetireBtnObj" })
					Point(go, "TwoPickUI", n, match.Find(n).gameObject);
				Set(go, "TwoPickUI", "RewardGetItems", Parts<NguiObjs>(match.Find("RewardGrpObj/GetGrid").gameObject, "Get0", "Get1"));
				Set(go, "TwoPickUI", "RewardNextItems", Parts<NguiObjs>(match.Find("RewardGrpObj/NextGrid").gameObject, "Next0", "Next1"));
				Set(go, "TwoPickUI", "BattleOrbs", Parts<NguiObjs>(match.gameObject, "Orb0", "Orb1", "Orb2", "Orb3", "Orb4"));
				Point(cls.gameObject, "TwoPickUIClassSelect", "TwoPickUIClass", go);
				Set(cls.gameObject, "TwoPickUIClassSelect", "ClassObjs", Parts<NguiObjs>(cls.gameObject, "ClassObj0", "ClassObj1"));
				Set(cls.gameObject, "TwoPickUIClassSelect", "DecideBtnObjs", Parts<NguiObjs>(cls.gameObject, "Btn0", "Btn1"));
				Point(pick.gameObject, "TwoPickUICardPick", "ArenaUIScript", go);
				Set(pick.gameObject, "TwoPickUICardPick", "SelectBtnObjs", Parts<NguiObjs>(pick.gameObject, "SelectBtn0", "SelectBtn1"));
				Set(pick.gameObject, "TwoPickUICardPick", "CardContainer", new[] { pick.Find("Cards0").gameObject, pick.Find("Cards1").gameObject });
			}));
		}

		/// <summary>An NguiObjs with numbered children: objects, sprites, labels, buttons and textures.</summary>
		static ObjectSpec Ngui(string name, int objs, int sprites, int labels, int buttons, int textures = 0)
		{
			string[] o = Names("Obj", objs), s = Names("Sprite", sprites), l = Names("Label", labels), b = Names("Button", buttons), t = Names("Texture", textures);
			return O(name, "NguiObjs").With(o.Select(n => O(n)).Concat(s.Select(n => O(n, "UISprite"))).Concat(l.Select(n => O(n, "UILabel")))
				.Concat(b.Select(n => Button(n))).Concat(t.Select(n => O(n, "UITexture"))).ToArray())
				.Do(go => { Objs(go, o, s, l, b); go.GetComponent<NguiObjs>().textures = Parts<UITexture>(go, t); });
		}

		/// <summary>Two reward items (a count label, an item texture and a sprite each).</summary>
		static ObjectSpec[] Rewards(string prefix) { return Enumerable.Range(0, 2).Select(i => Ngui(prefix + i, 0, 1, 1, 0, 1)).ToArray(); }

		/// <summary>A button that is its own NguiObjs (the code tells them apart by the button's name), with its label.</summary>
		static ObjectSpec NguiButton(string name)
		{
			return O(name, "NguiObjs", "UIButton", "UnityEngine.BoxCollider").With(O("Label0", "UILabel"))
				.Do(go => { Objs(go, null, null, new[] { "Label0" }, null); go.GetComponent<NguiObjs>().buttons = new[] { go.GetComponent<UIButton>() }; });
		}

		/// <summary>The Arena menu's second panel: the 2Pick entry (TwoPickIn), inactive until the menu's card is clicked.</summary>
		static ObjectSpec ArenaBase()
		{
			var spec = O("Base", "NguiObjs", "TwoPickIn").With(Button("ButtonIn"), Button("ButtonResume"), Button("ButtonPresent")).Do(go => Prefabs(go, "TwoPickIn"));
			spec.Active = false;
			return spec;
		}
	}
}
