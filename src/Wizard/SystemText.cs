/*
 * The UI text table of the current language, read from Data/SystemText.json beside the game assembly:
 * {"<language code>": {"<key>": "<text>", ...}, ...}, the code being the saved language setting (LANG_SETTING) or
 * CustomPreference's language ("Eng"); a language the file has no table for reads "Eng".
 * Get fills {0}, {1}, ... with the arguments; a key missing from the table gives an empty string.
 */
using System.Collections.Generic;
using System.IO;
using Cute;
using LitJson;
using UnityEngine;

namespace Wizard
{
	public class SystemText
	{
		public const string FILE_NAME = "SystemText.json";
		public const string DEFAULT_REGION = "Eng";

		private static string regionCode = DEFAULT_REGION;
		private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		/// <summary>
		/// Language code of the loaded table; the per-language master texts are picked by it.
		/// </summary>
		public static string RegionCode
		{
			get { return regionCode; }
		}

		public void Initialize()
		{
			// The language the player chose (SwitchLanguage saves it), else the one the framework settings name.
			string region = SavedataManager.GetString("LANG_SETTING", CustomPreference.GetLanguage());
			texts.Clear();
			string path = Path.Combine(Path.Combine(Path.GetDirectoryName(typeof(SystemText).Assembly.Location), "Data"), FILE_NAME);
			if (!File.Exists(path))
			{
				Debug.LogError("SystemText: no text table at " + path);
				return;
			}
			JsonData table = JsonMapper.ToObject(File.ReadAllText(path));
			if (string.IsNullOrEmpty(region) || !table.Keys.Contains(region))
			{
				region = DEFAULT_REGION;
			}
			regionCode = region;
			JsonData language = table[region];
			foreach (string key in language.Keys)
			{
				texts[key] = language[key].ToString();
			}
		}

		public string Get(string key)
		{
			string text;
			return (key != null && texts.TryGetValue(key, out text)) ? text : string.Empty;
		}

		public string Get(string key, params string[] args)
		{
			string text = Get(key);
			return (args == null || args.Length == 0 || text.Length == 0) ? text : string.Format(text, args);
		}

		/// <summary>
		/// SystemText.Get(...) written against the type reads the current table, Data.SystemText.
		/// </summary>
		public static string Get(string key, params object[] args)
		{
			string[] values = new string[args == null ? 0 : args.Length];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = args[i] == null ? string.Empty : args[i].ToString();
			}
			return Data.SystemText.Get(key, values);
		}
	}
}
