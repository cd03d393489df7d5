// The scene table, part: network battles: the matching view (UI/RankMatch), the real-time agent (TurnBase/_TurnBaseManager),
// the 2Pick view (UI/TwoPick), the room view (UI/Room, its 2Pick draft: SceneTable.Room) and the replay list dialog.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterNetwork()
		{
			Runtime.RegisterPrefab("UI/RankMatch", O("RankMatch", "RankMatchUI"));
			Runtime.RegisterPrefab("TurnBase/_TurnBaseManager", O("_TurnBaseManager", "RealTimeNetworkBattleAgent"));
			// the room id keypad: five digit slots, a button per digit (named after it) and a clear button
			string[] digits = Enumerable.Range(0, 10).Select(i => i.ToString()).ToArray(), slots = Enumerable.Range(0, 5).Select(i => "Slot" + i).ToArray();
			Template("UIManager", "roomIdInputObj", O("RoomIdInput", "RoomIDInput").With(slots.Select(n => O(n, "UILabel")).Concat(digits.Select(d => Button(d))).ToArray())
				.Do(go => {
					Set(go, "RoomIDInput", "m_InputArea", Parts<UILabel>(go, slots));
					Set(go, "RoomIDInput", "m_InputBtns", Parts<UIButton>(go, digits));
					// the dialog it sits in is set by the code that opens it, not by the prefab
					Set(go, "RoomIDInput", "CurrentDialogBase", null);
					Object.DestroyImmediate(go.transform.Find("CurrentDialogBase").gameObject);
				}));
			// the replay list: its scroll view (a panel) with the wrap content, the empty text, and a row per replay with its play button
			Template("Wizard.ReplayDialog", "_replayDialogContent", O("ReplayDialogContent", "Wizard.ReplayDialogContent", "UIDragScrollView").With(Button("ReplayButton"))
				.Do(go => OnClick(go.transform.Find("ReplayButton").gameObject, go, "Wizard.ReplayDialogContent", "ReplayButtonClicked")));
			Template("UIManager", "_replayDialog", O("ReplayDialog", "Wizard.ReplayDialog").With(O("_scrollView", "UIScrollView", "UIPanel").With(O("_wrapContent", "UIWrapContent")))
				.Do(go => { Prefabs(go, "Wizard.ReplayDialog"); Point(go, "Wizard.ReplayDialog", "_wrapContent", go.transform.Find("_scrollView/_wrapContent").gameObject); }));
			Template("Wizard.RoomMatch.RoomUI", "_CardDetailPrefab", O("CardDetail", "CardDetailUI").With(O("CardShadow").With(O("ShadowTexture", "UITexture"))));
			Runtime.RegisterPrefab("Effect2D/scn_bg_mausoleum_1", O("scn_bg_mausoleum_1"));
			Template("Wizard.RoomMatch.RoomUI", "_DeckViewPrefab", O("DeckView", "UICardList").With(O("_itemTemplate", "NguiObjs").With(Labels(3).Concat(new[] { O("Header", "UITexture") }).ToArray())
				.Do(go => { Objs(go, null, null, Names("Label", 3), null); Textures(go, "Header"); })));
			Runtime.RegisterPrefab("UI/Room", O("Room", "Wizard.RoomMatch.RoomUI").With(
				O("m_btnReady", "UISprite", "UIButton", "UnityEngine.BoxCollider").With(Caption("Label", "RoomBattle_0022")), O("m_btnCancelReady", "UISprite", "UnityEngine.BoxCollider").With(Caption("Label", "Common_0005")),
				O("_kickButton", "UIButton", "UnityEngine.BoxCollider").With(Caption("Label", "RoomBattle_0043")), Hidden(O("_FrinedAddButton", "UIButton", "UnityEngine.BoxCollider").With(Caption("Label", "OtherFriend_0005"))),
				Hidden(O("_FriendMark")), O("FriendTaskClass", "Wizard.UIFriend.FriendTask")).Do(go => {
				Prefabs(go, "Wizard.RoomMatch.RoomUI");
				OnClick(go.transform.Find("_kickButton").gameObject, go, "Wizard.RoomMatch.RoomUI", "KickButtonCallBack");
				OnClick(go.transform.Find("_FrinedAddButton").gameObject, go, "Wizard.RoomMatch.RoomUI", "FriendApplyButtonCallBack");
				// the friend request's dialog shows the player's card (the friend view's)
				Point(go.transform.Find("FriendTaskClass").gameObject, "Wizard.UIFriend.FriendTask", "_dialogSetObject", Resources.Load<GameObject>("Template/Friend/FriendInfoObject"));
				Plain(go, "Wizard.RoomMatch.RoomUI", "m_playerInfo");
				Plain(go, "Wizard.RoomMatch.RoomUI", "m_enemyInfo");
				SocialRoom(go);
				RoomDraft(go);
			}));
		}

		/// <summary>A label holding fixed text, as a prefab does: the system text of the id, set at its start (StaticTextForUILabel).</summary>
		static ObjectSpec Caption(string name, string textId)
		{
			return O(name, "UILabel", "StaticTextForUILabel").Do(go => Set(go, "StaticTextForUILabel", "m_textID", textId));
		}

		/// <summary>A field of a plain serialized class (one the engine's fill leaves null when its constructor is not public):
		/// a new one, under a child named after the field (its m_parent), with a child carrying each of its other GameObject and component fields.</summary>
		static void Plain(GameObject go, string type, string field)
		{
			Component c = go.GetComponent(T(type));
			var f = Field(c, field);
			object o = System.Activator.CreateInstance(f.FieldType, true);
			var holder = new GameObject(field);
			holder.transform.SetParent(go.transform, false);
			foreach (var pf in f.FieldType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)) {
				if (pf.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(pf.FieldType)) continue;
				if (pf.Name == "m_parent") { pf.SetValue(o, holder); continue; }   // the object holding the parts, which the view shows and hides
				var child = new GameObject(pf.Name);
				child.transform.SetParent(holder.transform, false);
				pf.SetValue(o, pf.FieldType == typeof(GameObject) ? child : child.AddComponent(pf.FieldType));
			}
			f.SetValue(c, o);
		}
	}
}
