// Stand-in for the engine's player loop: scene roots, Unity messages found by reflection (Awake, OnEnable, Start, Update,
// LateUpdate, FixedUpdate, OnDisable, OnDestroy...), Invoke timers, Destroy at the end of the frame, scene loads between frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal const string DontDestroyScene = "DontDestroyOnLoad";
		internal static string ActiveScene = "";
		internal static bool QuitRequested;
		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> s_Destroy = new List<KeyValuePair<Object, double>>();
		static readonly List<Action> s_NextFrame = new List<Action>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static bool s_InStep;
		internal static int MainThread = -1;

		sealed class InvokeEntry { public MonoBehaviour Owner; public string Name; public double Due; public float Rate; }
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

		// ---- roots and lookups ----

		internal static void AddRoot(GameObject go, string scene) { go.m_Scene = scene; if (!s_Roots.Contains(go)) s_Roots.Add(go); }

		internal static void RemoveRoot(GameObject go) { go.m_Scene = null; s_Roots.Remove(go); }

		internal static int RootIndex(GameObject go) { return s_Roots.IndexOf(go); }

		internal static List<GameObject> Roots() { return s_Roots.Where(Object.Alive).ToList(); }

		/// <summary>Every object of the loaded scenes, active or not, roots first then depth first.</summary>
		internal static IEnumerable<GameObject> AllSceneObjects()
		{
			foreach (GameObject root in Roots()) {
				foreach (GameObject go in Walk(root)) yield return go;
			}
		}

		internal static IEnumerable<GameObject> Walk(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.m_Children.ToArray()) {
				foreach (GameObject d in Walk(c.gameObject)) yield return d;
			}
		}

		// ---- messages ----

		internal static MethodInfo FindMessage(Type type, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!s_Messages.TryGetValue(type, out cache)) s_Messages[type] = cache = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (cache.TryGetValue(name, out found)) return found;
			for (int want = 0; want <= 1 && found == null; want++) {
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == want);
				}
			}
			cache[name] = found;
			return found;
		}

		/// <summary>Calls a method as the engine does: an exception is logged and the frame goes on.</summary>
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : args ?? new object[1]);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			} catch (Exception e) {
				Debug.LogException(e);
			}
			return null;
		}

		internal static void Send(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo m = FindMessage(mb.GetType(), message);
			if (m == null) return;
			object result = Call(mb, m, args.Length == 0 ? null : args);
			IEnumerator routine = result as IEnumerator;
			// Any message that returns an IEnumerator runs as a coroutine here. Unity accepts this
			// only for some messages such as Start, and reports an error for Awake or Update.
			if (routine != null && Object.Alive(mb)) mb.StartCoroutine(routine);
		}

		internal static void SendToAll(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray()) {
				if (Object.Alive(mb) && mb.gameObject.activeInHierarchy) Send(mb, message, args);
			}
		}

		/// <summary>Brings the behaviours of an object (and its children) in line with its state: Awake, OnEnable, OnDisable.</summary>
		internal static void Refresh(GameObject go, bool children = true)
		{
			foreach (Component c in go.m_Components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				if (!mb.m_Awoken && go.IsLive && go.activeInHierarchy) {
					mb.m_Awoken = true;
					s_Behaviours.Add(mb);
					Send(mb, "Awake");
				}
				bool active = go.IsLive && go.activeInHierarchy;
				bool should = active && mb.enabled && !mb.m_Destroyed;
				if (should && !mb.m_OnEnabled) {
					mb.m_OnEnabled = true;
					Send(mb, "OnEnable");
				} else if (!should && mb.m_OnEnabled) {
					mb.m_OnEnabled = false;
					Send(mb, "OnDisable");
				}
				if (!active && mb.m_Awoken) Coroutines.Stop(mb, co => true);
			}
			if (!children) return;
			foreach (Transform t in go.transform.m_Children.ToArray()) Refresh(t.gameObject);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj, float delay) { s_Destroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null) {
				List<GameObject> all = Walk(go).ToList();
				foreach (GameObject g in all) {
					foreach (MonoBehaviour mb in g.m_Components.OfType<MonoBehaviour>().ToArray()) {
						if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Send(mb, "OnDisable"); }
					}
				}
				foreach (GameObject g in all) {
					foreach (MonoBehaviour mb in g.m_Components.OfType<MonoBehaviour>().ToArray()) {
						if (mb.m_Awoken && !mb.m_Destroyed) Send(mb, "OnDestroy");
					}
				}
				foreach (GameObject g in all) {
					foreach (Component c in g.m_Components) Kill(c);
					g.m_Destroyed = true;
				}
				if (go.transform.m_Parent != null) go.transform.Detach();
				else s_Roots.Remove(go);
			} else if (comp != null) {
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.m_OnEnabled) { mb.m_OnEnabled = false; Send(mb, "OnDisable"); }
				if (mb != null && mb.m_Awoken) Send(mb, "OnDestroy");
				Kill(comp);
				if (comp.m_GameObject != null) comp.m_GameObject.m_Components.Remove(comp);
			} else {
				obj.m_Destroyed = true;
			}
		}

		static void Kill(Component c)
		{
			c.m_Destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) { mb.m_OnEnabled = false; CancelInvoke(mb, null); }
		}

		static void ProcessDestroys()
		{
			while (true) {
				List<KeyValuePair<Object, double>> due = s_Destroy.Where(d => d.Value <= Time.s_Time + 1e-6).ToList();
				if (due.Count == 0) return;
				s_Destroy.RemoveAll(d => d.Value <= Time.s_Time + 1e-6);
				foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			s_Invokes.Add(new InvokeEntry { Owner = mb, Name = name, Due = Time.s_Time + time, Rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			s_Invokes.RemoveAll(e => e.Owner == (object)mb && (name == null || e.Name == name));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string name) { return s_Invokes.Any(e => e.Owner == (object)mb && e.Name == name); }

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray()) {
				if (!s_Invokes.Contains(e) || Time.s_Time + 1e-6 < e.Due) continue;
				if (e.Rate > 0f) e.Due += e.Rate;
				else s_Invokes.Remove(e);
				if (!Object.Alive(e.Owner)) { s_Invokes.Remove(e); continue; }
				MethodInfo m = FindMessage(e.Owner.GetType(), e.Name);
				if (m == null) Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
				else Call(e.Owner, m, null);
			}
		}

		// ---- the frame ----

		/// <summary>Runs an action at the start of the next frame (scene loads, finished async operations).</summary>
		internal static void NextFrame(Action a) { s_NextFrame.Add(a); }

		static void RunStarts()
		{
			bool any = true;
			while (any) {
				any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray()) {
					if (mb.m_Started || !Object.Alive(mb) || !mb.isActiveAndEnabled) continue;
					mb.m_Started = true;
					any = true;
					Send(mb, "Start");
				}
			}
		}

		static void RunMessage(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray()) {
				if (mb.m_Started && Object.Alive(mb) && mb.isActiveAndEnabled) Send(mb, message);
			}
		}

		internal static void Step()
		{
			if (s_InStep) throw new InvalidOperationException("Step called from inside a frame");
			s_InStep = true;
			MainThread = Environment.CurrentManagedThreadId;
			try {
				Time.Advance();
				Input.NewFrame();
				WWW.CompletePending();
				Action[] pending = s_NextFrame.ToArray();
				s_NextFrame.Clear();
				foreach (Action a in pending) a();
				RunStarts();
				// FixedUpdate runs exactly once per frame, always before Update. Unity runs it
				// zero or more times per frame, depending on the fixed timestep.
				RunMessage("FixedUpdate");
				RunMessage("Update");
				RunInvokes();
				Coroutines.Resume(false);
				RunMessage("LateUpdate");
				Camera.Render();
				Coroutines.Resume(true);
				ProcessDestroys();
				s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
			} finally {
				s_InStep = false;
			}
		}

		internal static void Quit()
		{
			SendToAll("OnApplicationQuit");
			QuitRequested = true;
		}

		internal static void Reset()
		{
			foreach (GameObject root in s_Roots.ToArray()) DestroyNow(root);
			s_Roots.Clear();
			s_Behaviours.Clear();
			s_Destroy.Clear();
			s_Invokes.Clear();
			s_NextFrame.Clear();
			Coroutines.Clear();
			Scenes.Reset();
			WWW.ClearPending();
			Input.Reset();
			Time.Reset();
			ActiveScene = "";
			QuitRequested = false;
		}
	}
}
