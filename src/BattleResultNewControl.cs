/*
 * Runs the post-battle result screen. StartUI loads the skin's art and the result effects, then
 * picks a next-scene selector, a result reporter and an animation handler for the tutorial or the
 * battle type, and ResultSetupEnd starts GetServerData. GetServerData waits for the reporter and
 * copies the exp gains. For rank battles it also decides isRankFix. It then reads the exp tables
 * and hands control to the handler's agent RunUI, which calls back into the public Run and Add
 * methods here. Exp gauges are animated with iTween, which calls the Update methods by name. Rank
 * overlays end in a ResultState that a background tap turns into the matching End coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Defines;
using Cute;

using Wizard;
using Wizard.Battle.Recovery;

/// <summary>
/// The serialized references below come from the scene. Most state lives in fields shared by the
/// coroutines, so the order in which RunUI calls the public methods decides what each method reads.
/// </summary>
public class BattleResultNewControl : MonoBehaviour
{
    [SerializeField]
    public UIPanel MainPanel;
    [SerializeField]
    public NguiObjs ClassCharObj;
    [SerializeField]
    public UITexture Bg;
    [SerializeField]
    public UIButton BgBtn;
    [SerializeField]
    public UISprite ArcaneIn;
    [SerializeField]
    public UISprite ArcaneOut;
    [SerializeField]
    public UISprite ResultTitle;

    /// <summary>
    /// Class level block: SetClassExp writes ClassLvLabel, ClassExpNextLabel and the ClassGaugeBar
    /// fill, and moves ClassGaugeEfc to the right end of the fill.
    /// </summary>
    [SerializeField]
    public GameObject ClassInfo;
    [SerializeField]
    UITexture ClassNameImg;
    [SerializeField]
    UITexture ClassLvImg;
    [SerializeField]
    UILabel ClassLvLabel;
    [SerializeField]
    UISprite ClassGaugeBar;
    [SerializeField]
    ParticleSystem ClassGaugeEfc;
    [SerializeField]
    public UILabel ClassExpAddLabel;
    [SerializeField]
    UILabel ClassExpNextTitle;
    [SerializeField]
    UILabel ClassExpNextLabel;

    /// <summary>
    /// Rank block: RankExpLabel shows total points, not points within the rank. For master rank,
    /// ResultSetupEnd hides RankGaugeParent and both next-rank labels.
    /// </summary>
    [SerializeField]
    public GameObject RankInfo;
    [SerializeField]
    UITexture RankIcon;
    [SerializeField]
    GameObject RankGaugeParent;
    [SerializeField]
    UISprite RankGaugeBar;
    [SerializeField]
    ParticleSystem RankGaugeEfc;
    [SerializeField]
    UILabel RankExpTitle;
    [SerializeField]
    UILabel RankExpLabel;
    [SerializeField]
    public UILabel RankExpAddLabel;
    [SerializeField]
    UILabel RankExpNextTitle;
    [SerializeField]
    UILabel RankExpNextLabel;
    [SerializeField]
    public UILabel RankExpBonusTitle;
    [SerializeField]
    public UILabel RankExpBonusCount;
    [SerializeField]
    public UILabel RankExpBonusLabel;

    [SerializeField]
    public UIAnchor AnchorBottom;
    [SerializeField]
    public UIGrid ButtonGrid;
    [SerializeField]
    public NguiObjs MissionBtnObj;
    [SerializeField]
    public NguiObjs HomeBtnObj;
    [SerializeField]
    public NguiObjs RetryBtnObj;
    [SerializeField]
    public NguiObjs ReportBtnObj;

    [SerializeField]
    public UISprite TitleWin;
    [SerializeField]
    public UISprite TitleLose;
    [SerializeField]
    public UISprite TitleDraw;
    /// <summary>
    /// TitleMatch and TitleFailed are SpriteRenderers, so Start hides them with zero-length
    /// TweenAlpha calls instead of a widget alpha. RunMatch and RunFailed fade them in.
    /// </summary>
    [SerializeField]
    SpriteRenderer TitleMatch;
    [SerializeField]
    SpriteRenderer TitleFailed;

    /// <summary>
    /// Images for the rank up/down panel (DivPanel) and the tier-up sequence. The Run methods load
    /// their sprites per rank as two-digit rank ids.
    /// </summary>
    [SerializeField]
    SpriteRenderer DivRankIcon;
    [SerializeField]
    SpriteRenderer TierRankIcon;
    [SerializeField]
    SpriteRenderer TierUpFrontImg;
    [SerializeField]
    SpriteRenderer TierUpBackImg;
    [SerializeField]
    public UISprite BlackBg;
    [SerializeField]
    public GameObject DivPanel;
    [SerializeField]
    UISprite DivPanelBg;
    [SerializeField]
    UISprite RankUpImg;
    [SerializeField]
    UISprite RankDownImg;
    [SerializeField]
    public UISprite PromoTitle;
    [SerializeField]
    public UITexture PromoRankIcon;
    [SerializeField]
    public GameObject PromoPanel;
    [SerializeField]
    UIGrid PromoOrbGrid;
    /// <summary>
    /// One entry per promotion match. sprites[0] shows the orb state, sprites[1] the result text
    /// and labels[0] the match number; RunMatchUI hides entries past match_count.
    /// </summary>
    [SerializeField]
    NguiObjs[] PromoOrbList;

    /// <summary>
    /// ShowAchieveLog uses labels[0] and labels[1] in turn, so the panel needs at least two labels.
    /// </summary>
    [SerializeField]
    NguiObjs AchieveLogPanel;
    [SerializeField]
    public NguiObjs ResultInfo;

    /// <summary>
    /// Filled by SetSpecialResultTypeText. ShowSpecialResultInfo displays only resultTypeMsg.
    /// </summary>
    public string resultTypeTitle = string.Empty;
    public string resultTypeMsg = string.Empty;

    /// <summary>
    /// SetSpecialResultTypeText and SetBattleFinishConsistency set these respectively, and this
    /// class only ever sets them to true.
    /// </summary>
    public bool resultMsgWindowFlag = false;
    public bool resultMsgReportBtnFlag = false;

    /// <summary>
    /// CreateMissionList gives each mission row sprite this width and insets both scroll panel
    /// anchors by the margin.
    /// </summary>
    private const int MISSION_SPRITE_WIDTH = 800;
    private const int MISSION_MARGIN = 24;
    [SerializeField]
    public RewardBase m_RewardBase;
    [SerializeField]
    GameObject m_MissionBase;
    [SerializeField]
    public ReportBase m_ReportBase;

    SystemText WizardText;

    /// <summary>
    /// Start fills this once with each animated object's layout position. Animations offset objects
    /// from these values and tween them back, so every key read later must be set there first.
    /// </summary>
    public IDictionary<string, Vector3> DefaultPosDict = new Dictionary<string, Vector3>();

    /// <summary>
    /// Copied from the StartUI argument only after assets have loaded. GetServerData, the reporter
    /// and RunUI read it.
    /// </summary>
    bool isWin;
    bool isReturnWait = false;
    /// <summary>
    /// Set in GetServerData for rank battles. When true, GetRankLv holds the rank at RankLvPrev and
    /// GetRankExpNow caps the points within the rank at that rank's requirement. The gauge can then
    /// fill but not advance a rank.
    /// </summary>
    bool isRankFix;

    /// <summary>
    /// ClassLvPrev is the last level that played the level-up effect. SetClassExp advances it, so
    /// each new level triggers the effect once.
    /// </summary>
    public int ClassLv;
    public int ClassLvPrev;
    int ClassLvMax;
    int ClassExp;
    int ClassExpNow;
    int ClassExpNext;

    /// <summary>
    /// RankLvPrev is the rank before this battle, set in GetServerData. Unlike ClassLvPrev,
    /// SetRankExp does not advance it; it compares against the previous frame's rank instead.
    /// </summary>
    public int RankLv;
    public int RankLvPrev;
    /// <summary>
    /// RankLvMax and ClassLvMax equal the lengths of the requirement lists, and level values index
    /// those lists as level - 1.
    /// </summary>
    int RankLvMax;
    int RankExp;
    int RankExpNow;
    int RankExpNext;

    /// <summary>
    /// Set as the last step of RunRankUp, RunRankDown and RunTierUp, and reset to NONE at the start
    /// of each End coroutine.
    /// </summary>
    ResultState resultState;
    /// <summary>
    /// NONE means no overlay is waiting for a tap. Each *_END value tells OnClickBgBtn which End
    /// coroutine to start.
    /// </summary>
    private enum ResultState
    {
        NONE,
        RANK_UP_END,
        RANK_DOWN_END,
        TIER_UP_END,
    }
    /// <summary>
    /// Each End coroutine clears this once its overlay has closed.
    /// </summary>
    public bool isRunUIStop;

    /// <summary>
    /// isPromoPrev is the promotion-match flag before this battle and isPromoNow the flag after it.
    /// GetServerData compares the two to set isRankFix.
    /// </summary>
    public bool isPromoNow;
    public bool isPromoPrev;

    /// <summary>
    /// Holds 1 until StartUI reads the current class id.
    /// </summary>
    int ClassId = 1;
    IList<string> PrefabPathList = new List<string>();

    public IList<NguiObjs> MissionLogList = new List<NguiObjs>();
    IList<NguiObjs> MissionLogOnList = new List<NguiObjs>();
    IList<Coroutine> MissionLogCoList = new List<Coroutine>();

    /// <summary>
    /// ClassExpInit is the leader's stored exp before the gain. ClassExpAdd is the gain that
    /// AddClassExp animates from 0.
    /// </summary>
    int ClassExpInit;
    public int ClassExpAdd;
    /// <summary>
    /// Per-level requirements, not cumulative: entry i is the exp needed to go from level i+1 to
    /// level i+2.
    /// </summary>
    IList<int> ClassExpList = new List<int>();

    /// <summary>
    /// RankExpAdd excludes the bonus. AddRankExpBonus animates the bonus separately, starting from
    /// RankExpInit + RankExpAdd.
    /// </summary>
    int RankExpInit;
    public int RankExpAdd;
    public int WinCount;
    public int RankExpBonus;
    /// <summary>
    /// Per-rank point requirements, indexed like ClassExpList.
    /// </summary>
    IList<int> RankExpList = new List<int>();

    /// <summary>
    /// isResultTutorial makes GetServerData skip the leader exp lookup. The special-deck fields are
    /// set only for TWO_PICK, where the deck's class replaces the selected class as leader unless
    /// its id is 0.
    /// </summary>
    bool isResultTutorial;
    bool isUsingSpecialDeck;
    int usingSpecialDeckClassId;

    /// <summary>
    /// RewardCheck is the only place that sets isRewardWait, and it sets it to true.
    /// StoryClearFlagBefore holds the selected chapter's is_finish value from before the result is
    /// reported.
    /// </summary>
    public bool isRewardWait;
    public int StoryClearFlagBefore = 0;

    /** 次シーン選択機構 */
    private INextSceneSelector nextSceneSelector;

    /** 勝敗報告者 */
    private IBattleResultReporter resultReporter;

    /** 演出ハンドラ */
    private IResultAnimationHandler resultAnimationHandler;

    /// <summary>
    /// RewardCheck raises this only when the selected chapter is 1.
    /// </summary>
    public event Action OnRewardCheck;

    /// <summary>
    /// Kept for OnClickDebugBtn, which builds a new rank-match animation handler with it.
    /// </summary>
    BattleCamera m_BattleCamera;

    public bool isDraw { get; private set; }

    /// <summary>
    /// The class whose exp is animated and whose parameters CompleteClassExp writes back.
    /// GetServerData sets it outside tutorials.
    /// </summary>
    int _selectedLeaderId;

    [SerializeField]
    UIButton[] DebugBtns;

    /// <summary>
    /// Set by the first StartUI call, so any later call returns at once.
    /// </summary>
    public bool IsResultOn { get; private set; }

    /// <summary>
    /// Asset paths for this screen. StartUI loads them as one group, then appends them to the
    /// battle asset path list.
    /// </summary>
    List<string> ResultAssetList = new List<string>();

    public IBattleResultReporter ResultReporter { get { return resultReporter; } }

    /// <summary>
    /// Returns the video-hosting HUD to the home scene and stops the three result background
    /// effects.
    /// </summary>
    private void OnDestroy()
    {
        VideoHostingUtil.SetHUDScene(VideoHostingUtil.HUDScene.Home);

        GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_RESULT_BACK_1);
        GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_RESULT_BACK_2);
        GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_RESULT_BACK_3);
        // The handler is still null if the object is destroyed before StartUI's asset loading
        // finished.
        if (resultAnimationHandler != null)
        {
            resultAnimationHandler.Destroy();
        }
    }

    /// <summary>
    /// Records layout positions, hides the main panel and every overlay image, registers the jingle
    /// cue sheet, and wires the background and debug buttons.
    /// </summary>
    void Start ()
    {
        IsResultOn = false;

        WizardText = Data.SystemText;

        // These keys must match the reads in StartUI, RunMatchUI, RunTierUp and ShowAchieveLog.
        // Reading a key that is not present throws KeyNotFoundException.
        DefaultPosDict["ClassCharObj"] = ClassCharObj.transform.localPosition;
        DefaultPosDict["ResultTitle"] = ResultTitle.transform.localPosition;
        DefaultPosDict["ClassInfo"] = ClassInfo.transform.localPosition;
        DefaultPosDict["RankInfo"] = RankInfo.transform.localPosition;
        DefaultPosDict["ButtonGrid"] = ButtonGrid.transform.localPosition;
        // Only the position of labels[0] is stored; ShowAchieveLog places both labels relative to
        // it.
        DefaultPosDict["AchieveLogLabel"] = AchieveLogPanel.labels[0].transform.localPosition;
        DefaultPosDict["RankExpBonusTitle"] = RankExpBonusTitle.transform.localPosition;
        DefaultPosDict["TierUpFrontImg"] = TierUpFrontImg.transform.localPosition;
        DefaultPosDict["TierUpBackImg"] = TierUpBackImg.transform.localPosition;
        DefaultPosDict["PromoTitle"] = PromoTitle.transform.localPosition;
        DefaultPosDict["PromoRankIcon"] = PromoRankIcon.transform.localPosition;
        DefaultPosDict["PromoPanel"] = PromoPanel.transform.localPosition;

        MainPanel.alpha = 0.0f;

        // A zero duration makes these tweens apply alpha 0 immediately.
        TweenAlpha.Begin(TitleMatch.gameObject, 0.0f, 0.0f);
        TweenAlpha.Begin(TitleFailed.gameObject, 0.0f, 0.0f);

        TweenAlpha.Begin(DivRankIcon.gameObject, 0.0f, 0.0f);
        TweenAlpha.Begin(TierRankIcon.gameObject, 0.0f, 0.0f);

        TweenAlpha.Begin(TierUpFrontImg.gameObject, 0.0f, 0.0f);
        TweenAlpha.Begin(TierUpBackImg.gameObject, 0.0f, 0.0f);
        BlackBg.alpha = 0.0f;

        Toolbox.AudioManager.AddCueSheet("bgm_btl_jingle", "bgm_btl_jingle.acb", "b/", "bgm_btl_jingle.awb");

        ButtonGrid.gameObject.SetActive(false);

        // Clearing first leaves OnClickBgBtn as the only click handler.
        BgBtn.onClick.Clear();
        BgBtn.onClick.Add(new EventDelegate(() => {
            OnClickBgBtn();
        }));
        // Hidden here, so a tap reaches OnClickBgBtn only after the button object is activated
        // again.
        BgBtn.gameObject.SetActive(false);

        // Every debug button calls the same handler, which tells the buttons apart by
        // UIButton.current.name.
        for (int i = 0; i < DebugBtns.Length; i++)
        {
            DebugBtns[i].onClick.Clear();
            DebugBtns[i].onClick.Add(new EventDelegate(() => {
                OnClickDebugBtn();
            }));
        }

        isDraw = false;
    }

    /// <summary>
    /// Starts the result screen once per object. The work runs through nested callbacks, so StartUI
    /// returns before the handlers exist.
    /// </summary>
    public void StartUI(bool win, BattleCamera battleCamera)
    {
        if (IsResultOn)
        {
            return;
        }

        IsResultOn = true;
        // Switches the video-hosting HUD scene here, and OnDestroy switches it back to home.
        VideoHostingUtil.SetHUDScene(VideoHostingUtil.HUDScene.BattleResult);
        Toolbox.DebugManager.DebugPage.m_BattleTakeTimeType = DebugPage.CalcChangeTimeType.END;

		m_BattleCamera = battleCamera;

        ClassId = GameMgr.GetIns().GetDataMgrIns().GetClassId();
        int skinId = GameMgr.GetIns().GetDataMgrIns().GetSkinId();
        // skinId.ToString("00") pads the id to two digits, so skin 7 gives "07". Only the win or
        // the lose base texture is queued, matching the win flag.
        ResultAssetList.Add(Toolbox.ResourcesManager.GetAssetTypePath(skinId.ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaShadowResult, false));
        ResultAssetList.Add(Toolbox.ResourcesManager.GetAssetTypePath("promotion_battle_title", ResourcesManager.AssetLoadPathType.BattleTexture, false));
        ResultAssetList.Add(Toolbox.ResourcesManager.GetAssetTypePath("rank_down_title", ResourcesManager.AssetLoadPathType.BattleTexture, false));
        ResultAssetList.Add(Toolbox.ResourcesManager.GetAssetTypePath("rank_up_effect", ResourcesManager.AssetLoadPathType.BattleTexture, false));
        ResultAssetList.Add(Toolbox.ResourcesManager.GetAssetTypePath("rank_up_effect_title", ResourcesManager.AssetLoadPathType.BattleTexture, false));
        ResultAssetList.Add(Toolbox.ResourcesManager.GetAssetTypePath("class_shadow_common", ResourcesManager.AssetLoadPathType.ClassCharaMaterialMain, false));
        ResultAssetList.Add(Toolbox.ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(skinId), ResourcesManager.AssetLoadPathType.ClassCharaName, false));
        if (win)
        {
            ResultAssetList.Add(Toolbox.ResourcesManager.GetAssetTypePath(skinId.ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaBaseWin, false));
        }
        else
        {
            ResultAssetList.Add(Toolbox.ResourcesManager.GetAssetTypePath(skinId.ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaBaseLose, false));
        }
        // Only the two gauge particle systems get the UI particle shader.
        List<GameObject> objectList = new List<GameObject>();
        objectList.Add(ClassGaugeEfc.gameObject);
        objectList.Add(RankGaugeEfc.gameObject);
        // The log panel sits 100 units up and every label 2000 units right, off screen, until
        // ShowAchieveLog slides them in.
        AchieveLogPanel.transform.localPosition = Vector3.up * 100.0f;
        for (int i = 0; i < AchieveLogPanel.labels.Length; i++)
        {
            AchieveLogPanel.labels[i].transform.localPosition = DefaultPosDict["AchieveLogLabel"] + Vector3.right * 2000.0f;
        }
        // Each step starts in the callback of the previous one: particle shader setup, result
        // effect data from Json/EffectResultData, then the asset group. The handler selection
        // below therefore runs only after all three.
        GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(objectList, () =>
        {
            GameMgr.GetIns().GetEffectMgrIns().InitCommonEffect("Json/EffectResultData", true, false, true, () =>
            {
                //load resource
                Toolbox.ResourcesManager.StartCoroutine_LoadAssetGroupAsync(ResultAssetList, () =>
                {
                    // Adds this screen's paths to the battle asset list.
                    Toolbox.ResourcesManager.BattleListAssetPathList.AddRange(ResultAssetList);
                    this.isWin = win;
                    var isAlreadySetup = false;
                    // Tutorial results get the tutorial implementations and skip all the texture
                    // assignments in the else branch.
                    if (BattleMgrBase.isTutorial)
                    {
                        isResultTutorial = true;

                        //各シーン依存の初期化
                        nextSceneSelector = new TutorialNextSceneSelector(this);
                        resultReporter = new TutorialResultReporter();
                        resultAnimationHandler = new TutorialResultAnimationHandler(battleCamera);
                    }
                    else
                    {
                        Texture classCharTex;
                        //クラスキャラ素材取得
                        if (isWin)
                        {
                            classCharTex = Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath(skinId.ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaBaseWin, true), true, false) as Texture;
                        }
                        else
                        {
                            classCharTex = Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath(skinId.ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaBaseLose, true), true, false) as Texture;
                        }
                        var shadowTex = Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath(skinId.ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaShadowResult, true), true, false) as Texture;

                        //クラスキャラ
                        ClassCharObj.textures[0].material = null;
                        ClassCharObj.textures[1].material = Toolbox.ResourcesManager.LoadObject<Material>(Toolbox.ResourcesManager.GetAssetTypePath("class_shadow_common", ResourcesManager.AssetLoadPathType.ClassCharaMaterialMain, true), true, false);
                        ClassCharObj.textures[0].mainTexture = classCharTex;
                        ClassCharObj.textures[1].material.SetTexture("_MainTex", shadowTex);

                        //クラスアイコン
                        ClassNameImg.mainTexture = Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(skinId), ResourcesManager.AssetLoadPathType.ClassCharaName, true), true, false) as Texture;

                        //クラスレベルアイコン
                        ClassLvImg.mainTexture = Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath(skinId.ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaIconLevel, true), true, false) as Texture;

                        //タイトル
                        TitleMatch.sprite = Toolbox.ResourcesManager.LoadObject<Sprite>(Toolbox.ResourcesManager.GetAssetTypePath("promotion_battle_title", ResourcesManager.AssetLoadPathType.BattleTexture, true), true, false);
                        TitleFailed.sprite = Toolbox.ResourcesManager.LoadObject<Sprite>(Toolbox.ResourcesManager.GetAssetTypePath("rank_down_title", ResourcesManager.AssetLoadPathType.BattleTexture, true), true, false);

                        TierUpFrontImg.sprite = Toolbox.ResourcesManager.LoadObject<Sprite>(Toolbox.ResourcesManager.GetAssetTypePath("rank_up_effect_title", ResourcesManager.AssetLoadPathType.BattleTexture, true), true, false);
                        TierUpBackImg.sprite = Toolbox.ResourcesManager.LoadObject<Sprite>(Toolbox.ResourcesManager.GetAssetTypePath("rank_up_effect", ResourcesManager.AssetLoadPathType.BattleTexture, true), true, false);

                        // FREEBATTLE and RANKBATTLE share NetworkMatchNextSceneSelector but use
                        // different reporters and animation handlers. Battle types not listed here
                        // assign none of the three objects.
                        var battleType = GameMgr.GetIns().GetDataMgrIns().m_BattleType;
                        switch (battleType)
                        {
                            case DataMgr.BattleType.FREEBATTLE:
                                //各シーン依存の初期化
                                nextSceneSelector = new NetworkMatchNextSceneSelector(this);
                                resultReporter = new FreeMatchResultReporter();
                                resultAnimationHandler = new FreeMatchResultAnimationHandler(battleCamera);
                                break;
                            case DataMgr.BattleType.RANKBATTLE:
                                //各シーン依存の初期化
                                nextSceneSelector = new NetworkMatchNextSceneSelector(this);
                                resultReporter = new RankMatchResultReporter();
                                resultAnimationHandler = new RankMatchResultAnimationHandler(battleCamera);
                                break;
                            case DataMgr.BattleType.PRACTICE:
                                nextSceneSelector = new PracticeNextSceneSelector(this);
                                resultReporter = new PracticeResultReporter();
                                resultAnimationHandler = new PracticeResultAnimationHandler(battleCamera);
                            break;
                            case DataMgr.BattleType.TWO_PICK:
                                //各シーン依存の初期化
                                nextSceneSelector = new ArenaNextSceneSelector(this);
                                resultReporter = new ArenaResultReporter();
                                resultAnimationHandler = new ArenaResultAnimationHandler(battleCamera);

                                // For TWO_PICK, GetServerData takes the leader from this deck
                                // class id.
                                isUsingSpecialDeck = true;
                                usingSpecialDeckClassId = Data.TwoPickInfo.deckInfo.classId;
                                break;
                            case DataMgr.BattleType.QUEST:
                                //各シーン依存の初期化
                                if (Data.QuestInfo.data == null)//QUESTに入った事がない
                                {
                                    int questId;
                                    // Set before the request so the ResultSetupEnd call after the
                                    // switch is skipped. The response callback calls
                                    // ResultSetupEnd itself once the story objects exist.
                                    isAlreadySetup = true;

                                    // The chained assignment makes the quest id and the quest
                                    // class id both equal the current class id. The chapter comes
                                    // from the last story chapter saved in player prefs.
                                    questId = AreaSelectUI.SELECT_QUEST_ID = GameMgr.GetIns().GetDataMgrIns().GetClassId();
                                    GameMgr.GetIns().GetDataMgrIns().SelectedClassCharID = questId;
                                    AreaSelectUI.SELECT_QUEST_CLASS_ID = questId;
                                    AreaSelectUI.SELECT_CHAPTER = Wizard.PlayerPrefsWrapper.GetValue(Wizard.PlayerPrefsWrapper.LAST_STORY_CHAPTER_ID);
                                    var Header = new Wizard.QuestInfoTask();
                                    StartCoroutine(Toolbox.NetworkManager.Connect(Header, (_) =>
                                    {
                                        // The user quest matching this class and chapter gives
                                        // StoryClearFlagBefore. The quest master entry supplies
                                        // the skin override, enemy class, clan, AI level and 3D
                                        // field.
                                        var quest = Data.QuestInfo.data.user_quest_list.FindAll(x =>
                                            x.quest_id == AreaSelectUI.SELECT_QUEST_CLASS_ID);
                                        this.StoryClearFlagBefore = quest.Find(q => q.chapter_id == AreaSelectUI.SELECT_CHAPTER).is_finish;
                                        var quest_master = Data.QuestInfo.data.quest_master.Find(q =>
                                            q.quest_id == AreaSelectUI.SELECT_QUEST_ID && q.chapter_id == AreaSelectUI.SELECT_CHAPTER);

                                        var dataManager = GameMgr.GetIns().GetDataMgrIns();
                                        AreaSelectUI.SKIN_ID_OVERRIDE = quest_master.skin_id_override;
                                        AreaSelectUI.SELECT_QUEST_ENEMY_CLASS_ID = quest_master.enemy_class_id;
                                        AreaSelectUI.SELECT_QUEST_ENEMY_CLAN_ID = (int)dataManager.GetAllClassPrm(quest_master.enemy_class_id).GetClassCharaClanType();
                                        AreaSelectUI.SELECT_QUEST_ENEMY_AI_LEVEL = quest_master.enemy_ai_level;
                                        dataManager.SetQuest3DFieldID(quest_master.battle3dfield_id);

                                        nextSceneSelector = new StoryNextSceneSelector(this);
                                        resultReporter = new StoryResultReporter();
                                        resultAnimationHandler = new StoryResultAnimationHandler(battleCamera);

                                        this.ResultSetupEnd();
                                    }, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
                                }
                                else
                                {
                                    // With quest data already loaded, the AreaSelectUI selections
                                    // are used as they stand, and setup finishes through the
                                    // shared ResultSetupEnd call.
                                    nextSceneSelector = new StoryNextSceneSelector(this);
                                    var quest = Data.QuestInfo.data.user_quest_list.FindAll(x =>
                                        x.quest_id == AreaSelectUI.SELECT_QUEST_CLASS_ID);
                                    this.StoryClearFlagBefore = quest.Find(q => q.chapter_id == AreaSelectUI.SELECT_CHAPTER).is_finish;
                                    resultReporter = new StoryResultReporter();
                                    resultAnimationHandler = new StoryResultAnimationHandler(battleCamera);
                                }
                                break;
                            case DataMgr.BattleType.ROOMBATTLE:
                                nextSceneSelector = new RoomMatchNextSceneSelector(this);
                                resultReporter = new RoomMatchResultReporter();
                                resultAnimationHandler = new RoomMatchResultAnimationHandler(battleCamera);
                                break;
                        }
                    }
                    
                    // Runs ResultSetupEnd now unless the quest branch deferred it to its network
                    // callback.
                    if (!isAlreadySetup)
                    {
                        ResultSetupEnd();
                    }
                }, true
                );
            }
            );
        }, true, false);
    }

    /// <summary>
    /// Runs after the handlers exist. It calls Setup on the selector, fills the static labels, and
    /// starts GetServerData.
    /// </summary>
    void ResultSetupEnd()
    {
        // Setup runs before GetServerData and receives the win flag and this game object.
        this.nextSceneSelector.Setup(isWin, this.gameObject);
        ButtonGrid.repositionNow = true;
        this.ClassExpNextTitle.text = Data.SystemText.Get("Battle_0205");
        this.RankExpNextTitle.text = Data.SystemText.Get("Battle_0206");
        this.RankExpBonusTitle.text = Data.SystemText.Get("Battle_0208");

        // Master rank uses the Common_0048 title and hides the gauge and the next-rank labels;
        // other ranks use Common_0047.
        this.RankExpTitle.text = Data.SystemText.Get(PlayerStaticData.IsMasterRank() ? "Common_0048" : "Common_0047");
        this.RankGaugeParent.SetActive(!PlayerStaticData.IsMasterRank());
        this.RankExpNextTitle.gameObject.SetActive(!PlayerStaticData.IsMasterRank());
        this.RankExpNextLabel.gameObject.SetActive(!PlayerStaticData.IsMasterRank());

        StartCoroutine(GetServerData());
    }

    void CreateRewardWindow()
	{
    }

	/// <summary>
	/// Opens a medium close-only dialog listing the user's missions in a one-column table inside
	/// the dialog's scroll view.
	/// </summary>
	public void CreateMissionList ()
    {
        SystemText systemText = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
        dialog.SetSize(DialogBase.Size.M);
        dialog.SetTitleLabel(systemText.Get("Mission_0003"));
        dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);

        // Removes whatever the scroll view held before the table is attached.
        NGUITools.DestroyChildren(dialog.ScrollView.transform);

        // The panel is inset by MISSION_MARGIN (24 units) on each side.
        dialog.ScrollView.panel.leftAnchor.absolute = MISSION_MARGIN;
        dialog.ScrollView.panel.rightAnchor.absolute = -MISSION_MARGIN;

        GameObject tableObject = new GameObject("table");
        dialog.ScrollView.contentPivot = UIWidget.Pivot.Top;
        dialog.AttachToScrollView(tableObject.transform);
        UITable table = tableObject.AddComponent<UITable>();
        table.columns = 1;
        table.keepWithinPanel = true;
        table.cellAlignment = UIWidget.Pivot.Center;
        table.pivot = UIWidget.Pivot.Center;

        // Each user mission gets one active copy of m_MissionBase under the table. The fourth
        // setMissionData argument is false only for the last item, so three missions get true,
        // true, false.
        int maxCount = Data.MissionInfo.data.user_mission_list.Count;
        for (int i = 0; i < Data.MissionInfo.data.user_mission_list.Count; i++)
        {
            UserMission bean = Data.MissionInfo.data.user_mission_list[i];

            GameObject missionItemPrefab = GameObject.Instantiate(m_MissionBase);
            missionItemPrefab.transform.parent = table.transform;
            missionItemPrefab.transform.localPosition = Vector3.zero;
            missionItemPrefab.transform.localScale = Vector3.one;
            missionItemPrefab.SetActive(true);
            missionItemPrefab.GetComponent<UISprite>().width = MISSION_SPRITE_WIDTH;

            AchievementWindowBase holder = missionItemPrefab.GetComponent<AchievementWindowBase>();
            holder.setMissionData(bean, true, i != maxCount - 1, false);
        }

        // The scroll position is reset 0.1 s later, after the table and its items have had frames
        // to update.
        StartCoroutine(ResetMissionScrollPos(dialog.ScrollView));

        // Closes the in-scene center loading indicator once the list is built.
        UIManager.GetInstance().closeInSceneCenterLoading(true);
    }

    IEnumerator ResetMissionScrollPos(UIScrollView scroll)
    {
        yield return new WaitForSeconds(0.1f);
        scroll.ResetPosition();
    }

    /** 必要なサーバーデータは取得確定であるはずだ */
    IEnumerator GetServerData()
    {
        //ランクマの場合
        if (GameMgr.GetIns().GetDataMgrIns().m_BattleType == DataMgr.BattleType.RANKBATTLE)
        {
            // The previous rank and promotion flag are kept before the server values overwrite
            // PlayerStaticData; the comparisons and rank animations below depend on them.
            RankLvPrev = PlayerStaticData.UserRank;
            isPromoPrev = PlayerStaticData.UserPromotionFlag;

            PlayerStaticData.UserRank = Data.RankMatchFinish.data.user_rank;
            PlayerStaticData.UserPromotionFlag = Data.RankMatchFinish.data.user_promotion_match.is_promotion;
            // The rank texture is reloaded only when the rank number changed.
            if (RankLvPrev != PlayerStaticData.UserRank)
            {
                PlayerStaticData.LoadUserRankTexture();
            }
        }

        //data decode ここから
        TaskManager.GetInstance().SendTraceLog(() => { resultReporter.Report(isWin); });
        // The Report call is wrapped in SendTraceLog above. This loop yields one frame at a time
        // until the reporter sets IsEnd, and the recovery file is deleted only after that.
        while (!resultReporter.IsEnd)
        {
            yield return null;
        }
        RecoveryRecoerdManager.DeleteRecoveryFile();

        // The bonus is split out so it can animate on its own. Example: RankExp 150 with
        // RankExpBonus 50 gives RankExpAdd 100 and a separate bonus of 50.
        RankExpAdd = resultReporter.RankExp - resultReporter.RankExpBonus;
        ClassExpAdd = resultReporter.ClassExp;
        WinCount = resultReporter.WinCount;
        RankExpBonus = resultReporter.RankExpBonus;

        // The values needed later are copied into fields before Destroy is called.
        resultReporter.Destroy();

        //data decode ここまで

        if (GameMgr.GetIns().GetDataMgrIns().m_BattleType == DataMgr.BattleType.RANKBATTLE)
        {
            // isRankFix is true when a promotion series starts or continues, or when its final
            // match is lost. It is false when the final match is won or no series is involved.
            // Example: isPromoPrev true, isPromoNow false and isWin false give true.
            isPromoNow = PlayerStaticData.UserPromotionFlag;

            if (!isPromoPrev && isPromoNow)
            {
                //昇格戦開始→ハズレ演出
                isRankFix = true;
            }
            else if (isPromoPrev && isPromoNow)
            {
                //昇格戦継続→確定演出
                isRankFix = true;
            }
            else if (isPromoPrev && !isPromoNow)
            {
                if (isWin)
                {
                    //昇格戦最終戦勝利→演出なし
                    isRankFix = false;
                }
                else
                {
                    //昇格戦最終戦敗北→確定演出
                    isRankFix = true;
                }
            }
            else
            {
                //その他→演出なし
                isRankFix = false;
            }
        }
        // 経験値
        if (!isResultTutorial)
        {
            // For a special deck, a class id of 0 falls back to the currently selected class.
            if (isUsingSpecialDeck)
            {
                _selectedLeaderId = usingSpecialDeckClassId != 0 ? usingSpecialDeckClassId : GameMgr.GetIns().GetDataMgrIns().GetClassId();
            }
            else
            {
                _selectedLeaderId = GameMgr.GetIns().GetDataMgrIns().GetClassId();
            }
            // Read from the stored parameters, which CompleteClassExp later overwrites with the
            // server's values.
            ClassExpInit = GameMgr.GetIns().GetDataMgrIns().GetClassCharaPrm()[_selectedLeaderId].GetClassCharaExp();
        }
        // Read before the rank battle block below overwrites the stored points, so this is the
        // pre-battle value.
        RankExpInit = PlayerStaticData.IsMasterRank() ? PlayerStaticData.UserMasterPoint : PlayerStaticData.UserBattlePoint;

        //必要経験値リスト
        ClassExpList.Clear();
        // The requirement lists are rebuilt from the loaded master data each time, keeping the
        // master order.
        for (int i = 0; i < Data.Load.data.class_chara_exp_list.Count; i++)
        {
            ClassExpList.Add(Data.Load.data.class_chara_exp_list[i].necessary_exp);
        }
        RankExpList.Clear();
        for (int i = 0; i < Data.Load.data.rank_info_list.Count; i++)
        {
            RankExpList.Add(Data.Load.data.rank_info_list[i].necessary_point);
        }

        //レベルの限界（初期化）
        ClassLvMax = ClassExpList.Count;
        RankLvMax = RankExpList.Count;

        // 経験値反映
        //プレイヤーキャラ取得
        if (GameMgr.GetIns().GetDataMgrIns().m_BattleType == DataMgr.BattleType.RANKBATTLE)
        {
            if (PlayerStaticData.IsMasterRank())
            {
                PlayerStaticData.UserMasterPoint = Wizard.Data.RankMatchFinish.data.after_master_point;
            }
            else
            {
                PlayerStaticData.UserBattlePoint = Wizard.Data.RankMatchFinish.data.after_battle_point;
            }

            // The main rank icon starts on the previous rank. EndRankUp, EndRankDown and RunTierUp
            // switch it to the neighbouring rank.
            RankIcon.mainTexture = Toolbox.ResourcesManager.LoadObject<Texture>(Toolbox.ResourcesManager.GetAssetTypePath(RankLvPrev.ToString("00"), ResourcesManager.AssetLoadPathType.RankIcon_256_256, true), true, false);
        }

        // From here RunUI drives the sequence and calls back into the public methods of this
        // class.
        StartCoroutine(this.resultAnimationHandler.m_resultAnimationAgent.RunUI(this, nextSceneSelector, isWin));
    }

    // 獲得したアチーブメント「メッセージ」をログ表示する準備
    public void PrepareAchievementLog()
    {
        // Mission messages come first, then achievement messages, each in the reporter's order.
        List<string> newLogTextList = new List<string>();
        for (int i = 0; i < resultReporter.UserMission.Count; i++)
        {
            newLogTextList.Add(resultReporter.UserMission[i].achieved_message);
        }
        for (int i = 0; i < resultReporter.UserAchievement.Count; i++)
        {
            newLogTextList.Add(resultReporter.UserAchievement[i].achieved_message);
        }

        StartCoroutine(ShowAchieveLog(newLogTextList));
    }

    /// <summary>
    /// Marks the reward wait and notifies listeners only for chapter 1.
    /// </summary>
    public void RewardCheck()
    {
        isRewardWait = true;
        if (AreaSelectUI.SELECT_CHAPTER == 1)
        {
			EventExtension.Call(OnRewardCheck);
        }
    }

    /// <summary>
    /// Shows the promotion series panel: the next rank's icon, one orb per match, then the current
    /// match's result.
    /// </summary>
    public IEnumerator RunMatchUI()
    {
        //初期化
        PromoRankIcon.mainTexture = Toolbox.ResourcesManager.LoadObject<Texture>(Toolbox.ResourcesManager.GetAssetTypePath((RankLvPrev + 1).ToString("00"), ResourcesManager.AssetLoadPathType.RankIcon_256_256, true), true, false);

        // rank_info_list is indexed by rank - 1, so rank 3 reads entry 2, and its match_count sets
        // how many orbs are shown.
        RankInfo matchInfo = Data.Load.data.rank_info_list[RankLvPrev - 1];
        int matchCount = matchInfo.match_count;
        for (int i = 0; i < PromoOrbList.Length; i++)
        {
            if (i < matchCount)
            {
                PromoOrbList[i].gameObject.SetActive(true);
                // UserPromotionMatchCount is the 1-based number of the current match. Orbs before
                // it show their recorded result, and the current and later orbs stay empty.
                // Example: match 2 of 3 shows a result on orb 0 and empty orbs 1 and 2.
                if (i < PlayerStaticData.UserPromotionMatchCount - 1)
                {
                    if (PlayerStaticData.UserPromotionIsWin(i))
                    {
                        PromoOrbList[i].sprites[0].spriteName = "orb_win";
                    }
                    else
                    {
                        PromoOrbList[i].sprites[0].spriteName = "orb_lose";
                    }
                }
                else
                {
                    PromoOrbList[i].sprites[0].spriteName = "orb_empty"; 
                }
                PromoOrbList[i].sprites[1].alpha = 0.0f; 
                // Each visible orb's label shows its 1-based match number through the Battle_0209
                // text.
                PromoOrbList[i].labels[0].text = WizardText.Get("Battle_0209", new string[] { (i + 1).ToString() });
            }
            else
            {
                PromoOrbList[i].gameObject.SetActive(false);
            }
            // The cell width splits 1000 units evenly between the matches, so 3 matches get about
            // 333.3 each.
            PromoOrbGrid.cellWidth = 1000 / (float)matchCount;
            PromoOrbGrid.Reposition();
        }

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RANK_UP_MACH_WINDOW_MOVE);
        // The black background dims to half alpha while the title, icon and panel tween to their
        // layout positions.
        TweenAlpha.Begin(BlackBg.gameObject, 0.5f, 0.5f);
        iTween.MoveTo(PromoTitle.gameObject, iTween.Hash("position", DefaultPosDict["PromoTitle"], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        TweenAlpha.Begin(PromoRankIcon.gameObject, 0.5f, 1.0f);
        PromoRankIcon.transform.localPosition = DefaultPosDict["PromoRankIcon"] + Vector3.down * 40.0f;
        iTween.MoveTo(PromoRankIcon.gameObject, iTween.Hash("position", DefaultPosDict["PromoRankIcon"], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(PromoPanel, iTween.Hash("position", DefaultPosDict["PromoPanel"], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        yield return new WaitForSeconds(1.0f);

        //光
        if (isWin)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RANK_UP_MACH_WIN);
            // The current match's orb is indexed by UserPromotionMatchCount - 1, which must lie
            // within PromoOrbList.
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_ORB_1, PromoOrbList[PlayerStaticData.UserPromotionMatchCount - 1].sprites[0].transform.position, null);
        }
        else
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RANK_UP_MACH_LOSE);
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_ORB_2, PromoOrbList[PlayerStaticData.UserPromotionMatchCount - 1].sprites[0].transform.position, null);
        }

        yield return new WaitForSeconds(0.5f);

        //文字
        if (isWin)
        {
            // The current orb switches to its result sprite. The result text slides in from 10
            // units below for a win or from 10 units above for a loss.
            PromoOrbList[PlayerStaticData.UserPromotionMatchCount - 1].sprites[0].spriteName = "orb_win";
            PromoOrbList[PlayerStaticData.UserPromotionMatchCount - 1].sprites[1].spriteName = "result_win";
            iTween.MoveFrom(PromoOrbList[PlayerStaticData.UserPromotionMatchCount - 1].sprites[1].gameObject, iTween.Hash("y", PromoOrbList[PlayerStaticData.UserPromotionMatchCount - 1].sprites[1].transform.localPosition.y - 10.0f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        }
        else
        {
            PromoOrbList[PlayerStaticData.UserPromotionMatchCount - 1].sprites[0].spriteName = "orb_lose";
            PromoOrbList[PlayerStaticData.UserPromotionMatchCount - 1].sprites[1].spriteName = "result_lose";
            iTween.MoveFrom(PromoOrbList[PlayerStaticData.UserPromotionMatchCount - 1].sprites[1].gameObject, iTween.Hash("y", PromoOrbList[PlayerStaticData.UserPromotionMatchCount - 1].sprites[1].transform.localPosition.y + 10.0f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        }

        TweenAlpha.Begin(PromoOrbList[PlayerStaticData.UserPromotionMatchCount - 1].sprites[1].gameObject, 0.5f, 1.0f);

        yield return new WaitForSeconds(1.5f);

        //終了処理
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RANK_UP_MACH_WINDOW_MOVE);

        // Exit: the title moves 500 up and the panel 600 down while the background and icon fade
        // out, and a final 1 s wait covers these tweens.
        TweenAlpha.Begin(BlackBg.gameObject, 0.5f, 0.0f);
        TweenAlpha.Begin(PromoRankIcon.gameObject, 0.5f, 0.0f);
        iTween.MoveTo(PromoTitle.gameObject, iTween.Hash("position", DefaultPosDict["PromoTitle"] + Vector3.up * 500.0f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
        iTween.MoveTo(PromoPanel, iTween.Hash("position", DefaultPosDict["PromoPanel"] + Vector3.down * 600.0f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Opens DivPanel on the previous rank, plays the rank-up effect, then swaps to rank RankLvPrev
    /// + 1.
    /// </summary>
    public IEnumerator RunRankUp()
    {
        DivRankIcon.sprite = Toolbox.ResourcesManager.LoadObject<Sprite>(Toolbox.ResourcesManager.GetAssetTypePath(RankLvPrev.ToString("00"), ResourcesManager.AssetLoadPathType.RankIcon_256_256, true), true, false);

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RANK_UP_MACH_WINDOW_MOVE);

        DivPanel.SetActive(true);
        RankUpImg.alpha = 0.0f;
        RankDownImg.alpha = 0.0f;

        TweenAlpha.Begin(BlackBg.gameObject, 0.5f, 0.5f);
        // The panel background opens vertically from 1% height.
        DivPanelBg.transform.localScale = new Vector3(1f, 0.01f, 1f);
        iTween.ScaleTo(DivPanelBg.gameObject, iTween.Hash("y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutExpo));
        yield return new WaitForSeconds(0.2f);

        TweenAlpha.Begin(DivRankIcon.gameObject, 0.5f, 1.0f);
        // The icon starts at y 60 and rises to 80 while fading in.
        DivRankIcon.transform.localPosition = new Vector3(0.0f, 60.0f, -200.0f);
        iTween.MoveTo(DivRankIcon.gameObject, iTween.Hash("y", 80.0f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        yield return new WaitForSeconds(0.5f);

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RANK_UP_MACH_SUCCESS);

        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_RANKUP_1, DivRankIcon.transform.position, null);
        yield return new WaitForSeconds(0.5f);

        // The sprite swap happens after the effect has run for 0.5 s. RankUpImg then rises from
        // -140 to -120.
        DivRankIcon.sprite = Toolbox.ResourcesManager.LoadObject<Sprite>(Toolbox.ResourcesManager.GetAssetTypePath((RankLvPrev + 1).ToString("00"), ResourcesManager.AssetLoadPathType.RankIcon_256_256, true), true, false);
        TweenAlpha.Begin(RankUpImg.gameObject, 0.5f, 1.0f);
        RankUpImg.transform.localPosition = new Vector3(0.0f, -140.0f, 0.0f);
        iTween.MoveTo(RankUpImg.gameObject, iTween.Hash("y", -120.0f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        yield return new WaitForSeconds(0.5f);

        // The coroutine ends here, and the overlay stays until a tap makes OnClickBgBtn start
        // EndRankUp.
        resultState = ResultState.RANK_UP_END;
    }

    /// <summary>
    /// Closes the rank-up overlay and pops the main rank icon to the new rank.
    /// </summary>
    IEnumerator EndRankUp()
    {
        // Resetting the state first means further taps during the closing animation do nothing.
        resultState = ResultState.NONE;

        GameMgr.GetIns().GetEffectMgrIns().FadeStop(EffectMgr.EffectType.CMN_RESULT_RANKUP_1);

        TweenAlpha.Begin(DivRankIcon.gameObject, 0.5f, 0.0f);
        TweenAlpha.Begin(RankUpImg.gameObject, 0.5f, 0.0f);
        yield return new WaitForSeconds(0.2f);

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RANK_UP_MACH_WINDOW_MOVE);

        TweenAlpha.Begin(BlackBg.gameObject, 0.5f, 0.0f);
        iTween.ScaleTo(DivPanelBg.gameObject, iTween.Hash("y", 0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutExpo));
        yield return new WaitForSeconds(0.5f);

        // The icon starts at half scale and bounces to full scale with easeOutBack.
        RankIcon.mainTexture = Toolbox.ResourcesManager.LoadObject<Texture>(Toolbox.ResourcesManager.GetAssetTypePath((RankLvPrev + 1).ToString("00"), ResourcesManager.AssetLoadPathType.RankIcon_256_256, true), true, false);
        RankIcon.transform.localScale = Vector3.one * 0.5f;
        iTween.ScaleTo(RankIcon.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));

        DivPanel.SetActive(false);

        // Clearing this comes last, after DivPanel is hidden.
        isRunUIStop = false;
    }

    /// <summary>
    /// Mirrors RunRankUp, using the rank-down sound, effect and image, and swaps to rank RankLvPrev
    /// - 1.
    /// </summary>
    public IEnumerator RunRankDown()
    {
        DivRankIcon.sprite = Toolbox.ResourcesManager.LoadObject<Sprite>(Toolbox.ResourcesManager.GetAssetTypePath(RankLvPrev.ToString("00"), ResourcesManager.AssetLoadPathType.RankIcon_256_256, true), true, false);

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RANK_UP_MACH_WINDOW_MOVE);

        DivPanel.SetActive(true);
        RankUpImg.alpha = 0.0f;
        RankDownImg.alpha = 0.0f;

        TweenAlpha.Begin(BlackBg.gameObject, 0.5f, 0.5f);
        DivPanelBg.transform.localScale = new Vector3(1f, 0.01f, 1f);
        iTween.ScaleTo(DivPanelBg.gameObject, iTween.Hash("y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutExpo));
        yield return new WaitForSeconds(0.2f);

        TweenAlpha.Begin(DivRankIcon.gameObject, 0.5f, 1.0f);
        DivRankIcon.transform.localPosition = new Vector3(0.0f, 60.0f, -200.0f);
        iTween.MoveTo(DivRankIcon.gameObject, iTween.Hash("y", 80.0f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        yield return new WaitForSeconds(0.5f);

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RANK_UP_MACH_RANK_DOWN);

        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_RANKDOWN_1, DivRankIcon.transform.position, null);
        yield return new WaitForSeconds(0.5f);

        DivRankIcon.sprite = Toolbox.ResourcesManager.LoadObject<Sprite>(Toolbox.ResourcesManager.GetAssetTypePath((RankLvPrev - 1).ToString("00"), ResourcesManager.AssetLoadPathType.RankIcon_256_256, true), true, false);
        TweenAlpha.Begin(RankDownImg.gameObject, 0.5f, 1.0f);
        // RankDownImg drops from -100 to -120, the opposite way from RankUpImg.
        RankDownImg.transform.localPosition = new Vector3(0.0f, -100.0f, 0.0f);
        iTween.MoveTo(RankDownImg.gameObject, iTween.Hash("y", -120.0f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        yield return new WaitForSeconds(0.5f);

        // The overlay stays until a tap makes OnClickBgBtn start EndRankDown.
        resultState = ResultState.RANK_DOWN_END;
    }

    /// <summary>
    /// Closes the rank-down overlay and pops the main rank icon to rank RankLvPrev - 1.
    /// </summary>
    IEnumerator EndRankDown()
    {
        resultState = ResultState.NONE;

        GameMgr.GetIns().GetEffectMgrIns().FadeStop(EffectMgr.EffectType.CMN_RESULT_RANKDOWN_1);

        TweenAlpha.Begin(DivRankIcon.gameObject, 0.5f, 0.0f);
        TweenAlpha.Begin(RankDownImg.gameObject, 0.5f, 0.0f);
        yield return new WaitForSeconds(0.2f);

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RANK_UP_MACH_WINDOW_MOVE);

        TweenAlpha.Begin(BlackBg.gameObject, 0.5f, 0.0f);
        iTween.ScaleTo(DivPanelBg.gameObject, iTween.Hash("y", 0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutExpo));
        yield return new WaitForSeconds(0.5f);

        RankIcon.mainTexture = Toolbox.ResourcesManager.LoadObject<Texture>(Toolbox.ResourcesManager.GetAssetTypePath((RankLvPrev - 1).ToString("00"), ResourcesManager.AssetLoadPathType.RankIcon_256_256, true), true, false);
        RankIcon.transform.localScale = Vector3.one * 0.5f;
        iTween.ScaleTo(RankIcon.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));

        DivPanel.SetActive(false);

        isRunUIStop = false;
    }

    /// <summary>
    /// The main RankIcon switches to the next rank at once. TierRankIcon starts on the previous
    /// rank, and the tier-up effect and images follow.
    /// </summary>
    public IEnumerator RunTierUp()
    {
        RankIcon.mainTexture = Toolbox.ResourcesManager.LoadObject<Texture>(Toolbox.ResourcesManager.GetAssetTypePath((RankLvPrev + 1).ToString("00"), ResourcesManager.AssetLoadPathType.RankIcon_256_256, true), true, false);
        TierRankIcon.sprite = Toolbox.ResourcesManager.LoadObject<Sprite>(Toolbox.ResourcesManager.GetAssetTypePath(RankLvPrev.ToString("00"), ResourcesManager.AssetLoadPathType.RankIcon_256_256, true), true, false);

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RANK_UP_MACH_SUCCES_2);

        TweenAlpha.Begin(TierRankIcon.gameObject, 0.5f, 1.0f);
        // The icon grows from scale 5 to 100 while spinning 360 degrees about y in 1 s.
        TierRankIcon.transform.localScale = Vector3.one * 5.0f;
        iTween.ScaleTo(TierRankIcon.gameObject, iTween.Hash("scale", Vector3.one * 100.0f, "time", 1.0f, "easetype", iTween.EaseType.easeInExpo));
        iTween.RotateBy(TierRankIcon.gameObject, iTween.Hash("y", 360.0f, "time", 1.0f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(1.0f);

        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_TIERUP_1, Vector3.back, null);
        // The sprite swaps to the new rank at the same moment the effect starts. The front and
        // back title images rise 60 and 30 units back to their layout positions.
        TierRankIcon.sprite = Toolbox.ResourcesManager.LoadObject<Sprite>(Toolbox.ResourcesManager.GetAssetTypePath((RankLvPrev + 1).ToString("00"), ResourcesManager.AssetLoadPathType.RankIcon_256_256, true), true, false);
        TweenAlpha.Begin(TierUpFrontImg.gameObject, 0.5f, 1.0f);
        TweenAlpha.Begin(TierUpBackImg.gameObject, 0.5f, 1.0f);
        TierUpFrontImg.transform.localPosition = DefaultPosDict["TierUpFrontImg"] + Vector3.down * 60.0f;
        TierUpBackImg.transform.localPosition = DefaultPosDict["TierUpBackImg"] + Vector3.down * 30.0f;
        iTween.MoveTo(TierUpFrontImg.gameObject, iTween.Hash("position", DefaultPosDict["TierUpFrontImg"], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(TierUpBackImg.gameObject, iTween.Hash("position", DefaultPosDict["TierUpBackImg"], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        yield return new WaitForSeconds(1.0f);

        // The overlay stays until a tap makes OnClickBgBtn start EndTierUp.
        resultState = ResultState.TIER_UP_END;
    }

    /// <summary>
    /// Fades the tier-up images, stops the effect, and releases RunUI through isRunUIStop.
    /// </summary>
    IEnumerator EndTierUp()
    {
        resultState = ResultState.NONE;

        GameMgr.GetIns().GetEffectMgrIns().FadeStop(EffectMgr.EffectType.CMN_RESULT_TIERUP_1);

        TweenAlpha.Begin(TierRankIcon.gameObject, 0.5f, 0.0f);
        TweenAlpha.Begin(TierUpFrontImg.gameObject, 0.5f, 0.0f);
        TweenAlpha.Begin(TierUpBackImg.gameObject, 0.5f, 0.0f);
        yield return new WaitForSeconds(0.5f);

        isRunUIStop = false;
    }

    /// <summary>
    /// Promotion-match title: it shrinks from scale 1000 to 100 in 0.2 s, snaps to 140, drifts
    /// toward 150 for 2.5 s, then zooms back out over 0.3 s, about 3 s in all.
    /// </summary>
    public IEnumerator RunMatch()
    {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RANK_UP_MACH_BEGIN);

        TweenAlpha.Begin(TitleMatch.gameObject, 0.2f, 1.0f);
        TitleMatch.transform.localScale = Vector3.one * 1000.0f;
        iTween.ScaleTo(TitleMatch.gameObject, iTween.Hash("scale", Vector3.one * 100.0f, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad));
        yield return new WaitForSeconds(0.2f);

        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_MATCH_1, Vector3.back, null);
        TitleMatch.transform.localScale = Vector3.one * 140.0f;
        iTween.ScaleTo(TitleMatch.gameObject, iTween.Hash("scale", Vector3.one * 150.0f, "time", 3.0f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(2.5f);

        TweenAlpha.Begin(TitleMatch.gameObject, 0.3f, 0.0f);
        iTween.ScaleTo(TitleMatch.gameObject, iTween.Hash("scale", Vector3.one * 1000.0f, "time", 0.3f, "easetype", iTween.EaseType.easeInExpo));
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// The failed title fades in at y 50 and eases to 0 with its effect, holds 2.5 s, then fades
    /// out over 0.5 s.
    /// </summary>
    public IEnumerator RunFailed()
    {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RANK_UP_MACH_FAILED);

        TweenAlpha.Begin(TitleFailed.gameObject, 0.5f, 1.0f);
        TitleFailed.transform.localPosition = new Vector3(0.0f, 50.0f, -200.0f);
        iTween.MoveTo(TitleFailed.gameObject, iTween.Hash("y", 0.0f, "time", 3.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));

        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_FAILED_1, Vector3.back, null);
        yield return new WaitForSeconds(2.5f);

        TweenAlpha.Begin(TitleFailed.gameObject, 0.5f, 0.0f);
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// iTween interpolates from 0 to ClassExpAdd over 0.5 s. It calls UpdateClassExp by name on
    /// each update and CompleteClassExp at the end, so renaming those methods breaks the animation.
    /// </summary>
    public void AddClassExp()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", ClassExpAdd, "time", 0.5f, "onupdate", "UpdateClassExp", "oncomplete", "CompleteClassExp", "easetype", iTween.EaseType.easeOutQuad));
        ClassGaugeEfc.gameObject.SetActive(true);
        ClassGaugeEfc.Play();

        ClassExpAddLabel.text = "+" + ClassExpAdd;

        // A gain or zero is shown in gold and a loss in blue.
        if (ClassExpAdd >= 0)
        {
            ClassExpAddLabel.color = new Color32(255, 192, 0, 255);
        }
        else
        {
            ClassExpAddLabel.color = new Color32(128, 192, 255, 255);
        }

        // The gain label starts fading out after 1 s.
        TweenAlpha.Begin(ClassExpAddLabel.gameObject, 0.5f, 0.0f).delay = 1.0f;
    }

    /// <summary>
    /// Same scheme as AddClassExp for rank points, with the callbacks UpdateRankExp and
    /// CompleteRankExp.
    /// </summary>
    public void AddRankExp()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", RankExpAdd, "time", 0.5f, "onupdate", "UpdateRankExp", "oncomplete", "CompleteRankExp", "easetype", iTween.EaseType.easeOutQuad));
        RankGaugeEfc.gameObject.SetActive(true);
        RankGaugeEfc.Play();

        RankExpAddLabel.text = "+" + RankExpAdd;

        if (RankExpAdd >= 0)
        {
            RankExpAddLabel.color = new Color32(255, 192, 0, 255);
        }
        else
        {
            RankExpAddLabel.color = new Color32(128, 192, 255, 255);
        }

        TweenAlpha.Begin(RankExpAddLabel.gameObject, 0.5f, 0.0f).delay = 1.0f;
    }

    /// <summary>
    /// Animates the bonus on top of RankExpInit + RankExpAdd, so it belongs after AddRankExp has
    /// finished. The bonus title and label fade out after 1 s.
    /// </summary>
    public void AddRankExpBonus()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", RankExpBonus, "time", 0.5f, "onupdate", "UpdateRankExpBonus", "oncomplete", "CompleteRankExpBonus", "easetype", iTween.EaseType.easeOutQuad));
        RankGaugeEfc.gameObject.SetActive(true);
        RankGaugeEfc.Play();

        TweenAlpha.Begin(RankExpBonusTitle.gameObject, 0.5f, 0.0f).delay = 1.0f;
        TweenAlpha.Begin(RankExpBonusLabel.gameObject, 0.5f, 0.0f).delay = 1.0f;
    }

    /// <summary>
    /// Called by name from iTween with the current animated value.
    /// </summary>
    void UpdateClassExp(int num)
    {
        SetClassExp(num, true);
    }
    void UpdateRankExp(int num)
    {
        SetRankExp(num, true);
    }
    void UpdateRankExpBonus(int num)
    {
        SetRankExpBonus(num);
    }

    /// <summary>
    /// Recomputes level and gauge from the total. Example: list [100, 200, 300], init 80, num 50
    /// gives total 130, level 2, 30 into the level, 170 to go, and a fill of 0.15.
    /// </summary>
    public void SetClassExp(int num, bool isLvUpCheck)
    {
        ClassExp = ClassExpInit + num;
        this.ClassLv = GetClassLv(ClassExp);
        ClassExpNow = GetClassExpNow(ClassExp);
        ClassExpNext = Mathf.Max(0, ClassExpList[ClassLv - 1] - ClassExpNow);
        
        ClassLvLabel.text = ClassLv.ToString();
        ClassExpNextLabel.text = ClassExpNext.ToString();

        // Shows the part of the gain not yet animated; it reaches 0 when num reaches ClassExpAdd.
        if (ClassExpAdd >= 0)
        {
            ClassExpAddLabel.text = "+" + (ClassExpAdd - num).ToString();
        }
        else
        {
            ClassExpAddLabel.text = (ClassExpAdd - num).ToString();
        }

        // A negative requirement shows a full bar. Otherwise the fill is the exp within the level
        // over the requirement, capped at 1.
        ClassGaugeBar.fillAmount = ClassExpList[ClassLv - 1] >= 0f ? Mathf.Min((float)ClassExpNow / (float)ClassExpList[ClassLv - 1], 1.0f) : 1f;
        ClassGaugeEfc.transform.localPosition = ClassGaugeBar.transform.localPosition + Vector3.right * (float)ClassGaugeBar.width * ClassGaugeBar.fillAmount;

        //レベルアップチェック
        if (isLvUpCheck && ClassLv > ClassLvPrev)
        {
            if (isLvUpCheck)
            {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_LEVELUP);
            }
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_LVUP_1, ClassLvImg.transform.position, null);
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_GAUGE_1, ClassGaugeBar.transform.position, null);

            // Advancing ClassLvPrev means the sound and effects fire once per level gained, not on
            // every update.
            ClassLvPrev = ClassLv;
        }
    }

    /// <summary>
    /// The rank counterpart of SetClassExp. RankExp is the total shown on the label, while the
    /// gauge uses the points within the rank.
    /// </summary>
    public void SetRankExp(int num, bool isLvUpCheck)
    {
        RankExp = RankExpInit + num;
        // The rank from the previous update; the effect fires only on the update where the rank
        // rises past both this value and RankLvPrev.
        int rankLvBefore = RankLv;
        this.RankLv = GetRankLv(RankExp);
        RankExpNow = GetRankExpNow(RankExp);
        RankExpNext = Mathf.Max(0, RankExpList[RankLv - 1] - RankExpNow);

        RankExpLabel.text = RankExp.ToString();

        // At max rank the next-rank label shows "-" instead of a number.
        if (PlayerStaticData.IsMaxRank())
        {
            RankExpNextLabel.text = "-";
        }
        else
        {
            RankExpNextLabel.text = RankExpNext.ToString();
        }

        if (RankExpAdd >= 0)
        {
            RankExpAddLabel.text = "+" + (RankExpAdd - num).ToString();
        }
        else
        {
            RankExpAddLabel.text = (RankExpAdd - num).ToString();
        }

        RankGaugeBar.fillAmount = Mathf.Min((float)RankExpNow / (float)RankExpList[RankLv - 1], 1.0f);
        RankGaugeEfc.transform.localPosition = RankGaugeBar.transform.localPosition + Vector3.right * (float)RankGaugeBar.width * RankGaugeBar.fillAmount;

        // isLvUpCheck gates only the sound; the gauge effect plays whenever the rank rises.
        if (RankLv > RankLvPrev && RankLv > rankLvBefore)
        {
            if (isLvUpCheck)
            {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_LEVELUP);
            }
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_GAUGE_2, RankGaugeBar.transform.position, null);
        }
    }

    /// <summary>
    /// Like SetRankExp, but the total also includes the full RankExpAdd, and the label shows the
    /// bonus still to animate.
    /// </summary>
    void SetRankExpBonus(int num)
    {
        RankExp = RankExpInit + RankExpAdd + num;
        int rankLvBefore = RankLv;
        this.RankLv = GetRankLv(RankExp);
        RankExpNow = GetRankExpNow(RankExp);
        RankExpNext = Mathf.Max(0, RankExpList[RankLv - 1] - RankExpNow);

        RankExpLabel.text = RankExp.ToString();

        if (PlayerStaticData.IsMaxRank())
        {
            RankExpNextLabel.text = "-";
        }
        else
        {
            RankExpNextLabel.text = RankExpNext.ToString();
        }

        RankExpBonusLabel.text = "+" + (RankExpBonus - num).ToString();

        RankGaugeBar.fillAmount = Mathf.Min((float)RankExpNow / (float)RankExpList[RankLv - 1], 1.0f);
        RankGaugeEfc.transform.localPosition = RankGaugeBar.transform.localPosition + Vector3.right * (float)RankGaugeBar.width * RankGaugeBar.fillAmount;

        // Unlike SetRankExp, the sound here is unconditional, and the effect sits 0.66 units right
        // of the bar.
        if (RankLv > RankLvPrev && RankLv > rankLvBefore)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_LEVELUP);
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_GAUGE_2, RankGaugeBar.transform.position + Vector3.right * 0.66f, null);
        }
    }

    /// <summary>
    /// Stops the gauge particles and replaces the animated level and exp with the values the
    /// battle-finish response returned.
    /// </summary>
    void CompleteClassExp()
    {
        ClassGaugeEfc.Stop();


        var classCharaPrm = GameMgr.GetIns().GetDataMgrIns().GetClassCharaPrm()[_selectedLeaderId];
        //通信でデータを取ったタイプ
        var battleType = GameMgr.GetIns().GetDataMgrIns().m_BattleType;
        // ROOMBATTLE reads FreeMatchFinish. TWO_PICK has no case, so it keeps the animated level
        // and the total ClassExpInit + ClassExpAdd.
        switch (battleType)
        {
            case DataMgr.BattleType.FREEBATTLE:
                {
                    ClassLv = Data.FreeMatchFinish.data.class_chara_level;
                    ClassExp = Data.FreeMatchFinish.data.class_chara_experience;
                }
                break;
            case DataMgr.BattleType.RANKBATTLE:
                {
                    ClassLv = Data.RankMatchFinish.data.class_chara_level;
                    ClassExp = Data.RankMatchFinish.data.class_chara_experience;
                }
                break;
            case DataMgr.BattleType.QUEST:
                {
                    ClassLv = Data.QuestFinish.data.class_chara_level;
                    ClassExp = Data.QuestFinish.data.class_chara_experience;
                }
                break;
            case DataMgr.BattleType.PRACTICE:
                {
                    ClassLv = Data.PracticeFinish.data.class_chara_level;
                    ClassExp = Data.PracticeFinish.data.class_chara_experience;
                }
                break;
            case DataMgr.BattleType.ROOMBATTLE:
                {
                    ClassLv = Data.FreeMatchFinish.data.class_chara_level;
                    ClassExp = Data.FreeMatchFinish.data.class_chara_experience;
                }
                break;
        }
        // Writes the final level and exp back to the leader's stored parameters.
        classCharaPrm.SetClassCharaLv(ClassLv);
        classCharaPrm.SetClassCharaExp(ClassExp);
    }

    void CompleteRankExp()
    {
        RankGaugeEfc.Stop();
    }

    void CompleteRankExpBonus()
    {
        RankGaugeEfc.Stop();
    }

    /// <summary>
    /// The level is 1 plus the number of cumulative thresholds reached, capped at ClassLvMax.
    /// Example: [100, 200, 300] with 130 passes 100 but not 300, which gives level 2.
    /// </summary>
    int GetClassLv(int num)
    {
        int lv = 1;
        int exp = 0;
        for (int i = 0; i < ClassExpList.Count; i++)
        {
            exp += ClassExpList[i];
            if (num >= exp)
            {
                lv++;
            }
            else
            {
                break;
            }
        }
        return Mathf.Min(lv, ClassLvMax);
    }

    /// <summary>
    /// Same walk as GetClassLv, except that isRankFix returns RankLvPrev, capped at RankLvMax.
    /// </summary>
    int GetRankLv(int num)
    {
        int lv = 1;
        int exp = 0;

        if (isRankFix)
        {
            lv = RankLvPrev;
        }
        else
        {
            for (int i = 0; i < RankExpList.Count; i++)
            {
                exp += RankExpList[i];
                if (num >= exp)
                {
                    lv++;
                }
                else
                {
                    break;
                }
            }
        }

        return Mathf.Min(lv, RankLvMax);
    }

    /// <summary>
    /// Subtracts successive requirements while the remainder still covers them; what is left is the
    /// exp within the current level. Example: [100, 200] with 130 leaves 30.
    /// </summary>
    int GetClassExpNow(int num)
    {
        int nowExp = num;

        for (int i = 0; i < ClassExpList.Count; i++)
        {
            if (nowExp >= ClassExpList[i])
            {
                nowExp -= ClassExpList[i];
            }
            else
            {
                break;
            }
        }
        return nowExp;
    }

    /// <summary>
    /// With isRankFix, the requirements of every rank below the fixed one are subtracted, and the
    /// result is capped above by that rank's requirement. Example: RankLv 3 with [100, 200, 300]
    /// and 700 gives 400, capped to 300, so the gauge is full.
    /// </summary>
    int GetRankExpNow(int num)
    {
        int nowExp;

        if (isRankFix)
        {
            nowExp = num;
            for (int i = 0; i < RankLv - 1; i++)
            {
                nowExp -= RankExpList[i];
            }
            nowExp = Mathf.Min(nowExp, RankExpList[RankLv - 1]);
        }
        else
        {
            nowExp = num;
            for (int i = 0; i < RankExpList.Count; i++)
            {
                if (nowExp >= RankExpList[i])
                {
                    nowExp -= RankExpList[i];
                }
                else
                {
                    break;
                }
            }
        }
        return nowExp;
    }

    /// <summary>
    /// Drops the log panel in, then slides each message in from the right, holds it, and slides it
    /// out left, about 1.7 s per message. Nothing moves for an empty list.
    /// </summary>
    IEnumerator ShowAchieveLog(List<string> textList)
    {
        int nowLabel = 0;

        if (textList.Count > 0)
        {
            iTween.MoveTo(AchieveLogPanel.gameObject, iTween.Hash("position", Vector3.zero, "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
            yield return new WaitForSeconds(0.5f);

            for (int i = 0; i < textList.Count; i++)
            {
                AchieveLogPanel.labels[nowLabel].text = textList[i];
                AchieveLogPanel.labels[nowLabel].transform.localPosition = DefaultPosDict["AchieveLogLabel"] + Vector3.right * 2000.0f;
                iTween.MoveTo(AchieveLogPanel.labels[nowLabel].gameObject, iTween.Hash("position", DefaultPosDict["AchieveLogLabel"], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
                yield return new WaitForSeconds(1.4f);
                iTween.MoveTo(AchieveLogPanel.labels[nowLabel].gameObject, iTween.Hash("position", DefaultPosDict["AchieveLogLabel"] + Vector3.left * 2000.0f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
                yield return new WaitForSeconds(0.3f);

                // Two labels alternate, 0, 1, 0 and so on, so a label can leave while the next one
                // enters.
                nowLabel++;
                if (nowLabel > 1)
                {
                    nowLabel = 0;
                }
            }

            iTween.MoveTo(AchieveLogPanel.gameObject, iTween.Hash("position", Vector3.up * 100.0f, "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
        }

        yield return new WaitForSeconds(0.0f);
    }

    /// <summary>
    /// Acts only when a Run overlay has reached its END state; taps in NONE are ignored.
    /// </summary>
    void OnClickBgBtn()
    {
        switch (resultState)
        {
            case ResultState.RANK_UP_END:
                StartCoroutine(EndRankUp());
                break;
            case ResultState.RANK_DOWN_END:
                StartCoroutine(EndRankDown());
                break;
            case ResultState.TIER_UP_END:
                StartCoroutine(EndTierUp());
                break;
        }
    }

    /// <summary>
    /// Stores the title and message and sets the window flag; nothing is shown until
    /// ShowSpecialResultInfo runs.
    /// </summary>
    public void SetSpecialResultTypeText(string title, string text)
    {
        resultTypeTitle = title;
        resultTypeMsg = text;

        resultMsgWindowFlag = true;
    }

    public void SetBattleFinishDraw()
    {
        isDraw = true;
    }

    // A battle stopped by a state mismatch shows as a draw with the report button.
    public void SetBattleFinishConsistency()
    {
        SetBattleFinishDraw();
        resultMsgReportBtnFlag = true;
    }

	/// <summary>
	/// The bar widens from 0.01 to full width in 0.2 s, then grows in height with a bounce. The
	/// message slides in from x 200 and holds 2 s. The coroutine ends right after starting the exit
	/// tweens, without waiting for them.
	/// </summary>
	public IEnumerator ShowSpecialResultInfo()
	{
		ResultInfo.labels[0].text = resultTypeMsg;
		ResultInfo.labels[0].alpha = 0.0f;
		ResultInfo.sprites[0].alpha = 0.0f;
		ResultInfo.labels[0].transform.localPosition = Vector3.right * 200.0f;
		ResultInfo.sprites[0].transform.localScale = new Vector3(0.01f, 0.1f, 1.0f);

		TweenAlpha.Begin(ResultInfo.sprites[0].gameObject, 0.2f, 1.0f);
		iTween.ScaleTo(ResultInfo.sprites[0].gameObject, iTween.Hash("scale", new Vector3(1.0f, 0.1f, 1.0f), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));
		iTween.ScaleTo(ResultInfo.sprites[0].gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "delay", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
		yield return new WaitForSeconds(0.5f);

		TweenAlpha.Begin(ResultInfo.labels[0].gameObject, 0.2f, 1.0f);
		iTween.MoveTo(ResultInfo.labels[0].gameObject, iTween.Hash("position", Vector3.zero, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
		yield return new WaitForSeconds(2.0f);

		TweenAlpha.Begin(ResultInfo.sprites[0].gameObject, 0.1f, 0.0f).delay = 0.2f;
		TweenAlpha.Begin(ResultInfo.labels[0].gameObject, 0.1f, 0.0f).delay = 0.2f;
		iTween.ScaleTo(ResultInfo.sprites[0].gameObject, iTween.Hash("scale", new Vector3(1.0f, 0.1f, 1.0f), "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
		iTween.MoveTo(ResultInfo.labels[0].gameObject, iTween.Hash("position", Vector3.left * 200.0f, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
	}

    /// <summary>
    /// Replaces the selector and handler with rank-match versions built on the stored camera. It
    /// then sets fixed exp and promotion values from the pressed button's name and runs RunUI
    /// again.
    /// </summary>
    void OnClickDebugBtn()
    {
        nextSceneSelector = new NetworkMatchNextSceneSelector(this);
        resultAnimationHandler = new RankMatchResultAnimationHandler(m_BattleCamera);
        switch (UIButton.current.name)
        {
            case "Btn1":
                GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.RANKBATTLE;
                ClassExpAdd = 50;
                RankLvPrev = 1;
                RankLv = 1;
                RankExpInit = 0;
                RankExpAdd = 200;
                RankExpBonus = 0;
                WinCount = 0;

                isPromoPrev = false;
                isPromoNow = false;
                isRankFix = false;

                isWin = true;
                StartCoroutine(resultAnimationHandler.m_resultAnimationAgent.RunUI(this, nextSceneSelector, isWin));
                break;
            case "Btn2":
                GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.RANKBATTLE;
                ClassExpAdd = 50;
                RankLvPrev = 1;
                RankLv = 1;
                RankExpInit = 0;
                RankExpAdd = 200;
                RankExpBonus = 100;
                WinCount = 12;

                isPromoPrev = false;
                isPromoNow = false;
                isRankFix = false;

                isWin = true;
                StartCoroutine(resultAnimationHandler.m_resultAnimationAgent.RunUI(this, nextSceneSelector, isWin));
                break;
            case "Btn3":
                GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.RANKBATTLE;
                ClassExpAdd = 50;
                RankLvPrev = 1;
                RankLv = 1;
                RankExpInit = 400;
                RankExpAdd = 200;
                RankExpBonus = 0;
                WinCount = 0;

                isPromoPrev = false;
                isPromoNow = false;
                isRankFix = false;

                isWin = true;
                StartCoroutine(resultAnimationHandler.m_resultAnimationAgent.RunUI(this, nextSceneSelector, isWin));
                break;
            case "Btn4":
                GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.RANKBATTLE;
                ClassExpAdd = 50;
                RankLvPrev = 2;
                RankLv = 2;
                RankExpInit = 600;
                RankExpAdd = -200;
                RankExpBonus = 0;
                WinCount = 0;

                isPromoPrev = false;
                isPromoNow = false;
                isRankFix = false;

                isWin = false;
                StartCoroutine(resultAnimationHandler.m_resultAnimationAgent.RunUI(this, nextSceneSelector, isWin));
                break;
            case "Btn5":
                GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.RANKBATTLE;
                ClassExpAdd = 50;
                RankLvPrev = 1;
                RankLv = 1;
                RankExpInit = 400;
                RankExpAdd = 200;
                RankExpBonus = 0;
                WinCount = 0;

                isPromoPrev = false;
                isPromoNow = true;
                isRankFix = true;

                isWin = true;
                StartCoroutine(resultAnimationHandler.m_resultAnimationAgent.RunUI(this, nextSceneSelector, isWin));
                break;
            // Btn6 sets only the promotion flags and reuses whatever exp and rank values the
            // fields already hold.
            case "Btn6":
                GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.RANKBATTLE;
                isPromoPrev = true;
                isPromoNow = true;
                isRankFix = true;

                isWin = true;
                StartCoroutine(resultAnimationHandler.m_resultAnimationAgent.RunUI(this, nextSceneSelector, isWin));
                break;
            case "Btn7":
                GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.RANKBATTLE;
                ClassExpAdd = 50;
                RankLvPrev = 1;
                RankLv = 1;
                RankExpInit = 500;
                RankExpAdd = 200;
                RankExpBonus = 0;
                WinCount = 0;

                isPromoPrev = true;
                isPromoNow = false;
                isRankFix = false;

                isWin = true;
                StartCoroutine(resultAnimationHandler.m_resultAnimationAgent.RunUI(this, nextSceneSelector, isWin));
                break;
            case "Btn8":
                GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.RANKBATTLE;
                ClassExpAdd = 50;
                RankLvPrev = 1;
                RankLv = 1;
                RankExpInit = 500;
                RankExpAdd = 0;
                RankExpBonus = 0;
                WinCount = 0;

                isPromoPrev = true;
                isPromoNow = false;
                isRankFix = true;

                isWin = false;
                StartCoroutine(resultAnimationHandler.m_resultAnimationAgent.RunUI(this, nextSceneSelector, isWin));
                break;
            // Btn9 runs only the achievement log with three fixed messages.
            case "Btn9":
                List<string> newLogTextList = new List<string>();
                newLogTextList.Add("アチーブメント　ビショップのレベルを100にするを達成しました");
                newLogTextList.Add("アチーブメント　エルフのレベルを100にするを達成しました");
                newLogTextList.Add("アチーブメント　ロイヤルのレベルを100にするを達成しました");
                StartCoroutine(ShowAchieveLog(newLogTextList));
                break;
        }

        // The rank icon is reset to RankLvPrev after whichever branch ran, including Btn9.
        RankIcon.mainTexture = Toolbox.ResourcesManager.LoadObject<Texture>(Toolbox.ResourcesManager.GetAssetTypePath(RankLvPrev.ToString("00"), ResourcesManager.AssetLoadPathType.RankIcon_256_256, true), true, false);
    }
}
