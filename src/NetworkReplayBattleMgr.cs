/*
 * Replays a recorded match on top of the watch-only manager. The constructor swaps in a replay
 * receiver and setup-card handler, builds pause/play and forward buttons on the UI camera, then
 * starts a coroutine that waits for the turn-end button before attaching a skip button beneath it.
 * The buttons only flip the public flags isStopReplay, isForwardReplay and isSkipReplay and change
 * Time.timeScale. Retiring stops the replay, tears the battle down and returns to MyPage with the
 * replay dialog. Match results always follow the recorded ReplayBattleInfo.is_win rather than the
 * value passed in.
 */
using UnityEngine;
using System.Collections;
using Wizard;
using Wizard.BattleMgr;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
using static Wizard.Data;
using Wizard.Replay;
using Wizard.SuddenDeath;

public class NetworkReplayBattleMgr : NetworkWatchBattleMgr {
	/// <summary>
	/// Both speeds are written straight to Time.timeScale, so skipping speeds up every scaled-time
	/// animation and coroutine five times, not just the replay feed.
	/// </summary>
	private const int NORMAL_SPEED = 1;
	private const int SKIP_SPEED = 5;
	private const string PLAY_BUTTON_NAME = "btn_replay_play";
	private const string PAUSE_BUTTON_NAME = "btn_replay_pause";
	private const string SKIP_BUTTON_NAME = "btn_replay_turn_end";
	public UIButton StopReplayBtn;
	public UIButton ReplayForwardBtn;
	public UIButton ReplaySkipBtn;
	/// <summary>
	/// Assigned only once WaitTillTurnEndUIReady finishes, and ResetSkipStatus dereferences it, so
	/// ResetSkipStatus must not run before that point.
	/// </summary>
	private UISprite ReplaySkipBtnSprite;
	public ReplayController ReplayController;

	public bool isStopReplay { get; private set; }
	/// <summary>
	/// The forward button only ever sets this to true and nothing in this class clears it, which is
	/// why the setter is public.
	/// </summary>
	public bool isForwardReplay { get; set; }
	public bool isSkipReplay { get; private set; }

    public override int MaxDeckCount
    {
        // Gives 30 while the two-pick room flag is set and 40 otherwise; DisposeBattleGameObj
        // clears that flag so later battles get 40.
        get { return GameMgr.GetIns().GetDataMgrIns()._roomTwoPickFlg ? 30 : 40; }
    }

	public NetworkReplayBattleMgr(IBattleMgrContentsCreator contentsCreator) : base(contentsCreator) {
		// Initialize 
		networkReceiver = new NetworkReplayBattleReceiver(this);
		networkBattleSetupCardEvent = new NetworkBattleSetupCardEvent(this,networkBattleData);

		// Setup Stop Button.
		GameMgr.GetIns ().GetPrefabMgrIns ().Load ("Prefab/UI/Replay/BtnStopReplay");
		// The prefab has to be loaded before Get can return it; the button is parented to the UI
		// camera object.
		StopReplayBtn = NGUITools.AddChild (UIManager.GetInstance().getCamera().gameObject, GameMgr.GetIns ().GetPrefabMgrIns ().Get ("Prefab/UI/Replay/BtnStopReplay")).GetComponent<UIButton>();
		var StopReplayBtnSprite = StopReplayBtn.transform.GetChild (0).GetComponent<UISprite>();
		StopReplayBtn.GetComponent<UIAnchor> ().uiCamera = GameMgr.GetIns ().GetGameObjMgrIns ().GetUIContainerCam ();
		StopReplayBtn.gameObject.SetActive(false);
		StopReplayBtn.onClick.Clear ();
		StopReplayBtn.onClick.Add ( new EventDelegate(() => {
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);	
			// Pausing shows the play sprite and un-greys the forward button; resuming shows the
			// pause sprite and greys it again, so forward is only highlighted while paused.
			isStopReplay = !isStopReplay;
			if(isStopReplay){
				StopReplayBtnSprite.spriteName = PLAY_BUTTON_NAME;
				UIManager.SetObjectToGrey(ReplayForwardBtn.gameObject,false);
			}else{
				StopReplayBtnSprite.spriteName = PAUSE_BUTTON_NAME;
				UIManager.SetObjectToGrey(ReplayForwardBtn.gameObject,true);
			}
		}));


		// Setup Forward Button.
		GameMgr.GetIns().GetPrefabMgrIns().Load("Prefab/UI/Replay/BtnReplayForward");
		ReplayForwardBtn = NGUITools.AddChild(UIManager.GetInstance().getCamera().gameObject, GameMgr.GetIns().GetPrefabMgrIns().Get("Prefab/UI/Replay/BtnReplayForward")).GetComponent<UIButton>();
		// Anchored to the stop button so the two move together.
		ReplayForwardBtn.GetComponent<UIAnchor>().container = StopReplayBtn.gameObject;
		// Hide by default.
		ReplayForwardBtn.gameObject.SetActive(false);
		ReplayForwardBtn.onClick.Clear();
		ReplayForwardBtn.onClick.Add(new EventDelegate(() => {
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			isForwardReplay = true;
		}));
		// Starts greyed to match the initial unpaused state.
		UIManager.SetObjectToGrey(ReplayForwardBtn.gameObject,true);

		// The turn-end button may not exist yet when this constructor runs, so the skip button is
		// built later on UIManager's coroutine host.
		UIManager.GetInstance().StartCoroutine(WaitTillTurnEndUIReady());
	}

	IEnumerator 
		 WaitTillTurnEndUIReady(){
		// Polls once per frame until the turn-end button object exists.
		while (!BattlePlayer.PlayerBattleView.TurnEndBtn) {
			yield return null;
		}
		// Setup Skip Button.
		GameMgr.GetIns().GetPrefabMgrIns().Load("Prefab/UI/Replay/BtnSkipReplay");
		// Parented under the turn-end button so it occupies the spot a watcher cannot use.
		ReplaySkipBtn = NGUITools.AddChild(BattlePlayer.PlayerBattleView.TurnEndButtonUI.GetTurnEndButton(), GameMgr.GetIns().GetPrefabMgrIns().Get("Prefab/UI/Replay/BtnSkipReplay")).GetComponent<UIButton>();
		ReplaySkipBtnSprite = ReplaySkipBtn.transform.GetChild (0).GetComponent<UISprite> ();
		ReplaySkipBtn.gameObject.SetActive(false);
		ReplaySkipBtn.onClick.Clear();
		ReplaySkipBtn.onClick.Add(new EventDelegate(() => {
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);	
			// While skipping, the button shows the pause sprite; a second press restores the skip
			// sprite and normal speed through ResetSkipStatus.
			isSkipReplay = !isSkipReplay;
			if(isSkipReplay){
				ReplaySkipBtnSprite.spriteName = PAUSE_BUTTON_NAME;
				Time.timeScale = SKIP_SPEED;
			}else{
				ResetSkipStatus();
			}
		}));
	}

	/// <summary>
	/// Shared by the skip toggle and the retire handler.
	/// </summary>
	public void ResetSkipStatus(){
		isSkipReplay = false;
		ReplaySkipBtnSprite.spriteName = SKIP_BUTTON_NAME;
		Time.timeScale = NORMAL_SPEED;
	}

	/// <summary>
	/// Replaces the watch retire handler. It does nothing without a live RealTimeNetworkBattle.
	/// Otherwise speed is reset first so the exit transition runs at normal time. Replay data and
	/// coroutines are stopped before the battle object is destroyed, so no queued action runs
	/// against it.
	/// </summary>
	protected override void SetUpRetireEvent(){
		BattlePlayer.PlayerBattleView.OnRetire += ()=>{
			if (ToolboxGame.RealTimeNetworkBattle == null){ return; }
			EndReplay();
		};
	}

	/// <summary>
	/// Leaves the replay (retired, or its result shown) for the replay list on MyPage.
	/// </summary>
	public void EndReplay(){
			// Reset skip status. 
			ResetSkipStatus();

			// Stop Replay Data.
			ReplayController._replayDataHandler.Stop();

			// Stop All Coroutine.
			BattleCoroutine.GetInstance().StopAllCoroutines();

			// Stop the replay's matching (it waits to connect once this agent is gone).
			ToolboxGame.RealTimeNetworkBattle.returnMatching.DisConnect(null);

			// Destroy Replay Real Time Network Battle.
			ToolboxGame.RealTimeNetworkBattle.DestroyObj();

			// End Replay Battle.
			UIManager.GetInstance().StartCoroutine(GameMgr.GetIns().GetBattleCtrlIns().BattleEnd(() => {
				UIManager.ChangeViewSceneParam changeViewSceneParam = new UIManager.ChangeViewSceneParam();
				changeViewSceneParam.MyPageMenuIndex = 6; // Back to battle history.
				changeViewSceneParam.IsCutCardMotion = true;
				changeViewSceneParam.OnFinishChangeView = () => {
					UIManager.GetInstance().CreateReplayDialog();
				};
				changeViewSceneParam.IsUpdateFooterMenuTexture = true;
				UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, changeViewSceneParam);
			}));
	}

	public override void DisposeBattleGameObj ()
	{

        #region 2pickReplay
        // Clears the two-pick flag so MaxDeckCount reverts to 40 for later battles.
        if (GameMgr.GetIns().GetDataMgrIns()._roomTwoPickFlg)
        {
            GameMgr.GetIns().GetDataMgrIns()._roomTwoPickFlg = false;
        }
        #endregion 2pickReplay

		base.DisposeBattleGameObj ();
		GameMgr.GetIns ().DisposeReplayControl ();

		// Restores normal speed in case the battle was disposed while skipping.
		Time.timeScale = NORMAL_SPEED;
		UnityEngine.Object.Destroy(this.StopReplayBtn.gameObject);
		UnityEngine.Object.Destroy(this.ReplayForwardBtn.gameObject);
	}

    public override void ReceiveRetire(bool isWin)
    {
        // When the reported winner differs from the recording, the battle ends through
        // FinishBattleSend. Example: recorded win, isWin false, status still NotFinish gives
        // Disconnecte_Win, which removes the opponent's class if it still has life and then ends
        // as a win. Otherwise this plays the normal retire effects.
        if (isWin != Wizard.Data.ReplayBattleInfo.is_win)
        {
            FinishBattleSend("Replay Retire Diff", Wizard.Data.ReplayBattleInfo.is_win);
            return;
        }
        if (isWin)
        {
            if (_battleFinishStatus == TaskManager.BattleFinishStatus.NotFinish)
            {
                IsRetireWin = true;
            }
            _battleFinishStatus = TaskManager.BattleFinishStatus.Retire_Win;
            FinishBattleEffect(battleResult: BATTLE_RESULT_TYPE.WIN, isPoofSE: true);
        }
        else
        {
            _battleFinishStatus = TaskManager.BattleFinishStatus.Retire_Lose;
            FinishBattleEffect(BATTLE_RESULT_TYPE.LOSE, isPoofSE: true);
        }
    }

	public override void FinishBattleSend(string log, bool isWin = true)
	{
		// The caller's isWin is always discarded in favour of the recorded outcome.
		isWin = Wizard.Data.ReplayBattleInfo.is_win;
        // Only the first call has any effect.
        if (!isResultDone)
        {
            isResultDone = true;
            if (_battleFinishStatus == TaskManager.BattleFinishStatus.NotFinish)
            {
                TaskManager.GetInstance().AccumulateLastTraceLog("FinishBattleSend NotStatus" + isWin);
                if (isWin)
                {
                    _battleFinishStatus = TaskManager.BattleFinishStatus.Disconnecte_Win;
                }
                else
                {
                    _battleFinishStatus = TaskManager.BattleFinishStatus.Disconnecte_Lose;
                }
            }

            switch (_battleFinishStatus)
            {
                case TaskManager.BattleFinishStatus.Consistency:
                    FinishBattleEffect(BATTLE_RESULT_TYPE.CONSISTENCY, isPoofSE: true);
                    break;
                case TaskManager.BattleFinishStatus.Life_Lose:
                case TaskManager.BattleFinishStatus.ShortageDeck_Lose:
                case TaskManager.BattleFinishStatus.Special_Lose:
                    VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() =>
                    {
                        InitiateGameEndSequence(false);
                    }));

                    break;
                case TaskManager.BattleFinishStatus.Disconnecte_Lose:
                    RegisterDestryoy(true);

                    VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() =>
                    {
                        InitiateGameEndSequence(false);
                    }));
                    break;
                case TaskManager.BattleFinishStatus.Life_Win:
                case TaskManager.BattleFinishStatus.ShortageDeck_Win:
                case TaskManager.BattleFinishStatus.Special_Win:
                    VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() =>
                    {
                        InitiateGameEndSequence(true);
                    }));
                    break;
                case TaskManager.BattleFinishStatus.Disconnecte_Win:
                    RegisterDestryoy(false);
                    VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() =>
                    {
                        InitiateGameEndSequence(true);
                    }));
                    break;
            }
        }
            
	}

	/// <summary>
	/// Always reports the network as open.
	/// </summary>
	protected override bool isNetworkOepn(){
		return true;
	}
}
