// The scene table, part: cards and decks: the deck list (UI/DeckList) with its rows, deck dialog and new-deck menu.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterDecks()
		{
			Runtime.RegisterPrefab("UI/DeckList", DeckList());
		}

		/// <summary>Labels named Label0..Label(n-1).</summary>
		static ObjectSpec[] Labels(int n) { return Enumerable.Range(0, n).Select(i => O("Label" + i, "UILabel")).ToArray(); }

		static string[] Names(string prefix, int n) { return Enumerable.Range(0, n).Select(i => prefix + i).ToArray(); }

		static void Textures(GameObject go, params string[] paths) { go.GetComponent<NguiObjs>().textures = Parts<UITexture>(go, paths); }

		/// <summary>The deck list view: a row template for a deck (labels 1 name, 2 state; objs 0 the incomplete mark; textures 0 the sleeve),
		/// for the new-deck slot and for an empty slot, the deck dialog (labels 0-6, objs 0 cost curve and 1 class level bar, textures 0-5,
		/// buttons 0 deck code, 1 sleeve, 2 rename), the window frame (buttons 0-1 the page arrows, objs 0 the flick area) and the new-deck menu.</summary>
		static ObjectSpec DeckList()
		{
			Template("DeckListUI", "_deckEditDialogOriginal", O("DeckEditDialog", "NguiObjs").With(Labels(7).Concat(Enumerable.Range(0, 6).Select(i => O("Texture" + i, "UITexture")))
				.Concat(new[] { O("CostCurve", "CostCurveUI"), O("ClassLevel", "UIProgressBar"), Button("DeckCode"), Button("Sleeve"), Button("Rename") }).ToArray())
				.Do(go => { Objs(go, new[] { "CostCurve", "ClassLevel" }, null, Names("Label", 7), new[] { "DeckCode", "Sleeve", "Rename" }); Textures(go, Names("Texture", 6)); }));
			Template("DeckListUI", "m_DeckCreateMenuPrefab", O("DeckCreateMenu", "DeckCreateMenuUI", "UIWidget").With(Button("m_btnCreateNew"), Button("m_btnCopy"), Button("m_btnDeckCode")));
			Template("DeckListUI", "_cardDetailPrefab", CardDetail());
			return O("DeckList", "DeckListUI", "UIPanel").With(
				O("m_DeckExistOrigin", "NguiObjs", "UIButton", "UITexture", "DeckIndex", "UnityEngine.BoxCollider").With(Labels(3).Concat(new[] { O("Incomplete"), O("Sleeve", "UITexture") }).ToArray())
					.Do(go => { Objs(go, new[] { "Incomplete" }, null, Names("Label", 3), null); Textures(go, "Sleeve"); }),
				O("m_DeckNewOrigin", "NguiObjs", "UIButton", "DeckIndex", "UnityEngine.BoxCollider"),
				O("m_DeckEmptyOrigin", "NguiObjs", "DeckIndex"),
				O("dialogWindowBase", "NguiObjs").With(Button("Left"), Button("Right"), O("FlickArea"))
					.Do(go => Objs(go, new[] { "FlickArea" }, null, null, new[] { "Left", "Right" })),
				O("TabeleBase"), O("m_DeckListTable", "UIGrid"), O("m_DefDeckListTable", "UIGrid"),
				O("Radios").With(O("Radio0", "UISprite"), O("Radio1", "UISprite"))
			).Do(go => {
				Prefabs(go, "DeckListUI");
				Under(go, "TabeleBase", "m_DeckListTable", "m_DefDeckListTable");
				Set(go, "DeckListUI", "Radios", Parts<UISprite>(go, "Radios/Radio0", "Radios/Radio1"));
			});
		}

		/// <summary>The card detail (CardDetailUI): the shadow with its texture; the rest is the fill's.</summary>
		static ObjectSpec CardDetail()
		{
			return O("CardDetail", "CardDetailUI").With(O("CardShadow").With(O("ShadowTexture", "UITexture")));
		}
	}
}
