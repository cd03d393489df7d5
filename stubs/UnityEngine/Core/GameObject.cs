// Stand-in for UnityEngine.GameObject: components, active state, tag, layer, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal string m_Scene;      // on a root: the scene it lives in; null while building or for a prefab template
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, Engine.ActiveScene, Type.EmptyTypes) { }

		public GameObject(string name, params Type[] components) : this(name, Engine.ActiveScene, components ?? Type.EmptyTypes) { }

		/// <summary>An object outside any scene: a prefab template, or one being built or cloned.</summary>
		internal static GameObject Detached(string name) { return new GameObject(name, null, Type.EmptyTypes); }

		GameObject(string name, string scene, Type[] components)
		{
			base.name = name;
			m_Transform = (Transform)AddComponent(typeof(Transform));
			if (scene != null) Engine.AddRoot(this, scene);
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, and CompareTag just compares the strings;
		/// Unity throws when a tag not defined in the project is set.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept here, while Unity logs an error and refuses a layer outside the range 0
		/// to 31.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		/// <summary>In a loaded scene (not a prefab template or an object being built).</summary>
		internal bool IsLive { get { return !m_Destroyed && m_Transform.root.gameObject.m_Scene != null; } }

		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			m_ActiveSelf = value;
			Engine.Refresh(this);
		}

		public Component AddComponent(Type componentType)
		{
			// On a destroyed object this stub returns null, where Unity throws a
			// MissingReferenceException.
			if (m_Destroyed) return null;
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 }) {
					if (req != null && GetComponent(req) == null) AddComponent(req);
				}
			}
			// A second Transform gives back the existing one here; Unity logs an error that the
			// component is already added and returns null.
			if (componentType == typeof(Transform) && m_Transform != null) return m_Transform;
			Component c = Component.Create(componentType, this);
			m_Components.Add(c);
			if (c is MonoBehaviour && IsLive) Engine.Refresh(this, false);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type) { return m_Components.Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray(); }

		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

		IEnumerable<GameObject> Descendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in m_Transform.m_Children.ToArray()) {
				foreach (GameObject go in child.gameObject.Descendants(includeInactive)) yield return go;
			}
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			foreach (GameObject go in Descendants(includeInactive)) {
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Descendants(includeInactive).SelectMany(go => go.GetComponents(type)).ToArray(); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent) {
				if (!t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				MethodInfo m = Engine.FindMessage(mb.GetType(), methodName);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				// A message method that returns IEnumerator runs as a coroutine, as the engine does.
				System.Collections.IEnumerator routine = Engine.Call(mb, m, ps.Length == 0 ? null : new[] { value }) as System.Collections.IEnumerator;
				if (routine != null && Object.Alive(mb)) mb.StartCoroutine(routine);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>An active object by name, or by path ("a/b", "/root/child").</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string[] parts = name.Trim('/').Split('/');
			bool fromRoot = name.StartsWith("/");
			foreach (GameObject go in Engine.AllSceneObjects()) {
				if (go.m_Name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.m_Transform;
				int i = parts.Length - 1;
				while (i > 0 && t.m_Parent != null && t.m_Parent.gameObject.m_Name == parts[i - 1]) { t = t.m_Parent; i--; }
				if (i == 0 && (!fromRoot || t.m_Parent == null)) return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Engine.AllSceneObjects().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy); }
	}
}
