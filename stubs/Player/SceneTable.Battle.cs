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
			Runtime.RegisterPrefab("UI/Battle", O("Battle", "BattleUI"));
			RegisterFields();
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
	
		/// <summary>The battle fields (Background/bf_CODE_01): the model root with its animated parts, the particles under it,
		/// the sound list and the shader colour manager, as each field's BattleFieldBuild finds them.</summary>
		static void RegisterFields()
		{
			Field("arna", 9, new string[0], "opening");
			Field("ocsl", 2, new[] { "coffin", "sword", "tapestry_a", "tapestry_b", "chain_a", "chain_b", "chain_c", "chain_d", "chain_e", "grate" },
				"opening", "coffin_open", "coffin_close", "coffin_gimic_1", "coffin_gimic_2", "fog", "candle");
			Field("vlca", 3, new[] { "obj1" }, "pillar1", "pillar2", "pillar3", "obj1_fog", "obj1_stay", "obj1_shake");
			Field("plce", 4, new[] { "chandelier", "armor", "tapestry_a", "tapestry_b" }, "armor_threat", "armor_demo");
			Field("ctdl", 5, new string[0], "monu", "monu_2", "monu_summon", "monu_gimic_1");
			Field("labo", 7, new[] { "golem", "bookfall_1", "bookfall_2" }, "book_1", "book_2");
			Field("gate", 8, new string[0], "plasma_gimic_1", "opening", "shake");
		}

		static void Field(string code, int id, string[] parts, params string[] particles)
		{
			string model = code == "gate" ? "md_bf_gate_01" : "md_bf_" + code + "_root";
			// The temple's monuments light one child a gimmick count (three).
			var systems = particles.Select(p => O(p, "UnityEngine.ParticleSystem").With(p.StartsWith("monu") && !p.Contains("_s") && !p.Contains("_g")
				? Enumerable.Range(1, 3).Select(i => O(p + "_" + i, "UnityEngine.ParticleSystem")).ToArray() : new ObjectSpec[0]));
			Runtime.RegisterPrefab("Background/bf_" + code + "_01", O("bf_" + code + "_01", "AudioList").With(
				O(model).With(parts.Select(p => O("md_bf_" + code + "_01_" + p, "UnityEngine.Animator")).Concat(new[] { O("Particles" + id.ToString("00")).With(systems.ToArray()) }).ToArray()),
				O("SetMaterialColorBGManager", "SetShaderGlobalColorBG")));
		}
	}
}
