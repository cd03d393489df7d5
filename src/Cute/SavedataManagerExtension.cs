// Lets callers reach SavedataManager's static API through the Toolbox.SavedataManager instance as well as through the type.
using Cute;

public static class SavedataManagerExtension
{
	public static string GetString(this SavedataManager s, string key, string defaultValue) { return SavedataManager.GetString(key, defaultValue); }
	public static void SetString(this SavedataManager s, string key, string value) { SavedataManager.SetString(key, value); }
	public static int GetInt(this SavedataManager s, string key, int defaultValue) { return SavedataManager.GetInt(key, defaultValue); }
	public static void SetInt(this SavedataManager s, string key, int value) { SavedataManager.SetInt(key, value); }
	public static void Save(this SavedataManager s) { SavedataManager.Save(); }
	public static void DeleteAll(this SavedataManager s) { SavedataManager.DeleteAll(); }
}
