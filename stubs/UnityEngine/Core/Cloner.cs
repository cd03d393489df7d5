// Stand-in for the engine's serialization as Instantiate and scene loading use it: clones a hierarchy copying serialized fields
// (references inside it remapped to the clones), and fills null serialized fields of objects built from the stand-in's table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		/// <summary>
		/// Values nested more than seven levels deep are not copied, so the clone's field keeps
		/// whatever its constructor left there. Unity's serializer stops only at a depth of ten.
		/// </summary>
		const int MaxDepth = 7, FillDepth = 3;
		static readonly object Skip = new object();

		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null) return original.CloneAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(src, map);
			clone.m_Name = src.m_Name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map.ToList()) {
				Component from = kv.Key as Component;
				if (from == null || from is Transform) continue;
				CopyFields(from, kv.Value, map, 0);
				Behaviour b = from as Behaviour;
				if (b != null) ((Behaviour)kv.Value).m_Enabled = b.m_Enabled;
			}
			Transform t = clone.transform;
			if (parent == null) {
				if (pos == null) { t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; }
				Engine.AddRoot(clone, Engine.ActiveScene);
			} else {
				parent.AttachChild(t);
				if (pos == null && worldSpace) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
			}
			if (pos != null) { t.position = pos.Value; t.rotation = rot.Value; }
			if (clone.IsLive) Engine.Refresh(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = GameObject.Detached(src.m_Name);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.hideFlags = src.hideFlags;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components) {
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = Component.Create(c.GetType(), dst);
				dst.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_Children) dst.transform.AttachChild(CloneTree(child.gameObject, map).transform);
			return dst;
		}

		/// <summary>Unity's rule for user types (public or [SerializeField], not static, readonly, [NonSerialized] or a delegate);
		/// the engine's own types keep all their state.</summary>
		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.DeclaringType.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static bool Stop(Type t) { return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour); }

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); !Stop(t); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(Fields)) {
					if (!IsSerialized(f)) continue;
					object v = CloneValue(f.GetValue(src), map, depth);
					if (v != Skip) f.SetValue(dst, v);
				}
			}
		}

		static bool IsSerializableClass(Type t)
		{
			return (t.IsClass || t.IsValueType && !t.IsEnum && t.Assembly != typeof(Object).Assembly) && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
				&& !(t.Namespace ?? "").StartsWith("System");
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		/// <summary>The engine serializes a list only of values, strings, engine objects or [Serializable] classes; others stay null.</summary>
		static bool IsSerializedElement(Type e) { return e.IsValueType || e == typeof(string) || typeof(Object).IsAssignableFrom(e) || e.IsSerializable; }

		static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object r; return map.TryGetValue(o, out r) ? r : o; }
			Type t = v.GetType();
			if (v is string || t.IsValueType && !IsSerializableClass(t)) return v;
			if (depth >= MaxDepth) return Skip;
			if (t.IsArray) {
				Array a = (Array)v, copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = CloneValue(a.GetValue(i), map, depth + 1); if (e != Skip) copy.SetValue(e, i); }
				return copy;
			}
			if (IsList(t)) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { object c = CloneValue(e, map, depth + 1); list.Add(c == Skip ? null : c); }
				return list;
			}
			if (IsSerializableClass(t)) {
				object copy = t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			return Skip;
		}

		// ---- objects built from the stand-in's table ----

		/// <summary>Builds a spec's hierarchy outside any scene; the Setup callbacks are queued in order.</summary>
		internal static GameObject Build(ObjectSpec spec, List<KeyValuePair<ObjectSpec, GameObject>> setups)
		{
			GameObject go = GameObject.Detached(spec.Name ?? "GameObject");
			go.m_ActiveSelf = spec.Active;
			setups.Add(new KeyValuePair<ObjectSpec, GameObject>(spec, go));
			foreach (Type t in spec.Components ?? Type.EmptyTypes) if (go.GetComponent(t) == null) go.AddComponent(t);
			foreach (ObjectSpec child in spec.Children ?? new ObjectSpec[0]) go.transform.AttachChild(Build(child, setups).transform);
			foreach (Component c in go.m_Components.ToArray()) Fill(c, 0);
			return go;
		}

		/// <summary>Builds the specs, fills their fields and runs their Setup callbacks (before any Awake).</summary>
		internal static List<GameObject> BuildAll(IEnumerable<ObjectSpec> specs)
		{
			List<KeyValuePair<ObjectSpec, GameObject>> setups = new List<KeyValuePair<ObjectSpec, GameObject>>();
			List<GameObject> roots = specs.Select(s => Build(s, setups)).ToList();
			foreach (KeyValuePair<ObjectSpec, GameObject> kv in setups) {
				if (kv.Key.Setup == null) continue;
				try { kv.Key.Setup(kv.Value); } catch (Exception e) { Debug.LogException(e); }
			}
			return roots;
		}

		static bool IsFillable(Type t)
		{
			return t == typeof(GameObject) || t == typeof(Transform)
				|| (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour));
		}

		/// <summary>Gives null serialized fields what the engine's loader would: "" for strings, empty arrays and lists,
		/// new [Serializable] objects, and for GameObject/Transform/component fields a child named after the field carrying one.</summary>
		static void Fill(Component comp, int depth)
		{
			if (depth >= FillDepth || comp is Transform) return;
			for (Type t = comp.GetType(); !Stop(t) && t.Assembly != typeof(Object).Assembly; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(Fields)) {
					if (!IsSerialized(f) || f.GetValue(comp) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(comp, "");
					else if (ft.IsArray) f.SetValue(comp, Array.CreateInstance(ft.GetElementType(), 0));
					else if (IsList(ft) && IsSerializedElement(ft.GetGenericArguments()[0])) f.SetValue(comp, Activator.CreateInstance(ft));
					else if (IsSerializableClass(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(comp, Activator.CreateInstance(ft));
					else if (IsFillable(ft)) {
						// Unity leaves a null GameObject, Transform or component reference null.
						// This stub instead reuses or creates a child named after the field, adds
						// the component to it if it is missing, and fills that child one level
						// deeper, up to FillDepth.
						Transform found = comp.transform.Find(f.Name);
						GameObject child = found != null ? found.gameObject : null;
						if (child == null) {
							child = GameObject.Detached(f.Name);
							comp.transform.AttachChild(child.transform);
						}
						Component part = ft == typeof(GameObject) || ft == typeof(Transform) ? null : child.GetComponent(ft) ?? child.AddComponent(ft);
						f.SetValue(comp, ft == typeof(GameObject) ? child : ft == typeof(Transform) ? child.transform : part);
						if (found == null) foreach (Component c in child.m_Components.ToArray()) Fill(c, depth + 1);
					}
				}
			}
		}
	}
}
