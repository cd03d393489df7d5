// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes come from the stand-in's table (Runtime.RegisterScene) and
// load at the start of the next frame; a single load destroys every root not kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public static class SceneManager
	{
		/// <summary>
		/// Loads only scenes registered with Runtime.RegisterScene, matched by exact name. Unity's
		/// LoadScene also accepts a scene path, and Unity has overloads that take a build index.
		/// </summary>
		public static void LoadScene(string sceneName) { Scenes.Load(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { Scenes.Load(sceneName, mode); }

		/// <summary>
		/// Finishes at the start of the next frame, as LoadScene does, whereas Unity's async load
		/// may run over several frames in the background.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Scenes.Load(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Scenes.Load(sceneName, mode); }
	}
}

namespace UnityEngine
{
	/// <summary>The scene and prefab table the Player fills, and the prefab templates built from it.</summary>
	internal static class Scenes
	{
		static readonly Dictionary<string, ObjectSpec[]> s_Scenes = new Dictionary<string, ObjectSpec[]>();
		static readonly List<string> s_Order = new List<string>();
		static readonly Dictionary<string, ObjectSpec> s_Prefabs = new Dictionary<string, ObjectSpec>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, GameObject> s_Templates = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

		internal static void RegisterScene(string name, ObjectSpec[] roots)
		{
			if (!s_Scenes.ContainsKey(name)) s_Order.Add(name);
			s_Scenes[name] = roots ?? new ObjectSpec[0];
		}

		internal static void RegisterPrefab(string path, ObjectSpec root)
		{
			s_Prefabs[Resources.Normalize(path)] = root;
			s_Templates.Remove(Resources.Normalize(path));
		}

		/// <summary>The prefab template for a resources path, built on first use (outside any scene, so nothing in it runs).</summary>
		internal static GameObject GetPrefab(string path)
		{
			GameObject template;
			if (s_Templates.TryGetValue(path, out template) && template != null) return template;
			ObjectSpec spec;
			if (!s_Prefabs.TryGetValue(path, out spec)) return null;
			template = Cloner.BuildAll(new[] { spec })[0];
			s_Templates[path] = template;
			return template;
		}

		internal static AsyncOperation Load(string name, LoadSceneMode mode)
		{
			ObjectSpec[] roots;
			if (name == null || !s_Scenes.TryGetValue(name, out roots)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			Engine.NextFrame(() => {
				if (mode == LoadSceneMode.Single) {
					foreach (GameObject root in Engine.Roots()) if (root.m_Scene != Engine.DontDestroyScene) Engine.DestroyNow(root);
					Engine.ActiveScene = name;
					Time.s_LevelLoadTime = Time.s_Time;
				}
				List<GameObject> built = Cloner.BuildAll(roots);
				foreach (GameObject go in built) Engine.AddRoot(go, name);
				foreach (GameObject go in built) if (Object.Alive(go)) Engine.Refresh(go);
				op.m_Done = true;
				// The level number sent is the scene's position in the registration order, which
				// takes the place of Unity's build index.
				if (mode == LoadSceneMode.Single) Engine.SendToAll("OnLevelWasLoaded", s_Order.IndexOf(name));
			});
			return op;
		}

		internal static void Reset()
		{
			foreach (GameObject t in s_Templates.Values) Engine.DestroyNow(t);
			s_Templates.Clear();
			Resources.Reset();
		}
	}
}
