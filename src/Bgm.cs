/*
 * Keeps a table from BGM_TYPE to cue and cue sheet names and drives playback through
 * Toolbox.AudioManager on numbered BGM slots. Play reuses the current slot. The crossfade and
 * fade-out variants stop the current slot, advance m_CurrentBgmIdx modulo the slot count read at
 * construction, and start the new cue in the next slot so the two can overlap. m_PlayBgmCueName
 * records the last requested cue; IsPlayBGM compares against it, and the stop paths clear it.
 * String overloads hand cues registered under the preinstall sheet back to the typed overloads.
 * Volume and mute act on the "BGM" category and are cached for the getters.
 */
using UnityEngine;
using System.Collections.Generic;
using Cute;
using System;
using Wizard;

/// <summary>
/// BGM制御
/// </summary>
/// <remarks>
/// HowToUse<br/>
/// // BGMを再生。Play(BGM_TYPE.HOME);   // BGM_TYPEというenumで管理<br/>
/// // BGMをフェードアウトして切り替える。PlayFadeOut(BGM_TYPE.HOME);<br/>
/// // BGMを停止。Stop(FadeTime, onStopped);
/// </remarks>
public class Bgm
{
    //AudioManagerで使用する名称
    private const string CATEGORY_NAME = "BGM";

    // BGM種類
    public enum BGM_TYPE
    {
        /// <summary>
        /// NONE is skipped by Play and PlayCrossFade, means "stop" in PlayFadeOut, and means "is
        /// anything recorded" in IsPlayBGM.
        /// </summary>
        NONE = 0, // BGMなし
        TITLE,
        HOME,
        BATTLE_STANDBY,
        BATTLE,
        SYS_WIN_LOOP,
        SYS_LOSE_LOOP,
        MAX,
    }

    /// <summary>
    /// BGMのCue名情報
    /// </summary>
    class BgmInfo
    {
        /// <summary>
        /// AddList has already replaced a null sheet with the cue name before this runs.
        /// </summary>
        public BgmInfo(string cueName, string cueSheet)
        {
            this.CueName = cueName;
            this.CueSheet = cueSheet;
        }

        /// <summary>
        /// 各BGMのCue名。
        /// </summary>
        public string CueName { get; private set; }

        /// <summary>
        /// CueSheet名。 登録時に空(null)の場合は、CueNameが使用される。
        /// </summary>
        public string CueSheet { get; private set; }
    }

    /// <summary>
    /// The first registration of a type wins, and lookups use the indexer, so an unregistered type
    /// throws KeyNotFoundException.
    /// </summary>
    private Dictionary<BGM_TYPE, BgmInfo> m_AudioData;
    /// <summary>
    /// Last cue requested; set to null by Stop, StopAll and PlayFadeOut(NONE), but not by Pause.
    /// </summary>
    private string m_PlayBgmCueName;
    /// <summary>
    /// Slot used for the current track; the modulo keeps it within 0 to m_MaxBgmCount - 1.
    /// </summary>
    private int m_CurrentBgmIdx;
    private int m_MaxBgmCount;
    private float m_volume;
    private bool m_isMuted;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Bgm()
    {
        m_AudioData = new Dictionary<BGM_TYPE, BgmInfo>();
        m_PlayBgmCueName = null;
        m_CurrentBgmIdx = 0;
        // Read once here and must be positive for the modulo in the crossfade paths.
        m_MaxBgmCount = Toolbox.AudioManager.GetBgmMaxCount();

        // Applies the saved volume and mute so the category state matches the stored settings from
        // the start.
        SetVolume(PlayerPrefsWrapper.GetValue(PlayerPrefsWrapper.BGM_VOLUME));
        Mute(PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SOUND_MUTE));
    }

    /// <summary>
    /// リストに追加
    /// </summary>
    public void AddList(BGM_TYPE BgmType, string cueName, string cueSheet = null)
    {
        // A duplicate type is ignored, so RemoveList must come first to change an entry.
        if (!m_AudioData.ContainsKey(BgmType))
        {
            // Only null falls back; for example, AddList(HOME, "bgm_home") stores sheet
            // "bgm_home", while an empty string is stored as is.
            m_AudioData.Add(BgmType, new BgmInfo(cueName, cueSheet == null ? cueName : cueSheet));
        }
    }

    /// <summary>
    /// リストからの削除
    /// </summary>
    public void RemoveList(BGM_TYPE BgmType)
    {
        if (m_AudioData.ContainsKey(BgmType))
        {
            m_AudioData.Remove(BgmType);
        }
    }

    /// <summary>
    /// BGMを再生
    /// </summary>
    public virtual void Play(BGM_TYPE BgmType, float FadeTime = 0f, long startTime = 0)
    {
        if (BgmType == BGM_TYPE.NONE)
        {
            return;
        }

        //再生対象を取得
        BgmInfo target = m_AudioData[BgmType];

        string cueSheet = target.CueSheet;
        m_PlayBgmCueName = target.CueName;
        // Plays in the current slot without advancing it and with a zero fade-out argument; the
        // same sheet name fills all three sheet-related arguments.
        Toolbox.AudioManager.PlayBgmFromName(cueSheet, m_PlayBgmCueName, cueSheet, cueSheet, m_CurrentBgmIdx, false, FadeTime, 0f, startTime);
    }

    /// <summary>
    /// BGMを再生 クロスフェード
    /// </summary>
    /// <param name="BgmType">Bgm type</param>
    /// <param name="fadeOutTime">Fade out time</param>
    /// <param name="fadeInTime">Fade in time.</param>
    public virtual void PlayCrossFade(BGM_TYPE BgmType, float fadeOutTime, float fadeInTime, long startTime)
    {
        if (BgmType == BGM_TYPE.NONE)
        {
            return;
        }

        //再生対象を取得
        BgmInfo target = m_AudioData[BgmType];

        string cueSheet = target.CueSheet;
        m_PlayBgmCueName = target.CueName;

        // Fades the current slot before the index moves, otherwise the new slot would be stopped.
        Toolbox.AudioManager.StopFadeBgm(m_CurrentBgmIdx, fadeOutTime);

        // With two slots, 0 becomes 1 and the next crossfade returns to 0.
        m_CurrentBgmIdx = (m_CurrentBgmIdx + 1) % m_MaxBgmCount;
        Toolbox.AudioManager.PlayBgmFromName(cueSheet, m_PlayBgmCueName, cueSheet, cueSheet, m_CurrentBgmIdx, false, fadeInTime, 0f, startTime);
    }

    /// <summary>
    /// 再生中のBGMをフェードアウトし、次のBGMを再生
    /// </summary>
    public virtual void PlayFadeOut(BGM_TYPE BgmType, float FadeOutTime = 0f, float FadeInTime = 0f)
    {
        // Stops before the NONE check, so PlayFadeOut(NONE) only fades out.
        Toolbox.AudioManager.StopFadeBgm(m_CurrentBgmIdx, FadeOutTime);

        if (BgmType == BGM_TYPE.NONE)
        {
            // Cleared so IsPlayBGM(NONE) reports false afterwards.
            m_PlayBgmCueName = null;
            return;
        }

        m_CurrentBgmIdx = (m_CurrentBgmIdx + 1) % m_MaxBgmCount;

        //再生対象を取得
        BgmInfo target = m_AudioData[BgmType];

        string cueSheet = target.CueSheet;
        m_PlayBgmCueName = target.CueName;
        // FadeOutTime is also passed on as the fade-out argument, and the start time is always 0.
        Toolbox.AudioManager.PlayBgmFromName(cueSheet, m_PlayBgmCueName, cueSheet, cueSheet, m_CurrentBgmIdx, false, FadeInTime, FadeOutTime, 0);
    }

    /// <summary>
    /// 再生
    /// </summary>
    public virtual void Play(string cuename, float fadeInTime, long startTime)
    {
        BGM_TYPE type;
        // Cues registered under the preinstall sheet go through the typed overload so their
        // registered sheet is used.
        if (IsPreInstall(cuename, out type))
        {
            Play(type, fadeInTime, startTime);
            return;
        }

        m_PlayBgmCueName = cuename;
        // Otherwise, the cue name also serves as the sheet name.
        Toolbox.AudioManager.PlayBgmFromName(cuename, cuename, cuename, cuename, m_CurrentBgmIdx, false, fadeInTime, 0f, startTime);
    }

    /// <summary>
    /// 再生 クロスフェード
    /// </summary>
    public virtual void PlayCrossFade(string cuename, float fadeOutTime, float fadeInTime, long startTime)
    {
        BGM_TYPE type;
        if (IsPreInstall(cuename, out type))
        {
            PlayCrossFade(type, fadeOutTime, fadeInTime, startTime);
            return;
        }

        m_PlayBgmCueName = cuename;
        Toolbox.AudioManager.StopFadeBgm(m_CurrentBgmIdx, fadeOutTime);

        m_CurrentBgmIdx = (m_CurrentBgmIdx + 1) % m_MaxBgmCount;
        Toolbox.AudioManager.PlayBgmFromName(cuename, cuename, cuename, cuename, m_CurrentBgmIdx, false, fadeInTime, 0f, startTime);
    }

    /// <summary>
    /// BGMを一時停止します
    /// </summary>
    public virtual void Pause()
    {
        // Pauses every slot; the recorded cue is kept, so IsPlayBGM still matches the paused
        // track.
        for (int i = 0; i < m_MaxBgmCount; ++i)
        {
            Toolbox.AudioManager.PauseBgm(true, i);
        }
    }

    /// <summary>
    /// BGMを停止する
    /// </summary>
    public virtual void Stop(float FadeTime, Action onStopped)
    {
        m_PlayBgmCueName = null;
        AudioManager audioManager = Toolbox.AudioManager;
        audioManager.StopFadeBgm(m_CurrentBgmIdx, FadeTime);
        // onStopped is handed to AudioManager with FadeTime as the delay, so it is scheduled to
        // run after the fade.
        audioManager.StartCoroutine_DelayMethod(FadeTime, onStopped);
    }

    /// <summary>
    /// すべてのBGMを停止する
    /// </summary>
    public virtual void StopAll(float FadeTime)
    {
        m_PlayBgmCueName = null;
        // Covers every slot, including ones left fading by earlier crossfades.
        for (int i = 0; i < m_MaxBgmCount; ++i)
        {
            Toolbox.AudioManager.StopFadeBgm(i, FadeTime);
        }
    }

    /// <summary>
    /// 再生しているBGMの判定
    /// </summary>
    public bool IsPlayBGM(BGM_TYPE bgmType)
    {
        if (bgmType == BGM_TYPE.NONE)
        {
            return m_PlayBgmCueName != null;
        }

        BgmInfo info = m_AudioData[bgmType];
        // Compares cue names only, so two types sharing a cue both match.
        return info.CueName == m_PlayBgmCueName;
    }

    /// <summary>
    /// 指定のCueSheetを取得
    /// </summary>
    public string GetCueSheet(BGM_TYPE bgmType)
    {
        return m_AudioData[bgmType].CueSheet;
    }

    /// <summary>
    /// 事前配置されているか
    /// </summary>
    public bool IsPreInstall(string cuename, out BGM_TYPE type)
    {
        // Linear scan; the first match in dictionary enumeration order wins.
        foreach (KeyValuePair<BGM_TYPE, BgmInfo> pair in m_AudioData)
        {
            BgmInfo info = pair.Value;
            if (info.CueName == cuename && info.CueSheet == SoundMgr.PREINSTALL_CUESHEET)
            {
                type = pair.Key;
                return true;
            }
        }

        // The out parameter must be assigned on failure, so it is set to NONE.
        type = BGM_TYPE.NONE;
        return false;
    }

    /// <summary>
    /// set BGM Volume
    /// </summary>
    public void SetVolume(float Prm)
    {
        // Stored without clamping; GetVolume returns exactly this value.
        CriAtomExCategory.SetVolume(CATEGORY_NAME, Prm);
        m_volume = Prm;
    }
    /// <summary>
    /// Set Mute
    /// </summary>
    public void Mute(bool isMute)
    {
        CriAtomExCategory.Mute(CATEGORY_NAME, isMute);
        m_isMuted = isMute;
    }

    /// <summary>
    /// 現在の音量を取得
    /// </summary>
    public float GetVolume()
    {
        return m_volume;
    }

    /// <summary>
    /// ミュートの状態を取得
    /// </summary>
    public bool IsMuted()
    {
        return m_isMuted;
    }
}
