// Stand-in for UnityEngine.Shader: Find returns one shader object per name; global properties and keywords are held.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();
		static readonly HashSet<string> s_Keywords = new HashSet<string>();

		Shader() { }

		public int renderQueue { get { return 2000; } }

		/// <summary>
		/// Any name yields a cached shader, where Unity returns null for a name it cannot find, and
		/// each shader reports renderQueue 2000, whatever it would declare.
		/// </summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s)) { s = new Shader(); s.name = name; s_Shaders[name] = s; }
			return s;
		}

		public static void SetGlobalFloat(string name, float value) { s_Globals[name] = value; }
		public static void SetGlobalColor(string name, Color value) { s_Globals[name] = value; }
		public static float GetGlobalFloat(string name) { object v; return s_Globals.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public static Color GetGlobalColor(string name) { object v; return s_Globals.TryGetValue(name, out v) && v is Color ? (Color)v : Color.clear; }
		public static void EnableKeyword(string keyword) { s_Keywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { s_Keywords.Remove(keyword); }
		public static bool IsKeywordEnabled(string keyword) { return s_Keywords.Contains(keyword); }
	}
}
