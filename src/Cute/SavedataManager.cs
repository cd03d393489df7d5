/*
 * Key/value save data of the framework (resource version, language, file hashes, quality
 * settings). Values live in PlayerPrefs and reach storage on Save. The accessors are static; the
 * component registers in Toolbox to mark the store ready (SavedataManagerExtension serves calls
 * made through Toolbox.SavedataManager).
 */
using UnityEngine;

namespace Cute
{
	public class SavedataManager : MonoBehaviour, IManager
	{
		/// <summary>
		/// PlayerPrefs key under which the chosen language is kept for the country setting.
		/// </summary>
		public const string OMOTENASHI_COUNTRY_KEY = "OMOTENASHI_COUNTRY";

		private void Awake()
		{
			Toolbox.SavedataManager = this;
		}

		public static string GetString(string key, string defaultValue)
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}

		public static void DeleteAll()
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}

		private void OnApplicationPause(bool pause)
		{
			if (pause) {
				Save();
			}
		}

		private void OnApplicationQuit()
		{
			Save();
		}
	}
}
