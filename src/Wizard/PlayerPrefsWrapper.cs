/*
 * The game's local settings over PlayerPrefs. Each key carries its stored type and its default, so a
 * caller reads GetBool(SOUND_MUTE) or GetValue(BGM_VOLUME) and gets a bool, int, float or string back.
 */
using UnityEngine;

namespace Wizard
{
	public static class PlayerPrefsWrapper
	{
		/// <summary>
		/// The type argument selects the Get and Set overload, so a key is always read and written
		/// as one PlayerPrefs type. Changing Name orphans values already saved, which then read as
		/// Default.
		/// </summary>
		public class Key<T>
		{
			public readonly string Name;
			public readonly T Default;

			public Key(string name, T defaultValue)
			{
				Name = name;
				Default = defaultValue;
			}
		}

		// Settings screen
		public static readonly Key<bool> SOUND_MUTE = new Key<bool>("SOUND_MUTE", false);
		/// <summary>
		/// The volumes read as 1f when nothing has been saved, because GetValue passes this default
		/// to PlayerPrefs.GetFloat.
		/// </summary>
		public static readonly Key<float> BGM_VOLUME = new Key<float>("BGM_VOLUME", 1f);
		public static readonly Key<float> SE_VOLUME = new Key<float>("SE_VOLUME", 1f);
		public static readonly Key<float> VOICE_VOLUME = new Key<float>("VOICE_VOLUME", 1f);
		public static readonly Key<bool> SHOW_BATTLE_EFFECT = new Key<bool>("SHOW_BATTLE_EFFECT", true);
		public static readonly Key<bool> SHOW_PREDICTION_ICONS = new Key<bool>("SHOW_PREDICTION_ICONS", true);
		public static readonly Key<bool> CONFIRM_TURN_END = new Key<bool>("CONFIRM_TURN_END", true);
		public static readonly Key<bool> CONFIRM_EVOLVE = new Key<bool>("CONFIRM_EVOLVE", true);
		public static readonly Key<bool> SHOW_OPPONENT_EMOTE = new Key<bool>("SHOW_OPPONENT_EMOTE", true);
		public static readonly Key<bool> DEVICE_ORIENTATION = new Key<bool>("DEVICE_ORIENTATION", false);
		public static readonly Key<bool> AUTO_MESSAGE = new Key<bool>("AUTO_MESSAGE", false);
		public static readonly Key<bool> SIMPLE_STAGE = new Key<bool>("SIMPLE_STAGE", false);
		public static readonly Key<int> VIDEOHOSTING_FLAGS = new Key<int>("VIDEOHOSTING_FLAGS", 0);
		public static readonly Key<float> VIDEOHOSTING_MICROPHONE_GAIN = new Key<float>("VIDEOHOSTING_MICROPHONE_GAIN", 1f);

		// Remembered choices
		public static readonly Key<int> LAST_BATTLE_DECK_ID = new Key<int>("LAST_BATTLE_DECK_ID", 0);
		public static readonly Key<bool> LAST_BATTLE_IS_DEFDECK = new Key<bool>("LAST_BATTLE_IS_DEFDECK", false);
		public static readonly Key<int> LAST_BATTLE_LEADER_ID = new Key<int>("LAST_BATTLE_LEADER_ID", 0);
		/// <summary>
		/// This is the only remembered id with a nonzero default: an unsaved chapter reads as 1.
		/// </summary>
		public static readonly Key<int> LAST_STORY_CHAPTER_ID = new Key<int>("LAST_STORY_CHAPTER_ID", 1);
		public static readonly Key<int> LAST_PURCHASE_DECK_SERIES_ID = new Key<int>("LAST_PURCHASE_DECK_SERIES_ID", 0);
		public static readonly Key<int> HOME_CENTER_CARD_INDEX = new Key<int>("HOME_CENTER_CARD_INDEX", 0);
		public static readonly Key<bool> ROOM_MATCH_FRIEND_WATCH_PERMIT = new Key<bool>("ROOM_MATCH_FRIEND_WATCH_PERMIT", true);

		// Flags
		public static readonly Key<string> FIRST_TIPS = new Key<string>("FIRST_TIPS", "0");
		public static readonly Key<bool> TOS_PRIVACYPOLICY_AGREED = new Key<bool>("TOS_PRIVACYPOLICY_AGREED", false);
		public static readonly Key<bool> SOCIAL_ACHIEVEMENT_SIGNIN = new Key<bool>("SOCIAL_ACHIEVEMENT_SIGNIN", false);
		public static readonly Key<string> REGION_CODE = new Key<string>("REGION_CODE", string.Empty);

		/// <summary>
		/// Bools have their own pair, GetBool and SetBool, because no GetValue or SetValue overload
		/// takes a Key&lt;bool&gt;.
		/// </summary>
		public static bool GetBool(Key<bool> key)
		{
			// Bools are stored as ints: the default becomes 1 or 0, and any stored nonzero value
			// reads as true. For example, an unset SHOW_BATTLE_EFFECT gives GetInt(name, 1), which
			// reads as true.
			return PlayerPrefs.GetInt(key.Name, key.Default ? 1 : 0) != 0;
		}

		public static void SetBool(Key<bool> key, bool value)
		{
			PlayerPrefs.SetInt(key.Name, value ? 1 : 0);
			// Each setter calls Save right away, so every Set call costs a disk write.
			PlayerPrefs.Save();
		}

		public static int GetValue(Key<int> key)
		{
			// Returns Default whenever the key was never set.
			return PlayerPrefs.GetInt(key.Name, key.Default);
		}

		public static float GetValue(Key<float> key)
		{
			return PlayerPrefs.GetFloat(key.Name, key.Default);
		}

		public static string GetValue(Key<string> key)
		{
			// An unset string key returns Default; for example, FIRST_TIPS reads "0".
			return PlayerPrefs.GetString(key.Name, key.Default);
		}

		public static void SetValue(Key<int> key, int value)
		{
			PlayerPrefs.SetInt(key.Name, value);
			PlayerPrefs.Save();
		}

		public static void SetValue(Key<float> key, float value)
		{
			PlayerPrefs.SetFloat(key.Name, value);
			PlayerPrefs.Save();
		}

		public static void SetValue(Key<string> key, string value)
		{
			// Writes the string as given. No setter checks the value against the key's default or
			// any range.
			PlayerPrefs.SetString(key.Name, value);
			PlayerPrefs.Save();
		}
	}
}
