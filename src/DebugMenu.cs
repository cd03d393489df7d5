using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;

#if NETFX_CORE
#endif

using Cute;
using Toolbox = Cute.Toolbox;
//using Cute.Toolbox.IO;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
using Wizard;

public class DebugMenu : MonoBehaviour
{

    /// <summary>
    /// メインとなるインスタンス
    /// </summary>
    public static DebugMenu main = null;

    // プロパティ&フィールド //

    /// <summary>
    /// メニューの有効・無効
    /// </summary>
    public bool IsEnable { get; set; }


    /// <summary>
    /// メニューの種類
    /// </summary>
    private MenuType current_menu_;

    private MenuType previous_menu_;


    private List<GameObject> root_menu_;
    private List<GameObject> server_menu_;
    private List<GameObject> scene_menu_;
    private List<GameObject> tool_menu_;
    private List<GameObject>[] option_menu_;
    private bool created_menu_;
    private GameObject _rootObject;
    // プロパティ&フィールド //

    private int DebugDeck = 0;      // 起動時のデバックバトルで使用するデッキ
    public static bool battleFirstTurn = false;
    public static bool battleAfterTurn = false;
    public static bool battleEpMax = false;

    public        static bool  notPPCheckNetwork = false;

    private int resourceFolderNumber = 0;

    private BattleMgrBase m_BattleMgr = null;

    private string[] str3DFieldNames = 
    {
        "[0]----",
        "[1]frst",
        "[2]ocsl",
        "[3]vlca",
        "[4]plce",
        "[5]ctdl",
        "[6]hous",
        "[7]labo",
        "[8]gate",
        "[9]arna",
    };

    /// <summary>
    /// Menu type
    /// </summary>
    public enum MenuType
    {
        Root,
        Server,
        Scene,
        Tools,
        Option,
        OptionDebug,
        OptionBattle,
        OptionSpeed,
        OptionCaching,
        OptionDownload,
        OptionSwitchResources,
        OptionResolution,
        OptionRotateScreen,
        OptionBattleNormal,
        OptionBattleEnemy,
        OptionBattleEmote,
        OptionBattleAITest,
        OptionStory,
        OptionErrorCode,
        OptionVideoHosting,
        OptionResourcesVersion,
    }

    private class ButtonData
    {
        public string label;
        public string name;
        public List<ButtonData> childs = new List<ButtonData>();
    }

    // 戦場の番号
    public int DebugFieldId
    {
        get;
        set;
    }

    // 視野角
    public int FieldOfView
    {
        get;
        set;
    }

    // UnityEngine.MonoBehaviourから継承されたメソッド群 //

    /// <summary>
    /// 起動処理を行います。
    /// </summary>
    private void Awake()
    {
        main = this;
        IsEnable = false;
        current_menu_ = MenuType.Root;
        DebugFieldId = 0;
        FieldOfView = 60;
    }

    // 公開メソッド群 //

    /// <summary>
    /// 表示を切り替えます。
    /// </summary>
    /// <param name="enable"></param>
    public void SetVisible(bool enable)
    {
        if (enable && !created_menu_)
        {
            CreateMenu();
        }

        IsEnable = enable;
        SetMenuVisible(root_menu_, IsEnable ? true : false);

        SetMenuVisible(server_menu_, false);
        SetMenuVisible(scene_menu_, false);
        SetMenuVisible(tool_menu_, false);

        foreach (var a in option_menu_)
        {
            SetMenuVisible(a, false);
        }
    }

    public void SetRootObject(GameObject root)
    {
        _rootObject = root;
    }

    /// <summary>
    /// メニューを作成します。
    /// </summary>
    public void CreateMenu()
    {
        created_menu_ = true;
        var rootAnchor = _rootObject;
        this.transform.parent = rootAnchor.transform;

        this.transform.localScale = Vector3.one;

        List<ButtonData> list = new List<ButtonData>();
        list.Add(new ButtonData() { label = "サーバ選択", name = "Server" });
        list.Add(new ButtonData() { label = "シーン選択", name = "Scene" });
        list.Add(new ButtonData() { label = "ツール", name = "Tool" });
        list.Add(new ButtonData() { label = "オプション", name = "Option" });
        list.Add(new ButtonData() { label = "リセット", name = "SoftwareReset" });
        list.Add(new ButtonData() { label = "アプリ終了", name = "Exit" });
        list.Add(new ButtonData() { label = "閉じる", name = "Close" });

        root_menu_ = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickRoot", list, false);
        SetMenuVisible(root_menu_, true);

        list[0].childs.Add(new ButtonData() { label = "Dev1", name = "Dev1" });
        list[0].childs.Add(new ButtonData() { label = "Dev2", name = "Dev2" });
        list[0].childs.Add(new ButtonData() { label = "Dev3", name = "Dev3" });
        list[0].childs.Add(new ButtonData() { label = "Staging", name = "Staging" });
        list[0].childs.Add(new ButtonData() { label = "Production", name = "Production" });
        server_menu_ = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickServer", list[0].childs, true);
        SetMenuVisible(server_menu_, false);
        
        list[1].childs.Add(new ButtonData() { label = "タイトル", name = "Title" });
        list[1].childs.Add(new ButtonData() { label = "バトル", name = "Battle" });
        list[1].childs.Add(new ButtonData() { label = "デッキ", name = "Deck" });
        scene_menu_ = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickScene", list[1].childs, true);
        SetMenuVisible(scene_menu_, false);

        list[2].childs.Add(new ButtonData() { label = "APIテスト", name = "ServerTest" });
        list[2].childs.Add(new ButtonData() { label = "デバッグコマンド", name = "DebugCommand" });
        list[2].childs.Add(new ButtonData() { label = "ブラウザテスト", name = "BrowserTest" });
        list[2].childs.Add(new ButtonData() { label = "Nodeテスト", name = "NodeTest" });
        list[2].childs.Add(new ButtonData() { label = "課金テスト", name = "PaymentTest" });
        list[2].childs.Add(new ButtonData() { label = "チュートリアル", name = "TutorialTest" });
        list[2].childs.Add(new ButtonData() { label = "デバックバトル", name = "DebugBattle" });
        list[2].childs.Add(new ButtonData() { label = "バトルデッキ+" + DebugDeck, name = "DebugBattleDeckAdd" });
        list[2].childs.Add(new ButtonData() { label = "APIフリーマッチ ", name = "FreeMatchSetParamTaskTest" });

        list[2].childs.Add(new ButtonData() { label = "動画共有メニュー ", name = "VideoHostingMenu" });

        list[2].childs.Add(new ButtonData() { label = "ローカル通知テスト", name = "LocalNotificationTest" });
        
        tool_menu_ = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickTool", list[2].childs, true);
        SetMenuVisible(tool_menu_, false);

        option_menu_ = new List<GameObject>[17];
        list[3].childs.Add(new ButtonData() { label = "デバッグコマンド", name = "DebugCommand" });
        list[3].childs.Add(new ButtonData() { label = "バトル", name = "Battle" });
        list[3].childs.Add(new ButtonData() { label = "ゲームスピード", name = "Speed" });
        list[3].childs.Add(new ButtonData() { label = "ユーザークリア", name = "UserClear" });
        list[3].childs.Add(new ButtonData() { label = "リソース切り替え", name = "SwitchResources" });
        list[3].childs.Add(new ButtonData() { label = "セーブデータクリア", name = "SaveDataClear" });
        list[3].childs.Add(new ButtonData() { label = "リソースバージョンリセット", name = "ResetResourceVersion" });
        list[3].childs.Add(new ButtonData() { label = "アセットクリア", name = "Caching" });
        list[3].childs.Add(new ButtonData() { label = "ダウンロード", name = "Download" });
        list[3].childs.Add(new ButtonData() { label = "解像度", name = "Resolution" });
        list[3].childs.Add(new ButtonData() { label = "画面回転", name = "ScreenRotation" });
        list[3].childs.Add(new ButtonData() { label = "ストーリー", name = "Story" });
        list[3].childs.Add(new ButtonData() { label = "エラーコード", name = "ErrorCode" });
        list[3].childs.Add(new ButtonData() { label = "動画共有 ", name = "VideoHosting" });
        list[3].childs.Add(new ButtonData() { label = "リソースフォルダ ", name = "ResourceVersion" });
        option_menu_[ 0] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOption", list[3].childs, true);

        list[3].childs[0].childs.Add(new ButtonData() { label = "チュートリアル初期化", name = "TutorialInit" });
        list[3].childs[0].childs.Add(new ButtonData() { label = "チュートリアル突破", name = "TutorialFinish" });
        list[3].childs[0].childs.Add(new ButtonData() { label = "サンプルA", name = "CommandSampleA" });
        list[3].childs[0].childs.Add(new ButtonData() { label = "サンプルB", name = "CommandSampleB" });
        list[3].childs[0].childs.Add(new ButtonData() { label = "サンプルC", name = "CommandSampleC" });
        option_menu_[ 1] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionDebug", list[3].childs[0].childs, true);

        list[3].childs[1].childs.Add(new ButtonData() { label = "バトルデバッグ", name = "Normal" });
        list[3].childs[1].childs.Add(new ButtonData() { label = "バトルデバッグエネミー", name = "Enemy" });
        list[3].childs[1].childs.Add(new ButtonData() { label = "バトルデバッグエモート", name = "Emote" });
        list[3].childs[1].childs.Add(new ButtonData() { label = "シェーダーレベル変更", name = "ChangeShaderLevel" });
        list[3].childs[1].childs.Add(new ButtonData() { label = "Field+" + this.str3DFieldNames[ DebugFieldId], name = "ChangeFieldIdAdd" });
        list[3].childs[1].childs.Add(new ButtonData() { label = "Field-" + this.str3DFieldNames[ DebugFieldId], name = "ChangeFieldIdReduce" });
        list[3].childs[1].childs.Add(new ButtonData() { label = string.Format("{0}確認", this.str3DFieldNames[ DebugFieldId]), name = "Create3DContainer" });
        list[3].childs[1].childs.Add(new ButtonData() { label = "マイページへ", name = "BackToMyPage" });
        list[3].childs[1].childs.Add(new ButtonData() { label = "画角【" + FieldOfView.ToString() + "】", name = "SwitchAngleOfView" });
        list[3].childs[1].childs.Add(new ButtonData() { label = "AIテスト", name = "AITest" });
        list[3].childs[1].childs.Add(new ButtonData() { label = "ドローランダム " + BattleMgrBase.isRandomDraw, name = "RandomDraw"});
      
        option_menu_[ 2] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionBattle", list[3].childs[1].childs, true);

        list[3].childs[2].childs.Add(new ButtonData() { label = "× 2", name = "Speed" });
        list[3].childs[2].childs.Add(new ButtonData() { label = "× 1", name = "SpeedNormal" });
        list[3].childs[2].childs.Add(new ButtonData() { label = "スロー", name = "SpeedSlow" });
        option_menu_[ 3] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickRoot", list[3].childs[2].childs, true);

        list[3].childs[3].childs.Add(new ButtonData() { label = "全アセットバンドルクリア", name = "ClearBandleAll" });
        list[3].childs[3].childs.Add(new ButtonData() { label = "全サウンドクリア", name = "ClearSoundAll" });
        list[3].childs[3].childs.Add(new ButtonData() { label = "BGMクリア", name = "ClearSoundBgm" });
        list[3].childs[3].childs.Add(new ButtonData() { label = "SEクリア", name = "ClearSoundSe" });
        list[3].childs[3].childs.Add(new ButtonData() { label = "Voiceクリア", name = "ClearSoundVoice" });
        list[3].childs[3].childs.Add(new ButtonData() { label = "VoiceStoryクリア", name = "ClearSoundVoiceStory" });
        list[3].childs[3].childs.Add(new ButtonData() { label = "全ムービークリア", name = "ClearMovieAll" });
        option_menu_[ 4] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionCaching", list[3].childs[3].childs, true);

        list[3].childs[4].childs.Add(new ButtonData() { label = "一括アセットバンドルDL", name = "AssetBundleAll" });
        list[3].childs[4].childs.Add(new ButtonData() { label = "一括サウンドDL", name = "SoundAll" });
        list[3].childs[4].childs.Add(new ButtonData() { label = "一括ムービーDL", name = "MovieAll" });
        option_menu_[ 5] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionDownload", list[3].childs[4].childs, true);

        list[3].childs[5].childs.Add(new ButtonData() { label = "アセットバンドル高品質", name = "AssetBundleHigh" });
        list[3].childs[5].childs.Add(new ButtonData() { label = "アセットバンドル低品質", name = "AssetBundleLow" });
        list[3].childs[5].childs.Add(new ButtonData() { label = "サウンド高品質", name = "SoundHigh" });
        list[3].childs[5].childs.Add(new ButtonData() { label = "サウンド低品質", name = "SoundLow" });
        list[3].childs[5].childs.Add(new ButtonData() { label = "なし(直下)", name = "None" });
        list[3].childs[5].childs.Add(new ButtonData() { label = "アセットバンドル圧縮あり", name = "Compress" });
        list[3].childs[5].childs.Add(new ButtonData() { label = "アセットバンドル圧縮なし", name = "CompressNone" });
        option_menu_[ 6] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionSwitch", list[3].childs[5].childs, true);

        list[3].childs[6].childs.Add(new ButtonData() { label = "解像度(通常)", name = "Normal" });
        list[3].childs[6].childs.Add(new ButtonData() { label = "解像度(9割)", name = "TestLevel1" });
        list[3].childs[6].childs.Add(new ButtonData() { label = "解像度(8割)", name = "TestLevel2" });
        list[3].childs[6].childs.Add(new ButtonData() { label = "解像度(7割)", name = "TestLevel3" });
        list[3].childs[6].childs.Add(new ButtonData() { label = "解像度(6割)", name = "TestLevel4" });
        list[3].childs[6].childs.Add(new ButtonData() { label = "解像度(5割)", name = "TestLevel5" });
        list[3].childs[6].childs.Add(new ButtonData() { label = "解像度(端末)", name = "TestLevelDevice" });
        option_menu_[ 7] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionResolution", list[3].childs[6].childs, true);

        list[3].childs[7].childs.Add(new ButtonData() { label = "回転あり", name = "On" });
        list[3].childs[7].childs.Add(new ButtonData() { label = "固定(左)", name = "OffLeft" });
        list[3].childs[7].childs.Add(new ButtonData() { label = "固定(右)", name = "OffRight" });
        option_menu_[ 8] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickRotateScreen", list[3].childs[7].childs, true);

        list[3].childs[8].childs.Add(new ButtonData() { label = "PP+1", name = "PpAdd" });
        list[3].childs[8].childs.Add(new ButtonData() { label = "PP+10", name = "PpAddMax" });
        list[3].childs[8].childs.Add(new ButtonData() { label = "最大PP-1", name = "PpMaxReduce" });
        list[3].childs[8].childs.Add(new ButtonData() { label = "PP-1", name = "PpReduce" });
        list[3].childs[8].childs.Add(new ButtonData() { label = "EP+1", name = "EPAdd" });
        list[3].childs[8].childs.Add(new ButtonData() { label = "EP-1", name = "EPReduce" });
        list[3].childs[8].childs.Add(new ButtonData() { label = "Life+1", name = "LifeAdd" });
        list[3].childs[8].childs.Add(new ButtonData() { label = "Life-1", name = "LifeReduce" });
        list[3].childs[8].childs.Add(new ButtonData() { label = "カード+1", name = "CardAdd" });
        list[3].childs[8].childs.Add(new ButtonData() { label = "デッキ-1", name = "DeckDel" });
        list[3].childs[8].childs.Add(new ButtonData() { label = "墓場+10", name = "SemetaryPluse" });
        list[3].childs[8].childs.Add(new ButtonData() { label = "勝利", name = "Win" });
        list[3].childs[8].childs.Add(new ButtonData() { label = "敗北", name = "Lose" });
        option_menu_[ 9] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionBattle", list[3].childs[8].childs, true);

        list[3].childs[9].childs.Add(new ButtonData() { label = "敵配置", name = "Summon" });
        list[3].childs[9].childs.Add(new ButtonData() { label = "敵カード+1", name = "CardAddEnemy" });
        list[3].childs[9].childs.Add(new ButtonData() { label = "敵PPマックス", name = "CardEnemyPpMax" });
        list[3].childs[9].childs.Add(new ButtonData() { label = "敵PP0", name = "CardEnemyPpMin" });
        list[3].childs[9].childs.Add(new ButtonData() { label = "敵EPMAX", name = "CardEnemyEpMax" });
        list[3].childs[9].childs.Add(new ButtonData() { label = "敵デッキ-1", name = "DeckDel" });
        option_menu_[10] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionBattleEnemy", list[3].childs[9].childs, true);

        list[3].childs[10].childs.Add(new ButtonData() { label = "挨拶", name = "Greet" });
        list[3].childs[10].childs.Add(new ButtonData() { label = "感謝", name = "Thank" });
        list[3].childs[10].childs.Add(new ButtonData() { label = "謝罪", name = "Apology" });
        list[3].childs[10].childs.Add(new ButtonData() { label = "賞賛", name = "Praise" });
        list[3].childs[10].childs.Add(new ButtonData() { label = "驚愕", name = "Surprise" });
        list[3].childs[10].childs.Add(new ButtonData() { label = "困惑", name = "Confuse" });
        list[3].childs[10].childs.Add(new ButtonData() { label = "心配", name = "Worry" });
        list[3].childs[10].childs.Add(new ButtonData() { label = "挑発", name = "Provocation" });
        option_menu_[11] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionBattleEnemy", list[3].childs[10].childs, true);

        list[3].childs[11].childs.Add(new ButtonData() { label = "AIクラス1", name = "SetAIClass1" });
        list[3].childs[11].childs.Add(new ButtonData() { label = "AIクラス2", name = "SetAIClass2" });
        list[3].childs[11].childs.Add(new ButtonData() { label = "AIクラス3", name = "SetAIClass3" });
        list[3].childs[11].childs.Add(new ButtonData() { label = "AIクラス4", name = "SetAIClass4" });
        list[3].childs[11].childs.Add(new ButtonData() { label = "AIクラス5", name = "SetAIClass5" });
        list[3].childs[11].childs.Add(new ButtonData() { label = "AIクラス6", name = "SetAIClass6" });
        list[3].childs[11].childs.Add(new ButtonData() { label = "AIクラス7", name = "SetAIClass7" });
        list[3].childs[11].childs.Add(new ButtonData() { label = "AIクラス8", name = "SetAIClass8" });
        option_menu_[12] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionBattleAITest", list[3].childs[11].childs, true);

        list[3].childs[12].childs.Add(new ButtonData() { label = "チャプター全表示", name = "ViewChapterAll" });
        list[3].childs[12].childs.Add(new ButtonData() { label = "チャプター全解放\n※セーブデータ上書き", name = "UnlockChapterAll" });
        list[3].childs[12].childs.Add(new ButtonData() { label = "チャプター解放演出", name = "UnlockChapterPlay" });
        list[3].childs[12].childs.Add(new ButtonData() { label = "クリア済も報酬表示", name = "ClearPresentDrawAll" });
        option_menu_[13] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionStory", list[3].childs[12].childs, true);


        list[3].childs[13].childs.Add(new ButtonData() { label = "0", name = "ErrorCodeInput0" });
        list[3].childs[13].childs.Add(new ButtonData() { label = "1", name = "ErrorCodeInput1" });
        list[3].childs[13].childs.Add(new ButtonData() { label = "2", name = "ErrorCodeInput2" });
        list[3].childs[13].childs.Add(new ButtonData() { label = "3", name = "ErrorCodeInput3" });
        list[3].childs[13].childs.Add(new ButtonData() { label = "4", name = "ErrorCodeInput4" });
        list[3].childs[13].childs.Add(new ButtonData() { label = "5", name = "ErrorCodeInput5" });
        list[3].childs[13].childs.Add(new ButtonData() { label = "取消", name = "ErrorCodeDelete" });
        list[3].childs[13].childs.Add(new ButtonData() { label = "6", name = "ErrorCodeInput6" });
        list[3].childs[13].childs.Add(new ButtonData() { label = "7", name = "ErrorCodeInput7" });
        list[3].childs[13].childs.Add(new ButtonData() { label = "8", name = "ErrorCodeInput8" });
        list[3].childs[13].childs.Add(new ButtonData() { label = "9", name = "ErrorCodeInput9" });
        option_menu_[14] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionErrorCode", list[3].childs[13].childs, true);

        list[3].childs[14].childs.Add(new ButtonData() { label = "動画共有メニュー", name = "OtherMenuEnable" });
        list[3].childs[14].childs.Add(new ButtonData() { label = "NicoNico同意リセット", name = "ResetNicoNicoNotification" });
        list[3].childs[14].childs.Add(new ButtonData() { label = "録画偽装", name = "FakeRecording" });
        list[3].childs[14].childs.Add(new ButtonData() { label = "配信偽装", name = "FakePublishing" });
        list[3].childs[14].childs.Add(new ButtonData() { label = "カメラリセット", name = "CamPosReset" });
        list[3].childs[14].childs.Add(new ButtonData() { label = "カメラX + 10", name = "CamXPlus10" });
        list[3].childs[14].childs.Add(new ButtonData() { label = "カメラX - 10", name = "CamXMinus10" });
        list[3].childs[14].childs.Add(new ButtonData() { label = "カメラY + 10", name = "CamYPlus10" });
        list[3].childs[14].childs.Add(new ButtonData() { label = "カメラY - 10", name = "CamYMinus10" });
        list[3].childs[14].childs.Add(new ButtonData() { label = "カメラW + 10", name = "CamWPlus10" });
        list[3].childs[14].childs.Add(new ButtonData() { label = "カメラW - 10", name = "CamWMinus10" });
        list[3].childs[14].childs.Add(new ButtonData() { label = "カメラH + 10", name = "CamHPlus10" });
        list[3].childs[14].childs.Add(new ButtonData() { label = "カメラH - 10", name = "CamHMinus10" });
        option_menu_[15] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionVideoHosting", list[3].childs[14].childs, true);

        list[3].childs[15].childs.Add(new ButtonData() { label = "0", name = "ResourceVersionInput0" });
        list[3].childs[15].childs.Add(new ButtonData() { label = "1", name = "ResourceVersionInput1" });
        list[3].childs[15].childs.Add(new ButtonData() { label = "2", name = "ResourceVersionInput2" });
        list[3].childs[15].childs.Add(new ButtonData() { label = "3", name = "ResourceVersionInput3" });
        list[3].childs[15].childs.Add(new ButtonData() { label = "4", name = "ResourceVersionInput4" });
        list[3].childs[15].childs.Add(new ButtonData() { label = "5", name = "ResourceVersionInput5" });
        list[3].childs[15].childs.Add(new ButtonData() { label = "取消", name = "ResourceVersionClear" });
        list[3].childs[15].childs.Add(new ButtonData() { label = "6", name = "ResourceVersionInput6" });
        list[3].childs[15].childs.Add(new ButtonData() { label = "7", name = "ResourceVersionInput7" });
        list[3].childs[15].childs.Add(new ButtonData() { label = "8", name = "ResourceVersionInput8" });
        list[3].childs[15].childs.Add(new ButtonData() { label = "9", name = "ResourceVersionInput9" });
        option_menu_[16] = CreateDebugMenu(this.gameObject, this.gameObject, "OnClickOptionResourceVersion", list[3].childs[15].childs, true);
        foreach (var a in option_menu_)
        {
            SetMenuVisible(a, false);
        }
    }

    /// <summary>
    /// 新しいメニュを作成します。
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="reciever"></param>
    /// <param name="name"></param>
    /// <param name="buttonDataList"></param>
    /// <param name="bBack"></param>
    /// <returns></returns>
    private List<GameObject> CreateDebugMenu(GameObject parent, GameObject reciever, string name, List<ButtonData> buttonDataList, bool bBack = false)
    {
        List<GameObject> objects = new List<GameObject>();

        if (bBack)
            buttonDataList.Add(new ButtonData() { label = "戻る", name = "Back" });

        const float posEasyOffset = 0.15f;
        const float posEasyOffsetLandscape = -0.15f;

        const float posBorderX = 0.18f;

        const float posBorderYPortrait = -0.1f;
        float posBorderY = posBorderYPortrait;

        const int NUM_COL_BUTTON = 7;
        var x = 0;
        var y = 0;
        var index = 0;
        for (var i=0; i < buttonDataList.Count; i++)
		{
            if (i > 0 && (i % NUM_COL_BUTTON) == 0)
            {
                x += 1;
                y = 0;
            }

            ButtonData buttonData = buttonDataList[i];
            var buttonObject = buttonData.name.Equals( "Back") ? CreateDebugButton(parent, buttonData.name, buttonData.label, "OnClickBack")                        : CreateDebugButton(parent, buttonData.name, buttonData.label, name + buttonData.name);
            buttonObject.GetComponent<UIAnchor>().relativeOffset.Set(x * posBorderX + posEasyOffset, y * posBorderY + posEasyOffsetLandscape);
            objects.Add( buttonObject);
            y += 1;
		}

        return objects;
    }

    // プライベートメソッド群 //

    /// <summary>
    /// デバッグボタンプレハブを使用して、新しいデバッグボタン ゲーム オブジェクトを作成します。
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="name"></param>
    /// <param name="label_text"></param>
    /// <param name="sendmessage"></param>
    /// <returns></returns>
    private GameObject CreateDebugButton(GameObject parent, string name, string label_text, string sendmessage)
    {
        GameObject b = ((GameObject)Instantiate(Resources.Load("Debug/DebugButton"))) as GameObject;
        b.transform.parent = parent.transform;
        b.transform.localScale = Vector3.one;
        b.name = name;
        b.GetComponentInChildren<UILabel>().text = label_text;

        EventDelegate event_delegate = new EventDelegate(this, sendmessage);

        b.GetComponentInChildren<UIButton>().onClick.Add(event_delegate);

        return b;
    }

    /// <summary>
    /// プルダウン メニューを立ち上げます。
    /// </summary>
    /// <param name="objs"></param>
    /// <param name="enable"></param>
    private void SetMenuVisible(List<GameObject> objs, bool enable)
    {
        foreach (GameObject i in objs)
        {
            i.SetActive(enable);
        }
    }

    // 前のメニュー
    public void OnClickBack()
    {
        switch (current_menu_)
        {
            case MenuType.Root:           SetMenuVisible(root_menu_, false); break;
            case MenuType.Server:         SetMenuVisible(server_menu_, false); break;
            case MenuType.Scene:          SetMenuVisible(scene_menu_, false); break;
            case MenuType.Tools:          SetMenuVisible(tool_menu_, false); break;
            case MenuType.Option:         SetMenuVisible(option_menu_[0], false); previous_menu_ = MenuType.Root; break;
            case MenuType.OptionDebug:    SetMenuVisible(option_menu_[1], false); break;
            case MenuType.OptionBattle:   SetMenuVisible(option_menu_[2], false); break;
            case MenuType.OptionSpeed:    SetMenuVisible(option_menu_[3], false); break;
            case MenuType.OptionCaching:  SetMenuVisible(option_menu_[4], false); break;
            case MenuType.OptionDownload: SetMenuVisible(option_menu_[5], false); break;
            case MenuType.OptionSwitchResources: SetMenuVisible(option_menu_[6], false); break;
            case MenuType.OptionResolution:       SetMenuVisible(option_menu_[7], false); break;
            case MenuType.OptionRotateScreen:     SetMenuVisible(option_menu_[8], false); break;
            case MenuType.OptionBattleNormal:     SetMenuVisible(option_menu_[9], false); break;
            case MenuType.OptionBattleEnemy:      SetMenuVisible(option_menu_[10], false); break;
            case MenuType.OptionBattleEmote:      SetMenuVisible(option_menu_[11], false); break;
            case MenuType.OptionBattleAITest:     SetMenuVisible(option_menu_[12], false); break;
            case MenuType.OptionStory:            SetMenuVisible(option_menu_[13], false); break;
            case MenuType.OptionErrorCode:        SetMenuVisible(option_menu_[14], false); break;
            case MenuType.OptionVideoHosting:     SetMenuVisible(option_menu_[15], false); break;
            case MenuType.OptionResourcesVersion: SetMenuVisible(option_menu_[16], false); break;
            default: break;
        }

        current_menu_ = previous_menu_;

        switch (current_menu_)
        {
            case MenuType.Root:           SetMenuVisible(root_menu_, true); break;
            case MenuType.Server:         SetMenuVisible(server_menu_, true); break;
            case MenuType.Scene:          SetMenuVisible(scene_menu_, true); break;
            case MenuType.Tools:          SetMenuVisible(tool_menu_, true); break;
            case MenuType.Option:         SetMenuVisible(option_menu_[0], true); break;
            case MenuType.OptionDebug:    SetMenuVisible(option_menu_[1], true); previous_menu_ = MenuType.Option; break;
            case MenuType.OptionBattle:   SetMenuVisible(option_menu_[2], true); previous_menu_ = MenuType.Option; break;
            case MenuType.OptionSpeed:    SetMenuVisible(option_menu_[3], true); previous_menu_ = MenuType.Option; break;
            case MenuType.OptionCaching:  SetMenuVisible(option_menu_[4], true); previous_menu_ = MenuType.Option; break;
            case MenuType.OptionDownload: SetMenuVisible(option_menu_[5], true); previous_menu_ = MenuType.Option; break;
            case MenuType.OptionSwitchResources: SetMenuVisible(option_menu_[6], true); previous_menu_ = MenuType.Option; break;
            case MenuType.OptionResolution:       SetMenuVisible(option_menu_[7], true); previous_menu_ = MenuType.Option; break;
            case MenuType.OptionRotateScreen:     SetMenuVisible(option_menu_[8], true); previous_menu_ = MenuType.Option; break;
            case MenuType.OptionBattleNormal:     SetMenuVisible(option_menu_[9], true); break;
            case MenuType.OptionBattleEnemy:      SetMenuVisible(option_menu_[10], true); break;
            case MenuType.OptionBattleEmote:      SetMenuVisible(option_menu_[11], true); break;
            case MenuType.OptionBattleAITest:     SetMenuVisible(option_menu_[12], true); break;
            case MenuType.OptionStory:            SetMenuVisible(option_menu_[13], true); previous_menu_ = MenuType.Option; break;
            case MenuType.OptionErrorCode:        SetMenuVisible(option_menu_[14], true); previous_menu_ = MenuType.Option; break;
            case MenuType.OptionVideoHosting:     SetMenuVisible(option_menu_[15], true); previous_menu_ = MenuType.Option; break;
            case MenuType.OptionResourcesVersion: SetMenuVisible(option_menu_[16], true); previous_menu_ = MenuType.Option; break;
            default: break;
        }
    }

    // 機能別メニュー表示
    public void OnClickRootScene()
    {
        previous_menu_ = MenuType.Root;
        current_menu_ = MenuType.Scene;
        SetMenuVisible(root_menu_, false);
        SetMenuVisible(scene_menu_, true);
    }

    public void OnClickRootServer()
    {
        previous_menu_ = MenuType.Root;
        current_menu_ = MenuType.Server;
        SetMenuVisible(root_menu_, false);
        SetMenuVisible(server_menu_, true);
    }

    public void OnClickRootTool()
    {
        previous_menu_ = MenuType.Root;
        current_menu_ = MenuType.Tools;
        SetMenuVisible(root_menu_, false);
        SetMenuVisible(tool_menu_, true);
    }

    public void OnClickRootOption()
    {
        previous_menu_ = MenuType.Root;
        current_menu_ = MenuType.Option;
        SetMenuVisible(root_menu_, false);
        SetMenuVisible(option_menu_[0], true);
    }

    public void OnClickRootSoftwareReset()
    {
        SavedataManager.SetInt("COMBINED", 0);
        SavedataManager.Save();

        Wizard.SoftwareReset.exec(null);
    }

    public void OnClickRootExit()
    {
        Application.Quit();
    }

    public void OnClickRootSpeed()
    {
        Time.timeScale = 2.0f;
    }

    public void OnClickRootSpeedNormal()
    {
        Time.timeScale = 1.0f;
    }

    public void OnClickRootSpeedSlow()
    {
        Time.timeScale = 0.2f;
    }

    public void OnClickRootClose()
    {
        SetVisible(false);
    }

    public void OnClickServerDev1()
    {
        string domain = "dev01.gameserver.example/app/";
        CustomPreference.SetApplicationServerURL(domain);
        CustomPreference.SetResourceServerURL(domain);
        CustomPreference.SetNodeServerURL("dev01.gameserver.example:13560/");
    }

    public void OnClickServerDev2()
    {
        Debug.LogWarning("none dev02 server");
    }

    public void OnClickServerDev3()
    {
        Debug.LogWarning("none dev03 server");
    }

    public void OnClickServerStaging()
    {
        Debug.LogWarning("none staging server");
    }

    public void OnClickServerProduction()
    {
        Debug.LogWarning("none production server");
    }

    public void OnClickSceneTitle()
    {
        Wizard.SoftwareReset.exec(null);
    }

    public void OnClickSceneBattle()
    {
		Cute.Toolbox.SceneManager.ChangeScene(SceneType.Battle, string.Empty);
    }

    public void OnClickSceneDeck()
    {
        Cute.Toolbox.SceneManager.ChangeScene(SceneType.CardList, string.Empty);
    }

    public void OnClickToolServerTest()
    {
        Wizard.SoftwareReset.exec("ServerTest");
    }

    public void OnClickToolDebugCommand()
    {
        Wizard.SoftwareReset.exec("DebugCommand");
    }

    public void OnClickToolBrowserTest()
    {
        Wizard.SoftwareReset.exec("BrowserTest");
    }

    public void OnClickToolNodeTest()
    {
        Wizard.SoftwareReset.exec("NodeTest");
    }

    public void OnClickToolPaymentTest()
    {
        Wizard.SoftwareReset.exec("PaymentTest");
    }

    public void OnClickToolTutorialTest()
    {
        TaskManager.GetInstance().StartTutorialUpdateTaskData(this.gameObject, string.Empty, 100);
    }

    public void OnClickToolDebugBattle()
    {
        // バトルデータ
        GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.PRACTICE;
        var dataMgr = GameMgr.GetIns().GetDataMgrIns();
        var deckData = dataMgr.GetCustomDeck_UsingOffset(DebugDeck);
        dataMgr.SetClassId(deckData.GetDeckClassID());
        dataMgr.SetSkinId( deckData.GetDeckClassID());
        dataMgr.SetCurrentDeckData(deckData.GetCardIdList());

        dataMgr.Load();

        var cpuDeck = dataMgr.GetCustomDeck_UsingOffset(1);

        dataMgr.SetEnemyClassId(cpuDeck.GetDeckClassID());
        dataMgr.SetEnemySkinId(dataMgr.GetAllClassPrm(cpuDeck.GetDeckSkinID()).GetSkinId());
        dataMgr.SetCurrentEnemyDeckData(cpuDeck.GetCardIdList());
        dataMgr.SetEnemySleeveId(cpuDeck.GetDeckSleeveID());

        dataMgr.LoadEnemy();

        UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Battle);
        SetVisible(false);
    }

    public void OnClickToolDebugBattleDeckAdd()
    {
        DebugDeck = (DebugDeck + 1) % GameMgr.GetIns().GetDataMgrIns().GetCustomDeckNum();
        tool_menu_[7].GetComponentInChildren<UILabel>().text = "バトルデッキ+" + DebugDeck;
    }

    private void StartMatching(Cute.NetworkTask.ResultCode error)
    {
        if (error == Cute.NetworkTask.ResultCode.Error)
        {
        }
        if (error == Cute.NetworkTask.ResultCode.TimeOut)
        {
        }
    }

    private void OnClickToolVideoHostingMenu()
    {
        GameObject test = GameObject.Find("VideoHostingTestMenu");
        if (test != null)
        {
            Destroy(test);
        }
        else
        {
            GameObject obj = new GameObject("VideoHostingTestMenu");
            obj.AddComponent<EveryplayTest>();
            DontDestroyOnLoad(obj);
        }
    }

    private void OnClickToolLocalNotificationTest()
    {
        GameObject target = GameObject.Find("CyPush");
        if (target != null)
        {
            CyPush cyPush = target.GetComponent<CyPush>();
            if (cyPush != null)
            {
                DateTime time = DateTime.Now.AddSeconds(60);
                cyPush.ScheduleLocalNotification("LocalNotification Test", time, "TEST", 99);
            }
        }
    }

    public void OnClickOptionDebugCommand()
    {
        previous_menu_ = MenuType.Option;
        current_menu_ = MenuType.OptionDebug;
        SetMenuVisible(option_menu_[0], false);
        SetMenuVisible(option_menu_[1], true);
    }

    public void OnClickOptionDebugTutorialInit()
    {
        Debug.Log("OnClickOptionDebugTutorialInit.");
    }

    public void OnClickOptionDebugTutorialFinish()
    {
        Debug.Log("OnClickOptionDebugTutorialFinish.");
    }

    public void OnClickOptionDebugCommandSampleA()
    {
        Debug.Log("OnClickOptionDebugCommandSampleA.");
    }

    public void OnClickOptionDebugCommandSampleB()
    {
        Debug.Log("OnClickOptionDebugCommandSampleB.");
    }

    public void OnClickOptionDebugCommandSampleC()
    {
        Debug.Log("OnClickOptionDebugCommandSampleC.");
    }


    public void OnClickOptionBattle()
    {
        previous_menu_ = MenuType.Option;
        current_menu_ = MenuType.OptionBattle;
        SetMenuVisible(option_menu_[0], false);
        SetMenuVisible(option_menu_[2], true);
    }

    public void OnClickOptionBattleNormal()
    {
        previous_menu_ = MenuType.OptionBattle;
        current_menu_ = MenuType.OptionBattleNormal;
        SetMenuVisible(option_menu_[2], false);
        SetMenuVisible(option_menu_[9], true);
    }

    public void OnClickOptionBattleEnemy()
    {
        previous_menu_ = MenuType.OptionBattle;
        current_menu_ = MenuType.OptionBattleEnemy;
        SetMenuVisible(option_menu_[2], false);
        SetMenuVisible(option_menu_[10], true);
    }

    public void OnClickOptionBattleEmote()
    {
        previous_menu_ = MenuType.OptionBattle;
        current_menu_ = MenuType.OptionBattleEmote;
        SetMenuVisible(option_menu_[2], false);
        SetMenuVisible(option_menu_[11], true);
    }

    public void OnClickOptionBattleAITest()
    {
        previous_menu_ = MenuType.OptionBattle;
        current_menu_ = MenuType.OptionBattleAITest;
        SetMenuVisible(option_menu_[2], false);
        SetMenuVisible(option_menu_[12], true);
    }
    
    public void OnClickOptionBattleAITestSetAIClass1()
    {
        Debug.Log("Class1");
        

    }
    
    public void OnClickOptionBattleAITestSetAIClass2()
    {
        Debug.Log("Class2");
        
    }
    public void OnClickOptionBattleAITestSetAIClass3()
    {
        Debug.Log("Class3");
        
    }
    public void OnClickOptionBattleAITestSetAIClass4()
    {
        Debug.Log("Class4");
        
    }
    public void OnClickOptionBattleAITestSetAIClass5()
    {
        Debug.Log("Class5");
        
    }
    public void OnClickOptionBattleAITestSetAIClass6()
    {
        Debug.Log("Class6");
        
    }
    public void OnClickOptionBattleAITestSetAIClass7()
    {
        Debug.Log("Class7");
        
    }
    public void OnClickOptionBattleAITestSetAIClass8()
    {
        Debug.Log("Class8");
    }



    public void OnClickOptionBattleRandomDraw()
    {
        BattleMgrBase.isRandomDraw = !BattleMgrBase.isRandomDraw;
        option_menu_[2][10].GetComponentInChildren<UILabel>().text = "ドローランダム " + BattleMgrBase.isRandomDraw;
    }

    public void OnClickOptionBattleChangeShaderLevel()
    {
        switch (GameMgr.GetIns().GetShaderLevelMgr().ShaderLevel)
        {
            case ShaderLevelMgr.EShaderLevel.Low:
                GameMgr.GetIns().GetShaderLevelMgr().ShaderLevel = ShaderLevelMgr.EShaderLevel.Middle;
                break;
            case ShaderLevelMgr.EShaderLevel.Middle:
                GameMgr.GetIns().GetShaderLevelMgr().ShaderLevel = ShaderLevelMgr.EShaderLevel.High;
                break;
            case ShaderLevelMgr.EShaderLevel.High:
                GameMgr.GetIns().GetShaderLevelMgr().ShaderLevel = ShaderLevelMgr.EShaderLevel.Low;
                break;
        }
    }

	/// <summary>
	/// 戦場を変更
	/// </summary>
    public void OnClickOptionBattleChangeFieldIdAdd()
    {
        DebugFieldId += 1;
        if (DebugFieldId > str3DFieldNames.Length - 1)
        {
            DebugFieldId = str3DFieldNames.Length - 1;
        }

        option_menu_[2][4].GetComponentInChildren<UILabel>().text = "Field+" + str3DFieldNames[ DebugFieldId];
        option_menu_[2][5].GetComponentInChildren<UILabel>().text = "Field-" + str3DFieldNames[ DebugFieldId];
        option_menu_[2][6].GetComponentInChildren<UILabel>().text = string.Format("{0}確認", str3DFieldNames[ DebugFieldId]);
    }

	/// <summary>
	/// 戦場を変更
	/// </summary>
    public void OnClickOptionBattleChangeFieldIdReduce()
    {
        DebugFieldId -= 1;
        if (DebugFieldId < 0)
        {
            DebugFieldId = 0;
        }

        option_menu_[2][4].GetComponentInChildren<UILabel>().text = "Field+" + str3DFieldNames[ DebugFieldId];
        option_menu_[2][5].GetComponentInChildren<UILabel>().text = "Field-" + str3DFieldNames[ DebugFieldId];
        option_menu_[2][6].GetComponentInChildren<UILabel>().text = string.Format("{0}確認", str3DFieldNames[ DebugFieldId]);
    }

    public void OnClickOptionBattleSwitchAngleOfView()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        Camera battleUICamera = BattleMgrBase.GetIns().m_Battle3DContainer.transform.FindChild("Camera").GetComponent<Camera>();

        if ( FieldOfView == 60)
        {
            FieldOfView = 70;
        }
        else
        {
            FieldOfView = 60;
        }

        option_menu_[2][8].GetComponentInChildren<UILabel>().text = "画角【" + FieldOfView.ToString() + "】";

        battleUICamera.fieldOfView = (float)FieldOfView;

        Camera ground3DCamera = BattleMgrBase.GetIns().m_Battle3DContainer.transform.FindChild("Camera").FindChild("Camera 3DGround").GetComponent<Camera>();
        ground3DCamera.fieldOfView = (float)FieldOfView;


        Camera subParticleCamera = BattleMgrBase.GetIns().m_Battle3DContainer.transform.FindChild("Camera").FindChild("Camera SubParticles").GetComponent<Camera>();
        subParticleCamera.fieldOfView = (float)FieldOfView;

        Camera uiCutInCamera = BattleMgrBase.GetIns().m_CutInContainer.transform.FindChild("Camera").GetComponent<Camera>();
        uiCutInCamera.fieldOfView = (float)FieldOfView;
    }

    public void OnClickOptionBattlePpAdd()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(
            BattleMgrBase.GetIns().BattlePlayer.AddPpTotal(1, true));
        BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(
            InstantVfx.Create(() => {
                BattleMgrBase.GetIns().BattlePlayer.UpdateHandCardsPlayability(false);
            }));
        
        notPPCheckNetwork = true;
    }

    public void OnClickOptionBattlePpAddMax()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }
        
        BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(
            BattleMgrBase.GetIns().BattlePlayer.AddPpTotal(10, true));
        BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(
            InstantVfx.Create(() => {
                BattleMgrBase.GetIns().BattlePlayer.UpdateHandCardsPlayability(false);
            }));
        
        notPPCheckNetwork = true;   
    }

    public void OnClickOptionBattlePpMaxReduce()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(
            BattleMgrBase.GetIns().BattlePlayer.AddPpTotal(-1, true));
        BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(
            InstantVfx.Create(() => {
                BattleMgrBase.GetIns().BattlePlayer.UpdateHandCardsPlayability(false);
            }));
        
        notPPCheckNetwork = true;
    }


    public void OnClickOptionBattlePpReduce()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(
            BattleMgrBase.GetIns().BattlePlayer.UsePp(1));
        BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(
            InstantVfx.Create(() => {
                BattleMgrBase.GetIns().BattlePlayer.UpdateHandCardsPlayability(false);
            }));
        
        notPPCheckNetwork = true;
    }

    public void OnClickOptionBattleEPAdd()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        var player = BattleMgrBase.GetIns().BattlePlayer;
        if (player.EvolveWaitTurnCount > 0)
        {
            player.EvolveWaitTurnCount--;
        }
        var updateEpVfx = new UpdateEpVfx(player.BattleView, player.EvolCount, player.EvolveWaitTurnCount);
        BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(updateEpVfx);
    }

    public void OnClickOptionBattleEPReduce()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        var player = BattleMgrBase.GetIns().BattlePlayer;
        player.EvolveWaitTurnCount++;
        var updateEpVfx = new UpdateEpVfx(player.BattleView, player.EvolCount, player.EvolveWaitTurnCount);
        BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(updateEpVfx);
    }

    public void OnClickOptionBattleLifeAdd()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        var battle = BattleMgrBase.GetIns();

        battle.VfxMgr.RegisterImmediateVfx(
            battle.BattlePlayer.Class.ApplyHealing(1).healVfx);
    }

    public void OnClickOptionBattleLifeReduce()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        var battle = BattleMgrBase.GetIns();

        battle.VfxMgr.RegisterImmediateVfx(
            battle.BattlePlayer.Class.ApplyDamage(1, false).vfx);
    }

    public void OnClickOptionBattleCardAdd()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        var skillProcessor = new SkillProcessor();
        VfxBase vfx = BattleMgrBase.GetIns().BattlePlayer.TurnStartDraw(skillProcessor);
        
        VfxMgr mgr = BattleMgrBase.GetIns().VfxMgr;
        mgr.RegisterImmediateVfx(
            new SequentialVfxPlayer(vfx, InstantVfx.Create(
            () => BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView.SetTouchable(true))));
    }

    public void OnClickOptionBattleDeckDel()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        if (BattleMgrBase.GetIns().BattlePlayer.DeckCardList.Count <= 1)
        {
            return;
        }

        BattleMgrBase.GetIns().BattlePlayer.DeckCardList.RemoveAt(1);
        BattleMgrBase.GetIns().BattlePlayer.StatusPanelControl.SetDeck(BattleMgrBase.GetIns().BattlePlayer.DeckCardList.Count - 1);
    }

    public void OnClickOptionBattleSemetaryPluse()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        for (int i = 0; i < 10; i++)
        {
            BattleCardBase dummyInstance = CardCreatorBase.CreateDummyInstance();
            BattleMgrBase.GetIns().BattlePlayer.CemetaryList.Add(dummyInstance);
            CemetaryChangeVfx cemetaryChangeVfx = new CemetaryChangeVfx(BattleMgrBase.GetIns().BattlePlayer);
            VfxMgr vfxMgr = BattleMgrBase.GetIns().VfxMgr;
            vfxMgr.RegisterImmediateVfx(cemetaryChangeVfx);
            vfxMgr.RegisterImmediateVfx(
                InstantVfx.Create(() => {
                BattleMgrBase.GetIns().BattlePlayer.UpdateHandCardsPlayability(false);
            }));
        }
    }

    public void OnClickOptionBattleWin()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        BattleMgrBase.GetIns().InitiateGameEndSequence(true);

        if (GameMgr.GetIns().m_isNetworkBattle)
        {
        }
    }

    public void OnClickOptionBattleLose()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        BattleMgrBase.GetIns().InitiateGameEndSequence(false);

        if (GameMgr.GetIns().m_isNetworkBattle)
        {
        }
    }

    public void OnClickOptionBattleEnemySummon()
    {
        BattleMgrBase battle = BattleMgrBase.GetIns();

        if (battle == null)
        {
            return;
        }

        if (battle.BattleEnemy.HandCardList.Count == 0)
        {
            return;
        }

        battle.isDebugEnemySummon = true;
        BattleCardBase card = battle.BattleEnemy.HandCardList[0];
        VfxBase vfx = battle.BattleEnemy.BattleView.PlayQueueView.AddCardToViewVfx(card.BattleCardView, true);

        battle.VfxMgr.RegisterImmediateVfx(vfx);
        battle.VfxMgr.RegisterSequentialVfx(
            new StartSummonCardVfx(
                card.BattleCardView,
                battle.BattleResourceMgr ));

        battle.BattleEnemy.ClassAndInPlayCardList.Add(card);
        battle.BattleEnemy.HandCardList.Remove(card);
        battle.BattleEnemy.BattleView.HandView.RemoveCardFromView(
            card.BattleCardView, 0.3f);
        battle.BattleEnemy.BattleView.InPlayView.RemoveCardFromView(
            card.BattleCardView, 0.1f);
    }

    public void OnClickOptionBattleEnemyCardAddEnemy()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        var result = BattleMgrBase.GetIns().BattleEnemy
            .DrawDeckToHand(1, new SkillProcessor());
        var drawVfx = new SequentialVfxPlayer();
        drawVfx.Register(new OpponentDrawCardVfx(result.Value));
        drawVfx.Register(new OpponentDrawCardToHandVfx(result.Value.ToList(), 0.4f));
        BattleMgrBase.GetIns().VfxMgr.RegisterSequentialVfx(
            new SequentialVfxPlayer( result.Vfx, drawVfx));
    }

    public void OnClickOptionBattleEnemyCardEnemyPpMax()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(
            BattleMgrBase.GetIns().BattleEnemy
            .AddPpTotal(10, true));
    }

    public void OnClickOptionBattleEnemyCardEnemyPpMin()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(
            BattleMgrBase.GetIns().BattleEnemy
            .AddPpTotal(-10, true));
    }

    public void OnClickOptionBattleEnemyCardEnemyEpMax()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        var enemy = BattleMgrBase.GetIns().BattleEnemy;
        enemy.EvolveWaitTurnCount = 0;
        var updateEpVfx = new UpdateEpVfx(enemy.BattleView, enemy.EvolCount, enemy.EvolveWaitTurnCount);
        BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(updateEpVfx);
    }

    public void OnClickOptionBattleEnemyDeckDel()
    {
        if ( BattleMgrBase.GetIns() == null )
        {
            return;
        }

        if (BattleMgrBase.GetIns().BattleEnemy.DeckCardList.Count <= 1)
        {
            return;
        }

        BattleMgrBase.GetIns().BattleEnemy.DeckCardList.RemoveAt(1);
        BattleMgrBase.GetIns().BattleEnemy.StatusPanelControl.SetDeck(BattleMgrBase.GetIns().BattleEnemy.DeckCardList.Count - 1);
    }

    public void OnClickOptionSpeed()
    {
        previous_menu_ = MenuType.Option;
        current_menu_ = MenuType.OptionSpeed;
        SetMenuVisible(option_menu_[0], false);
        SetMenuVisible(option_menu_[3], true);
    }

    public void OnClickOptionUserClear()
    {
        Cute.Certification.InitializeFileds();

        OnClickOptionSaveDataClear();
    }

    public void OnClickOptionSaveDataClear()
    {
        if (Toolbox.SavedataManager != null)
        {
            SavedataManager.DeleteAll();
        }
    }

    public void OnClickOptionResetResourceVersion()
    {
        if(Toolbox.SavedataManager != null)
        {
            SavedataManager.SetString("RES_VER", "10000000");
            Debug.Log("ResetResourceVersion." + SavedataManager.GetString("RES_VER", "10000000"));
        }
    }

    public void OnClickOptionCaching()
    {
        previous_menu_ = MenuType.Option;
        current_menu_ = MenuType.OptionCaching;
        SetMenuVisible(option_menu_[0], false);
        SetMenuVisible(option_menu_[4], true);
    }

    public void OnClickOptionCachingClearBandleAll()
    {
        AssetManager.ClearAssetBundleAll(true);
        Debug.Log("AssetManager.ClearAssetBundleAll done.");
    }

    public void OnClickOptionCachingClearSoundAll()
    {
        AssetManager.ClearSoundFileAll();
        Debug.Log("AssetManager.ClearSoundFileAll done.");
    }

    public void OnClickOptionCachingClearSoundBgm()
    {
        AssetManager.ClearSoundFileBgm();
        Debug.Log("AssetManager.ClearSoundFileBgm done.");
    }

    public void OnClickOptionCachingClearSoundSe()
    {
        AssetManager.ClearSoundFileSe();
        Debug.Log("AssetManager.ClearSoundFileSe done.");
    }

    public void OnClickOptionCachingClearSoundVoice()
    {
        AssetManager.ClearSoundFileVoice();
        Debug.Log("AssetManager.ClearSoundFileVoice done.");
    }

    public void OnClickOptionCachingClearSoundVoiceStory()
    {
        AssetManager.ClearSoundFileVoiceStory();
        Debug.Log("AssetManager.ClearSoundFileVoiceStory done.");
    }

    public void OnClickOptionCachingClearMovieAll()
    {
         AssetManager.ClearMovieAll();
         Debug.Log("AssetManager.ClearMovieAll done." );
    }

    public void OnClickOptionDownload()
    {
        previous_menu_ = MenuType.Option;
        current_menu_ = MenuType.OptionDownload;
        SetMenuVisible(option_menu_[0], false);
        SetMenuVisible(option_menu_[5], true);
    }

    public void OnClickOptionDownloadAssetBundleAll()
    {
        Debug.Log("OnClickOptionDownloadAssetBundleAll start.");
        StartCoroutine(AssetManager.DownloadAssetBundleAll( ()=>{ Debug.Log("download assetbundle all done."); } ));;
    }

    public void OnClickOptionDownloadSoundAll()
    {
        Debug.Log("OnClickOptionDownloadSoundAll start.");
		StartCoroutine(AssetManager.DownloadSoundAll( ()=>{ Debug.Log("download sound all done."); } ));;
    }

    public void OnClickOptionDownloadMovieAll()
    {
        Debug.Log("OnClickOptionDownloadMovieAll start.");
		StartCoroutine(AssetManager.DownloadMovieAll( ()=>{ Debug.Log("download movie all done."); } ));;
    }

    public void OnClickOptionSwitchResources()
    {
        previous_menu_ = MenuType.Option;
        current_menu_   = MenuType.OptionSwitchResources;

        SetMenuVisible(option_menu_[0], false);
        SetMenuVisible(option_menu_[6], true);
    }

    public void OnClickOptionSwitchAssetBundleHigh()
    {
        Cute.QualityManager.SetAssetQualityLevel(Cute.QualityManager.AssetQualityLevel.Level_2);
    }

    public void OnClickOptionSwitchAssetBundleLow()
    {
        Cute.QualityManager.SetAssetQualityLevel(Cute.QualityManager.AssetQualityLevel.Level_1);
    }

    public void OnClickOptionSwitchSoundHigh()
    {
        //音質変更通知先をpreferenceから永続セーブデータに変更(ゲスト税コード)
        Cute.QualityManager.SetSoundQualityLevel(Cute.QualityManager.SoundQualityLevel.Level_2);
        SavedataManager.SetInt("SOUNDQUALIY", (int)Cute.QualityManager.GetSoundQualityLevel());
        SavedataManager.Save();
    }

    public void OnClickOptionSwitchSoundLow()
    {
        //音質変更通知先をpreferenceから永続セーブデータに変更(ゲスト税コード)
        Cute.QualityManager.SetSoundQualityLevel(Cute.QualityManager.SoundQualityLevel.Level_1);
        SavedataManager.SetInt("SOUNDQUALIY", (int)Cute.QualityManager.GetSoundQualityLevel());
        SavedataManager.Save();
    }

    public void OnClickOptionSwitchNone()
    {
        Cute.QualityManager.SetAssetQualityLevel(Cute.QualityManager.AssetQualityLevel.None);
        Cute.QualityManager.SetSoundQualityLevel(Cute.QualityManager.SoundQualityLevel.None);
    }

    public void OnClickOptionSwitchCompress()
    {
		Toolbox.AssetManager.isCompressionAssetBundle = true;
		SavedataManager.SetInt("DEV_COMPASSETBUNDLE", 1);
		SavedataManager.Save();      
    }

    public void OnClickOptionSwitchCompressNone()
    {
		Toolbox.AssetManager.isCompressionAssetBundle = false;
		SavedataManager.SetInt("DEV_COMPASSETBUNDLE", 0);
		SavedataManager.Save(); 
    }

    public void OnClickOptionResolution()
    {
        previous_menu_ = MenuType.Option;
        current_menu_ = MenuType.OptionResolution;
        SetMenuVisible(option_menu_[0], false);
        SetMenuVisible(option_menu_[7], true);
    }

    public void OnClickOptionResolutionNormal()
    {
        Cute.Toolbox.QualityManager.ChangeResolution( 1f, true);
    }

    public void OnClickOptionResolutionTestLevel1()
    {
        Cute.Toolbox.QualityManager.ChangeResolution(0.9f, true);
    }

    public void OnClickOptionResolutionTestLevel2()
    {
        Cute.Toolbox.QualityManager.ChangeResolution(0.8f, true);
    }

    public void OnClickOptionResolutionTestLevel3()
    {
        Cute.Toolbox.QualityManager.ChangeResolution(0.7f, true);
    }

    public void OnClickOptionResolutionTestLevel4()
    {
        Cute.Toolbox.QualityManager.ChangeResolution(0.6f, true);
    }

    public void OnClickOptionResolutionTestLevel5()
    {
        Cute.Toolbox.QualityManager.ChangeResolution(0.5f, true);
    }
    public void OnClickOptionResolutionTestLevelDevice()
    {
        Cute.Toolbox.QualityManager.ChangeResolutionToDeviceSetting();
    }
    
    public void OnClickOptionScreenRotation()
    {
        previous_menu_ = MenuType.Option;
        current_menu_ = MenuType.OptionRotateScreen;
        SetMenuVisible(option_menu_[0], false);
        SetMenuVisible(option_menu_[8], true);
    }

    public void OnClickRotateScreenOn()
    {
        Screen.autorotateToLandscapeLeft  = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    public void OnClickRotateScreenOffLeft()
    {
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    public void OnClickRotateScreenOffRight()
    {
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.orientation = ScreenOrientation.LandscapeRight;
    }

    public void OnClickOptionStory()
    {
        previous_menu_  = MenuType.Option;
        current_menu_   = MenuType.OptionStory;
        SetMenuVisible( option_menu_[0],    false);
        SetMenuVisible( option_menu_[13],   true);
    }
    
    public void OnClickOptionStoryViewChapterAll()
    {
    }
    
    public void OnClickOptionStoryUnlockChapterAll()
    {
    }
    
    public void OnClickOptionStoryUnlockChapterPlay()
    {
    }
    
    public void OnClickOptionStoryClearPresentDrawAll()
    {
    }

    public void OnClickOptionVideoHosting()
    {
        previous_menu_  = MenuType.Option;
        current_menu_   = MenuType.OptionVideoHosting;
        SetMenuVisible( option_menu_[0],    false);
        SetMenuVisible( option_menu_[15],   true);
    }

    public void OnClickOptionVideoHostingOtherMenuEnable()
    {
    }

    public void OnClickOptionVideoHostingResetNicoNicoNotification()
    {
        VideoHostingUtil.SetOptionFlagFromPlayerPrefs(VideoHostingUtil.Option.NicoNicoNotificationAgreement, false);
    }

    public void OnClickOptionVideoHostingFakeRecording()
    {
    }

    public void OnClickOptionVideoHostingFakePublishing()
    {
    }

    public void OnClickOptionVideoHostingCamPosReset()
    {
        SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowX(0);
        SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowY(0);
        SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowWidth(72);
        SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowHeight(72);
    }

    public void OnClickOptionVideoHostingCamXPlus10()
    {
        SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowX(
            SingletonMonoBehaviour<VideoHostingManager>.instance.GetFaceCameraWindowX() + 10);
    }

    public void OnClickOptionVideoHostingCamXMinus10()
    {
        SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowX(
            SingletonMonoBehaviour<VideoHostingManager>.instance.GetFaceCameraWindowX() - 10);
    }

    public void OnClickOptionVideoHostingCamYPlus10()
    {
        SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowY(
            SingletonMonoBehaviour<VideoHostingManager>.instance.GetFaceCameraWindowY() + 10);
    }

    public void OnClickOptionVideoHostingCamYMinus10()
    {
        SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowY(
            SingletonMonoBehaviour<VideoHostingManager>.instance.GetFaceCameraWindowY() - 10);
    }

    public void OnClickOptionVideoHostingCamWPlus10()
    {
        SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowWidth(
            SingletonMonoBehaviour<VideoHostingManager>.instance.GetFaceCameraWindowWidth() + 10);
    }

    public void OnClickOptionVideoHostingCamWMinus10()
    {
        SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowWidth(
            SingletonMonoBehaviour<VideoHostingManager>.instance.GetFaceCameraWindowWidth() - 10);
    }

    public void OnClickOptionVideoHostingCamHPlus10()
    {
        SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowHeight(
            SingletonMonoBehaviour<VideoHostingManager>.instance.GetFaceCameraWindowHeight() + 10);
    }

    public void OnClickOptionVideoHostingCamHMinus10()
    {
        SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowHeight(
            SingletonMonoBehaviour<VideoHostingManager>.instance.GetFaceCameraWindowHeight() - 10);
    }

    /// <summary>
    /// オプション　エラーコード画面へ
    /// </summary>
    public void OnClickOptionErrorCode()
    {
        previous_menu_ = MenuType.Option;
        current_menu_ = MenuType.OptionErrorCode;
        SetMenuVisible(option_menu_[0], false);
        SetMenuVisible(option_menu_[14], true);
    }

    /// <summary>
    /// オプション　エラーコード画面にてエラーコードを画像バナーで表示
    /// </summary>
    public void OnClickOptionErrorCodeErrorCode()
    {
    }

    /// <summary>
    /// オプション　エラーコード画面にてエラーコードを入力 0
    /// </summary>
    public void OnClickOptionErrorCodeErrorCodeInput0()
    {
    }

    /// <summary>
    /// オプション　エラーコード画面にてエラーコードを入力 1
    /// </summary>
    public void OnClickOptionErrorCodeErrorCodeInput1()
    {
    }

    /// <summary>
    /// オプション　エラーコード画面にてエラーコードを入力 2
    /// </summary>
    public void OnClickOptionErrorCodeErrorCodeInput2()
    {
    }

    /// <summary>
    /// オプション　エラーコード画面にてエラーコードを入力 3
    /// </summary>
    public void OnClickOptionErrorCodeErrorCodeInput3()
    {
    }

    /// <summary>
    /// オプション　エラーコード画面にてエラーコードを入力 4
    /// </summary>
    public void OnClickOptionErrorCodeErrorCodeInput4()
    {
    }

    /// <summary>
    /// オプション　エラーコード画面にてエラーコードを入力 5
    /// </summary>
    public void OnClickOptionErrorCodeErrorCodeInput5()
    {
    }

    /// <summary>
    /// オプション　エラーコード画面にてエラーコードを入力 6
    /// </summary>
    public void OnClickOptionErrorCodeErrorCodeInput6()
    {
    }

    /// <summary>
    /// オプション　エラーコード画面にてエラーコードを入力 7
    /// </summary>
    public void OnClickOptionErrorCodeErrorCodeInput7()
    {
    }

    /// <summary>
    /// オプション　エラーコード画面にてエラーコードを入力 8
    /// </summary>
    public void OnClickOptionErrorCodeErrorCodeInput8()
    {
    }

    /// <summary>
    /// オプション　エラーコード画面にてエラーコードを入力 9
    /// </summary>
    public void OnClickOptionErrorCodeErrorCodeInput9()
    {
    }

    /// <summary>
    /// オプション　エラーコード画面にてエラーコードを入力 削除
    /// </summary>
    public void OnClickOptionErrorCodeErrorCodeDelete()
    {
    }

    /// <summary>
    /// 戦場動作確認メニュー
    /// </summary>
    public void OnClickOptionBattleBackToMyPage()
    {
        DisposeObjs();
        ReturnMyPage();
    }

    private void DisposeObjs()
    {
        GameMgr.GetIns().GetGameObjMgrIns().GetUIContainer().SetActive(false);
        if (m_BattleMgr != null)
        {
            m_BattleMgr.DisposeBattleGameObj();
        }
        GameMgr.GetIns().DestroyBattleManagements();
        m_BattleMgr = null;
        Resources.UnloadUnusedAssets();
    }

    private void ReturnMyPage()
    {
        UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
        param.IsSimpleChange = true;
        UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, param);
    }

    public void OnClickOptionBattleCreate3DContainer()
    {
        // 戦場は毎度作る
        if ( m_BattleMgr != null )
        {
            DisposeObjs();
        }

        UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.None);

        GameMgr.GetIns().CreateDebugBattleMgr();
        m_BattleMgr = BattleMgrBase.GetIns();

        BackGroundBase field = m_BattleMgr.CreateBattleField();
        var overBG = m_BattleMgr.GetBattle3DContainerChild( "OverBG").GetComponent<TweenAlpha>();
        overBG.PlayReverse();

        UIManager.GetInstance().OffViewAll();

        GameMgr.GetIns().GetEffectMgrIns().isFieldEffectReady = true;
        GameMgr.GetIns().GetEffectMgrIns().isBattleUIEffectReady = true;
        StartCoroutine( CheckFieldObj( field));
    }

    IEnumerator CheckFieldObj(BackGroundBase backGround)
    {
        while (true)
        {
            if (backGround.IsLoadDone == true)
            {
                break;
            }

            yield return null;
        }

        UIManager.GetInstance().CreatFadeOpen(null);

        // 起動時演出
        backGround.StartFieldOpening();
    }
    
    public void OnClickOptionResourceVersion()
    {
        previous_menu_ = MenuType.Option;
        current_menu_  = MenuType.OptionResourcesVersion;
        SetMenuVisible(option_menu_[0], false);
        SetMenuVisible(option_menu_[16], true);
    }

    /// <summary>
    /// オプション　リソースバージョン画面にてリソースバージョンを画像バナーで表示
    /// </summary>
    public void OnClickOptionResourceVersionResourceVersion()
    {
    }
    
    /// <summary>
    /// オプション　リソースバージョン画面にてリソースバージョンを入力 0
    /// </summary>
    public void OnClickOptionResourceVersionResourceVersionInput0()
    {
    }
    
    /// <summary>
    /// オプション　リソースバージョン画面にてリソースバージョンを入力 1
    /// </summary>
    public void OnClickOptionResourceVersionResourceVersionInput1()
    {
    }
    
    /// <summary>
    /// オプション　リソースバージョン画面にてリソースバージョンを入力 2
    /// </summary>
    public void OnClickOptionResourceVersionResourceVersionInput2()
    {
    }
    
    /// <summary>
    /// オプション　リソースバージョン画面にてリソースバージョンを入力 3
    /// </summary>
    public void OnClickOptionResourceVersionResourceVersionInput3()
    {
    }
    
    /// <summary>
    /// オプション　リソースバージョン画面にてリソースバージョンを入力 4
    /// </summary>
    public void OnClickOptionResourceVersionResourceVersionInput4()
    {
    }
    
    /// <summary>
    /// オプション　リソースバージョン画面にてリソースバージョンを入力 5
    /// </summary>
    public void OnClickOptionResourceVersionResourceVersionInput5()
    {
    }
    
    /// <summary>
    /// オプション　リソースバージョン画面にてリソースバージョンを入力 6
    /// </summary>
    public void OnClickOptionResourceVersionResourceVersionInput6()
    {
    }
    
    /// <summary>
    /// オプション　リソースバージョン画面にてリソースバージョンを入力 7
    /// </summary>
    public void OnClickOptionResourceVersionResourceVersionInput7()
    {
    }
    
    /// <summary>
    /// オプション　リソースバージョン画面にてリソースバージョンを入力 8
    /// </summary>
    public void OnClickOptionResourceVersionResourceVersionInput8()
    {
    }
    
    /// <summary>
    /// オプション　リソースバージョン画面にてリソースバージョンを入力 9
    /// </summary>
    public void OnClickOptionResourceVersionResourceVersionInput9()
    {
    }
    
    /// <summary>
    /// オプション　リソースバージョン画面にてリソースバージョンを入力 削除
    /// </summary>
    public void OnClickOptionResourceVersionResourceVersionClear()
    {
    }
}
