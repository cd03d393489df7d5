/*
 * Loads the game font chosen in saved settings from an asset bundle and publishes it through
 * Global.GAME_FONT and Global.GAME_FONT_NAME. Both coroutines read the font key from the saved
 * "LANG_FONT" value, which defaults to the English entry of the font language list. Each waits a
 * frame at a time until the bundle cache callback fires, then loads "Font/" plus the key. The
 * persistent variant also registers the bundle group for unloading; if the load fails, it clears
 * bundle caches and falls back to the same fixed default name that FontReset sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cute;

/// <summary>
/// フォントチェンジャー
/// </summary>
public class FontChanger
{
    public FontChanger()
    {
    }

    public void Start()
    {
    }


    /// <summary>
    /// フォント更新
    /// </summary>
    /// <returns></returns>
    public static System.Collections.IEnumerator FontChange(Action callback)
    {
        string font = getFont();
        // Example: key "Abc" becomes "font_Abc.unity3d", lowercased before it reaches the cache.
        string loadfilename = "font_" + font + ".unity3d";
        bool isDone = false;
        
        AssetManager.CacheAsset(loadfilename.ToLower(), () =>
        {
            isDone = true;
        });
        while (!isDone)
        {
            yield return 0;
        }
        Global.GAME_FONT = ResourcesManager.LoadObject<Font>("Font/" + font, true, false);
        // GAME_FONT_NAME changes only on success; on failure GAME_FONT is left null and the old
        // name stays.
        if (Global.GAME_FONT != null)
        {
            Global.GAME_FONT_NAME = font;
        }
        if (callback != null)
        {
            // The callback runs whether or not the font loaded.
            callback();
        }
    }

    /// <summary>
    /// フォント更新
    /// </summary>
    /// <returns></returns>
    public static System.Collections.IEnumerator FontTryChangePersistant(Action callback)
    {
        string font = getFont();
        string loadfilename = "font_" + font + ".unity3d";
        string regName = "font_" + font;
        // The group name is the bundle name without its extension, lowercased to match the cached
        // bundle.
        AssetManager.AddUnloadAssetGroupName(regName.ToLower());
        bool isDone = false;

        AssetManager.CachePersistantAssetBeforeManifestLoad(loadfilename.ToLower(), () =>
        {
            isDone = true;
        });
        while (!isDone)
        {
            yield return 0;
        }
        Global.GAME_FONT = ResourcesManager.LoadObject<Font>("Font/" + font, true, false);
        if (Global.GAME_FONT != null)
        {
            Global.GAME_FONT_NAME = font;
        }
        else
        {
            // On failure, the bundle caches are cleared and the name reset, while GAME_FONT stays
            // null.
            AssetManager.ClearAssetCacheAssetBundle();
            Global.GAME_FONT_NAME = "A-OTF-KaiminTuStd-Bold";
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// リセットフォント
    /// </summary>
    public static void FontReset()
    {
        Global.GAME_FONT = null;
        Global.GAME_FONT_NAME = "A-OTF-KaiminTuStd-Bold";
    }

    /// <summary>
    /// 設定からフォント取得
    /// </summary>
    /// <returns></returns>
    private static string getFont()
    {
        string langKey = SavedataManager.GetString("LANG_FONT", Global.font_language_list[Global.LANG_TYPE.Eng.ToString()]);

        return langKey;
    }
}
