// Stand-in for UnityEngine.Transform: the hierarchy (parent, children, Find) and local/world position, rotation, scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		protected Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
			set { m_LocalPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>
		/// Internal here, whereas Unity's lossyScale is public; it multiplies the local scales up
		/// the parent chain.
		/// </summary>
		internal Vector3 lossyScale { get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent != null ? m_Parent.TransformPoint(v) : v;
		}

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = m_Parent != null ? m_Parent.InverseTransformPoint(p) : p;
			v = Quaternion.Inverse(m_LocalRotation) * (v - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, worldUp);
		}

		/// <summary>Turns by angle degrees about an axis given in local space.</summary>
		public void Rotate(Vector3 axis, float angle) { m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis); }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

		/// <summary>
		/// Internal here, whereas Unity's root is public.
		/// </summary>
		internal Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }

		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent || m_Destroyed) return;
			for (Transform t = p; t != null; t = t.m_Parent) if (t == this) { Debug.LogError("SetParent: a transform cannot become its own descendant."); return; }
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy && gameObject.IsLive;
			string scene = root.gameObject.m_Scene;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			else Engine.RemoveRoot(gameObject);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			else Engine.AddRoot(gameObject, scene);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != (gameObject.activeInHierarchy && gameObject.IsLive)) Engine.Refresh(gameObject);
		}

		/// <summary>Joins a child built beside a hierarchy, without position changes or messages.</summary>
		internal void AttachChild(Transform child) { child.m_Parent = this; m_Children.Add(child); }

		internal void Detach() { if (m_Parent != null) m_Parent.m_Children.Remove(this); m_Parent = null; }

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index) { return m_Children[index]; }

		public int GetSiblingIndex() { return m_Parent != null ? m_Parent.m_Children.IndexOf(this) : Engine.RootIndex(gameObject); }

		public void SetSiblingIndex(int index)
		{
			// A root transform keeps its place here, whereas Unity's SetSiblingIndex also reorders
			// the root objects of a scene.
			if (m_Parent == null) return;
			List<Transform> list = m_Parent.m_Children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		/// <summary>A descendant by a path of names, such as "a/b/c"; inactive ones too.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/')) {
				if (part.Length == 0) continue;
				Transform next = null;
				if (part == "..") next = t.m_Parent;
				else foreach (Transform c in t.m_Children) if (c.gameObject.m_Name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
	}
}
