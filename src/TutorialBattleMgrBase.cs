/*
 * Drives a scripted tutorial battle on top of the regular battle manager. The constructor loads
 * the images and effect prefabs listed in the master tutorial rows, then wires player input events
 * and sets up both decks. Each player turn dequeues one TutorialSingleTurnActions from
 * playerActions, and currentAction holds the single step the player may take; card permission
 * checks compare that step's type and target card IDs against each card the player touches. When
 * an input event matches the step's type, ExecuteTutorialAction runs its success callbacks and
 * moves to the next step, whose become-current callbacks show arrows, finger taps or popups.
 * Popups read the master rows in order through TutorialPopupCount, and the arrow and finger
 * effects are tracked in TutoEffectList so retire, skip and disposal can hide, stop or destroy
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cute;
using UnityEngine;
using Wizard;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
using Wizard.BattleMgr;
using DebugSys = Cute.DebugManager;
using Wizard.Battle.Tutorial;
/// <summary>
/// Concrete tutorials must supply TutorialNumber, the class and skin IDs and both decks; they may
/// override the hand and action factories, which otherwise return empty collections.
/// </summary>
public abstract class TutorialBattleMgrBase : BattleMgrBase
{
    /// <summary>
    /// One entry per player turn, consumed front to back by SetupNextTurnActions; once it is empty,
    /// currentTurnActions becomes null at the next turn start.
    /// </summary>
    protected Queue<TutorialSingleTurnActions> playerActions;

    /// <summary>
    /// Turn script currently being walked; GetNextTutorialAction pulls steps from it, so it must be
    /// set whenever a step is executed.
    /// </summary>
    protected TutorialSingleTurnActions currentTurnActions;
    /// <summary>
    /// The single step the player may perform now; null means no step is pending, which makes every
    /// card play, attack and select check return false and lets the turn end immediately.
    /// </summary>
    protected TutorialAction currentAction;

    /// <summary>
    /// Tutorial numbers above this count are story tutorials; their image names are numbered from
    /// TutorialNumber minus this count, so tutorial 5 uses class index 2.
    /// </summary>
    private const int REGULAR_TUTORIALS_COUNT = 3;
    
    /// <summary>
    /// Index of the next master tutorial row to show; CreateTutorialDialog reads row
    /// TutorialPopupCount and then increments it, so popups must be opened in the same order as the
    /// rows.
    /// </summary>
    protected int TutorialPopupCount;
    /// <summary>
    /// Counts popups that carry an image (every type except D) and gives the 1-based image number;
    /// it has to stay in step with tutorialImageIndex in LoadTutorialResources so the loaded file
    /// names line up.
    /// </summary>
    protected int TutorialImageCount;
    /// <summary>
    /// Asset paths queued for download in LoadTutorialResources and released as one group in
    /// DisposeBattleGameObj.
    /// </summary>
    protected List<string> TutorialDownloadPath;
    /// <summary>
    /// Skip button parented to the UI camera; it starts hidden and is disabled while spell
    /// selection and the detail-panel evolve chain are pending.
    /// </summary>
    protected UIButton TutoSkipBtn;
    protected ResourcesManager ResourceMgr;
    /// <summary>
    /// Set when the player retires or confirms skip; once true, the Show helpers and delayed
    /// tutorial popups do nothing, so no new guidance appears during the end sequence.
    /// </summary>
    public bool wasTutorialMissionFailed;
    /// <summary>
    /// Arrow and finger effects started by the Show helpers, without duplicates; used to hide them
    /// on retire, stop them on skip and destroy them on disposal.
    /// </summary>
    protected List<Effect> TutoEffectList = new List<Effect>();
    /// <summary>
    /// Layer indexes cached once and used to move follow-style tap effects over the UI or back to
    /// the battle layer.
    /// </summary>
    private readonly int tapEffectUILayer;
    private readonly int tapEffectBattleLayer;

    /// <summary>
    /// Order matters here: the touch control and action queue exist before resources load, while
    /// the action events and decks are only set up in the load callback after the asset group has
    /// finished.
    /// </summary>
    public TutorialBattleMgrBase(IBattleMgrContentsCreator contentsCreator) : base(contentsCreator)
    {
        TouchControl = CreateTouchControl();
        GameMgr.GetIns().m_BattleCtrlIns = new BattleControl();
        currentTurnActions = null;
        currentAction = null;

        // This subclass factory runs inside the base constructor, so an override cannot rely on
        // the subclass constructor body having run yet.
        playerActions = CreatePlayerActions();
        
        tapEffectUILayer = LayerMask.NameToLayer("SystemUI");
        tapEffectBattleLayer = LayerMask.NameToLayer("Loading");
        // The callback is invoked from the completion handler passed to the asset group load in
        // LoadTutorialResources.
        LoadTutorialResources(() =>
        {
            SetupTutorialActionEvents();
            InitializeDeck();
        });
    }
    
    /// <summary>
    /// Example: tutorial 3 is regular, tutorial 4 and above are story tutorials.
    /// </summary>
    private bool IsStoryTutorial { get { return TutorialNumber > REGULAR_TUTORIALS_COUNT; } }
    
    public Action OnMulliganDragStart { get; protected set; }
    public Action OnMulliganDragCancel { get; protected set; }
    public Func<VfxBase> OnMulliganDragSuccess { get; protected set; }

    /// <summary>
    /// Key into Data.Master.TutorialDictionary; it selects which popup rows and asset names are
    /// used.
    /// </summary>
    public abstract int TutorialNumber { get; }
    protected abstract int PlayerClassID { get; }
    protected abstract int EnemyClassID { get; }
    protected abstract int EnemySkinID { get; }

    protected abstract List<int> CreatePlayerDeck();
    protected abstract List<int> CreateEnemyDeck();

    public override int MaxDeckCount
    {
        get { return 30; }
    }

    /// <summary>
    /// Virtual so a tutorial can supply a different touch controller; it is called from the
    /// constructor before playerActions is created.
    /// </summary>
    protected virtual OldTouchControl CreateTouchControl()
    {
        return new TutorialTouchControl(this, m_BattleCamera, m_BackGround);
    }

    /// <summary>
    /// Story tutorials turn the menu button on just long enough to set its sprite alpha to zero,
    /// then hide it and make the options button unpressable; ShowMenuButton later restores it. Both
    /// kinds then queue the opening phase behind any running sequential effects.
    /// </summary>
    public override void StartOpening(int FirstAttack)
    {
        if (IsStoryTutorial)
        {
            m_BtlUIContainer.GetComponent<BattleUIContainer>().ButtonControl.isBattleMenuOptionsButtonPressable = false;
            MenuButtonObject.SetActive(true);
            MenuButtonObject.GetComponentInChildren<UISprite>().alpha = 0;
            MenuButtonObject.SetActive(false);//message send時に表示する
        }

        VfxBase OpeningPhase = ChangePhase(PhaseCreator.CreateOpeningPhase());

        VfxMgr.RegisterSequentialVfx(OpeningPhase);
    }

    /// <summary>
    /// Counterpart to the story setup in StartOpening: re-activates the menu button at full alpha.
    /// </summary>
    protected void ShowMenuButton()
    {
        MenuButtonObject.SetActive(true);
        MenuButtonObject.GetComponentInChildren<UISprite>().alpha = 1;
    }

    /// <summary>
    /// Deck-out on either side plays that side's deck-out effect followed by the defeat of that
    /// class, in sequence.
    /// </summary>
    protected override void SetupEvent()
    {
        base.SetupEvent();

        BattlePlayer.OnShortageDeck +=
            () =>
            {
                SequentialVfxPlayer vfxPlayer = SequentialVfxPlayer.Create();
                vfxPlayer.Register(new PlayerDeckOutVfx(BattlePlayer, this));
                vfxPlayer.Register(DeadClass(true));
                return vfxPlayer;
            };
        BattleEnemy.OnShortageDeck +=
            () =>
            {
                SequentialVfxPlayer vfxPlayer = SequentialVfxPlayer.Create();
                vfxPlayer.Register(new EnemyDeckOutVfx(BattleEnemy, this));
                vfxPlayer.Register(DeadClass(false));
                return vfxPlayer;
            };

        // Chains turns: the player's turn-end finish starts the opponent's turn and the enemy's
        // turn-end finish starts the player's.
        BattlePlayer.OnTurnEndFinish += ControlTurnStartOpponent;
        BattleEnemy.OnTurnEndFinish += ControlTurnStart;
    }

    /// <summary>
    /// Retiring marks the tutorial failed, hides every tracked tutorial effect and closes any open
    /// dialog so no popup stays up into the result flow.
    /// </summary>
    public override void SetupBattlePlayersEvent()
    {
        base.SetupBattlePlayersEvent();

        BattlePlayer.PlayerBattleView.OnRetire += () =>
        {
            wasTutorialMissionFailed = true;
            DisableAllTutorialEffects();
            CloseCurrentDialog();
        };
    }

    /// <summary>
    /// Ignores null and effects already tracked, so repeated Show calls that return the same effect
    /// add it only once.
    /// </summary>
    protected void AddTutorialEffectToList(Effect effect)
    {
        if (effect == null || TutoEffectList.Contains(effect))
        {
            return;
        }

        TutoEffectList.Add(effect);
    }

    /// <summary>
    /// Only deactivates the objects; they stay in TutoEffectList so disposal can still destroy
    /// them.
    /// </summary>
    protected void DisableAllTutorialEffects()
    {
        for (int i = 0; i < TutoEffectList.Count; i++)
        {
            TutoEffectList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tears down what this class created: the skip button, each tracked effect and the loaded
    /// asset group. TutoSkipBtn is set to null at the end, so it must not be used after this runs.
    /// </summary>
    public override void DisposeBattleGameObj()
    {
        base.DisposeBattleGameObj();

        //チュートリアルボタン関係の削除
        UnityEngine.Object.Destroy(TutoSkipBtn.gameObject);
        //Resourcesで動的に作りだしたObjectの削除
        for (int i = 0; i < TutoEffectList.Count; i++)
        {
            // Each effect is stopped and removed from the effect manager's list before its object
            // is destroyed, so the manager keeps no reference to it.
            TutoEffectList[i].Stop();

            GameMgr.GetIns().GetEffectMgrIns().m_Effect.Remove(TutoEffectList[i]);
            UnityEngine.Object.Destroy(TutoEffectList[i].gameObject);
        }

        //リソースの削除
        ResourceMgr.RemoveAssetGroup(TutorialDownloadPath);
        // Both lists are emptied after the assets and effects are released.
        TutorialDownloadPath.Clear();
        TutoEffectList.Clear();

        TutoSkipBtn = null;
    }
    
    /// <summary>
    /// Creates the hidden skip button, builds the list of images and effect prefabs from the master
    /// tutorial rows, loads the common tutorial effect data, then starts the group load and calls
    /// callback when it completes.
    /// </summary>
    private void LoadTutorialResources(Action callback)
    {
        ResourceMgr = Toolbox.ResourcesManager;
        TutorialDownloadPath = new List<string>();

        //リソースロードの前に一番先に
        TutorialPopupCount = 0;
        TutorialImageCount = 0;

        //チュートリアルスキップボタンの追加
        GameMgr.GetIns().GetPrefabMgrIns().Load("Prefab/UI/Tutorial/BtnSkipTutorial");
        // The skip button is parented to the UI manager's camera but its anchor is given the UI
        // container camera.
        TutoSkipBtn = NGUITools.AddChild(UIManager.GetInstance().getCamera().gameObject,
                                                GameMgr.GetIns().GetPrefabMgrIns().Get("Prefab/UI/Tutorial/BtnSkipTutorial")).GetComponent<UIButton>();
        TutoSkipBtn.GetComponent<UIAnchor>().uiCamera = GameMgr.GetIns().GetGameObjMgrIns().GetUIContainerCam();
        TutoSkipBtn.gameObject.SetActive(false);
        // Clears any handlers already on the button so only the confirmation dialog below runs on
        // click.
        TutoSkipBtn.onClick.Clear();
        // Clicking blocks touch and opens a confirmation dialog; OK stops the tutorial and starts
        // the game-end sequence, while every other way of closing just restores touch.
        TutoSkipBtn.onClick.Add(new EventDelegate(delegate
            {
                BattlePlayer.PlayerBattleView.SetTouchable(false);
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);

                SystemText systemText = Data.SystemText;
                DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
                dialog.SetTitleLabel(systemText.Get("Tutorial_0008")); 
                dialog.SetText(systemText.Get("Tutorial_0009"), false); 
                dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
                dialog.SetButtonText(
                    systemText.Get("Dia_Tutorial_001_Button")
                    , null
                    , null);
                EventDelegate okDelegate = new EventDelegate(() =>
                {
                    StopTutorial();
                    BattleMgrBase.GetIns().InitiateGameEndSequence(true);
                    BattlePlayer.PlayerBattleView.SetTouchable(true);
                });
                EventDelegate cancelDelegate = new EventDelegate(() =>　{ BattlePlayer.PlayerBattleView.SetTouchable(true); });                
                // The same cancel delegate fills all three non-OK slots, so any dismissal other
                // than OK restores input.
                dialog.SetButtonDelegate(okDelegate, cancelDelegate,cancelDelegate,cancelDelegate);
                // Depth 2000 keeps the skip dialog above tutorial popups, which use panel depths
                // 1000 and 1001.
                dialog.SetPanelDepth(2000);
            }
        ));

        //ダウンロードとロードが必要なリソースパスをそのDictionaryに登録していく 
        int tutorialImageIndex = 1;
        // Only rows that are not type D get an image and effects; tutorialImageIndex counts just
        // those rows, so rows of types A, D, B give images numbered 1 and 2. CreateTutorialDialog
        // numbers images the same way.
        for(int i = 0; i < Data.Master.TutorialDictionary[TutorialNumber].Count; i++)
        {
            Tutorial tutorial = Data.Master.TutorialDictionary[TutorialNumber][i];
            if (tutorial.popup_type != Tutorial.POPUP_TYPE.TutorialPopupTypeD)
            {
                if (IsStoryTutorial)
                {
                    // Story image names use the class index, e.g. tutorial 5 with its second
                    // imaged row gives tutorial_how_to_class_2_2.
                    TutorialDownloadPath.Add(ResourceMgr.GetAssetTypePath(string.Format("tutorial_how_to_class_{0}_{1}", TutorialNumber - REGULAR_TUTORIALS_COUNT, tutorialImageIndex),
                                                                      ResourcesManager.AssetLoadPathType.StoryTutorial, false));
                    
                    // Each effect path listed on the row is queued with the same asset type as its
                    // image.
                    for (int j = 0; j < tutorial.effect_path.Count; j++)
                    {
                        TutorialDownloadPath.Add(ResourceMgr.GetAssetTypePath(tutorial.effect_path[j],
                                                                          ResourcesManager.AssetLoadPathType.StoryTutorial, false));
                    }
                }
                else
                {
                    // Regular image names use the tutorial number directly, e.g. tutorial 2 with
                    // its first imaged row gives tutorial_how_to_battle_2_1.
                    TutorialDownloadPath.Add(ResourceMgr.GetAssetTypePath(string.Format("tutorial_how_to_battle_{0}_{1}", TutorialNumber, tutorialImageIndex),
                                                                              ResourcesManager.AssetLoadPathType.Tutorial, false));
					for (int j = 0; j < tutorial.effect_path.Count; j++) {
						TutorialDownloadPath.Add(ResourceMgr.GetAssetTypePath (
							tutorial.effect_path [j],
							ResourcesManager.AssetLoadPathType.Tutorial, false));
					}
                }

                tutorialImageIndex++;
            }
        }
        GameMgr.GetIns().GetEffectMgrIns().InitCommonEffect("Json/EffectTutorialData", true, false, false);

        // When the whole group has loaded, the completion lambda logs and runs callback, which is
        // what triggers SetupTutorialActionEvents and InitializeDeck.
        ResourceMgr.StartCoroutine_LoadAssetGroupAsync(TutorialDownloadPath, 
                                                                () =>
                                                                {
                                                                    Toolbox.DebugManager.Log("Download and load finished");
                                                                    callback();
                                                                },
                                                                true);
    }

    /// <summary>
    /// Used by the skip confirmation: setting the failed flag first makes delayed popups and the
    /// Show helpers no-ops, then the skip button and open dialog go away and each tracked effect is
    /// stopped.
    /// </summary>
    private void StopTutorial()
    {
        wasTutorialMissionFailed = true;
        DisableSkipAndCloseCurrentDialog();

        // Stops tutorial effects
        for (int i = 0; i < TutoEffectList.Count; i++)
        {
            TutoEffectList[i].Stop();
        }
    }

    /// <summary>
    /// Hides the skip button and closes whatever dialog the UI manager reports as open.
    /// </summary>
    protected void DisableSkipAndCloseCurrentDialog()
    {
        TutoSkipBtn.gameObject.SetActive(false);
        CloseCurrentDialog();
    }

    /// <summary>
    /// Does nothing when no dialog is open; otherwise closes it without a button selection.
    /// </summary>
    private void CloseCurrentDialog()
    {
        DialogBase nowOpenDialog = UIManager.GetInstance().NowOpenDialog;
        if (nowOpenDialog != null)
        {
            nowOpenDialog.CloseWithoutSelect();
        }
    }

    /// <summary>
    /// Adds tutorial gates on top of the base card events: play, attack and evolve need
    /// currentAction to be of that type and to name this card as targetCardID1, while being
    /// attacked checks targetCardID2. With no current step all of them are refused.
    /// </summary>
    public override void SetupCardEvent(BattleCardBase card)
    {
        base.SetupCardEvent(card);
        
        card.OnCheckCanPlay += () => IsCardSelectableDuringCurrentAction(card, TutorialAction.ActionType.PLAY);
        card.OnCheckCanAttack += () => IsCardSelectableDuringCurrentAction(card, TutorialAction.ActionType.ATTACK);
        card.OnCheckCanBeAttacked += () => IsCardTargetableDuringCurrentAction(card, TutorialAction.ActionType.ATTACK);
        // Selection is allowed for either select type when the card matches targetCardID1.
        card.OnCheckCanBeSelected += () => currentAction != null 
                                            && (currentAction.actionType == TutorialAction.ActionType.SELECT_SELF || currentAction.actionType == TutorialAction.ActionType.SELECT_ENEMY)
                                            && currentAction.targetCardID1 == card.BaseParameter.BaseCardId;

        // Detail view has the opposite default: it is allowed with no current step or any step
        // other than OPEN_DETAIL, and limited to the target card only while an OPEN_DETAIL step is
        // pending.
        card.OnCheckCanShowDetail += () => currentAction == null 
                                            || (currentAction.actionType != TutorialAction.ActionType.OPEN_DETAIL || currentAction.targetCardID1 == card.BaseParameter.BaseCardId);

        card.OnCheckCanEvolve += () => IsCardSelectableDuringCurrentAction(card, TutorialAction.ActionType.EVOLVE_OPEN_DIALOGUE);
    }

    /// <summary>
    /// Routes through the tutorial version, which receives the base setup as a callback.
    /// </summary>
    protected override void SetupInstantEndTurnConditions()
    {
        SetupTutorialInstantEndTurnConditions(() => base.SetupInstantEndTurnConditions());
    }

    /// <summary>
    /// The enemy follows the scripted queue from CreateEnemyActions through EnemyAITutorial.
    /// </summary>
    public override void SetupEnemyAI()
    {
        m_EnemyAI = new EnemyAITutorial(CreateEnemyActions());
        BattleEnemy.EnableEnemyAI = true;
    }

    /// <summary>
    /// True only when a step is pending and its type matches; no step gives false.
    /// </summary>
    public virtual bool IsActionTypeExecutable(TutorialAction.ActionType actionTypeToCompare)
    {
        if (currentAction == null) { return false; }
        return currentAction.actionType == actionTypeToCompare;
    }

    /// <summary>
    /// Compares against the card's base card ID, so any card sharing that base ID qualifies.
    /// </summary>
    public virtual bool IsCardSelectableDuringCurrentAction(BattleCardBase card, TutorialAction.ActionType actionType)
    {
        if (currentAction == null) { return false; }
        return currentAction.actionType == actionType && currentAction.targetCardID1 == card.BaseParameter.BaseCardId;
    }

    /// <summary>
    /// Same check against targetCardID2, the card being acted upon rather than the acting card.
    /// </summary>
    protected virtual bool IsCardTargetableDuringCurrentAction(BattleCardBase card, TutorialAction.ActionType actionType)
    {
        if (currentAction == null) { return false; }
        return currentAction.actionType == actionType && currentAction.targetCardID2 == card.BaseParameter.BaseCardId;
    }

    /// <summary>
    /// Queues the popup behind running sequential effects instead of showing it at once.
    /// </summary>
    protected void DisplayTutorialPopup(float timeBeforePopupIsDisplayed, Action onCloseAction = null)
    {
        VfxBase tutorialPopupCreationVfx = CreateTutorialPopupVfx(timeBeforePopupIsDisplayed, onCloseAction);
        VfxMgr.RegisterSequentialVfx(tutorialPopupCreationVfx);
    }

    /// <summary>
    /// Default half-second delay with no close action.
    /// </summary>
    protected VfxBase CreateTutorialPopupVfx()
    {
        return CreateTutorialPopupVfx(0.5f, null);
    }

    /// <summary>
    /// The failed flag is read when the wait ends, not when the effect is built, so a retire or
    /// skip during the delay cancels the popup.
    /// </summary>
    protected VfxBase CreateTutorialPopupVfx(float timeBeforePopupIsDisplayed, Action onCloseAction = null)
    {
        WaitVfx waitBeforePopup = new WaitVfx(timeBeforePopupIsDisplayed);
        InstantVfx showPopup = new InstantVfx(() =>
        {
            if (wasTutorialMissionFailed) { return; }
            CreateTutorialDialog(onCloseAction);
        });
        return new SequentialVfxPlayer(waitBeforePopup, showPopup);
    }

    /// <summary>
    /// Queues the rewards popup behind running sequential effects.
    /// </summary>
    protected void DisplayTutorialRewardsPopup(float timeBeforePopupIsDisplayed)
    {
        VfxBase tutorialRewardsPopupCreationVfx = CreateTutorialRewardsPopupVfx(timeBeforePopupIsDisplayed);
        VfxMgr.RegisterSequentialVfx(tutorialRewardsPopupCreationVfx);
    }

    /// <summary>
    /// Unlike the normal popup this does not check the failed flag; closing it sends the
    /// tutorial-finish request and, on success, runs OnRequestTutorialFinish.
    /// </summary>
    protected VfxBase CreateTutorialRewardsPopupVfx(float timeBeforePopupIsDisplayed)
    {
        WaitVfx waitBeforePopup = new WaitVfx(timeBeforePopupIsDisplayed);
        InstantVfx showPopup = new InstantVfx(() =>
        {
            CreateTutorialDialog(() =>
            {
                var tutorialFinish = new LoadTask();
                tutorialFinish.SetParameter();
                // The request is started as a coroutine on the battle coroutine host; failures go
                // to the shared BaseTask handlers.
                BattleCoroutine.GetInstance().StartCoroutine(Toolbox.NetworkManager.Connect(tutorialFinish, OnRequestTutorialFinish,
                                                                       BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode));
            });
        });
        return new SequentialVfxPlayer(waitBeforePopup, showPopup);
    }

    /// <summary>
    /// Two-stage hookup: only when this step becomes current is a reward-check handler added to the
    /// battle result control, which then shows the next popup and ends the battle into the Scenario
    /// view when it closes.
    /// </summary>
    protected void SetupStoryAfterWinPopupAction(TutorialAction tutorialAction)
    {
        tutorialAction.OnBecomeCurrentAction += () =>
        {
            m_BattleResultControl.OnRewardCheck += () =>
            {
                CreateTutorialDialog(() =>
                {
                    GameMgr.GetIns().GetBattleCtrlIns().BattleEnd(UIManager.ViewScene.Scenario, null);
                });
            };
        };
    }

    /// <summary>
    /// On success: rebuilds the first scene, shows an in-scene loading screen, and after the fade
    /// closes ends the battle, destroys the area-select view, resets its selection statics and
    /// switches to the Scenario view.
    /// </summary>
    private void OnRequestTutorialFinish(NetworkTask.ResultCode successcode)
    {
        ToolboxGame.SetUp.BuildFirstScene();
        UIManager.GetInstance().createInSceneLoading(false, false, true);
        UIManager.GetInstance().CreatFadeClose(() =>
        {
            GameMgr.GetIns().GetBattleCtrlIns().BattleEnd();

            UIManager.GetInstance().DestroyView(UIManager.ViewScene.AreaSelect);
            AreaSelectUI.SELECT_QUEST_ID = 0;
            AreaSelectUI.SELECT_CHAPTER = 0;
            AreaSelectUI.SELECT_QUEST_BEFORE_AFTER_INT = 3;
            UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Scenario);
        });
    }

    /// <summary>
    /// Builds the popup for the next master row: blocks touch, adds the prefab named after the
    /// row's popup type, loads the matching image and effect prefabs and fills the labels. Closing
    /// through OK or without a selection restores touch, completes a pending POPUP step and then
    /// runs onCloseAction.
    /// </summary>
    protected DialogBase CreateTutorialDialog(Action onCloseAction)
    {
        BattlePlayer.PlayerBattleView.SetTouchable(false);
        BattlePlayer.PlayerBattleView.HideDetailPanel();
        SystemText systemText = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
		// Panel depths 1000 and 1001 put popups below the skip dialog at 2000, with the back view
		// under the window.
		dialog.GetComponent<UIPanel> ().depth = 1001;
		dialog.backView.GetComponent<UIPanel> ().depth = 1000;
        dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        Action onCloseWindowAction = () =>
        {
            BattlePlayer.PlayerBattleView.SetTouchable(true);
            // Only advances when the pending step is POPUP; otherwise closing just restores input
            // before onCloseAction runs.
            ExecuteTutorialAction(TutorialAction.ActionType.POPUP);
            Cute.EventExtension.Call(onCloseAction);
        };
        EventDelegate okDelegate = new EventDelegate(() => { onCloseWindowAction.Invoke(); });
        // All three button slots share the same OK delegate.
        dialog.SetButtonDelegate(okDelegate, okDelegate, okDelegate);
        dialog.onCloseWithoutSelect += onCloseWindowAction;
        dialog.WindowSprite.gameObject.tag = "BattleUI";

        // The row is read before the increment, so the first popup uses row 0.
        Tutorial tutorial = Data.Master.TutorialDictionary[TutorialNumber][TutorialPopupCount];
        TutorialPopupCount++;
        dialog.SetTitleLabel(tutorial.popup_title);

        // The prefab path uses the enum name, e.g. Prefab/UI/Tutorial/TutorialPopupTypeA.
        string tutoNguiPath = string.Format("Prefab/UI/Tutorial/{0}", tutorial.popup_type);
        GameMgr.GetIns().GetPrefabMgrIns().Load(tutoNguiPath);
        NguiObjs tutoNgui = NGUITools.AddChild(dialog.gameObject
            , GameMgr.GetIns().GetPrefabMgrIns().Get(tutoNguiPath)).GetComponent<NguiObjs>();

        Texture tutoImage = null;

        // Type D is a small text-only dialog; the other types are medium with an image.
        if (tutorial.popup_type != Tutorial.POPUP_TYPE.TutorialPopupTypeD)
        {
            dialog.SetSize(DialogBase.Size.M);

            // Incremented before use, so the first imaged popup loads image 1, matching the
            // download numbering.
            TutorialImageCount++;
            string tutoImagePath = null;
            if (IsStoryTutorial)
            {
                tutoImagePath = Toolbox.ResourcesManager.GetAssetTypePath(string.Format("tutorial_how_to_class_{0}_{1}", TutorialNumber - REGULAR_TUTORIALS_COUNT, TutorialImageCount),
                                                            ResourcesManager.AssetLoadPathType.StoryTutorial, true);
            }
            else
            {
                tutoImagePath = Toolbox.ResourcesManager.GetAssetTypePath(string.Format("tutorial_how_to_battle_{0}_{1}", TutorialNumber, TutorialImageCount),
                                                            ResourcesManager.AssetLoadPathType.Tutorial, true);
            }

            tutoImage = Toolbox.ResourcesManager.LoadObject<Texture>(tutoImagePath, true, false);

            //エフェクト表示リスト
            int counter = 0;
            List<GameObject> EffectObjList = new List<GameObject>();
            
            // Effects are added until the first empty path; each one consumes two effect_position
            // entries as x and y, so three effects read entries 0 to 5.
            for (int i = 0; i < tutorial.effect_path.Count; i++)
            {
                //パスがなかったら、抜ける
                if (string.IsNullOrEmpty(tutorial.effect_path[i]))
                {
                    break;
                }
                
                ResourcesManager.AssetLoadPathType resourceType = IsStoryTutorial ? ResourcesManager.AssetLoadPathType.StoryTutorial : ResourcesManager.AssetLoadPathType.Tutorial;

                string effectObjPath = Toolbox.ResourcesManager.GetAssetTypePath(tutorial.effect_path[i], resourceType, true);
                
                //動的にオブジェクトを追加する
                GameObject effectTutorial = NGUITools.AddChild(tutoNgui.textures[0].gameObject
                , Toolbox.ResourcesManager.LoadObject<GameObject>(effectObjPath, true, false));
                
                //暫定で（エフェクトの位置はturtorialData.jsonの情報が間違っていたり、エフェクトやチュートリアルの画像が頻繁に変わるのでということで）
                effectTutorial.transform.localPosition = new Vector3((int.Parse(tutorial.effect_position[counter++])), (int.Parse(tutorial.effect_position [counter++])), -1);

                effectTutorial.SetActive(true);
                // Every child is moved to the SystemUI layer, the same layer used for UI-side tap
                // effects.
                MotionUtils.SetLayerAll(effectTutorial, LayerMask.NameToLayer("SystemUI"));

                Renderer[] effectTutorialRenderer = effectTutorial.GetComponentsInChildren<Renderer>();
                for (int j = 0; j < effectTutorialRenderer.Count(); j++)
                {
                    // For objects whose name contains loop, each renderer's ParticleSystem gets
                    // start size 1; every renderer is put on the UI sorting layer.
                    if (effectTutorial.name.IndexOf("loop") > -1)
                    {
                        effectTutorialRenderer[j].GetComponent<ParticleSystem>().startSize = 1f;
                    }
                    effectTutorialRenderer[j].sortingLayerName = "UI";
                }

                EffectObjList.Add(effectTutorial);
            }
           
            // Once SetUIParticleShader calls back, each effect object is activated again.
            if (EffectObjList.Count > 0)
            {
                //エフェクトの描画順の調整がリストに追加された順になるのでソートせずそのまま引数に渡す
                GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(EffectObjList, () =>
                {
                    for (int j = 0; j < EffectObjList.Count; j++)
                    {
                        EffectObjList[j].SetActive(true);
                    }
                });
            }
            
        }
        else
        {
            dialog.SetSize(DialogBase.Size.S);
        }
        // Types A and C fill one label, B fills three, and D fills one label and no texture.
        switch (tutorial.popup_type)
        {
            case Tutorial.POPUP_TYPE.TutorialPopupTypeA:
                tutoNgui.textures[0].mainTexture = tutoImage;
                tutoNgui.labels[0].text = tutorial.text1;
                break;
            case Tutorial.POPUP_TYPE.TutorialPopupTypeB:
                tutoNgui.textures[0].mainTexture = tutoImage;
                tutoNgui.labels[0].text = tutorial.text1;
                tutoNgui.labels[1].text = tutorial.text2;
                tutoNgui.labels[2].text = tutorial.text3;
                break;
            case Tutorial.POPUP_TYPE.TutorialPopupTypeC:
                tutoNgui.textures[0].mainTexture = tutoImage;
                tutoNgui.labels[0].text = tutorial.text1;
                break;
            case Tutorial.POPUP_TYPE.TutorialPopupTypeD:
                tutoNgui.labels[0].text = tutorial.text1;
                break;
        }

        return dialog;
    }

    /// <summary>
    /// The nice effect starts at the UI-camera position matching the given battle-space point; it
    /// is not added to TutoEffectList.
    /// </summary>
    protected void DisplayNiceAnimation(Vector3 spawnPosition)
    {
        Vector3 convertedSpawnPosition = ConvertBattleCameraToUICameraCoordinates(spawnPosition);
        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_TUTORIAL_NICE_1, convertedSpawnPosition, Quaternion.identity);
    }

    /// <summary>
    /// Example: a point at the centre of the battle camera's view gives viewport x and y of 0.5 and
    /// maps to the centre of the UI camera's view, with z carried over as the distance from the UI
    /// camera.
    /// </summary>
    private Vector3 ConvertBattleCameraToUICameraCoordinates(Vector3 worldPosition)
    {
        //GameMgrでのカメラと、UIManagerで管理されているUIカメラとの座標変換(ViewportPointはワールド座標系を0-1で相対的に表しているので、共通して使える)
        Vector3 convertedPosition = worldPosition;
        convertedPosition = m_BattleCamera.m_Camera.WorldToViewportPoint(convertedPosition);
        convertedPosition = UIManager.GetInstance().getCamera().ViewportToWorldPoint(convertedPosition);
        return convertedPosition;
    }

    /// <summary>
    /// Makes a step that completes itself: when it becomes current, its Func returns an effect that
    /// executes the WAIT step.
    /// </summary>
    protected void SetUpWaitAction(TutorialAction TutorialAction)
    {
        TutorialAction.OnBecomeCurrentActionFunc += () => WaitActionVfx();
    }

    protected VfxBase WaitActionVfx()
    {
        // The WAIT step only succeeds when this instant effect is played, not when it is created.
        return InstantVfx.Create( () => ExecuteTutorialAction(TutorialAction.ActionType.WAIT) );
    }

    /// <summary>
    /// Full drag guidance: an arrow from card 1 toward card 2 when the step becomes current, hidden
    /// during the drag, shown again on cancel, and on success replaced by the nice effect at card
    /// 2, or card 1 when card 2 is null.
    /// </summary>
    protected void SetUpArrowAnimationEvents(TutorialAction tutorialAction, bool setupHandCardEvents = false, EffectMgr.EffectType arrowType = EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1)
    {
        tutorialAction.OnBecomeCurrentAction += () =>
        {
            ShowArrowAnimation(tutorialAction.targetCardObject1, tutorialAction.targetCardObject2, arrowType);
        };

        tutorialAction.OnActionSuccess += () =>
        {
            HideArrowAnimation(tutorialAction.targetCardObject1, arrowType);
            
            GameObject targetCardObject = tutorialAction.targetCardObject1;
            GameObject targetCardObject2 = tutorialAction.targetCardObject2;
            Vector3 cardPosition = targetCardObject2 != null ? targetCardObject2.transform.position : targetCardObject.transform.position;
            
            DisplayNiceAnimation(cardPosition);
        };

        tutorialAction.OnActionStart += () =>
        {
            HideArrowAnimation(tutorialAction.targetCardObject1, arrowType);
        };

        tutorialAction.OnActionCancel += () =>
        {
            ShowArrowAnimation(tutorialAction.targetCardObject1, tutorialAction.targetCardObject2, arrowType);
        };

        // True makes the release finger follow targetCardObject1, false targetCardObject2.
        SetupFingerReleaseAnimationEvents(tutorialAction, setupHandCardEvents);
    }

    /// <summary>
    /// Position-based tap: the position is taken from targetCardObject1 when the step becomes
    /// current. With playAfterCurrentAnimationEnds the tap is queued behind running sequential
    /// effects and skipped if the step is no longer current by then.
    /// </summary>
    protected void SetupFingerAnimationEvents(TutorialAction tutorialAction, float rotationAroundZ = 0f, bool playAfterCurrentAnimationEnds = false)
    {
        Action playFingerAnimationWithEventPattern;
        if (playAfterCurrentAnimationEnds)
        {
            playFingerAnimationWithEventPattern = () =>
            {
                InstantVfx showFingerAnimationAfterCurrentSequentialVfxEnds = new InstantVfx(() =>
                {
                    if (tutorialAction == currentAction)
                    {
                        Vector3 targetCardPosition =
                            ConvertBattleCameraToUICameraCoordinates(tutorialAction.targetCardObject1.transform.position);
                        ShowFingerAnimation(targetCardPosition, rotationAroundZ);
                    }
                });
                VfxMgr.RegisterSequentialVfx(showFingerAnimationAfterCurrentSequentialVfxEnds);
            };
        }
        else
        {
            playFingerAnimationWithEventPattern = () =>
            {
                Vector3 targetCardPosition =
                    ConvertBattleCameraToUICameraCoordinates(tutorialAction.targetCardObject1.transform.position);
                ShowFingerAnimation(targetCardPosition, rotationAroundZ);
            };
        }

        tutorialAction.OnBecomeCurrentAction += playFingerAnimationWithEventPattern;
        // Success stops every tap effect of this type, not only the one this step started.
        tutorialAction.OnActionSuccess += HideFingerAnimation;
    }

    /// <summary>
    /// Follow-style tap on an object fetched through the Func when the step becomes current;
    /// isFingerOverUI chooses the layer, and on success the effect is moved back to the battle
    /// layer.
    /// </summary>
    protected void SetupFingerAnimationEvents(TutorialAction tutorialAction, Func<GameObject> getObjectToFollow, bool isFingerOverUI = false)
    {
        tutorialAction.OnBecomeCurrentAction += () =>
        {
            Effect tapEffect = ShowFingerAnimation(getObjectToFollow());

            // Null when the tutorial has been marked failed.
            if (tapEffect == null)
            {
                return;
            }
            
            int tapEffectLayer = isFingerOverUI ? tapEffectUILayer : tapEffectBattleLayer;
            UIManager.GetInstance().SetLayerRecursive(tapEffect.gameObject.transform, tapEffectLayer);
        };

        tutorialAction.OnActionSuccess += () =>
        {
            Effect tapEffect = HideFingerAnimation(getObjectToFollow());
            UIManager.GetInstance().SetLayerRecursive(tapEffect.gameObject.transform, tapEffectBattleLayer);
        };
    }

    /// <summary>
    /// The release finger appears when the drag starts and is removed on success or cancel.
    /// </summary>
    protected void SetupFingerReleaseAnimationEvents(TutorialAction tutorialAction, bool useTargetCard1)
    {
        Func<GameObject> getObjectToFollow = useTargetCard1 ? (Func<GameObject>) (() => tutorialAction.targetCardObject1)
                                                            : (() => tutorialAction.targetCardObject2);

        tutorialAction.OnActionStart += () => ShowFingerReleaseAnimation(getObjectToFollow());

        tutorialAction.OnActionSuccess += () => HideFingerReleaseAnimation(getObjectToFollow());

        tutorialAction.OnActionCancel += () => HideFingerReleaseAnimation(getObjectToFollow());
    }

    /// <summary>
    /// Any arrow of this type already on fromObject is stopped first so showing it again after a
    /// cancel does not stack arrows.
    /// </summary>
    protected void ShowArrowAnimation(GameObject fromObject, GameObject toObject = null, EffectMgr.EffectType arrowtype = EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1)
    {
        if (wasTutorialMissionFailed) { return; }
        GameMgr.GetIns().GetEffectMgrIns().StopBuff(arrowtype, fromObject);
        Effect dragPointEffect = GameMgr.GetIns().GetEffectMgrIns().StartBuffLookAt(arrowtype, fromObject, toObject);
        AddTutorialEffectToList(dragPointEffect);
    }

    protected void HideArrowAnimation(GameObject targetObject, EffectMgr.EffectType arrowtype = EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1)
    {
        GameMgr.GetIns().GetEffectMgrIns().StopBuff(arrowtype, targetObject);
    }

    /// <summary>
    /// Rotation is about Z in degrees; the button taps in this class pass 225.
    /// </summary>
    protected void ShowFingerAnimation(Vector3 spawnPosition, float rotationAroundZ)
    {
        if (wasTutorialMissionFailed) { return; }
        Effect tapEffect = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_TUTORIAL_TAP_1, spawnPosition, Quaternion.Euler(0, 0, rotationAroundZ));
        AddTutorialEffectToList(tapEffect);
    }

    protected Effect ShowFingerAnimation(GameObject objectToFollow)
    {
        if (wasTutorialMissionFailed) { return null; }
        Effect tapEffect = GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.CMN_TUTORIAL_TAP_1, objectToFollow);
        AddTutorialEffectToList(tapEffect);
        return tapEffect;
    }

    /// <summary>
    /// World-space offset added to the turn-end button position before the tap is spawned.
    /// </summary>
    private readonly Vector3 tapEffectOffsetFromTurnEndButton = new Vector3(-0.1f, 0.1f, 0);

    protected void ShowFingerAnimationOnTurnEndButton()
    {
        ShowFingerAnimation(BattlePlayer.PlayerBattleView.TurnEndButtonUI.GetBtnPosition() + tapEffectOffsetFromTurnEndButton, 225f);
    }

    /// <summary>
    /// Stops all tap effects of this type; the GameObject overload stops only the one following
    /// that object and returns it.
    /// </summary>
    protected void HideFingerAnimation()
    {
        GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_TUTORIAL_TAP_1);
    }

    protected Effect HideFingerAnimation(GameObject objectBeingFollowed)
    {
        return GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.CMN_TUTORIAL_TAP_1, objectBeingFollowed);
    }

    /// <summary>
    /// Passes an explicit null follow object so the release finger stays at the given position.
    /// </summary>
    protected void ShowFingerReleaseAnimation(Vector3 spawnPosition)
    {
        if (wasTutorialMissionFailed) { return; }
        Effect tapEffect = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_TUTORIAL_TAP_2, spawnPosition, (GameObject)null);
        AddTutorialEffectToList(tapEffect);
    }

    protected void ShowFingerReleaseAnimation(GameObject objectToFollow)
    {
        if (wasTutorialMissionFailed) { return; }
        Effect tapEffect = GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.CMN_TUTORIAL_TAP_2, objectToFollow);
        AddTutorialEffectToList(tapEffect);
    }

    protected void HideFingerReleaseAnimation()
    {
        GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_TUTORIAL_TAP_2);
    }

    protected void HideFingerReleaseAnimation(GameObject objectBeingFollowed)
    {
        GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.CMN_TUTORIAL_TAP_2, objectBeingFollowed);
    }

    /// <summary>
    /// Skip is disabled while the spell target step is pending and re-enabled on success; the
    /// finger appears immediately with the default rotation.
    /// </summary>
    protected void SetupSpellSelectEvents(TutorialAction tutorialAction)
    {
        tutorialAction.OnBecomeCurrentAction += () =>
        {
            TutoSkipBtn.isEnabled = false;
        };

        tutorialAction.OnActionSuccess += () => 
        {
            TutoSkipBtn.isEnabled = true;
        };

        SetupFingerAnimationEvents(tutorialAction);
    }

    /// <summary>
    /// Enqueues three consecutive steps for evolving from the detail panel: OPEN_DETAIL on the
    /// card, EVOLVE_OPEN_DIALOGUE on the panel's evolve button, then EVOLVE on the confirmation
    /// button. Skip stays off from the first step until the evolve succeeds.
    /// </summary>
    protected void SetupEvolveFromDetailPanelEventChain(CustomQueue<TutorialAction> turnActions, int cardID)
    {
        TutorialAction fingerAnimationLeadIn = turnActions.Enqueue(new TutorialAction(TutorialAction.ActionType.OPEN_DETAIL, cardID, -1));
        SetupFingerAnimationEvents(fingerAnimationLeadIn, playAfterCurrentAnimationEnds:true);
        fingerAnimationLeadIn.OnBecomeCurrentAction += () =>
        {
            // Hides any open detail panel so the player has to open it on the target card.
            m_DetailMgr.m_DetailPanelControl.Hide();
            TutoSkipBtn.isEnabled = false;
        };
        fingerAnimationLeadIn.OnActionSuccess += () =>
        {
            this.BattlePlayer.PlayerBattleView.SetTouchable(false);
            // After the detail opens, touch is blocked and forceEvolutionConfirm is set; touch
            // only comes back when the EVOLVE step succeeds.
            m_DetailMgr.m_DetailPanelControl.forceEvolutionConfirm = true;
        };

        TutorialAction openEvolutionConfirmationDialog = turnActions.Enqueue(new TutorialAction(TutorialAction.ActionType.EVOLVE_OPEN_DIALOGUE, cardID, -1));
        SetupFingerAnimationEvents(openEvolutionConfirmationDialog, () => m_DetailMgr.m_DetailPanelControl.EvolveButton.gameObject);
        openEvolutionConfirmationDialog.OnActionSuccess += () =>
        {
            // The confirmation cannot be closed until the evolve completes.
            m_DetailMgr.m_DetailPanelControl._evolutionConfirmation.IsPossibleToClose = false;
            m_DetailMgr.m_DetailPanelControl.forceEvolutionConfirm = false;
        };

        TutorialAction evolveAction = turnActions.Enqueue(new TutorialAction(TutorialAction.ActionType.EVOLVE, cardID, -1));
        // True puts this tap on the UI layer, since it follows the confirmation button.
        SetupFingerAnimationEvents(evolveAction, () => m_DetailMgr.m_DetailPanelControl._evolutionConfirmation.ConfirmationButton, true);
        evolveAction.OnActionSuccess += () =>
        {
            TutoSkipBtn.isEnabled = true;
            this.BattlePlayer.PlayerBattleView.SetTouchable(true);
            m_DetailMgr.m_DetailPanelControl._evolutionConfirmation.IsPossibleToClose = true;
        };
    }

    /// <summary>
    /// Like the arrow events, but always from the player's EP icon to targetCardObject1, with the
    /// release finger following card 1.
    /// </summary>
    protected void SetupEvolveDragArrowEvents(TutorialAction tutorialAction)
    {
        tutorialAction.OnBecomeCurrentAction += () =>
        {
            ShowArrowAnimation(BattlePlayer.BattleView.EpIcon, tutorialAction.targetCardObject1, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);
        };

        tutorialAction.OnActionSuccess += () =>
        {
            HideArrowAnimation(BattlePlayer.BattleView.EpIcon, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);
            DisplayNiceAnimation(tutorialAction.targetCardObject1.transform.position);
        };

        tutorialAction.OnActionStart += () =>
        {
            HideArrowAnimation(BattlePlayer.BattleView.EpIcon, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);
        };

        tutorialAction.OnActionCancel += () =>
        {
            ShowArrowAnimation(BattlePlayer.BattleView.EpIcon, tutorialAction.targetCardObject1, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);
        };

        SetupFingerReleaseAnimationEvents(tutorialAction, true);
    }

    /// <summary>
    /// Mulligan drag: a DRAG_2 arrow on card 1; on drag start a release finger is placed one eighth
    /// of the way along the abandon zone's bottom edge.
    /// </summary>
    protected void SetupMulliganDragArrowEvents(TutorialAction tutorialAction)
    {
        tutorialAction.OnBecomeCurrentAction += () =>
        {
            ShowArrowAnimation(tutorialAction.targetCardObject1, null, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
        };

        tutorialAction.OnActionSuccess += () =>
        {
            HideArrowAnimation(tutorialAction.targetCardObject1, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
            HideFingerReleaseAnimation();
            DisplayNiceAnimation(tutorialAction.targetCardObject1.transform.position);
        };

        tutorialAction.OnActionStart += () =>
        {
            HideArrowAnimation(tutorialAction.targetCardObject1, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
            UISprite AbandonZone = m_MulliganMgr.GetMulliganInfo().AbandonZone;
            // NGUI worldCorners go bottom-left, top-left, top-right, bottom-right, so corner 0 to
            // corner 3 is the bottom edge; if it runs from x 0 to x 8 the offset is 1 and the
            // finger spawns at x 1.
            Vector3 endPointOffsetFromStartPoint = (AbandonZone.worldCorners[3] - AbandonZone.worldCorners[0]) * (1f / 8);
            ShowFingerReleaseAnimation(AbandonZone.worldCorners[0] + endPointOffsetFromStartPoint);
        };

        tutorialAction.OnActionCancel += () =>
        {
            HideFingerReleaseAnimation();
            // Cancel restores the arrow toward card 2, while the first show passes no target.
            ShowArrowAnimation(tutorialAction.targetCardObject1, tutorialAction.targetCardObject2, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
        };
    }

    private readonly Vector3 tapEffectOffsetFromMulliganSubmitButton = new Vector3(-0.075f, 0.075f, 0);

    /// <summary>
    /// Tap on the mulligan submit button, offset in world space before the camera conversion and
    /// rotated 225 degrees; it is cleared by type on success.
    /// </summary>
    protected void SetupMulliganSubmitEvents(TutorialAction tutorialAction)
    {
        tutorialAction.OnBecomeCurrentAction += () =>
        {
            UIButton submitButton = m_MulliganMgr.GetMulliganInfo().SubmitBtn;
            Vector3 targetCardPosition =
                ConvertBattleCameraToUICameraCoordinates(submitButton.transform.position + tapEffectOffsetFromMulliganSubmitButton);
            ShowFingerAnimation(targetCardPosition, 225f);
        };

        tutorialAction.OnActionSuccess += HideFingerAnimation;
    }

    /// <summary>
    /// Central step advance: if the event type matches the pending step, its success callbacks run
    /// and the next step's effect is returned; otherwise NullVfx comes back and the script stays
    /// put. A PLAY event while an ATTACK step is pending changes nothing.
    /// </summary>
    protected VfxBase ExecuteTutorialAction(TutorialAction.ActionType actionType)
    {
        // Tutorial Action Slots can be evaluated only if action matches.
        if (currentAction != null && currentAction.actionType == actionType)
        {
            // Success handlers run before the advance, so they still see this step in
            // currentAction.
            Cute.EventExtension.Call(currentAction.OnActionSuccess);
            return GetNextTutorialAction();
        }

        return NullVfx.GetInstance();
    }
    
    /// <summary>
    /// Runs at player turn start before draw: loads that turn's script, activates its first step
    /// and forces the turn-end button off until the script runs out. With no scripts left,
    /// currentTurnActions becomes null and the button is left alone.
    /// </summary>
    public virtual void SetupNextTurnActions()
    {
        if (playerActions.Any())
        {
            currentTurnActions = playerActions.Dequeue();
            // The returned effect of the first step is discarded here.
            GetNextTutorialAction();

            TurnEndButtonUI turnEndButtonControl = BattlePlayer.PlayerBattleView.TurnEndButtonUI;
            turnEndButtonControl._isButtonForcedOff = true;
            turnEndButtonControl.DisableButton();
        }
        else
        {
            currentTurnActions = null;
        }
    }

    /// <summary>
    /// When the turn script has no more steps, currentAction becomes null and, if later turns are
    /// still queued, the turn-end button is released and its pulse updated; after the last queued
    /// turn the button is not touched here.
    /// </summary>
    protected virtual VfxBase GetNextTutorialAction()
    {
        currentAction = currentTurnActions.GetNextAction();
        
        if (currentAction != null)
        {
            Cute.EventExtension.Call(currentAction.OnBecomeCurrentAction);
            // Collects the effects returned by every OnBecomeCurrentActionFunc handler, such as
            // the WAIT effect from SetUpWaitAction.
            return currentAction.OnBecomeCurrentActionFunc.GetAllFuncVfxResults();
        }
        
        if (playerActions.Any())
        {
            TurnEndButtonUI turnEndButtonControl = BattlePlayer.PlayerBattleView.TurnEndButtonUI;
            turnEndButtonControl._isButtonForcedOff = false;
            turnEndButtonControl.EnableButton();
            BattlePlayer.PlayerBattleView.UpdateTurnEndPulseEffect();
        }
        
        return NullVfx.GetInstance();
    }

    /// <summary>
    /// Maps battle input onto steps: start and cancel hooks only fire callbacks for the matching
    /// step type, while completion hooks go through ExecuteTutorialAction. Runs only after the
    /// tutorial assets have loaded.
    /// </summary>
    protected virtual void SetupTutorialActionEvents()
    {
        BattlePlayer.OnTurnStartBeforeDraw += (SkillProcessor skillProcessor) =>
        {
            SetupNextTurnActions();
            return NullVfx.GetInstance();
        };

        BattlePlayer.PlayerBattleView.OnStartMoveCard += () =>
        {
            if (currentAction != null && currentAction.actionType == TutorialAction.ActionType.PLAY)
            {
                Cute.EventExtension.Call(currentAction.OnActionStart);
            }
        };
        BattlePlayer.PlayerBattleView.OnCancelMoveCard += () =>
        {
            if (currentAction != null && currentAction.actionType == TutorialAction.ActionType.PLAY)
            {
                Cute.EventExtension.Call(currentAction.OnActionCancel);
            }
        };

        BattlePlayer.PlayerBattleView.OnLockOn += () =>
        {
            if (currentAction != null && currentAction.actionType == TutorialAction.ActionType.ATTACK)
            {
                Cute.EventExtension.Call(currentAction.OnActionStart);
            }
        };
        // Cancel fires only when the released lock-on target is the step's second target card
        // object.
        BattlePlayer.PlayerBattleView.OnReleaseLockOn += () =>
        {
            if (currentAction != null && currentAction.actionType == TutorialAction.ActionType.ATTACK
                && BattlePlayer.PlayerBattleView.m_CurrentTarget != null && 
                BattlePlayer.PlayerBattleView.m_CurrentTarget.BattleCardView.GameObject == currentAction.targetCardObject2)
            {
                Cute.EventExtension.Call(currentAction.OnActionCancel);
            }
        };

        TouchControl.OnEvolveDragStart += () =>
        {
            if (currentAction != null && currentAction.actionType == TutorialAction.ActionType.EVOLVE_DRAG)
            {
                Cute.EventExtension.Call(currentAction.OnActionStart);
            }
        };
        TouchControl.OnEvolveDragCancel += () =>
        {
            if (currentAction != null && currentAction.actionType == TutorialAction.ActionType.EVOLVE_DRAG)
            {
                Cute.EventExtension.Call(currentAction.OnActionCancel);
            }
        };
        TouchControl.OnEvolveDragSelect += () =>
        {
            return ExecuteTutorialAction(TutorialAction.ActionType.EVOLVE_DRAG);
        };

        OperateMgr.OnPlayerAttack += (BattleCardBase attackCard, BattleCardBase targetCard) =>
        {
            return ExecuteTutorialAction(TutorialAction.ActionType.ATTACK);
        };
        OperateMgr.OnPlayerSetCard += () =>
        {
            return ExecuteTutorialAction(TutorialAction.ActionType.PLAY);
        };
        // The dialogue-open and detail-open hooks discard the effect ExecuteTutorialAction
        // returns.
        BattlePlayer.PlayerBattleView.OnOpenEvolveDialoguePanel += () => 
        {
           ExecuteTutorialAction(TutorialAction.ActionType.EVOLVE_OPEN_DIALOGUE);
        };
        OperateMgr.OnPlayerEvolve += () =>
        {
            return ExecuteTutorialAction(TutorialAction.ActionType.EVOLVE);
        };
        // Arguments are evaluated left to right, so after a SELECT_SELF success the SELECT_ENEMY
        // check runs against the step that replaced it.
        OperateMgr.OnPlayerBattleCardSelect += () =>
        {
            return ParallelVfxPlayer.Create(ExecuteTutorialAction(TutorialAction.ActionType.SELECT_SELF),
                                            ExecuteTutorialAction(TutorialAction.ActionType.SELECT_ENEMY));
        };
        BattlePlayer.PlayerBattleView.OnOpenDetailPanel += () =>
        {
            ExecuteTutorialAction(TutorialAction.ActionType.OPEN_DETAIL);
        };
    }

    /// <summary>
    /// The turn may end immediately only when no step is pending.
    /// </summary>
    protected virtual void SetupTutorialInstantEndTurnConditions(Action baseFunctionCall)
    {
        BattlePlayer.PlayerBattleView.OnCheckImmediateTurnEnd += () =>
        {
            return currentAction == null;
        };
    }

    /// <summary>
    /// Builds both starting hands; enemy cards also get a card-number label effect. Each card joins
    /// its hand list and view as it is created, and the returned parallel player only carries the
    /// creation effects.
    /// </summary>
    public VfxBase SetupInitialHandVfx()
    {
        List<int> initialPlayerHand = CreateInitialPlayerHand();
        List<int> initialEnemyHand = CreateInitialEnemyHand();

        ParallelVfxPlayer initialHandVfxPlayer = new ParallelVfxPlayer();
                
        foreach (int cardID in initialPlayerHand)
        {
            VfxWith<BattleCardBase> creationVfx = CreateInitialHandCard(cardID, BattlePlayer);
            creationVfx.Value.BattleCardView.CardTemplate.CardNormalTemp.gameObject.SetActive(true);
            initialHandVfxPlayer.Register(creationVfx.Vfx);
        }
        
        foreach (int cardID in initialEnemyHand)
        {
            VfxWith<BattleCardBase> creationVfx = CreateInitialHandCard(cardID, BattleEnemy);
            creationVfx.Value.BattleCardView.CardTemplate.CardNormalTemp.gameObject.SetActive(true);
            initialHandVfxPlayer.Register(new ShowCardNumberLabelVfx(creationVfx.Value.BattleCardView, false));
            initialHandVfxPlayer.Register(creationVfx.Vfx);
        }
        
        return initialHandVfxPlayer;
    }

    /// <summary>
    /// Creates the card for the owner, activates its view, appends it to HandCardList and attaches
    /// the view to the hand control and hand view.
    /// </summary>
    private VfxWith<BattleCardBase> CreateInitialHandCard(int cardID, BattlePlayerBase battlePlayerBase)
    {
        VfxWith<BattleCardBase> creationVfx = DynamicCreateCard(cardID, battlePlayerBase.IsPlayer, RealTimeNetworkBattleAgent.NetworkCardPlaceState.None, -1, true);
        BattleCardBase card = creationVfx.Value;
        BattleCardView cardView = creationVfx.Value.BattleCardView;

        cardView.GameObject.SetActive(true);
        battlePlayerBase.HandCardList.Add(card);
        battlePlayerBase.BattleView.HandControl.AttachCardView(cardView);
        battlePlayerBase.BattleView.HandView.AddCardToView(cardView, 0.01f);

        return creationVfx;
    }

    /// <summary>
    /// Default hands and action queues are empty, so a tutorial without overrides has no starting
    /// cards and no scripted steps.
    /// </summary>
    protected virtual List<int> CreateInitialPlayerHand()
    {
        return new List<int>();
    }

    protected virtual List<int> CreateInitialEnemyHand()
    {
        return new List<int>();
    }

    protected virtual Queue<TutorialSingleTurnActions> CreatePlayerActions()
    {
        return new Queue<TutorialSingleTurnActions>();
    }

    protected virtual Queue<TutorialSingleTurnActions> CreateEnemyActions()
    {
        return new Queue<TutorialSingleTurnActions>();
    }

    /// <summary>
    /// Writes both decks, class IDs and skin IDs into the data manager and loads each side; runs
    /// from the resource load callback. The player's skin ID is set from PlayerClassID.
    /// </summary>
    protected virtual void InitializeDeck()
    {
        DataMgr dataMgrIns = GameMgr.GetIns().GetDataMgrIns();
        
        List<int> playerDeckData = CreatePlayerDeck();
        dataMgrIns.SetCurrentDeckData(playerDeckData);
        dataMgrIns.SetClassId(PlayerClassID);
        dataMgrIns.SetSkinId(PlayerClassID);
        dataMgrIns.Load();

        List<int> enemyDeckData = CreateEnemyDeck();
        dataMgrIns.SetCurrentEnemyDeckData(enemyDeckData);
        dataMgrIns.SetEnemyClassId(EnemyClassID);
        dataMgrIns.SetEnemySkinId(EnemySkinID);
        dataMgrIns.LoadEnemy();
    }
    
    /// <summary>
    /// Enqueue returns the item so a step can be added and then configured, as the detail-panel
    /// evolve chain does.
    /// </summary>
    protected class CustomQueue<T>
    {
        public CustomQueue()
        {
            Queue = new Queue<T>();
        }

        public Queue<T> Queue { get; private set; }

        public T Enqueue(T item)
        {
            Queue.Enqueue(item);
            return item;
        }
    }

    /// <summary>
    /// Card IDs and class values for subclasses to use when building decks, hands and steps.
    /// </summary>
    protected static class TutorialConstants
    {
        public const int ALLY_CLASS = 0;
        public const int ENEMY_CLASS = 0;

        /* minions */
        public const int GOBLIN = 100011010;
        public const int FIGHTER = 100011020;
        public const int MERCENARY_DRIFTER = 100011030;
        public const int ANGELIC_SWORD_MAIDEN = 100011050;
        public const int GOLIATH = 100011040;
        public const int FAIRY = 900111010;
        public const int LIZARD_MAN = 101021020;
        public const int GOBLIN_KING = 900031010;
        public const int WELL_OF_DESTINY = 100012010;
        public const int ELF_TRACKER = 100111070;

        /* bad boys, or boys without descriptions */
        public const int DEMON_STORM = 100624010;
        public const int DARK_GENERAL = 100611050;
        public const int BEASTLY_VOW = 100713010;
        public const int GREATER_PRIESTESS = 100721010;
        public const int BLACKENED_SCRIPTURE = 100714020;
        public const int HOLYFLAME_TIGER = 900711020;
        public const int DESERT_RIDER = 101011020;
        public const int BELLRINGER_ANGEL = 101021010;

        /* spells */
        public const int MAGIC_MISSILE = 100314020;
        public const int WIND_BLAST = 100314040;
        public const int CONJURE_GOLEM = 100314030;
        public const int LIGHTNING_SHOOTER = 100321030;
        public const int CLAY_GOLEM = 900311020;

        // these guys are mean
        public const int HELLS_UNLEASHER = 100521020;
        public const int SPECTRE = 100511020;
        public const int UNDYING_RESENTMENT = 100514010;
        public const int LICH = 900511040;
        public const int EXECUTION = 101024030;

        //dragons
        public const int DRAGON_ORACLE = 100414010;
        public const int DRAGON_RIDER = 100411010;
        public const int DRAGON_WARRIOR = 100421010;

        //cool guys
        public const int MINOTAUR = 101011010;
        public const int NINJA_MASTER = 100211050;
        public const int ROYAL_BANNER = 100222010;
        public const int DARK_ELF_FAURE = 100111060;
        public const int ELF_METALLURGIST = 100121020;
        public const int SYLVAN_JUSTICE = 100114010;
        public const int SHIELD_ANGEL = 101011030;
    }
}
