// The scene table, part: the tutorial and story views (prologue, area select, scenario, ending) and what they carry.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterStory()
		{
			// A new user's first view (tutorial step 1): the typewriter runs on the prologue label; BgArea is tapped on.
			Runtime.RegisterPrefab("UI/Prologue", O("Prologue", "Wizard.Prologue").With(O("BgArea", "UIButton", "UnityEngine.BoxCollider"),
				O("m_PrologueLabel", "UILabel", "TypewriterEffect")).Do(go => Point(go, "Wizard.Prologue", "m_PrologueTypeWriter", go.transform.Find("m_PrologueLabel").gameObject)));
			// The map: a chapter row (its button and collider on the row itself: a tap selects it, or opens the selected one; frame,
			// unselected and cleared-mask sprites, name and clear labels, tap-effect locator) is copied per open chapter.
			Runtime.RegisterPrefab("UI/AreaSelect", O("AreaSelect", "AreaSelectUI").With(O("ChapterListScrollView", "UIScrollView", "UIPanel"),
				O("ChapterListObj", "NguiObjs", "UIDragScrollView", "UIButton", "UnityEngine.BoxCollider").With(O("Frame", "UISprite"), O("Unselect", "UISprite"),
					O("ClearedMask", "UISprite"), O("NameLabel", "UILabel"), O("ClearLabel", "UILabel"), O("TapEffectLocator"))
					.Do(go => Objs(go, new[] { "TapEffectLocator" }, new[] { "Frame", "Unselect", "ClearedMask" }, new[] { "NameLabel", "ClearLabel" }, new[] { "" })),
				O("BGDragCollision", "UIEventListener"), ClearPresentInfo()));

			// The scenario player: a tappable background, the message label with its typewriter, one name tag, the log's item
			// (name and message labels, a divider and a voice button) and the ending title (a prefab added when a script ends the story).
			Runtime.RegisterPrefab("UI/Scenario", O("Scenario", "Wizard.ScenarioUI").With(O("m_objColliderBg", "UISprite", "UnityEngine.BoxCollider"),
				O("m_labelMessage", "UILabel", "TypewriterEffect"), O("NameTag").With(O("NameLabel", "UILabel")), O("m_partsLogScrollView", "UIScrollView", "UIPanel"))
				.Do(go => {
					Point(go, "Wizard.ScenarioUI", "m_typewriterMessage", go.transform.Find("m_labelMessage").gameObject);
					go.transform.Find("m_labelMessage").GetComponent<UILabel>().width = 1000;
					Set(go, "Wizard.ScenarioUI", "m_objNameTagList", new[] { go.transform.Find("NameTag").gameObject });
					Set(go, "Wizard.ScenarioUI", "m_labelNameTagList", Parts<UILabel>(go, "NameTag/NameLabel"));
					Point(go, "Wizard.ScenarioUI", "m_partsLogItem", Resources.Load<GameObject>("Template/ScenarioUI/m_partsLogItem"));
					Point(go, "Wizard.ScenarioUI", "m_partsEnding", Resources.Load<GameObject>("Template/ScenarioUI/m_partsEnding"));
				}));
			Runtime.RegisterPrefab("Template/ScenarioUI/m_partsLogItem", O("LogItem", "NguiObjs").With(O("Name", "UILabel"), O("Message", "UILabel"),
				O("Line"), O("PlayVoice", "UIDragScrollView", "UnityEngine.BoxCollider")).Do(go => Objs(go, new[] { "Line", "PlayVoice" }, null, new[] { "Name", "Message" }, null)));
			Runtime.RegisterPrefab("Template/ScenarioUI/m_partsEnding", O("EndingTitle", "EndingTitleUI").With(O("TobeLabel", "UILabel", "TypewriterEffect"))
				.Do(go => Point(go, "EndingTitleUI", "TobeTypewriter", go.transform.Find("TobeLabel").gameObject)));
			// The end roll (ViewScene.Ending): nine story lines, the roll's tween and the skip button.
			Runtime.RegisterPrefab("UI/Ending", O("Ending", "Wizard.Ending").With(Enumerable.Range(1, 9).Select(i => O("Line" + i, "UILabel"))
				.Concat(new[] { O("m_BtnSkip", "NguiObjs").With(Button("Button"), O("Label", "UILabel")) }).ToArray()).Do(go => {
					Set(go, "Wizard.Ending", "m_PrologueLabel", Parts<UILabel>(go, Enumerable.Range(1, 9).Select(i => "Line" + i).ToArray()));
					Objs(go.transform.Find("m_BtnSkip").gameObject, null, null, new[] { "Label" }, new[] { "Button" });
				}));
			// The tutorial battles' skip button (anchored to the UI camera).
			Runtime.RegisterPrefab("Prefab/UI/Tutorial/BtnSkipTutorial", O("BtnSkipTutorial", "UIButton", "UIAnchor", "UnityEngine.BoxCollider"));
			// The map's chapter-icon effects (EffectData.json): blank, as all effect art here.
			foreach (string effect in new[] { "cmn_map_mapicon_cleared", "cmn_map_mapicon_notcleared" }) Runtime.RegisterPrefab("Effect2D/" + effect, O(effect));
			// The tutorial's effects (EffectTutorialData.json): blank, the finger and arrow ones looping (a particle system) until the step stops them, the "nice" one with its label and tweens.
			foreach (string effect in new[] { "cmn_tutorial_tap_1", "cmn_tutorial_tap_2", "cmn_tutorial_drag_1", "cmn_tutorial_drag_2" }) Runtime.RegisterPrefab("Effect2D/" + effect, O(effect, "UnityEngine.ParticleSystem"));
			Runtime.RegisterPrefab("Effect2D/cmn_tutorial_nice_1", O("cmn_tutorial_nice_1").With(O("Label", "UILabel", "TweenAlpha", "TweenScale")));
			// The tutorial's popups (Prefab/UI/Tutorial/<popup type>): a picture and up to three lines.
			foreach (string popup in new[] { "TutorialPopupTypeA", "TutorialPopupTypeB", "TutorialPopupTypeC", "TutorialPopupTypeD" })
				Runtime.RegisterPrefab("Prefab/UI/Tutorial/" + popup, O(popup, "NguiObjs").With(O("Picture", "UITexture"), O("Text1", "UILabel"), O("Text2", "UILabel"), O("Text3", "UILabel"))
					.Do(go => { Objs(go, null, null, new[] { "Text1", "Text2", "Text3" }, null); go.GetComponent<NguiObjs>().textures = Parts<UITexture>(go, "Picture"); }));
			// A story character: its Fl motion tree (MOT_root, with the face motion under it).
			Runtime.RegisterPrefab("StoryCharacter/chara_guide", O("chara_guide").With(O("MOT_root", "MELVEFEN.Main.FlRoot").With(O("MOT_mc_face"))));
		}

		/// <summary>The chapter's clear reward panel (AreaSelInfo): one reward slot (a ClearPresentObj over the children named
		/// after its fields) and the card detail it opens, a template.</summary>
		static ObjectSpec ClearPresentInfo()
		{
			System.Type slot = T("ClearPresentObj");
			var fields = slot.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(SerializeField), false)).ToArray();
			Template("AreaSelInfo", "CardDetailPrefab", O("CardDetail", "CardDetailUI").With(O("CardShadow").With(O("ShadowTexture", "UITexture"))));
			return O("ClearPresentInfo", "AreaSelInfo").With(O("ClearPresent0").With(fields.Select(f => f.FieldType == typeof(GameObject) ? O(f.Name) : O(f.Name, f.FieldType.FullName)).ToArray()))
				.Do(go => {
					object present = System.Activator.CreateInstance(slot);
					foreach (var f in fields) {
						GameObject child = go.transform.Find("ClearPresent0/" + f.Name).gameObject;
						f.SetValue(present, f.FieldType == typeof(GameObject) ? child : child.GetComponent(f.FieldType));
					}
					System.Array presents = System.Array.CreateInstance(slot, 1);
					presents.SetValue(present, 0);
					Set(go, "AreaSelInfo", "ClearPresent", presents);
					Prefabs(go, "AreaSelInfo");
				});
		}
	}
}
