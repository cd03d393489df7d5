// Stand-in for UnityEngine.PlayerPrefs: typed key/values kept in a file under Application.persistentDataPath (written on each change).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get {
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return s_Values;
				foreach (string line in File.ReadAllLines(FilePath)) {
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Decode(p[1]);
					if (p[0] == "i") s_Values[key] = int.Parse(p[2], CultureInfo.InvariantCulture);
					else if (p[0] == "f") s_Values[key] = float.Parse(p[2], CultureInfo.InvariantCulture);
					else s_Values[key] = Decode(p[2]);
				}
				return s_Values;
			}
		}

		static string Encode(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
		static string Decode(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

		internal static void Unload() { s_Values = null; }

		/// <summary>
		/// Each change is written to the file at once; Unity keeps changes in memory until Save is
		/// called or the application quits.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }

		static T Get<T>(string key, T defaultValue) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void Save()
		{
			if (s_Values == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_Values) {
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = type == "s" ? Encode((string)kv.Value) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Encode(kv.Key)).Append('\t').Append(value).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}
	}
}
