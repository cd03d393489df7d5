// The scene and prefab table: the engine's scene files are not written, so each scene or prefab that the code
// loads is listed here with the root objects and the component types they carry, nothing more.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static readonly System.Reflection.Assembly Game = System.Reflection.Assembly.Load("Assembly-CSharp");

		/// <summary>The game's type by its full name; a type that is not in the build is reported and skipped.</summary>
		static Type T(string name)
		{
			Type t = Game.GetType(name) ?? typeof(UILabel).Assembly.GetType(name) ?? typeof(Camera).Assembly.GetType(name);
			if (t == null) Debug.LogError("scene table: no type " + name + " in the build");
			return t;
		}

		static ObjectSpec O(string name, params string[] types)
		{
			return new ObjectSpec(name, types.Select(T).Where(t => t != null).ToArray());
		}

		static ObjectSpec With(this ObjectSpec spec, params ObjectSpec[] children) { spec.Children = children; return spec; }

		static ObjectSpec Do(this ObjectSpec spec, Action<GameObject> setup) { spec.Setup = setup; return spec; }

		static ObjectSpec[] Sources(string prefix, int count)
		{
			return Enumerable.Range(0, count).Select(i => O(prefix + i, "CriAtomSource")).ToArray();
		}

		static System.Reflection.FieldInfo Field(Component c, string field)
		{
			return c.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		static void Set(GameObject go, string type, string field, object value)
		{
			Component c = go.GetComponent(T(type));
			Field(c, field).SetValue(c, value);
		}

		/// <summary>Points a field at another object (the object or its component of the field's type), dropping the child that the fill made for it.</summary>
		static void Point(GameObject go, string type, string field, GameObject target)
		{
			Component c = go.GetComponent(T(type));
			var f = Field(c, field);
			object old = f.GetValue(c);
			GameObject oldObject = old is Component ? ((Component)old).gameObject : old as GameObject;
			f.SetValue(c, f.FieldType == typeof(GameObject) ? target : target.GetComponent(f.FieldType));
			if (oldObject != null && oldObject != go && oldObject.name == field) UnityEngine.Object.DestroyImmediate(oldObject);
		}

		/// <summary>A field that the scene file points at a prefab: the live child that the fill gave it is dropped, and the
		/// field gets the template registered under "Template/TYPE/FIELD" (a GameObject or the field's component).</summary>
		static void Prefabs(GameObject go, string type)
		{
			foreach (string path in Templates.Where(p => p.StartsWith("Template/" + type + "/"))) {
				Point(go, type, path.Substring(path.LastIndexOf('/') + 1), Resources.Load<GameObject>(path));
			}
		}

		static readonly System.Collections.Generic.List<string> Templates = new System.Collections.Generic.List<string>();

		/// <summary>Registers the prefab that a scene component's field points at (see Prefabs).</summary>
		static void Template(string type, string field, ObjectSpec root)
		{
			string path = "Template/" + type + "/" + field;
			if (!Templates.Contains(path)) Templates.Add(path);
			Runtime.RegisterPrefab(path, root);
		}

		public static void Register()
		{
			Runtime.ResourcesFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Data");
			// The art under ResourcesManager's folders that the code loads without naming a type: materials, meshes, else textures.
			foreach (string f in Enum.GetNames(T("Cute.ResourcesManager+AssetLoadPathType")).Except(new[] { "CardDeco", "Effect2D", "Effect3D", "HandCard", "Master", "CharaMaster", "Story" })) {
				Runtime.ArtFolders[f] = f.Contains("Material") || f.Contains("Specular") ? typeof(Material) : f.Contains("Mesh") ? typeof(Mesh) : typeof(Texture2D);
			}
			RegisterDialogs();
			RegisterLoading();
			RegisterHome();
			RegisterTitle();
			RegisterBattle();
			RegisterPlatform();
			RegisterNetwork();
			RegisterStory();
			RegisterShop();
			RegisterDecks();
			RegisterMenus();
			RegisterSocial();
			RegisterArena();
			RegisterRoom();
			RegisterReplay();

			Runtime.RegisterScene("_Boot",
				O("GameSystem", "Cute.GameSystem"), O("SystemSeed", "Cute.SystemSeed"), O("NetworkSeed", "Cute.NetworkSeed"),
				O("DebugSeed", "Cute.DebugSeed"), O("GameSeed", "Cute.GameSeed"), O("GameManagerSeed", "GameManagerSeed"),
				O("BootApp", "Cute.BootApp"), O("CriWareInitializer", "CriWareInitializer"), O("Camera", "UnityEngine.Camera"));
			Runtime.RegisterScene("_System",
				O("_System", "Cute.BootSystem", "Cute.SavedataManager", "Cute.DeviceManager", "Cute.SceneChangeManager",
					"Cute.QualityManager", "Cute.AssetManager", "Cute.ResourcesManager", "Cute.DownloadManager",
					"Cute.AudioManager", "Cute.AudioCriSetting", "Cute.NativeCallbackReceiver", "Cute.MovieTextureManager", "Cute.GraphicsManager", "FoxAnalyticsSession").With(
					O("_bgmParent").With(Sources("Bgm", 2)), O("_seParent").With(Sources("Se", 8)), O("_voiceParent").With(Sources("Voice", 4)),
					O("Movie", "Cute.MovieManager", "UnityEngine.Camera").With(MoviePlayers())));
			Runtime.RegisterScene("_Network",
				O("_Network", "Cute.BootNetwork", "Cute.NetworkManager").Do(go => Set(go, "Cute.BootNetwork", "_autoSetup", true)));
			Runtime.RegisterScene("_Debug", O("_Debug", "Cute.DebugManager", "Cute.MemoryCalculation").With(
				O("UIRootDebug"), O("DebugPage", "Cute.DebugPage"), O("DebugMenu", "DebugMenu")));
			Runtime.RegisterScene("_Game",
				O("_Game", "Cute.GameSystem", "UIManager", "UIBase_CardManager").Do(go => Prefabs(go, "UIManager")).With(O("UIRoot", "UIRoot").With(O("CameraUI", "UnityEngine.Camera", "UICamera", "AspectCamera")), O("m_myPageUICameraObj", "UnityEngine.Camera"), O("frontLayer", "UnityEngine.Camera", "UICamera").Do(go => { Camera c = go.GetComponent<Camera>(); c.orthographic = true; c.orthographicSize = 1f; c.nearClipPlane = -10f; c.farClipPlane = 10f; c.depth = 1f; }), O("WebViewManager", "Cute.WebViewManager").Do(go => {
					// As the prefab has it: the screen's own box (its RequireComponent) is the one OpenWeb enables and DestroyWebView disables; off until a web view opens.
					GameObject screen = go.transform.Find("m_WebViewScreen").gameObject;
					Point(screen, "Wizard.WebViewScreen", "curBoxCollider", screen);
					screen.GetComponent<BoxCollider>().enabled = false;
				}), O("VideoHosting", "VideoHostingUtil", "VideoHostingManager"), O("TaskManager", "TaskManager")));
			Runtime.RegisterScene("GameMgr", O("GameMgr", "Wizard.SetUp").With(O("_ShaderLevelMgr", "ShaderLevelMgr")));
			Runtime.RegisterScene("_Splash", O("SplashController", "Cute.SplashController"));
			Runtime.RegisterScene("GameTitle", O("GameTitleController", "Cute.GameTitleController"));
			Runtime.RegisterScene("Title", O("TitleController", "TitleController"));
			Runtime.RegisterScene("_Blank", O("BlankScene", "Cute.BlankScene"));
			Runtime.RegisterScene("_SoftwareReset", O("SoftwareResetScene", "Cute.SoftwareResetScene"));

			Runtime.RegisterPrefab("Prefab/ObbCamera", O("ObbCamera", "UnityEngine.Camera").With(O("LoadingLabel", "UILabel")));
			Runtime.RegisterPrefab("Debug/DebugLabel", O("DebugLabel", "UILabel", "UIAnchor"));
			Runtime.RegisterPrefab("Debug/DebugButton", O("DebugButton", "UIButton", "UnityEngine.BoxCollider", "UIAnchor").With(O("Label", "UILabel")));
			Runtime.RegisterPrefab("Prefab/ObbShifter", O("ObbShifter", "ObbShifter"));
			Runtime.RegisterPrefab("Prefab/Container/_UIContainer", O("_UIContainer"));
			Runtime.RegisterPrefab("Prefab/Container/_EffectContainer", O("_EffectContainer"));
			Runtime.RegisterPrefab("Prefab/Container/_SubUIContainer", O("_SubUIContainer").With(O("Camera", "UnityEngine.Camera", "AspectCameraPerspective")));
			Runtime.RegisterPrefab("UI/Splash", O("Splash", "SplashUI"));
			Runtime.RegisterPrefab("UI/Title", O("Title", "Wizard.Title.TitleUI"));
		}
	}
}
