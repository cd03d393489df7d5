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
			Template("UIManager", "DeckSelectOriginal", DeckSelect());
			Runtime.RegisterPrefab("UI/ClassSelectionPage", O("ClassSelectionPage", "ClassSelectionPage").With(Enumerable.Range(1, 7).Select(i => Button("Class" + i))
				.Concat(new[] { O("m_LevelPanel").With(Enumerable.Range(1, 5).Select(i => Button("Level" + i)).ToArray()) }).ToArray()).Do(go => {
					Set(go, "ClassSelectionPage", "m_ClassButtons", Parts<UIButton>(go, Enumerable.Range(1, 7).Select(i => "Class" + i).ToArray()));
					Set(go, "ClassSelectionPage", "m_LevelButtons", Parts<UIButton>(go, Enumerable.Range(1, 5).Select(i => "m_LevelPanel/Level" + i).ToArray()));
				}));
			Runtime.RegisterPrefab("UI/Battle", O("Battle", "BattleUI").With(BattleContainer(), O("m_SBattleLoad", "SBattleLoad").With(O("LifePoolIcon").With(O("LifeLabel", "UILabel")))));
			Runtime.RegisterPrefab("Prefab/UI/Menu/BattleMenu", O("BattleMenu", "BattleMenuMgr").With(UserPanel("UserPanelP"), UserPanel("UserPanelE")));
			Runtime.RegisterPrefab("Effect2D/cmn_frame_class_1", O("cmn_frame_class_1", "UnityEngine.ParticleSystem"));
			Runtime.RegisterPrefab("Prefab/UI/StatusPanelP", StatusPanel("StatusPanelP", "PlayerStatusPanelControl"));
			Runtime.RegisterPrefab("Prefab/UI/StatusPanelE", StatusPanel("StatusPanelE", "EnemyStatusPanelControl"));
			RegisterFields();
			Runtime.RegisterPrefab("Effect2D/pf_ef_damage", O("pf_ef_damage").With(O("MOT_root", "MELVEFEN.Main.FlRoot").With(O("OBJ_num", "MELVEFEN.Main.Utility.FlImageNumberComponent"))));
			Runtime.RegisterPrefab("Effect2D/cmn_card_move_1", O("cmn_card_move_1"));   // the trail of a card dragged from the hand (EffectData.json): blank
			Runtime.RegisterPrefab("Prefab/UI/EvolutionConfirmation", O("EvolutionConfirmation").With(Button("ConfirmationButton")));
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
	
		/// <summary>The battle's scene objects that BattleMgrBase finds by name: the 3D side (card holders, the camera, the
		/// board's box behind every card and panel, which a tap on an empty spot hits; both
		/// sides' hand and field grids; the player's hand object stays in UI pixels, as BattlePlayerView sizes its touch box
		/// right of and above its origin, and holds in that box, above its middle, the grid its cards lie on, at 0.8 of a board unit: a full hand pulled in lies in the box, right of the evolution panel, and zoomed within the screen) and the UI side (menu and turn-end buttons, the graveyard and banish roots, the card
		/// detail panel, the alert banner (its label and background sprite) with the PanelMgr that shows it, the mulligan view whose decide button calls the button control's mulligan submit).</summary>
		static ObjectSpec BattleContainer()
		{
			return O("BattleContainer").With(
				O("Battle3DContainer").With(O("CardHolder", "UnityEngine.BoxCollider"), O("ECardHolder", "UnityEngine.BoxCollider"),
					O("Camera", "UnityEngine.Camera", "BattleCamera").With(O("m_Camera", "UnityEngine.Camera").Do(go => { go.transform.localPosition = new Vector3(0f, 0f, -1000f); go.GetComponent<Camera>().depth = 2f; })), O("ArrowHead"),
					O("Board", "UnityEngine.BoxCollider").Do(go => { go.transform.localPosition = new Vector3(0f, 0f, 300f); go.GetComponent<BoxCollider>().size = new Vector3(3000f, 1800f, 1f); })),
				O("HandDeck", "UIGrid", "UnityEngine.BoxCollider").With(O("Grid")).Do(go => {
					go.transform.localPosition = new Vector3(-260f, -530f, 0f);
					go.transform.Find("Grid").localPosition = new Vector3(500f, 90f, 0f);
					go.transform.Find("Grid").localScale = Vector3.one * 288f;
					go.GetComponent<UIGrid>().enabled = false;   // HandControl lays the cards out, not the grid
				}),
				Place(O("FieldCard", "UIGrid"), -130f), Place(O("EHandDeck", "UIGrid", "UnityEngine.BoxCollider"), 470f), Place(O("EFieldCard", "UIGrid"), 130f),
				O("BattleUIContainer", "BattleUIContainer").With(O("ButtonControl", "Wizard.BattleButtonControl"),
					O("MenuBtn", "Wizard.WizardUIButton", "UISprite", "UnityEngine.BoxCollider"), O("TurnEndBtn", "UIButton", "TurnEndButtonUI", "UnityEngine.BoxCollider"),
					O("PlayerSemetary"), O("PlayerBanish"), O("EnemySemetary"), O("EnemyBanish"), BattleResult(), DetailPanel(), O("PanelMgr", "PanelMgr"),
					O("AlertDialogue", "NguiObjs").With(O("Label", "UILabel"), O("Sprite", "UISprite")).Do(go => Objs(go, null, new[] { "Sprite" }, new[] { "Label" }, null)),
					O("MulliganInfo", "Wizard.Battle.Mulligan.MulliganInfoControl").With(Button("SubmitBtn").With(O("Label", "UILabel")), O("AbandonZone", "UISprite"), O("AbandonZoneOpponent", "UIWidget"), O("EnemyReadyLabel", "UILabel")),
					O("BattleStart", "BattleStartControl").With(UserPanel("UserPanelP"), UserPanel("UserPanelE")))
					.Do(go => {
						Point(go, "BattleUIContainer", "BattleMenuBtn", go.transform.Find("MenuBtn").gameObject);
						Point(go.transform.Find("DetailPanel").gameObject, "DetailPanelControl", "battleButtonControl", go.transform.Find("ButtonControl").gameObject);
						go.transform.Find("MulliganInfo/SubmitBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(go.transform.Find("ButtonControl").GetComponent<Wizard.BattleButtonControl>(), "OnPressMulliganSubmit"));
						go.transform.Find("MulliganInfo/SubmitBtn").gameObject.SetActive(false);   // shown by the mulligan phase (MulliganInfoControl.Show)
					}),
				O("CutInContainer"));
		}

		/// <summary>The card detail panel (the object BattleMgrBase takes for its DetailMgr): the normal and evolved pages
		/// (sprite, collider, light frame, the description labels' colliders), the evolve button and the evolve-target mark
		/// with their labels, the buff panel with its title (its colliders tagged as the touch controls test them); the other parts are the fill's children of their fields' names.
		/// All lie in MainPanel, which the control shows at its place (the screen's top left, above the player's field) and moves off the screen to hide.</summary>
		static ObjectSpec DetailPanel()
		{
			return O("DetailPanel", "DetailPanelControl").With(O("MainPanel", "UIPanel"),
				O("NorPanel", "UISprite", "UnityEngine.BoxCollider").With(O("LightFrame")), O("EvoPanel", "UISprite", "UnityEngine.BoxCollider").With(O("LightFrame")),
				O("NorDiscLabel", "UILabel", "UnityEngine.BoxCollider"), O("EvoDiscLabel", "UILabel", "UnityEngine.BoxCollider"),
				Button("EvolutionButton").With(O("Label", "UILabel")), O("EvoTargetPanel").With(O("Label", "UILabel")),
				O("BuffPanel", "UISprite", "UnityEngine.BoxCollider").With(O("TitleLabel", "UILabel")))
				.Do(go => {
					Transform main = go.transform.Find("MainPanel");
					foreach (Transform t in go.transform) if (t != main) t.SetParent(main, false);
					main.localPosition = new Vector3(-650f, 250f, 0f);
					foreach (var c in go.GetComponentsInChildren<BoxCollider>(true)) c.gameObject.tag = "DetailPanel";
				});
		}

		/// <summary>A hand or field grid: laid out in the battle's world units (the UI root's pixels times 360), at its height on the board.</summary>
		static ObjectSpec Place(ObjectSpec spec, float y)
		{
			return spec.Do(go => { go.transform.localPosition = new Vector3(0f, y, 0f); go.transform.localScale = Vector3.one * 360f; });
		}

		/// <summary>A side's panel on the start banner and the battle menu: three labels and five pictures.</summary>
		static ObjectSpec UserPanel(string name)
		{
			string[] labels = { "Label0", "Label1", "Label2" }, textures = { "Texture0", "Texture1", "Texture2", "Texture3", "Texture4" };
			return O(name, "NguiObjs").With(labels.Select(l => O(l, "UILabel")).Concat(textures.Select(t => O(t, "UITexture"))).ToArray())
				.Do(go => { Objs(go, null, null, labels, null); Set(go, "NguiObjs", "textures", Parts<UITexture>(go, textures)); });
		}

		/// <summary>The result screen: the leader's picture and shadow, the special result line, the achievement log and the
		/// button grid's mission, home, retry and report buttons (each with its label).</summary>
		static ObjectSpec BattleResult()
		{
			string[] buttons = { "MissionBtnObj", "HomeBtnObj", "RetryBtnObj", "ReportBtnObj" };
			return O("BattleResultNew", "BattleResultNewControl").With(new[] {
				O("ClassCharObj", "NguiObjs").With(O("Chara", "UITexture"), O("Shadow", "UITexture")).Do(go => Set(go, "NguiObjs", "textures", Parts<UITexture>(go, "Chara", "Shadow"))),
				O("AchieveLogPanel", "NguiObjs").With(O("Label0", "UILabel"), O("Label1", "UILabel")).Do(go => Objs(go, null, null, new[] { "Label0", "Label1" }, null)),
				O("ResultInfo", "NguiObjs").With(O("Label", "UILabel"), O("Sprite", "UISprite")).Do(go => Objs(go, null, new[] { "Sprite" }, new[] { "Label" }, null)),
				O("ButtonGrid", "UIGrid").With(buttons.Select(b => O(b, "NguiObjs").With(Button("Button"), O("Label", "UILabel")).Do(go => Objs(go, null, null, new[] { "Label" }, new[] { "Button" }))).ToArray())
			}).Do(go => { foreach (string b in buttons) Point(go, "BattleResultNewControl", b, go.transform.Find("ButtonGrid/" + b).gameObject); });
		}

		/// <summary>A side's status panel: the leader status (graveyard and deck icons), the evolution panel, the play-point
		/// panel with its ten pips, the labels its control writes.</summary>
		static ObjectSpec StatusPanel(string name, string control)
		{
			return O(name, control).With(
				O("AnchorL").With(O("StatusPanel", "UISprite").With(O("GraveIcon", "UISprite"), O("DeckIcon", "UISprite"), O("DeckLabel", "UILabel"), O("GraveLabel", "UILabel"), O("HandCountLabel", "UILabel"))),
				O("AnchorB").With(O("EpPanel", "UISprite").With(O("EpIcon", "UISprite"), O("EpLabel", "UILabel"), O("Ep0", "UISprite"), O("Ep1", "UISprite"), O("Ep2", "UISprite"))),
				O("PPPanel").With(new[] { O("PPIcon").With(O("PPSprite"), O("PPLabel", "UILabel")), O("PPMaxLabel", "UILabel") }
					.Concat(Enumerable.Range(0, 10).Select(i => O("PP" + i, "UISprite"))).ToArray())
			).Do(go => {
				if (control == "PlayerStatusPanelControl") {   // the player's evolution drag starts on its panel (OldTouchControl.CheckEpPanel)
					var ep = go.transform.Find("AnchorB/EpPanel").gameObject;
					ep.tag = "EpPanel";
					// The panel is laid out in UI pixels (its icons' places, ShowPpEp), so is its box: at the status panel's scale (a board unit a unit) the box spanned the board.
					ep.transform.localScale = Vector3.one / 360f;
					var box = ep.AddComponent<BoxCollider>(); box.center = new Vector3(0f, 40f, 0f); box.size = new Vector3(160f, 160f, 1f);
				}
				Point(go, control, "StatusPanel", go.transform.Find("AnchorL/StatusPanel").gameObject);
				foreach (var f in new[] { "EpPanel:AnchorB/EpPanel", "EpIcon:AnchorB/EpPanel/EpIcon", "EpLabel:AnchorB/EpPanel/EpLabel", "DeckIconSprite:AnchorL/StatusPanel/DeckIcon",
					"GraveIconSprite:AnchorL/StatusPanel/GraveIcon", "DeckLabel:AnchorL/StatusPanel/DeckLabel", "GraveLabel:AnchorL/StatusPanel/GraveLabel",
					"HandCountLabel:AnchorL/StatusPanel/HandCountLabel", "PPLabel:PPPanel/PPIcon/PPLabel", "PPMaxLabel:PPPanel/PPMaxLabel" })
					Point(go, control, f.Split(':')[0], go.transform.Find(f.Split(':')[1]).gameObject);
				Set(go, control, "EpList", Parts<UISprite>(go, "AnchorB/EpPanel/Ep0", "AnchorB/EpPanel/Ep1", "AnchorB/EpPanel/Ep2"));
				if (Field(go.GetComponent(T(control)), "PPList") != null) Set(go, control, "PPList", Parts<UISprite>(go, Enumerable.Range(0, 10).Select(i => "PPPanel/PP" + i).ToArray()));
			});
		}

		/// <summary>The battle fields (Background/bf_CODE_01): the model root with its animated parts, the particles under it,
		/// the sound list (its gimmick cues) and the shader colour manager, as each field's BattleFieldBuild finds them.</summary>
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
				O("SetMaterialColorBGManager", "SetShaderGlobalColorBG")).Do(go => Set(go, "AudioList", "GimicAudioList",
					Enumerable.Range(1, 7).Select(i => "se_field_" + code + "_gimic_" + i).ToArray())));
		}
	}
}
