// The scene table, part: the deck window (UIManager's DeckSelectOriginal), the class selection view and the battle's prefabs.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterBattle()
		{
			foreach (var prefab in new[] { new[] { "m_DeckCreateMenuPrefab", "DeckCreateMenuUI" }, new[] { "_deckEditDialogOriginal", "NguiObjs" }, new[] { "_deckSleeveOriginal", "NguiObjs" },
				new[] { "_sleeveSelectOriginal", "SleeveSelection" }, new[] { "_deckPreviewPrefab", "UICardList" }, new[] { "_cardDetailPrefab", "CardDetailUI" } })
				Template("DeckListUI", prefab[0], O(prefab[0], prefab[1]));
			Template("UIManager", "DeckSelectOriginal", DeckSelect());
			Runtime.RegisterPrefab("UI/ClassSelectionPage", O("ClassSelectionPage", "ClassSelectionPage").With(Enumerable.Range(1, 7).Select(i => Button("Class" + i))
				.Concat(new[] { O("m_LevelPanel").With(Enumerable.Range(1, 5).Select(i => Button("Level" + i)).ToArray()) }).ToArray()).Do(go => {
					Set(go, "ClassSelectionPage", "m_ClassButtons", Parts<UIButton>(go, Enumerable.Range(1, 7).Select(i => "Class" + i).ToArray()));
					Set(go, "ClassSelectionPage", "m_LevelButtons", Parts<UIButton>(go, Enumerable.Range(1, 5).Select(i => "m_LevelPanel/Level" + i).ToArray()));
				}));
			Runtime.RegisterPrefab("UI/DeckList/DeckDecision", O("DeckDecision", "DeckDecisionUI", "UIWidget"));
		}

		/// <summary>The deck window: DeckListUI with the custom and default deck grids under the sliding table, the entry
		/// originals (a deck, "new", an empty slot), the page markers and the dialog's arrows.</summary>
		static ObjectSpec DeckSelect()
		{
			return O("DeckSelect", "DeckListUI", "UIPanel").With(
				O("TabeleBase"), O("m_DeckListTable", "UIGrid"), O("m_DefDeckListTable", "UIGrid"),
				DeckEntry("m_DeckExistOrigin", "UIButton", "UITexture", "UnityEngine.BoxCollider").With(O("Incomplete"), O("Label0", "UILabel"), O("Label1", "UILabel"), O("Label2", "UILabel"), O("Sleeve", "UITexture"))
					.Do(go => { Objs(go, new[] { "Incomplete" }, null, new[] { "Label0", "Label1", "Label2" }, null); Set(go, "NguiObjs", "textures", Parts<UITexture>(go, "Sleeve")); }),
				DeckEntry("m_DeckNewOrigin", "UIButton", "UnityEngine.BoxCollider"), DeckEntry("m_DeckEmptyOrigin"),
				O("dialogWindowBase", "NguiObjs").With(O("FlickArea"), Button("Left"), Button("Right"))
					.Do(go => Objs(go, new[] { "FlickArea" }, null, null, new[] { "Left", "Right" })),
				O("Radio0", "UISprite"), O("Radio1", "UISprite"))
				.Do(go => {
					Set(go, "DeckListUI", "Radios", Parts<UISprite>(go, "Radio0", "Radio1"));
					Under(go, "TabeleBase", "m_DeckListTable", "m_DefDeckListTable");
					Prefabs(go, "DeckListUI");
				});
		}

		static ObjectSpec DeckEntry(string name, params string[] types)
		{
			return O(name, new[] { "NguiObjs", "DeckIndex" }.Concat(types).ToArray());
		}
	}
}
