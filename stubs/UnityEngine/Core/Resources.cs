// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset: prefabs from the stand-in's table, text assets from files
// under Runtime.ResourcesFolder, and a blank placeholder for art assets (textures, shaders, fonts...) that are not there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; this.name = name; }

		public byte[] bytes { get { return m_Bytes; } }

		public string text
		{
			get {
				int bom = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, bom, m_Bytes.Length - bom);
			}
		}

		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] s_Extensions = { ".txt", ".bytes", ".json", ".csv", "" };
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly HashSet<string> s_Missing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		internal static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim().Trim('/'); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			path = Normalize(path);
			GameObject prefab = Scenes.GetPrefab(path);
			if (prefab != null) {
				if (type.IsAssignableFrom(typeof(GameObject))) return prefab;
				if (typeof(Component).IsAssignableFrom(type) || type.IsInterface) return prefab.GetComponent(type);
			}
			if (type.IsAssignableFrom(typeof(TextAsset))) {
				TextAsset text = LoadText(path);
				if (text != null) return text;
			}
			// For such an asset type a blank placeholder comes back even when nothing is at the
			// path; Unity returns null.
			if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Object) && type != typeof(GameObject)
				&& type != typeof(TextAsset) && !typeof(Component).IsAssignableFrom(type)) return Placeholder(type, path);
			Type art;
			if (prefab == null && type == typeof(Object) && Runtime.ArtFolders.TryGetValue(path.Split('/')[0], out art)) return Placeholder(art, path);
			// Unity returns null here without logging anything.
			if (prefab == null && s_Missing.Add(path)) Debug.LogWarning("Resources.Load: nothing at '" + path + "' (" + type.Name + ")");
			return null;
		}

		static TextAsset LoadText(string path)
		{
			Object cached;
			if (s_Loaded.TryGetValue("text:" + path, out cached)) return (TextAsset)cached;
			if (string.IsNullOrEmpty(Runtime.ResourcesFolder) || path.Length == 0) return null;
			foreach (string ext in s_Extensions) {
				string file = Path.Combine(Runtime.ResourcesFolder, path + ext);
				if (!File.Exists(file)) continue;
				TextAsset asset = new TextAsset(File.ReadAllBytes(file), Path.GetFileName(path));
				s_Loaded["text:" + path] = asset;
				return asset;
			}
			return null;
		}

		/// <summary>A blank asset of the type, the same one for the same path.</summary>
		internal static Object Placeholder(Type type, string path)
		{
			string key = type.FullName + ":" + path;
			Object o;
			if (s_Loaded.TryGetValue(key, out o) && Object.Alive(o)) return o;
			o = (Object)(type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type));
			o.name = Path.GetFileNameWithoutExtension(path);
			s_Loaded[key] = o;
			return o;
		}

		/// <summary>Every live object of the type in the loaded scenes, inactive ones included.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type) { return Object.Find(type, true); }

		public static Object GetBuiltinResource(Type type, string path) { return Placeholder(type, Normalize(path)); }

		/// <summary>Done on the next frame.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded in this stub; the operation only completes on the next frame.
			AsyncOperation op = new AsyncOperation();
			Engine.NextFrame(() => op.m_Done = true);
			return op;
		}

		internal static void Reset() { s_Loaded.Clear(); s_Missing.Clear(); }
	}
}
