// Stand-in for UnityEngine.Material: a shader plus named properties (floats, ints, colours, vectors, textures) and keywords, held in dictionaries.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, object> m_Props = new Dictionary<string, object>();
		HashSet<string> m_Keywords = new HashSet<string>();
		object m_Self;
		int m_RenderQueue = -1;
		Shader m_Shader;

		Material() : this(Shader.Find("Standard")) { }
		public Material(Shader shader) { m_Shader = shader; name = string.Empty; }
		public Material(Material source) { name = source.name; CopyPropertiesFromMaterial(source); }

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public int renderQueue { get { return m_RenderQueue >= 0 || m_Shader == null ? m_RenderQueue : m_Shader.renderQueue; } set { m_RenderQueue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		// A memberwise copy (Instantiate of an asset) still points at the original's tables: it takes its own on first use.
		Dictionary<string, object> Props { get { Own(); return m_Props; } }
		HashSet<string> Keywords { get { Own(); return m_Keywords; } }
		void Own() { if (ReferenceEquals(m_Self, this)) return; m_Props = new Dictionary<string, object>(m_Props); m_Keywords = new HashSet<string>(m_Keywords); m_Self = this; }

		T Get<T>(string key, T fallback) { object v; return Props.TryGetValue(key, out v) && v is T ? (T)v : fallback; }

		/// <summary>
		/// True here only once a value has been set under that name. Unity instead reports whether
		/// the material's shader declares the property, set or not.
		/// </summary>
		public bool HasProperty(string name) { return Props.ContainsKey(name); }
		public void SetFloat(string name, float value) { Props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetInt(string name, int value) { Props[name] = (float)value; }
		public void SetColor(string name, Color value) { Props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetTexture(string name, Texture value) { Props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 value) { Props[name + "_ST.offset"] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_ST.offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { Props[name + "_ST.scale"] = value; }
		public Vector2 GetTextureScale(string name) { return Get(name + "_ST.scale", Vector2.one); }
		public void EnableKeyword(string keyword) { Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { Keywords.Remove(keyword); }

		public void CopyPropertiesFromMaterial(Material source)
		{
			m_Shader = source.m_Shader;
			m_RenderQueue = source.m_RenderQueue;
			Props.Clear();
			foreach (var kv in source.Props) Props[kv.Key] = kv.Value;
			Keywords.Clear();
			Keywords.UnionWith(source.Keywords);
		}
	}
}
