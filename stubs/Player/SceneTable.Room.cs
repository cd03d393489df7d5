// The scene table, part: the room's 2Pick draft (RoomTwoPickUI under UI/Room) with the class choice (three classes, the
// choice panel with its decide button; a view whose back button its code sets) and the card picks (two pairs, a select button each, the deck info and cost curve)
// that it makes from its prefabs.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		const string RoomTwoPick = "Wizard.RoomMatch.RoomTwoPickUI";

		static void RegisterRoom()
		{
			string[] classes = Names("ClassObj", 3);
			Template(RoomTwoPick, "_classSelectPrefab", O("ClassSelect", "TwoPickClassSelectView", "UIBase").With(new[] {
				O("Title", "UIPanel").With(Ngui("TitleObj", 0, 0, 1, 0)),
				O("ChoiceBaseObject", "UIPanel").With(O("ChoiceClassInfoLabel", "UILabel"), Button("DecideButton"), O("DecideButtonWaitEffectObject"), O("DecideButtonEffectObject")),
				Button("ImageButton") }.Concat(classes.Select(c => O(c, "NguiObjs", "UIButton", "UnityEngine.BoxCollider", "UIPanel").With(O("Texture0", "UITexture"), O("Label0", "UILabel"), O("Label1", "UILabel"), O("Sprite0", "UISprite"))
					.Do(go => { Objs(go, null, new[] { "Sprite0" }, new[] { "Label0", "Label1" }, null); Textures(go, "Texture0"); }))).ToArray()).Do(go => {
				const string V = "TwoPickClassSelectView";
				Point(go, V, "TitleObj", go.transform.Find("Title/TitleObj").gameObject);
				Set(go, V, "ClassObjs", Parts<NguiObjs>(go, classes));
				foreach (string f in new[] { "ChoiceClassInfoLabel", "DecideButton", "DecideButtonWaitEffectObject", "DecideButtonEffectObject" })
					Point(go, V, f, go.transform.Find("ChoiceBaseObject/" + f).gameObject);
			}));
			Template(RoomTwoPick, "_cardSelectPrefab", O("CardSelect", "TwoPickCardSelectView").With(
				O("BaseObj", "UIPanel"), Ngui("ClassObj", 0, 0, 0, 0, 1), Ngui("DeckBtnObj", 0, 0, 1, 1), NguiButton("SelectBtn0"), NguiButton("SelectBtn1"),
				O("Cards0"), O("Cards1"), O("CardTween0"), O("CardTween1"), O("Title", "UIPanel").With(O("TitlePanel", "UIPanel")),
				O("DeckInfoObjs", "NguiObjs", "UIPanel").With(Labels(6).Concat(new[] { O("Sprite0", "UISprite"), CostCurve() }).ToArray())
					.Do(go => Objs(go, null, new[] { "Sprite0" }, Names("Label", 6), null))).Do(go => {
				const string V = "TwoPickCardSelectView";
				Point(go, V, "TitlePanel", go.transform.Find("Title/TitlePanel").gameObject);
				Point(go, V, "CostCurveClass", go.transform.Find("DeckInfoObjs/CostCurve").gameObject);
				Set(go, V, "SelectBtnObjs", Parts<NguiObjs>(go, "SelectBtn0", "SelectBtn1"));
				Set(go, V, "CardContainer", new[] { go.transform.Find("Cards0").gameObject, go.transform.Find("Cards1").gameObject });
				Set(go, V, "CardTweenTarget", new[] { go.transform.Find("CardTween0").gameObject, go.transform.Find("CardTween1").gameObject });
			}));
		}

		/// <summary>The room's 2Pick draft: the root that fades in over the room's panel and the two alive-check marks.</summary>
		static void RoomDraft(GameObject room)
		{
			GameObject draft = new GameObject("TwoPick");
			draft.transform.SetParent(room.transform, false);
			Component ui = draft.AddComponent(T(RoomTwoPick));
			foreach (string f in new[] { "_RootObject", "_mineAliveCheck", "_enemyAliveCheck" }) {
				GameObject child = new GameObject(f);
				child.transform.SetParent(draft.transform, false);
				if (f == "_RootObject") child.AddComponent<UIPanel>();
				Field(ui, f).SetValue(ui, child);
			}
			Field(ui, "_roomUIClass").SetValue(ui, room.GetComponent(T("Wizard.RoomMatch.RoomUI")));
			Prefabs(draft, RoomTwoPick);
			Point(room, "Wizard.RoomMatch.RoomUI", "_twoPickUI", draft);
		}
	}
}
