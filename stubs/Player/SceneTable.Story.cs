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
			// The map: a chapter row (frame, unselected and cleared-mask sprites, name and clear labels, tap-effect locator) is copied per open chapter.
			Runtime.RegisterPrefab("UI/AreaSelect", O("AreaSelect", "AreaSelectUI").With(O("ChapterListScrollView", "UIScrollView", "UIPanel"),
				O("ChapterListObj", "NguiObjs", "UIDragScrollView").With(O("Frame", "UISprite", "UIButton", "UnityEngine.BoxCollider"), O("Unselect", "UISprite"),
					O("ClearedMask", "UISprite"), O("NameLabel", "UILabel"), O("ClearLabel", "UILabel"), O("TapEffectLocator"))
					.Do(go => Objs(go, new[] { "TapEffectLocator" }, new[] { "Frame", "Unselect", "ClearedMask" }, new[] { "NameLabel", "ClearLabel" }, new[] { "Frame" })),
				O("BGDragCollision", "UIEventListener")));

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
			// The tutorial battles' skip button (anchored to the UI camera).
			Runtime.RegisterPrefab("Prefab/UI/Tutorial/BtnSkipTutorial", O("BtnSkipTutorial", "UIButton", "UIAnchor", "UnityEngine.BoxCollider"));
			// The map's chapter-icon effects (EffectData.json): blank, as all effect art here.
			foreach (string effect in new[] { "cmn_map_mapicon_cleared", "cmn_map_mapicon_notcleared" }) Runtime.RegisterPrefab("Effect2D/" + effect, O(effect));
			// A story character: its Fl motion tree (MOT_root, with the face motion under it).
			Runtime.RegisterPrefab("StoryCharacter/chara_guide", O("chara_guide").With(O("MOT_root", "MELVEFEN.Main.FlRoot").With(O("MOT_mc_face"))));
		}
	}
}
