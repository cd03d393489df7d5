// The scene table, part: the loading, fade and touch-block templates that UIManager shows between views.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterLoading()
		{
			Template("UIManager", "LoadingInDownLoad", LdDownload());
			Template("UIManager", "lodingInScene", LdInScene("LoadingInScene", false, false));
			Template("UIManager", "lodingInSceneCenter", LdInScene("LoadingInSceneCenter", false, false));
			Template("UIManager", "lodingInSceneMatching", LdInScene("LoadingInSceneMatching", true, false));
			Template("UIManager", "lodingInSceneBattle", LdInScene("LoadingInSceneBattle", false, true));
			Template("UIManager", "notNetwork", LdInScene("NotNetwork", false, false));
			Template("UIManager", "NotTouchOriginal", O("NotTouch", "UnityEngine.BoxCollider"));
			Template("UIManager", "feadOriginal", O("Fade", "FadeManager").With(O("feadSprite", "UISprite", "UnityEngine.BoxCollider")));
			Template("UIManager", "FirstTipsPrefab", O("FirstTips", "Wizard.FirstTips", "UIButton", "UnityEngine.BoxCollider").Do(go =>
				go.GetComponent<UIButton>().onClick.Add(new EventDelegate(go.GetComponent<Wizard.FirstTips>(), "TipsClickCallBack"))));
		}

		/// <summary>The asset download screen: LoadingBase's progress labels and bar, the card browser (seven cards, eight
		/// detail labels, five effects) and the class browser (seven classes), with the arrows either browser uses.</summary>
		static ObjectSpec LdDownload()
		{
			return O("LoadingInDownLoad", "LoadingDownLoad").With(new[] {
				O("mainObj", "UIAnchor"), LdObjs("CardSelectCircle", 8, 0, 7), LdObjs("CharacterDetailObjs", 0, 1, 0), LdObjs("CharacterSelectCircle", 0, 0, 7),
				O("CardSprite", "UnityEngine.SpriteRenderer", "TweenPosition", "TweenRotation") }
				.Concat(LdKids("LoadingEffects", 5, "UnityEngine.ParticleSystem")).Concat(LdKids("CursorButton", 2, "UIButton", "UnityEngine.BoxCollider")).ToArray()).Do(go => {
				Set(go, "LoadingDownLoad", "LoadingEffects", LdArray<ParticleSystem>(go, "LoadingEffects"));
				Set(go, "LoadingDownLoad", "CursorButton", LdArray<UIButton>(go, "CursorButton"));
				Set(go, "LoadingDownLoad", "LoadingTextures", new Sprite[7]);
				Set(go, "LoadingDownLoad", "CharacterTexture", Enumerable.Range(0, 7).Select(i => (Texture)new Texture2D(1, 1)).ToArray());
			});
		}

		/// <summary>A loading-in-scene screen: a panel that blocks touches, the black "Bg", the tips (title, text and a card
		/// image for the battle one) and the progress indicator, whose LoadingBase anchors its main object.</summary>
		static ObjectSpec LdInScene(string name, bool matching, bool battle)
		{
			return O(name, "LoadingInScene", "UIPanel", "UnityEngine.BoxCollider").With(O("Bg", "UISprite"),
				LdObjs("LoadingTextObj", 2, battle ? 1 : 0, 0), O("Progress", "LoadingBase").With(O("mainObj", "UIAnchor"))).Do(go => {
				Set(go, "LoadingInScene", "Matching", matching);
				Set(go, "LoadingInScene", "Battle", battle);
			});
		}

		/// <summary>An NguiObjs whose labels, textures and objs arrays hold the children "labels0..", "textures0..", "objs0..".</summary>
		static ObjectSpec LdObjs(string name, int labels, int textures, int objs)
		{
			return O(name, "NguiObjs").With(LdKids("labels", labels, "UILabel").Concat(LdKids("textures", textures, "UITexture")).Concat(LdKids("objs", objs)).ToArray()).Do(go => {
				NguiObjs n = go.GetComponent<NguiObjs>();
				n.labels = LdArray<UILabel>(go, "labels");
				n.textures = LdArray<UITexture>(go, "textures");
				n.objs = go.transform.Cast<Transform>().Where(t => t.name.StartsWith("objs")).Select(t => t.gameObject).ToList();
			});
		}

		static ObjectSpec[] LdKids(string prefix, int count, params string[] types)
		{
			return Enumerable.Range(0, count).Select(i => O(prefix + i, types)).ToArray();
		}

		static T[] LdArray<T>(GameObject go, string prefix) where T : Component
		{
			return go.transform.Cast<Transform>().Where(t => t.name.StartsWith(prefix)).Select(t => t.GetComponent<T>()).ToArray();
		}
	}
}
