// Stand-in for UnityEngine.Object: name, instance id, destroyed-equals-null, Destroy at the end of the frame, Instantiate, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		/// <summary>
		/// Ids here count up from one for every object; Unity gives objects created at runtime
		/// negative ids.
		/// </summary>
		int m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
		internal string m_Name = string.Empty;
		internal bool m_Destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set { Component c = this as Component; if (c != null && (object)c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_InstanceID; }

		internal Object CloneAsset()
		{
			Object o = (Object)MemberwiseClone();
			o.m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
			o.m_Destroyed = false;
			o.m_Name = m_Name + "(Clone)";
			return o;
		}

		internal static bool Alive(Object o) { return (object)o != null && !o.m_Destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }

		public static bool operator ==(Object a, Object b)
		{
			if ((object)b == null) return !Alive(a);
			if ((object)a == null) return !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && (object)o == null) return false;
			return this == o;
		}

		public override int GetHashCode() { return m_InstanceID; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj)) return;
			if (obj is Transform) { Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead."); return; }
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		/// <summary>
		/// The allowDestroyingAssets argument is ignored here; Unity refuses to destroy an asset
		/// unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!Alive(obj)) return;
			if (obj is Transform) { Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead."); return; }
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (!Alive(go)) return;
			// A child object makes its whole root persist in this stub, where Unity only warns and
			// leaves a non-root object alone.
			GameObject root = go.transform.root.gameObject;
			if (root.m_Scene != null) root.m_Scene = Engine.DontDestroyScene;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		/// <summary>Every live object of the type on active objects of the loaded scenes.</summary>
		public static Object[] FindObjectsOfType(Type type) { return Find(type, false); }

		/// <summary>The scene objects of the type (inactive ones too when asked); as in the engine, the array's element
		/// type is the asked type, so `as T[]` works.</summary>
		internal static Object[] Find(Type type, bool inactiveToo)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.AllSceneObjects()) {
				if (!inactiveToo && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] typed = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(typed);
			return typed;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}
}
