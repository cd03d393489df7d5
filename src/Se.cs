using UnityEngine;
using System.Collections.Generic;
using Cute;
using Wizard;

/// <summary>
/// SE制御
/// </summary>
/// <remarks>
/// 使用方法<br/>
/// // seを再生。Play(Se.TYPE.XXX);<br/>
/// // seを停止。Stop(string cuename, float fadeOutTime);
/// </remarks>
public class Se
{
    //AudioManagerで使用する名称
    private const string CATEGORY_NAME = "SE";

    //通常再生用
    private CriAtomSource m_SeAudioSource;

    //ループ再生用
    private CriAtomSource m_SeAudioSourcLoop;

    private Dictionary<TYPE, string> m_AudioData;
    private float m_volume;
    private bool m_isMuted;

    /// <summary>
    /// SE種類
    /// </summary>
    public enum TYPE
    {
        NONE = 0, // SEなし
        MAX,
        BREAKCARD,
        SYS_CARD_SCROLL,//リストスクロール
        SYS_COMMON_BUTTON,//汎用ボタン
        SYS_COMMON_CANCEL,//汎用キャンセル
        SYS_COMMON_DECIDE,//汎用決定
        SYS_TITLE_START,//タイトル画面のスタート
        SYS_BTN_DECIDE,//ボタン決定
        SYS_BTN_DECIDE_TRANS,//ボタン決定（遷移時）
        SYS_BTN_CANCEL,//ボタンキャンセル
        SYS_BTN_CANCEL_TRANS,//キャンセル（遷移時）
        SYS_SWITCH_MENU,//メニュー切替
        SYS_MENU_CARD,//メニュー画面カード動作
        SYS_SWITCH_MENU_CARD,//メニュー画面のメニュー切替（カード動作付き）
        SYS_TOGGLE_ON,//トグル切替（ON）
        SYS_TOGGLE_OFF,//トグル切替（OFF）
        SYS_SLIDE_BTN,//スライドボタン
        SYS_CARD_INFO,//カード詳細開く
        SYS_MYPAGE_EVOLVE,//マイページ進化
        SYS_DRAG_CARD,//カードドラック
        SYS_DECK_CARD_MOVE_IN,//デッキリストの移動（IN）
        SYS_DECK_CARD_MOVE_OUT,//デッキリストの移動（OUT）
        SYS_USE_RED_ETHER,//レッドエーテル使用
        SYS_GET_RED_ETHER,//レッドエーテル取得
        SYS_CARDLIST_REVERSE,//カードリスト反転
        SYS_DECK_IN,//デッキイン
        SYS_DECK_OUT,//デッキアウト
        SYS_GIFT_ALL,//ギフト一括受取
        SYS_DIALOG_OPEN,//ダイアログオープン
        SYS_DL_CARD_APPEAR,//デュエリストの証表示
        SYS_CARD_INFO_SMALL,//カード詳細開く（小）
        SYS_CARD_INFO_CANCEL,//カード詳細閉じる
        SYS_FEED_TEXT,//経験値テキスト送り
        SYS_SCROLL,//単純スクロール
        SYS_BAR_SLIDE,//バースライダー
        SYS_CARD_TOUCH,//カード詳細
        SYS_CARD_MOVE_SINGLE_1,//単品カード、手札、デッキ用移動
        SYS_CARD_MOVE_SINGLE_2,
        SYS_CARD_MOVE_SINGLE_3,
        SYS_2PICK_SELECT,//2択選択
        COM_TAP_ON,// UI hide mode on (scenario)
        COM_TAP_OFF,// UI hide mode off (scenario)
        SYS_MENU_POP_UP,// menu pops up (area select)
        SYS_MENU_POP_CLOSE,// menu closes (area select)
        SYS_WINDOW_MOVE,//ウィンドウ移動
        SYS_REWARD_GET_1_3,//報酬獲得（通常）
        SYS_REWARD_GET_15,//報酬獲得（大）
        LOGIN_BONUS_STAMP_NEXT,//ログインボーナス次回報酬
        SE_BATTLE_MIN,//戦闘SEMIN
        BATTLE_START_VS,// 戦闘前ノーリーダー　
        DRAW,// カードを引いて、デッキをスライド
        DRAW_CARD_OPEN_LG,// 光るカード出現
        DRAW_CARD_OPEN,// 光らない（金以外）のカード出現
        MULLIGAN_SELECT_REPLACE_CARD,// マリガン時に交換するカードを選択
        MULLIGAN_CANCEL_REPLACE_CARD,// マリガン時に交換するカードの選択を取り消し
        MULLIGAN_DECIDE,// マリガン終了時
        MULLIGAN_CARD_RETURN,// 交換するカードを戻す
        SET_CARD_TO_HAND,// 手札からアンコールにカードを使う
        SYS_BREAK_CHARACTER,// キャラを破壊
        SYS_TURN_END,// ターン終了
        SYS_TURN_END_CONFIRM,// ターン終了確認
        SYS_BATTLE_EVOLVE,// 進化を送付
        SYS_BATTLE_EVOLVE_DRAG,// 進化でドラッグ
        SYS_BATTLE_EVOLVE_CUTIN,// 進化のカットイン
        SYS_BATTLE_EVOLVE_SKILL,// evolved by a skill
        SYS_SPELL_CAST,// スペルを使う
        SYS_SUMMON_FALL,// アンコール落下
        SYS_SUMMON_CARD_DROP,// カード落下
        SYS_CAMERA_ZOOM_OUT,// カメラ引く
        SYS_ACTUVATE_TURNEND_BUTTON,// ターン終了アクティベート
        SYS_YOURTURN,// 自分のターンになる
        SYS_SUMMON_LANDING,// キャラ配置された着地点に、配置予約マーク　
        SYS_ENEMY_CARD_OPEN,// 相手の手札を展開
        SYS_ENEMY_SET_CARD_TO_HAND,// 手札からアンコールにカードを使う（敵側）
        SYS_ARROW_DRAG,// ターゲット選択で矢印をドラッグ
        SYS_ARROW_SELECT,// 矢印選択
        SYS_DRAG_SLIDE,// ドラッグによるスライド
        SYS_RESULT_GAUGEUP,//　勝利時のリザルトで、ゲージアップ
        SYS_RESULT_LEVELUP,//　勝利時のリザルトで、レベルアップ
        SYS_RESULT_RANKUP,//　勝利時のリザルトで、ランクアップ
        SYS_RESULT_WINDOW_APPER,//　リザルト画面のスピナー以外のテキスト類
        SYS_RESULT_YOUWIN,//　"YOU WIN"　のテキスト
        SYS_RESULT_YOULOSE,//　"YOU LOSE"　のテキスト
        SYS_RANK_UP_MACH_BEGIN,// ランクアップマッチ開始
        SYS_RANK_UP_MACH_WINDOW_MOVE,// ランクアップマッチ画面移動
        SYS_RANK_UP_MACH_WIN,// ランクアップ戦用勝利1
        SYS_RANK_UP_MACH_SUCCESS,// 昇格成功
        SYS_RANK_UP_MACH_LOSE,// ランクアップ戦用敗北1
        SYS_RANK_UP_MACH_FAILED,// 昇格失敗
        SYS_RANK_UP_MACH_RANK_DOWN,// ランクダウン
        SYS_RANK_UP_MACH_SUCCES_2,// 昇格成功2
        SYS_OPEN_SEQUENCE_CARD,// シークエンスで裏返って現れるカード
        SYS_CMN_CARD_DRAW_4,// カード　4　を引いた時に鳴る音
        SYS_CMN_CARD_SELECT_3,// カード選択の音　3　　
        SYS_CMN_CARD_RETURN_1,// カードを元の位置に戻す音　1
        SYS_ATTACK_ICON_1,// キャラ同士が攻撃しあう　足音あり
        SYS_ATTACK_ICON_2,// キャラがLeaderを攻撃
        SYS_ATTACK_ICON_3,// キャラタッチ
        SYS_HAND_MOVE_CENTER,//　手札移動（中央へ）
        SYS_HAND_MOVE_RIGHT,// 手札移動（右側へ）
        SYS_BREAK_LEADER,// リーダー破壊
        SYS_APPEAR_MANA,// マナ配置
        SYS_APPEAR_LEADER,// リーダー配置
        SYS_CMN_CLASS_DECKOUT_1,//　デッキから配置
        SE_BATTLE_MAX,//戦闘SE MAX
        SE_BATTLE_JINGLE_MIN,//戦闘SEジングルMIN
        SYS_JINGLE_WIN,// 戦闘ジングル勝利
        SYS_JINGLE_LOSE,//　戦闘ジングル敗北
        SE_BATTLE_JINGLE_MAX,//戦闘SEジングルMAX
        SE_GACHA_MIN,//ガチャSEMIN
        SYS_GACHA_LEGEND,//ガチャ確定演出 レジェンド
        SYS_GACHA_EPIC,//ガチャ確定演出 エピック
        SYS_GACHA_RARE,//ガチャ確定演出 レア
        SYS_GACHA_COMMON,//ガチャ確定演出 コモン
        SYS_GACHA_OPEN,//カード開封
        SYS_GACHA_APPEAR,//カード出現
        SYS_GACHA_MOVE,//カード移動
        SYS_GACHA_CHOICE,//カード選択
        SYS_GACHA_BACK,//カード裏返し
        SYS_GACHA_RARE_LOOP,//カードレアループ
        SYS_GACHA_EPIC_LOOP,//カードエピックループ
        SYS_GACHA_LEGEND_LOOP,//カードレジェンドループ
        SYS_GACHA_CARD_OUT,//カード上昇
        SYS_GACHA_CARD_IN,//カード下降
        SE_GACHA_MAX,//ガチャSEMAX
        SE_PROLOGUE_MIN,//プロローグSEMIN
        SYS_PROLOGUE_CHAR_APPEAR,//プロローグキャラクター出現
        SYS_PROLOGUE_CHAR_APPEAR_EFFECT,//プロローグキャラクター出現エフェクト（ビーム）
        SYS_PROLOGUE_CHAR_LEAVE,//プロローグキャラクター退場
        SE_PROLOGUE_MAX,//プロローグSEMAX
        SE_MAP_MIN,//マップ関連SEMIN
        SYS_MAP_CLEAR,//クエストクリア
        SYS_MAP_CAMERA_MOVE,//カメラ移動
        SYS_MAP_NEW_AREA_RELEASE,//新エリア解放ライトアップ
        SYS_MAP_CUTIN_TEXT,//エリア名カットイン
        SE_MAP_MAX,//マップ関連SEMAX
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Se()
    {
        //DSPバス設定を割り当てる
        CriAtom.AttachDspBusSetting("DspBusSetting_0");

        //ゲームマネージャーのGameObjectにコンポーネントを追加して初期化
        m_SeAudioSource = GameMgr.GameObjMgrIns().GetGameObj().AddComponent<CriAtomSource>();
        m_SeAudioSource.loop = false;
        m_SeAudioSource.playOnStart = false;
        m_SeAudioSource.use3dPositioning = false;

        m_SeAudioSourcLoop = GameMgr.GameObjMgrIns().GetGameObj().AddComponent<CriAtomSource>();
        m_SeAudioSourcLoop.loop = true;
        m_SeAudioSourcLoop.playOnStart = false;
        m_SeAudioSourcLoop.use3dPositioning = false;
        m_SeAudioSourcLoop.player.AttachFader();
        m_SeAudioSourcLoop.player.SetFadeOutTime(150);

        m_AudioData = new Dictionary<TYPE, string>();

        SetVolume(PlayerPrefsWrapper.GetValue(PlayerPrefsWrapper.SE_VOLUME));
        Mute(PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SOUND_MUTE));
    }

    /// <summary>
    /// データのロード
    /// </summary>
    public void Load(TYPE SeType, string Path)
    {
        if (!m_AudioData.ContainsKey(SeType))
        {
            m_AudioData.Add(SeType, Path);
        }
    }

    /// <summary>
    /// データのアンロード
    /// </summary>
    public void UnLoad(TYPE SeType)
    {
        if (m_AudioData.ContainsKey(SeType))
        {
            m_AudioData.Remove(SeType);
        }
    }

    /// <summary>
    /// 音量調整 / (0.0f ～ 1.0f)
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
    /// AISACの値を設定
    /// </summary>
    public void SetAisac(string cuename, string param, float num)
    {
        Toolbox.AudioManager.SetAisac(cuename, param, num);
    }

    /// <summary>
    /// AISACの値を設定
    /// </summary>
    public void SetAisac(TYPE SeType, string param, float num)
    {
        string cuename = m_AudioData[SeType];
        Toolbox.AudioManager.SetAisac(cuename, param, num);
    }

    private void AddSeCueSheetPlay(TYPE SeType)
    {
        AddSeCueSheetPlay(SeType, false);
    }

    private void AddSeCueSheetPlay(TYPE SeType, bool loop)
    {
        int type = (int)SeType;
        string cueSheet = "preinstall";
        if (type >= (int)TYPE.SE_BATTLE_MIN && type <= (int)TYPE.SE_BATTLE_MAX)
        {
            cueSheet = "se_battle";
        }
        else if (type >= (int)TYPE.SE_BATTLE_JINGLE_MIN && type <= (int)TYPE.SE_BATTLE_JINGLE_MAX)
        {
            cueSheet = "bgm_btl_jingle";
        }
        else if(type >= (int)TYPE.SE_GACHA_MIN && type <= (int)TYPE.SE_GACHA_MAX)
        {
            cueSheet = "se_gacha";
        }
        else if(type >= (int)TYPE.SE_PROLOGUE_MIN && type <= (int)TYPE.SE_PROLOGUE_MAX)
        {
            cueSheet = "se_st_prologue";
        }
        else if(type >= (int)TYPE.SE_MAP_MIN && type <= (int)TYPE.SE_MAP_MAX)
        {
            cueSheet = "se_st_map";
        }
        Toolbox.AudioManager.PlaySeFromName(cueSheet, m_AudioData[SeType], loop, 0f, 0);
    }

    /// <summary>
    /// SE再生
    /// </summary>
    public void Play(TYPE SeType)
    {
        if (SeType == TYPE.NONE)
        {
            return;
        }
        try
        {
            AddSeCueSheetPlay(SeType);

        }
        catch
        {
            Debug.LogError("SE ERR " + SeType.ToString());

            // ログ
            string content = string.Format("SEエラー\n-------------------\n{0}//SE:{1}",
                System.DateTime.Now.ToString("hh:mm:ss.fff"),
                SeType);
            Cute.Toolbox.DebugManager.LogAppendWarning(content);
        }
    }

    /// <summary>
    /// Cue名とCueSheet名を指定してSE再生
    /// </summary>
    public void PlayByStr(string SeStr, string AcbName, float fadeInTime, long startTime)
    {
        try
        {
            Toolbox.AudioManager.PlaySeFromName(AcbName, SeStr, false, fadeInTime, startTime);

        }
        catch
        {
            Debug.LogError("SE ERR " + SeStr);

            // ログ
            string content = string.Format("SEエラー\n-------------------\n{0}//SE:{1}",
                System.DateTime.Now.ToString("hh:mm:ss.fff"),
                SeStr);
            Cute.Toolbox.DebugManager.LogAppendWarning(content);
        }
    }

    /// <summary>
    /// SEのループ再生
    /// </summary>
    public void PlayLoop(TYPE SeType)
    {
        try
        {
            AddSeCueSheetPlay(SeType, true);
        }
        catch
        {
            Debug.LogError("SE ERR " + SeType.ToString());

            // ログ
            string content = string.Format("SEエラー\n-------------------\n{0}//SE:{1}",
                System.DateTime.Now.ToString("hh:mm:ss.fff"),
                SeType);
            Cute.Toolbox.DebugManager.LogAppendWarning(content);
        }
    }
    /// <summary>
    /// Cue名を指定してSEをループ再生
    /// </summary>
    public void PlayLoopByStr(string SeStr, float fadeInTime, long startTime)
    {
        try
        {
            Toolbox.AudioManager.PlaySeFromName(SeStr, SeStr, true, fadeInTime, startTime);
        }
        catch
        {
            Debug.LogError("SE ERR " + SeStr);

            // ログ
            string content = string.Format("SEエラー\n-------------------\n{0}//SE:{1}",
                System.DateTime.Now.ToString("hh:mm:ss.fff"),
                SeStr);
            Cute.Toolbox.DebugManager.LogAppendWarning(content);
        }
    }

    /// <summary>
    /// キャラの足音の速さを設定するための関数
    /// </summary>
    public void AisacChange(float aisacnum)
    {
        if (m_SeAudioSourcLoop.status == CriAtomSource.Status.Playing)
        {
            m_SeAudioSourcLoop.SetAisac("Speed", aisacnum);
        }
    }

    /// <summary>
    /// 再生中のSEだけを停止する
    /// </summary>
    public void Stop(string cuename, float fadeOutTime)
    {
        Toolbox.AudioManager.StopSe(cuename, fadeOutTime);
    }

    /// <summary>
    /// 再生中のSEだけを停止する
    /// </summary>
    public void Stop(TYPE setype, float fadetime = 0f)
    {
        Toolbox.AudioManager.StopSe(m_AudioData[setype], fadetime);
    }

    public void StopAll(float fadeOutTime)
    {
        Toolbox.AudioManager.StopSeAll(fadeOutTime);
    }
}
