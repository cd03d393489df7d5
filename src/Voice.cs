/*
 * Plays character voices through Toolbox.AudioManager on two voice channels, 0 and 1, so a new
 * line can start while another is still sounding or fading. Play builds cue and sheet names from a
 * voice type and a two-digit class id, and it always uses channel A. PlayScenario and PlayByKey
 * check whether A is playing to choose the channel, then start on the other one and stop or
 * overlap the line already there. Two CriAtomSource components are added to the game manager's
 * object at construction, and PlayByKey reads their cueSheet. Name tables for own and enemy voices
 * are kept by Load, LoadEnemy and UnLoad; volume and mute act on the "VO" category.
 */
using UnityEngine;
using System.Collections.Generic;
using Cute;
using Wizard;

/// <summary>
/// Voice制御
/// </summary>
/// <remarks>
/// 使用方法<br/>
/// // 声を再生。Play(Voice.TYPE.XXX, classid); // TYPEで管理<br/>
/// // 声を停止。StopVoice(fadeout);
/// </remarks>
public class Voice
{
    //AudioManagerで使用する名称
    private const string CATEGORY_NAME = "VO";

    //声を二つ重ねるため二つ作る
    private const int VoiceA = 0;
    /// <summary>
    /// Channel index passed to AudioManager; VoiceA is 0.
    /// </summary>
    private const int VoiceB = 1;
    /// <summary>
    /// Components are added to the shared game manager object, not owned objects of this class.
    /// </summary>
    private CriAtomSource m_VoiceAudioSourceA;
    private CriAtomSource m_VoiceAudioSourceB;

    /// <summary>
    /// Player-side names by type; the first registration wins.
    /// </summary>
    private Dictionary<TYPE, string> m_AudioData;

    /// <summary>
    /// Opponent-side names, kept apart so the same type can hold a different name.
    /// </summary>
    private Dictionary<TYPE, string> m_EAudioData;

    private float m_volume;
    private bool m_isMuted;

    /// <summary>
    /// 保持するVOICE種類
    /// </summary>
    public enum TYPE
    {
        APPEAR = 0,//登場
        ATTACK,//アタック
        DESTROY,//キャラ破壊
        DAMAGED,//ダメージ
        DEAD,//リーダールーズ
        SUMMON,//召喚
        EVOLUTION,//進化
        THINK,//ターン終了
        WIN,//勝利
        LOSE,//敗北
        SELECT,//ロビー選択時
        /// <summary>
        /// NONE has no case in Play's switch, so it plays nothing there.
        /// </summary>
        NONE,// なし
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Voice()
    {
        //ゲームマネージャーのGameObjectにコンポーネントを追加して初期化
        m_VoiceAudioSourceA = GameMgr.GameObjMgrIns().GetGameObj().AddComponent<CriAtomSource>();
        m_VoiceAudioSourceA.loop = false;
        m_VoiceAudioSourceA.playOnStart = false;
        m_VoiceAudioSourceA.use3dPositioning = false;
        m_VoiceAudioSourceA.player.AttachFader();
        // Both sources get a fader and the same fade-out time of 50.
        m_VoiceAudioSourceA.player.SetFadeOutTime(50);

        m_VoiceAudioSourceB = GameMgr.GameObjMgrIns().GetGameObj().AddComponent<CriAtomSource>();
        m_VoiceAudioSourceB.loop = false;
        m_VoiceAudioSourceB.playOnStart = false;
        m_VoiceAudioSourceB.use3dPositioning = false;
        m_VoiceAudioSourceB.player.AttachFader();
        m_VoiceAudioSourceB.player.SetFadeOutTime(50);

        m_AudioData = new Dictionary<TYPE, string>();
        m_EAudioData = new Dictionary<TYPE, string>();

        SetVolume(PlayerPrefsWrapper.GetValue(PlayerPrefsWrapper.VOICE_VOLUME));
        Mute(PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SOUND_MUTE));
    }

    /// <summary>
    /// データのロード
    /// </summary>
    public void Load(TYPE voicetype, string path)
    {
        // A duplicate type is ignored; UnLoad first to replace it.
        if (!m_AudioData.ContainsKey(voicetype))
        {
            m_AudioData.Add(voicetype, path);
        }
    }

    /// <summary>
    /// 相手のデータ登録
    /// </summary>
    public void LoadEnemy(TYPE voicetype, string path)
    {
        if (!m_EAudioData.ContainsKey(voicetype))
        {
            m_EAudioData.Add(voicetype, path);
        }
    }

    /// <summary>
    /// データのアンロード
    /// </summary>
    public void UnLoad(TYPE voicetype)
    {
        // Removes the type from both the player and enemy tables.
        if (m_AudioData.ContainsKey(voicetype))
        {
            m_AudioData.Remove(voicetype);
        }

        if (m_EAudioData.ContainsKey(voicetype))
        {
            m_EAudioData.Remove(voicetype);
        }
    }

    /// <summary>
    /// Clears both tables; it does not stop anything already playing.
    /// </summary>
    public void UnLoad1All()
    {
        m_AudioData.Clear();

        m_EAudioData.Clear();
    }

    /// <summary>
    /// 音量調整 / (0.0f ～　1.0f)
    /// </summary>
    public void SetVolume(float Prm)
    {
        CriAtomExCategory.SetVolume(CATEGORY_NAME, Prm);
        m_volume = Prm;
    }

    /// <summary>
    /// 現在の音量を取得
    /// </summary>
    public float GetVolume()
    {
        return m_volume;
    }

    /// <summary>
    /// ミュート / true -> ONミュート / false -> OFFミュート
    /// </summary>
    public void Mute(bool isMute)
    {
        CriAtomExCategory.Mute(CATEGORY_NAME, isMute);
        m_isMuted = isMute;
    }

    /// <summary>
    /// ミュートの状態を取得
    /// </summary>
    public bool IsMuted()
    {
        return m_isMuted;
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void Play(TYPE voicetype, int classid)
    {
        // Stays empty for NONE or any unmatched value, and the guard below then skips playback.
        string name = string.Empty;
        switch (voicetype)
        {
            case TYPE.APPEAR:
                // Formatting with "00" pads to at least two digits: class id 3 gives
                // "vo_btl_appear_03", and 123 gives "vo_btl_appear_123".
                name = string.Format("vo_btl_appear_{0}", classid.ToString("00"));
                break;
            case TYPE.ATTACK:
                name = string.Format("vo_btl_attack_{0}", classid.ToString("00"));
                break;
            case TYPE.DAMAGED:
                name = string.Format("vo_btl_damaged_{0}", classid.ToString("00"));
                break;
            case TYPE.DEAD:
                name = string.Format("vo_btl_dead_{0}", classid.ToString("00"));
                break;
            case TYPE.DESTROY:
                name = string.Format("vo_btl_destroy_{0}", classid.ToString("00"));
                break;
            case TYPE.EVOLUTION:
                name = string.Format("vo_btl_evolution_{0}", classid.ToString("00"));
                break;
            case TYPE.LOSE:
                name = string.Format("vo_btl_lose_{0}", classid.ToString("00"));
                break;
            case TYPE.SUMMON:
                name = string.Format("vo_btl_summon_{0}", classid.ToString("00"));
                break;
            case TYPE.THINK:
                name = string.Format("vo_btl_think_{0}", classid.ToString("00"));
                break;
            case TYPE.WIN:
                name = string.Format("vo_btl_win_{0}", classid.ToString("00"));
                break;
            case TYPE.SELECT:
                // SELECT uses the vo_char_select prefix, but the sheet below is still vo_btl_ with
                // the class id.
                name = string.Format("vo_char_select_{0}", classid.ToString("00"));
                break;
        }

        if (!string.IsNullOrEmpty(name))
        {
            //cue_sheet_name
            string sheetname = string.Format("vo_btl_{0}", classid.ToString("00"));
            // Always channel A, with no check of or stop on either channel.
            Toolbox.AudioManager.PlayVoice(VoiceA, name, sheetname, name);
        }
    }

    /// <summary>
    /// シナリオボイス再生
    /// </summary>
    public void PlayScenario(string cuename, float fadeout)
    {
        AudioManager audioManager = Toolbox.AudioManager;
        string name = cuename;

        // If A is busy, A fades out and the line goes to B; otherwise B fades out and the line
        // goes to A, so scenario lines overlap only during the fade.
        if (audioManager.IsPlayVoice(VoiceA))
        {
            audioManager.StopVoice(VoiceA, fadeout);
            audioManager.PlayVoice(VoiceB, name);
        }
        else
        {
            audioManager.StopVoice(VoiceB, fadeout);
            audioManager.PlayVoice(VoiceA, name);
        }
    }

    /// <summary>
    /// IDから再生
    /// </summary>
    public void PlayByKey(string quenameid, bool forcePlay = false)
    {
        // The non-forced path alternates channels like PlayScenario but stops the other channel
        // only outside the Battle scene.
        if (!forcePlay)
        {
            if (Toolbox.AudioManager.IsPlayVoice(VoiceA))
            {
                // The id is prefixed, so "abc" becomes cue "vo_abc".
                string cuename = "vo_" + quenameid;

                // バトル以外では、再生中の声を止める（バトル中は音を被せる）
                if (UIManager.GetInstance().GetCurrentScene() != UIManager.ViewScene.Battle)
                {
                    Toolbox.AudioManager.StopVoice(VoiceA, 0.5f);
                }
                // The sheet comes from source B's cueSheet property, which this class never
                // assigns.
                Toolbox.AudioManager.PlayVoice(VoiceB, cuename, m_VoiceAudioSourceB.cueSheet, cuename);
            }
            else
            {
                string cuename = "vo_" + quenameid;

                // バトル以外では、再生中の声を止める（バトル中は音を被せる）
                if (UIManager.GetInstance().GetCurrentScene() != UIManager.ViewScene.Battle)
                {
                    Toolbox.AudioManager.StopVoice(VoiceB, 0.5f);
                }

                Toolbox.AudioManager.PlayVoice(VoiceA, cuename, m_VoiceAudioSourceA.cueSheet, cuename);
            }
        }
        else
        {
            // The forced path fades out both channels for 0.5 regardless of scene, then always
            // plays on A.
            Toolbox.AudioManager.StopVoice(VoiceA, 0.5f);
            Toolbox.AudioManager.StopVoice(VoiceB, 0.5f);

            string cuename = "vo_" + quenameid;

            Toolbox.AudioManager.PlayVoice(VoiceA, cuename, m_VoiceAudioSourceA.cueSheet, cuename);
        }
    }

    /// <summary>
    ///　再生中のVoiceだけを停止する
    /// </summary>
    public void StopVoice(float fadeout)
    {
        // Only one channel is stopped: A if it is playing, otherwise B; if both are playing, B
        // keeps going.
        if (Toolbox.AudioManager.IsPlayVoice(VoiceA))
        {
            Toolbox.AudioManager.StopVoice(VoiceA, fadeout);
        }
        else
        {
            Toolbox.AudioManager.StopVoice(VoiceB, fadeout);
        }
    }

    /// <summary>
    /// Stops both channels, unlike StopVoice.
    /// </summary>
    public void StopAll(float fadeout)
    {
        Toolbox.AudioManager.StopVoice(VoiceA, fadeout);
        Toolbox.AudioManager.StopVoice(VoiceB, fadeout);
    }

    /// <summary>
    /// ボイスが再生中かどうか
    /// </summary>
    public bool IsPlaying()
    {
        // True if either channel reports playing.
        return Toolbox.AudioManager.IsPlayVoice(VoiceA) ||
               Toolbox.AudioManager.IsPlayVoice(VoiceB);
    }
}
