// Stand-in API for the Player and the tests: the scene/prefab table, running frames, resetting, the roots, where logs go.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	/// <summary>One object of a scene or prefab: its name, component types, children, active flag, and a callback run
	/// after its components exist and their fields are filled, before any Awake.</summary>
	public class ObjectSpec
	{
		public string Name;
		public Type[] Components;
		public ObjectSpec[] Children;
		public bool Active = true;
		public Action<GameObject> Setup;

		public ObjectSpec() { }
		public ObjectSpec(string name, params Type[] components) { Name = name; Components = components; }
	}

	public static class Runtime
	{
		/// <summary>Game time of one frame.</summary>
		public const float FrameTime = Time.Step;

		/// <summary>Folder that Resources.Load reads text assets from (path + .txt/.bytes/.json/.csv or none).</summary>
		public static string ResourcesFolder;

		/// <summary>The asset type of the art under a Resources folder (its first part), for loads that name no type: a missing one is a blank of that type.</summary>
		public static readonly Dictionary<string, Type> ArtFolders = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Receives every log (message, stack trace, type); when null, logs go to standard error.</summary>
		public static Action<string, string, LogType> LogHandler;

		/// <summary>Folder under which Application's paths and PlayerPrefs live (default: GAME_DATA_DIR or a temp folder).</summary>
		public static string DataFolder { get { return Application.Root; } set { Application.Root = value; } }

		/// <summary>Set once the game called Application.Quit.</summary>
		public static bool QuitRequested { get { return Engine.QuitRequested; } }

		public static void RegisterScene(string name, params ObjectSpec[] roots) { Scenes.RegisterScene(name, roots); }

		public static void RegisterPrefab(string resourcesPath, ObjectSpec root) { Scenes.RegisterPrefab(resourcesPath, root); }

		public static void Step() { Engine.Step(); }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++) Engine.Step();
		}

		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			for (float t = 0f; t < maxSeconds; t += FrameTime) {
				if (done()) return true;
				Engine.Step();
			}
			return done();
		}

		/// <summary>Destroys every object and prefab template, drops coroutines, timers and pending loads, and sets time to 0.</summary>
		public static void Reset() { Engine.Reset(); }

		/// <summary>The roots of the loaded scenes, DontDestroyOnLoad ones included.</summary>
		public static IEnumerable<GameObject> RootObjects { get { return Engine.Roots(); } }

		/// <summary>Sends OnApplicationPause(paused) to the active behaviours, as the device going to or from the background does.</summary>
		public static void SetApplicationPaused(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }
	}
}
