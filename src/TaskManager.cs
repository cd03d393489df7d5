/*
 * A MonoBehaviour singleton that sends server requests for deck, sleeve, mail, user, arena,
 * tutorial, quest, practice and battle-finish screens, and reports success back to the calling
 * screen. Each request method stores the caller's GameObject and a method name in returnSendObj
 * and returnMsg, builds a task, and runs NetworkManager.Connect as a coroutine; the success
 * callback then calls SendMessage(returnMsg) on that object. Because these two fields are shared,
 * they always hold the most recent caller. The battle-finish methods also save their arguments in
 * the retry_ fields and send failures to a dialog whose buttons call RetryFinishTask or
 * BackToHome, and RetryFinishTask picks the resend from the current battle type. Trace-log helpers
 * add timestamped text under PlayerPrefs keys and upload it, removing only the part that was sent.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using System.Text;

using Cute;
using UnityEngine;
using Wizard;
using Wizard.BattleMgr;
using Wizard.Scripts.Network.Task.Arena;
using Wizard.Scripts.Network.Task.Arena.TwoPick;
using Wizard.Battle.Tutorial;

/// <summary>
/// Scene-placed singleton: Awake stores itself in main, and the request methods need a live
/// MonoBehaviour so they can start Connect coroutines.
/// </summary>
public class TaskManager : MonoBehaviour {

	/// <summary>
	/// Values count up from NotFinish = -1: Life_Win is 0, Life_Lose 1, and so on up to
	/// Consistency_Lose 8. Consistency is an alias that shares 8, so Special_Win is 9 and
	/// Special_Lose is 10.
	/// </summary>
	public enum BattleFinishStatus {
		NotFinish = -1  // 未終了

		// 終了理由がいのち or 時間切れ（いのち削り合い）
		, Life_Win		// 勝利
		, Life_Lose		// 敗北

		// 終了理由が山札切れ
		, ShortageDeck_Win	// 勝利
		, ShortageDeck_Lose // 敗北

        // 終了理由が投了
        , Retire_Win        // 勝利
        , Retire_Lose       // 敗北

        // 終了理由が通信切断
        , Disconnecte_Win   // 勝利
        , Disconnecte_Lose  // 敗北

        // 終了理由が盤面不整合
        , Consistency_Lose  // 敗北
        , Consistency = Consistency_Lose // board mismatch (the watch/replay managers' name)

        // won or lost by a card's special win condition
        , Special_Win
        , Special_Lose
	};

	/// <summary>
	/// Used when the default deck is selected: the deck id sent is the class id plus this offset,
	/// so class 3 sends 93. Otherwise the selected deck id is sent.
	/// </summary>
	public const int DEFAULT_DECK_ID_OFFSET = 90;

    /** To request task we need environment of START/STOP coroutine.
     NetWorkManager yet have this environment
     so creat reference from referense tootle box. */
    Cute.NetworkManager networkManager;

	// 通信から帰ってきた時に指定されたメソッドを呼ぶ為、
	// 通信開始時にSendObjを保存しておく。
	private GameObject returnSendObj = null;

	/// <summary>
	/// シングルトンインスタンスの取得
	/// </summary>
	private static TaskManager  main = null;

	/// <summary>
	/// The method name that a success callback passes to SendMessage on returnSendObj. Every
	/// request method overwrites it.
	/// </summary>
	private string returnMsg = string.Empty;

	/// <summary>
	/// Reconnectの為に飼っておく
	/// </summary>
	private int retry_ClassCharaId;
	private int retry_DeckId;
	private int retry_DeckType;
	/// <summary>
	/// Stored by StartFinishPractice so that RetryFinishTask can send the same practice result
	/// again.
	/// </summary>
	private int retry_IsWin;
	/// <summary>
	/// retry_ClassCharaId, retry_Result_Type and retry_Total_Turn are set by the rank, free, room
	/// and two-pick finish methods, and RetryFinishTask passes them back in.
	/// </summary>
	private int retry_Result_Type;
	private int retry_Total_Turn;

	private static bool isCreateErrorMsgDic = false;
	private static IDictionary<int, string> errorMsgDic = new Dictionary<int, string>();

	private void Awake ()
	{
		// The instance that ran Awake last becomes the singleton. GetInstance returns null until
		// some instance has run Awake.
		main = this;
	}

	/// <summary>
	/// シングルトンインスタンスの取得
	/// </summary>
	public static TaskManager GetInstance () {
		// Returns the static set in Awake. Callers get null if the component has not woken yet.
		return main;
	}

	/// <summary>
	/// Get NetworkManager.
	/// </summary>
	/// <returns>NeworkManager.</returns>
	private NetworkManager getNetworkManager()
	{
		// Looks up Toolbox.NetworkManager lazily and caches it on first use. StartFinishPractice,
		// StartQuestBattle, StartFinishQuest and the trace-log sender read Toolbox.NetworkManager
		// directly instead.
		if(this.networkManager == null)
		{
			this.networkManager = Toolbox.NetworkManager;
		}
		return this.networkManager;
	}

	/// <summary>
	/// バトル終了状態が「勝利」ならtrueを返す誰得メソッド
	/// </summary>
	/// <returns><c>true</c>, if win battle finish status was ised, <c>false</c> otherwise.</returns>
	/// <param name="status">Status.</param>
	public static bool IsWinBattleFinishStatus(BattleFinishStatus status)
	{
		// 何がしたいかと言えば、MGG#4009みたいな修正で勝ち負け条件を3箇所とかに書かないで済むようにするメソッド。
		// 効率悪そうだけど。うーん

		switch(status)
		{
		  // All four win reasons share this branch, so callers don't repeat the win checks.
		  case BattleFinishStatus.Life_Win: 			// 勝利
		  case BattleFinishStatus.ShortageDeck_Win:		// 勝利
		  case BattleFinishStatus.Retire_Win:			// 勝利
		  case BattleFinishStatus.Disconnecte_Win:		// 勝利
			return true;

		  case BattleFinishStatus.Life_Lose:			// 敗北
		  case BattleFinishStatus.ShortageDeck_Lose:	// 敗北
		  case BattleFinishStatus.Retire_Lose:			// 敗北
		  case BattleFinishStatus.Disconnecte_Lose:		// 敗北
		  // A board mismatch is always a loss. No Consistency_Win member exists.
		  case BattleFinishStatus.Consistency_Lose:		// 敗北
			return false;

		  // NotFinish and any status not listed above come here and give false.
		  default:
			return false;
		}
	}

	//___________________________[ Mypage ]___________________________//
	public void deckDelete(GameObject sendObj , int deckNo, string msg , int classId )
	{
		// The caller and message are saved before connecting because deleteOk has no other way to
		// reach the screen that asked.
		returnMsg = msg;
		returnSendObj = sendObj;

		DeckUpdateTask task = new DeckUpdateTask();
		task.SetParameter(deckNo, classId, string.Empty, 1, null); // 削除時はデッキ名と職業情報不変.

		// The success handler is deleteOk. Failures go to BaseTask's shared handlers, so on this
		// path the caller receives its message only after a successful response.
		StartCoroutine( getNetworkManager().Connect(
			task, deleteOk, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
	}

	private void deleteOk(NetworkTask.ResultCode error)
	{
		// Ignores the result code and sends returnMsg to every MonoBehaviour on the saved object.
		// With Unity's default options, an error is logged if no component has that method.
		returnSendObj.SendMessage(returnMsg);
	}

	//___________________________[ Mypage ]___________________________//
	public void deckNameChange(GameObject sendObj , int deckNo, string DeckName , string msg )
	{
		// The same save-then-connect pattern as deckDelete. NameChangeOk sends the stored message
		// on success.
		returnMsg = msg;
		returnSendObj = sendObj;

		DeckNameUpdateTask task = new DeckNameUpdateTask();
		task.SetParameter(deckNo, DeckName);

		StartCoroutine( getNetworkManager().Connect(
			task, NameChangeOk, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
	}

	private void NameChangeOk(NetworkTask.ResultCode error)
	{
		returnSendObj.SendMessage(returnMsg);
	}

	//___________________________[ Mypage ]___________________________//
	public void deckUpdate(GameObject sendObj , string msg)
	{
		returnMsg = msg;
		returnSendObj = sendObj;
		// The deck info task is built fresh for each call, and the success handler UpdateOk only
		// forwards returnMsg.
		DeckInfoTask task = new DeckInfoTask();
		task.SetParameter(0); // デッキのページは触らんよ.

		StartCoroutine( getNetworkManager().Connect(
			task, UpdateOk, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));

	}

	private void UpdateOk(NetworkTask.ResultCode error)
	{
		returnSendObj.SendMessage(returnMsg);
	}

	//___________________________[ Mypage ]___________________________//
	public void deckSleeveChange(GameObject sendObj , string msg ,int deckNo , int sleeveId)
	{
		returnMsg = msg;
		returnSendObj = sendObj;

		// The sleeve id is applied to deckNo on the server. SleeveOk notifies the caller.
		SleeveSetTask task = new SleeveSetTask();
		task.SetParameter(deckNo , sleeveId);

		StartCoroutine(getNetworkManager().Connect(
			task , SleeveOk , BaseTask.OnRequestFailed , BaseTask.OnFailedErrorCode , true));
	}

	private void SleeveOk(NetworkTask.ResultCode error)
	{
		returnSendObj.SendMessage(returnMsg);

	}

	//___________________________[ Mypage ]___________________________//
	public void SleeveBuy(GameObject sendObj , string msg , int series_id , int productId , CardSleevePurchasePage.SalesType costType)
	{
		returnMsg = msg;
		returnSendObj = sendObj;

		// costType selects which currency or sales type the purchase uses, as
		// CardSleevePurchasePage defines it.
		SleeveBuyTask task = new SleeveBuyTask();
		task.SetParameter(series_id, productId, costType);

		StartCoroutine(getNetworkManager().Connect(
			task , SleeveBuyOk , BaseTask.OnRequestFailed , BaseTask.OnFailedErrorCode , true));
	}

	private void SleeveBuyOk(NetworkTask.ResultCode error)
	{
		returnSendObj.SendMessage(returnMsg);
	}

	//___________________________[ Mypage ]___________________________//
	public void StartMailTop(GameObject sendObj , string msg)
	{
		returnMsg = msg;
		returnSendObj = sendObj;

		// MailTopTask takes no parameters. Success runs mailtop, which forwards returnMsg.
		MailTopTask task = new MailTopTask();
		task.SetParameter();

		StartCoroutine(getNetworkManager().Connect(
			task , mailtop , BaseTask.OnRequestFailed , BaseTask.OnFailedErrorCode , true));
	}

	private void mailtop(NetworkTask.ResultCode error)
	{
		returnSendObj.SendMessage(returnMsg);
	}

	private void ReadMail(NetworkTask.ResultCode error)
	{
		returnSendObj.SendMessage(returnMsg);
	}

	//___________________________[ Menu ]___________________________//
	public void StartUserData(GameObject sendObj , string msg)
	{
		returnMsg = msg;
		returnSendObj = sendObj;

		// Reuses the MyPageTask held by GameMgr instead of constructing one, and calls
		// SetParameter() before each send.
		MyPageTask task = GameMgr.GetIns().GetMyPageTask();
		task.SetParameter();

		StartCoroutine(getNetworkManager().Connect(
			task , UserData , BaseTask.OnRequestFailed , BaseTask.OnFailedErrorCode , true));

	}

	private void UserData(NetworkTask.ResultCode error)
	{
		returnSendObj.SendMessage(returnMsg);
	}

	//___________________________[ Arena ]___________________________//
	/// <summary>
	/// Starts the arena top task data.
	/// </summary>
	/// <param name="sendObj">Send object.</param>
	/// <param name="msg">Message.</param>
	public void StartArenaTopTaskData(GameObject sendObj, string msg, int mode)
	{
		returnMsg = msg;
		returnSendObj = sendObj;

		// The concrete top task comes from a factory keyed on mode, so one method serves every
		// arena mode.
		ArenaTopTaskBase task = ArenaTopTaskBase.GetTaskInstance(mode);
		task.SetParameter();

		StartCoroutine(getNetworkManager().Connect(
			task, ArenaTopTaskData, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
	}

	private void ArenaTopTaskData(NetworkTask.ResultCode error)
	{
		returnSendObj.SendMessage(returnMsg);
	}

	/// <summary>
	/// Starts the arena prepare data.
	/// </summary>
	/// <param name="sendObj">Send object.</param>
	/// <param name="msg">Message.</param>
	public void StartArenaPrepareData(GameObject sendObj, string msg, int mode, int payType)
	{
		returnMsg = msg;
		returnSendObj = sendObj;

        // As with the top task, the entry task is chosen by mode. payType is the only parameter it
        // receives.
        ArenaEntryTaskBase task = ArenaEntryTaskBase.GetTaskInstance(mode);
        
		task.SetParameter(payType);

		StartCoroutine(getNetworkManager().Connect(
			task, ArenaPrepareData, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));

	}

	private void ArenaPrepareData(NetworkTask.ResultCode error)
	{
		returnSendObj.SendMessage(returnMsg);
	}
	///_______________[ Arena ]_______________///
	/// <summary>
	/// Starts the arena class chara choose data.
	/// </summary>
	/// <param name="sendObj">Send object.</param>
	/// <param name="msg">Message.</param>
	public void StartArenaClassCharaChooseData(GameObject sendObj, string msg, int classId)
	{
		this.returnMsg = msg;
		this.returnSendObj = sendObj;

		ClassCharaChooseTask task =
			new ClassCharaChooseTask();
		// classId is the class chosen for the arena run. ArenaClassCharaChooseData reports back to
		// the caller.
		task.SetParameter(classId);

		StartCoroutine(this.getNetworkManager().Connect(
			task, this.ArenaClassCharaChooseData, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
	}

	private void ArenaClassCharaChooseData(NetworkTask.ResultCode error)
	{
		this.returnSendObj.SendMessage(this.returnMsg);
	}

	///_______________[ Arena ]_______________///
	/// <summary>
	/// Starts the arena card choose task data.
	/// </summary>
	/// <param name="sendObj">Send object.</param>
	/// <param name="msg">Message.</param>
	/// <param name="mode">Mode.</param>
	/// <param name="selectedId">Selected identifier.</param>
	public void StartArenaCardChooseTaskData(GameObject sendObj, string msg, int mode, int selectedId)
	{
		this.returnMsg = msg;
		this.returnSendObj = sendObj;
		
		CardChooseTask task =
			new CardChooseTask();
		// Only selectedId goes into the request.
		task.SetParameter(selectedId);
		
		StartCoroutine(this.getNetworkManager().Connect(
			task, this.ArenaCardChooseTaskData, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
	}
	
	private void ArenaCardChooseTaskData(NetworkTask.ResultCode error)
	{
		this.returnSendObj.SendMessage(this.returnMsg);
	}

	/// <summary>
	/// Starts the arena retire task data.
	/// </summary>
	/// <param name="sendObj">Send object.</param>
	/// <param name="msg">Message.</param>
	/// <param name="mode">Mode.</param>
	public void StartArenaRetireTaskData(GameObject sendObj, string msg, int mode)
	{
		this.returnMsg = msg;
		this.returnSendObj = sendObj;
		
		// The retire task is chosen by mode through the base class factory, in the same way as the
		// top and entry tasks.
		ArenaRetireTaskBase task = ArenaRetireTaskBase.GetTaskInstance(mode);
		task.SetParameter();
		
		StartCoroutine(this.getNetworkManager().Connect(
			task, this.ArenaRetireTaskData, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
		
	}
	
	private void ArenaRetireTaskData(NetworkTask.ResultCode error)
	{
		this.returnSendObj.SendMessage(this.returnMsg);
	}

	/// <summary>
	/// Starts the arena finish task data.
	/// </summary>
	/// <param name="sendObj">Send object.</param>
	/// <param name="msg">Message.</param>
	/// <param name="mode">Mode.</param>
	public void StartArenaFinishTaskData(GameObject sendObj, string msg, int mode)
	{
		this.returnMsg = msg;
		this.returnSendObj = sendObj;
		
		FinishTask task = new FinishTask();

		BattleMgrBase battleMgr = BattleMgrBase.GetIns();
		// The null check lets this run without a battle manager: both evolution counts are then
		// sent as 0.
		int playerEvolutionCount = battleMgr != null ? battleMgr.BattlePlayer._cumulativeEvolutionCount : 0;
		int enemyEvolutionCount = battleMgr != null ? battleMgr.BattleEnemy._cumulativeEvolutionCount : 0;
		task.SetParameter(playerEvolutionCount, enemyEvolutionCount);
		
		
		StartCoroutine(this.getNetworkManager().Connect(
			task, this.ArenaFinishTaskData, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
	}
	
	private void ArenaFinishTaskData(NetworkTask.ResultCode error)
	{
		this.returnSendObj.SendMessage(this.returnMsg);
	}
	
	/// <summary>
	/// Starts the rank match finish task data.
	/// </summary>
	/// <param name="sendObj">Send object.</param>
	/// <param name="msg">Message.</param>
	public void StartRankMatchFinishTaskData(GameObject sendObj, string msg, int class_chara_id, int result_Type, int total_Turn)
	{
		returnMsg = msg;
		returnSendObj = sendObj;

		// The retry values are saved before the request so that RetryFinishTask can send the same
		// result again after a failure.
		retry_ClassCharaId = class_chara_id;
		retry_Result_Type = result_Type;
		retry_Total_Turn = total_Turn;
		
	    // Evolution counts are read from the live battle manager on every call, retries included.
	    // BattleMgrBase.GetIns() is dereferenced without a null check, so a battle manager must
	    // exist. The A and B counts come only from BattlePlayer.
	    int playerEvolutionCount = BattleMgrBase.GetIns().BattlePlayer._cumulativeEvolutionCount;
	    int enemyEvolutionCount = BattleMgrBase.GetIns().BattleEnemy._cumulativeEvolutionCount;
	    int playerEvolutionCountA = BattleMgrBase.GetIns().BattlePlayer._cumulativeEvolutionCountA;
	    int playerEvolutionCountB = BattleMgrBase.GetIns().BattlePlayer._cumulativeEvolutionCountB;
		
		RankBattleFinishTask task =
			new RankBattleFinishTask();
		
		// Turns off the network layer's HTTP-status popup for this task. Failures are routed to
		// OnFailedResult and OnFailedResultErrorCode, which show this class's retry dialog.
		task.SkipCuteHttpStatusErrorPopup();
		// retry_Total_Turn equals total_Turn here, because it was assigned just above.
		task.SetParameter(class_chara_id, result_Type, retry_Total_Turn, playerEvolutionCount, enemyEvolutionCount,playerEvolutionCountA,playerEvolutionCountB);
		
		// Unlike the Mypage and arena requests, failures here open the retry dialog instead of
		// BaseTask's handlers.
		StartCoroutine(getNetworkManager().Connect(
			task, RankMatchFinishTaskData, OnFailedResult,   OnFailedResultErrorCode, true));
	}

	/// <summary>
	/// レスポンス受信
	/// </summary>
	/// <param name="error"></param>
	private void RankMatchFinishTaskData(NetworkTask.ResultCode error)
	{
		returnSendObj.SendMessage(returnMsg);
	}
	
	/// <summary>
	/// Starts the free match finish task data.
	/// </summary>
	/// <param name="sendObj">Send object.</param>
	/// <param name="msg">Message.</param>
	public void StartFreeMatchFinishTaskData(GameObject sendObj, string msg, int class_chara_id, int result_Type, int total_Turn)
	{
		Toolbox.DebugManager.Log ("StartFreeMatchFinishTaskData", DebugManager.LOG_LEVEL.VERY_HIGH);
		returnMsg = msg;
		returnSendObj = sendObj;
		
		// The retry values are saved so that the free-match result can be sent again through
		// RetryFinishTask.
		retry_ClassCharaId = class_chara_id;
		retry_Result_Type = result_Type;
		retry_Total_Turn = total_Turn;
		
		// These are the same four counters as the rank finish, read fresh from BattleMgrBase.
		int playerEvolutionCount = BattleMgrBase.GetIns().BattlePlayer._cumulativeEvolutionCount;
		int enemyEvolutionCount = BattleMgrBase.GetIns().BattleEnemy._cumulativeEvolutionCount;
		int playerEvolutionCountA = BattleMgrBase.GetIns().BattlePlayer._cumulativeEvolutionCountA;
		int playerEvolutionCountB = BattleMgrBase.GetIns().BattlePlayer._cumulativeEvolutionCountB;
		
		FreeBattleFinishTask task =
			new FreeBattleFinishTask();
		
		// The HTTP-status popup is suppressed so that only the retry dialog shows on failure.
		task.SkipCuteHttpStatusErrorPopup();
		task.SetParameter(class_chara_id, result_Type, retry_Total_Turn, playerEvolutionCount, enemyEvolutionCount,playerEvolutionCountA,playerEvolutionCountB);
		
		StartCoroutine(getNetworkManager().Connect(
			task, FreeMatchFinishTaskData, OnFailedResult,   OnFailedResultErrorCode, true));
	}
	
	/// <summary>
	/// Data the specified error.
	/// </summary>
	/// <param name="error">Error.</param>
	private void FreeMatchFinishTaskData(NetworkTask.ResultCode error)
	{
		returnSendObj.SendMessage(returnMsg);
	}

	/// <summary>
	/// Starts the room match finish task data.
	/// </summary>
	/// <param name="sendObj">Send object.</param>
	/// <param name="msg">Message.</param>
	public void StartRoomMatchFinishTaskData(GameObject sendObj, string msg, int class_chara_id, int result_Type, int total_Turn)
	{
		Toolbox.DebugManager.Log ("StartRoomMatchFinishTaskData", DebugManager.LOG_LEVEL.VERY_HIGH);
		returnMsg = msg;
		returnSendObj = sendObj;
		
		// The room-match finish mirrors the free and rank versions, with RoomBattleFinishTask as
		// the request.
		retry_ClassCharaId = class_chara_id;
		retry_Result_Type = result_Type;
		retry_Total_Turn = total_Turn;
		
		// A battle manager is required here as well, because each count dereferences GetIns()
		// directly.
		int playerEvolutionCount = BattleMgrBase.GetIns().BattlePlayer._cumulativeEvolutionCount;
		int enemyEvolutionCount = BattleMgrBase.GetIns().BattleEnemy._cumulativeEvolutionCount;
		int playerEvolutionCountA = BattleMgrBase.GetIns().BattlePlayer._cumulativeEvolutionCountA;
		int playerEvolutionCountB = BattleMgrBase.GetIns().BattlePlayer._cumulativeEvolutionCountB;
		
		RoomBattleFinishTask task =
			new RoomBattleFinishTask();
		
		task.SkipCuteHttpStatusErrorPopup();
		task.SetParameter(class_chara_id, result_Type, retry_Total_Turn, playerEvolutionCount, enemyEvolutionCount,playerEvolutionCountA,playerEvolutionCountB);
		
		StartCoroutine(getNetworkManager().Connect(
			task, RoomMatchFinishTaskData, OnFailedResult,   OnFailedResultErrorCode, true));
	}
	private void RoomMatchFinishTaskData(NetworkTask.ResultCode error)
	{
		returnSendObj.SendMessage(returnMsg);
	}



	public void StartTutorialUpdateTaskData(GameObject sendObj , string msg, int tutorial_step)
	{
		returnMsg = msg;
		returnSendObj = sendObj;

		// Success goes to FinishTutorialUpdateTaskData, which also closes the loading indicator
		// and may report LTV.
		TutorialUpdateTask task = new TutorialUpdateTask();
		task.SetParameter(tutorial_step);

		StartCoroutine(getNetworkManager().Connect (
			task, FinishTutorialUpdateTaskData, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode,true
			));
	}

	public void StartTwoPickFinishBattleTaskData(GameObject sendObj, string msg, int class_chara_id, int result_Type, int total_Turn)
	{
		Toolbox.DebugManager.Log("StartTwoPickFinishBattleTaskData", DebugManager.LOG_LEVEL.VERY_HIGH);
		returnMsg = msg;
		returnSendObj = sendObj;

		retry_ClassCharaId = class_chara_id;
		retry_Result_Type = result_Type;
		retry_Total_Turn = total_Turn;

		// The two-pick finish sends only the class, result type and turn count: no evolution
		// counts.
		FinishBattleTask task = new FinishBattleTask();

		task.SkipCuteHttpStatusErrorPopup();
		task.SetParameter(class_chara_id, result_Type, retry_Total_Turn);
		
		StartCoroutine(getNetworkManager().Connect(
			task, TwoPickFinishTaskData, OnFailedResult
			, OnFailedResultErrorCode, true));
	}
	private void TwoPickFinishTaskData(NetworkTask.ResultCode error)
	{
		returnSendObj.SendMessage(returnMsg);
	}

	/// <summary>
	/// Starts the finish practice.
	/// </summary>
	/// <param name="sendObj">Send object.</param>
	/// <param name="msg">Message.</param>
	/// <param name="is_win">Is win.</param>
	public void StartFinishPractice(GameObject sendObj, string msg, int is_win)
	{
		returnMsg = msg;
		returnSendObj = sendObj; 

		DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();

		// Only retry_IsWin is read back by RetryFinishTask. The deck is read again from DataMgr on
		// a retry.
		retry_DeckId = dataMgr.GetSelectDeckId();
		// Set to 0 when the default deck is selected and 1 otherwise.
		retry_DeckType = dataMgr.GetSelectDefDeck() ? 0 : 1;
		retry_IsWin = is_win;

		// This local shadows the cached field and reads Toolbox directly.
		NetworkManager networkManager = Toolbox.NetworkManager;
		
		PracticeFinishTask task =
			new PracticeFinishTask();
		
		// Both counters come from BattlePlayer, as in the quest finish.
		int enemyEvolutionCountA = BattleMgrBase.GetIns().BattlePlayer._cumulativeEvolutionCountA;
		int enemyEvolutionCountB = BattleMgrBase.GetIns().BattlePlayer._cumulativeEvolutionCountB;

		// Deck id rule: a default deck sends class id + DEFAULT_DECK_ID_OFFSET, for example class
		// 2 → 92. Otherwise the selected deck id is sent.
		task.SetParameter(	GameMgr.GetIns().GetDataMgrIns().GetSelectDefDeck() ? GameMgr.GetIns().GetDataMgrIns().GetClassId() + DEFAULT_DECK_ID_OFFSET : GameMgr.GetIns().GetDataMgrIns().GetSelectDeckId(), 
				is_win,
				BattleMgrBase.GetIns().BattlePlayer._cumulativeEvolutionCount,
				dataMgr.GetEnemyClassId(), dataMgr.m_EnemyAILevel,
				enemyEvolutionCountA,enemyEvolutionCountB);
		
		// All three built-in popups are skipped, so a failure shows only the dialog from
		// OnFailedResult or OnFailedResultErrorCode.
		task.SkipCuteHttpStatusErrorPopup();
		task.SkipCuteTimeOutPopup();
		task.SkipAllCuteResultCodeCheckErrorPopup();
		
		// On success, OnRequestFinished2 closes the center loading indicator before it notifies
		// the caller.
		StartCoroutine(networkManager.Connect(
			task, OnRequestFinished2, OnFailedResult, OnFailedResultErrorCode,  true));
		Toolbox.DebugManager.Log("End Load");
	}
	
	/// <summary>
	/// Starts the quest battle.
	/// </summary>
	/// <param name="QSTask">QSTask.</param>
	/// <param name="is_battle_end">If set to <c>true</c> is_battle_end.</param>
	public void StartQuestBattle(QuestStartTask QSTask, bool is_battle_end)
	{
		// Stored in a field because the Connect callback takes only a result code. The callback
		// reads it to decide whether to move into battle.
		isBattleEnd = is_battle_end;
		
		StartCoroutine (Toolbox.NetworkManager.Connect (
			QSTask,OnQuestBattleRequestFinished, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode,  true));
	}	

	/// <summary>
	/// Set by StartQuestBattle and read by OnQuestBattleRequestFinished.
	/// </summary>
	private bool isBattleEnd = false;
	
	/// <summary>
	/// Raises the quest battle request finished event.
	/// </summary>
	/// <param name="successcode">Successcode.</param>
	private void OnQuestBattleRequestFinished(NetworkTask.ResultCode successcode)
	{
		// When the quest start was not flagged as battle-ending, a successful response does
		// nothing here.
		if(isBattleEnd)
		{
			// BGM fades out over 0.5 seconds while the screen fades closed.
			GameMgr.GetIns().GetSoundMgrIns ().StopAllBGM(0.5f);
			// The rest runs inside the fade-close callback, so the battle teardown and scene
			// change happen behind a closed fade.
			UIManager.GetInstance().CreatFadeClose(()=>
			                                       {
				// The current battle is ended before a new battle manager is installed and enemy
				// data is reloaded.
				GameMgr.GetIns().GetBattleCtrlIns().BattleEnd (null);
				
				UIManager.GetInstance().CreatFadeOpen (null);
				
				// The enemy is loaded from the AreaSelectUI quest selection before the view
				// changes to Battle.
				SetRematchParameter();
				
				// Only chapter 1 installs a class-specific story tutorial battle manager. Other
				// chapters, and class ids not listed, keep whatever battle manager is already set.
				if(AreaSelectUI.SELECT_CHAPTER == 1)
				{
					switch(AreaSelectUI.SELECT_QUEST_CLASS_ID)
					{
					  case (int)ALL_CLASS_ID.ELF:			GameMgr.GetIns ().SetBattleMgr(new StoryTutorialElfBattleMgr    (new MidBattleTutorialBattleMgrContentsCreator(null)));break;
					  case (int)ALL_CLASS_ID.ROYAL:			GameMgr.GetIns ().SetBattleMgr(new StoryTutorialRoyalBattleMgr  (new MidBattleTutorialBattleMgrContentsCreator(null)));break;
					  case (int)ALL_CLASS_ID.SORCERESS:		GameMgr.GetIns ().SetBattleMgr(new StoryTutorialWitchBattleMgr  (new MidBattleTutorialBattleMgrContentsCreator(null)));break;
					  case (int)ALL_CLASS_ID.DRAGON:		GameMgr.GetIns ().SetBattleMgr(new StoryTutorialDragonBattleMgr (new MidBattleTutorialBattleMgrContentsCreator(null)));break;
					  case (int)ALL_CLASS_ID.NECROMANCER:	GameMgr.GetIns ().SetBattleMgr(new StoryTutorialNecromancerBattleMgr (new MidBattleTutorialBattleMgrContentsCreator(null)));break;
					  case (int)ALL_CLASS_ID.VAMPIRE:		GameMgr.GetIns ().SetBattleMgr(new StoryTutorialVampireBattleMgr (new MidBattleTutorialBattleMgrContentsCreator(null)));break;
					  case (int)ALL_CLASS_ID.BISHOP:		GameMgr.GetIns ().SetBattleMgr(new StoryTutorialBishopBattleMgr (new MidBattleTutorialBattleMgrContentsCreator(null)));break;
					}
				}
				
				UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();

			    // The card introduction is shown when the battle view opens.
			    param.IsShow_CardIntroduction = true;

				UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Battle,param);
			});
		}
	}
	
	/// <summary>
	/// Sets the rematch parameter.
	/// </summary>
	private void SetRematchParameter()
	{
		// Fills DataMgr's enemy settings from the AreaSelectUI quest statics. LoadEnemyClassData
		// runs last, after the class, skin, deck and sleeve are set.
		DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
		
		dataMgr.SetEnemyClassId(AreaSelectUI.SELECT_QUEST_ENEMY_CLASS_ID);
		
		// The skin is looked up from the enemy class parameters, so the class id must be valid for
		// GetAllClassPrm.
		dataMgr.SetEnemySkinId(dataMgr.GetAllClassPrm(AreaSelectUI.SELECT_QUEST_ENEMY_CLASS_ID).GetSkinId());
		
		// The enemy deck is built from the AI deck for the selected clan and AI level.
		dataMgr.SetCurrentEnemyDeckDataFromAIDeck(AreaSelectUI.SELECT_QUEST_ENEMY_CLAN_ID,AreaSelectUI.SELECT_QUEST_ENEMY_AI_LEVEL);
		
		dataMgr.SetEnemySleeveId(1);
		
		dataMgr.LoadEnemyClassData();
	}
	
	/// <summary>
	/// Starts the finish quest.
	/// </summary>
	/// <param name="sendObj">Send object.</param>
	/// <param name="msg">Message.</param>
	public void StartFinishQuest(GameObject sendObj, string msg)
	{
		returnMsg = msg;
		returnSendObj = sendObj; 
		Toolbox.DebugManager.Log("Start Load");
		NetworkManager networkManager = Toolbox.NetworkManager;
		
		QuestFinishTask task =
			new QuestFinishTask();
		
		// Quest id and chapter come from AreaSelectUI statics, so a retry sends the current
		// selection again.
		int questId = AreaSelectUI.SELECT_QUEST_ID;
		int chapter = AreaSelectUI.SELECT_CHAPTER;
		
		var battleMgr = BattleMgrBase.GetIns();
		bool hasBattleMgr = battleMgr != null;

		// Without a battle manager, result_type defaults to 1. Convert.ToBoolean treats any
		// nonzero value as success: 1 sets BEFORE_AFTER to 2, and 0 sets it to 1.
		int result_type = hasBattleMgr ? battleMgr.isQuestSuccessful : 1;
		
		if(Convert.ToBoolean(result_type))
		{
			AreaSelectUI.SELECT_QUEST_BEFORE_AFTER_INT = 2; 
		}
		else
		{
			AreaSelectUI.SELECT_QUEST_BEFORE_AFTER_INT = 1; 
		}
		
		
		// Despite the enemy prefix, all three counts come from BattlePlayer, and each is 0 when no
		// battle manager exists.
		int enemyEvolutionCount = hasBattleMgr ? battleMgr.BattlePlayer._cumulativeEvolutionCount : 0;
		int enemyEvolutionCountA = hasBattleMgr ? battleMgr.BattlePlayer._cumulativeEvolutionCountA : 0;
		int enemyEvolutionCountB = hasBattleMgr ? battleMgr.BattlePlayer._cumulativeEvolutionCountB : 0;
		
		// The deck id follows the same default-deck rule as StartFinishPractice.
		task.SetParameter(questId, chapter, result_type, enemyEvolutionCount
			,GameMgr.GetIns().GetDataMgrIns().GetSelectDefDeck() ? GameMgr.GetIns().GetDataMgrIns().GetClassId() + DEFAULT_DECK_ID_OFFSET : GameMgr.GetIns().GetDataMgrIns().GetSelectDeckId(),
		                  enemyEvolutionCountA,enemyEvolutionCountB);

		// All three built-in popups are skipped, so failures show only this class's retry dialog.
		task.SkipCuteHttpStatusErrorPopup();
		task.SkipCuteTimeOutPopup();
		task.SkipAllCuteResultCodeCheckErrorPopup();
		
		StartCoroutine(networkManager.Connect (
			task, OnRequestFinished2, OnFailedResult, OnFailedResultErrorCode, true));

		Toolbox.DebugManager.Log("End Load");
	}
	private void OnRequestFinished2(NetworkTask.ResultCode error)
	{
		// Closes the center loading indicator first. The null check means a missing caller only
		// skips the notification.
		UIManager.GetInstance ().closeInSceneCenterLoading(true);
		if(returnSendObj != null) returnSendObj.SendMessage(returnMsg);
	}

	/// <summary>
	/// A fixed error text with two buttons. Blue targets RetryFinishTask and gray targets
	/// BackToHome, both on this GameObject, and closing by fade is disabled.
	/// </summary>
	private void OnFailedResult(NetworkTask.ResultCode error)
	{
		SystemText systemText = Data.SystemText;

		DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
		dialog.SetTitleLabel(systemText.Get("Error_0002"));
		dialog.SetText(systemText.Get("Error_0012"), false);
		dialog.SetReturnMsg(gameObject, "RetryFinishTask", "BackToHome",string.Empty, string.Empty);
		dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_GrayBtn);
		dialog.SetButtonText(systemText.Get("Battle_0301"), systemText.Get("Battle_0202"), null);
		dialog.SetFadeButtonEnabled(false);
		dialog.SetPanelDepth(5500);
		dialog.ClickSe_Btn2 = Se.TYPE.SYS_BTN_CANCEL_TRANS;
	}
	
	/// <summary>
	/// Same dialog as OnFailedResult, except that the title and text come from the server error
	/// code.
	/// </summary>
	private void OnFailedResultErrorCode(int code)
	{
		string msg;
		string title;
		
		GetErrorMsgFromCode(code, out msg, out title);
		
		SystemText systemText = Data.SystemText;

		DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
		dialog.SetTitleLabel(title);
		dialog.SetText(msg, false);
		dialog.SetReturnMsg(gameObject, "RetryFinishTask", "BackToHome",string.Empty, string.Empty);
		dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_GrayBtn);
		dialog.SetButtonText(systemText.Get("Battle_0301"), systemText.Get("Battle_0202"), null);
		dialog.SetFadeButtonEnabled(false);
		dialog.ClickSe_Btn2 = Se.TYPE.SYS_BTN_CANCEL_TRANS;
	}
	
    /// <summary>
    /// Gets the error message from code.
    /// </summary>
    /// <param name="code">Code.</param>
    /// <param name="msg">Message.</param>
    /// <param name="title">Title.</param>
	public void GetErrorMsgFromCode(int code, out string msg, out string title)
	{
		// Keys use at least four digits: 12 gives Error_0012 and ErrorHeader_0012, while 12345
		// stays 12345.
		string errKey = "Error_" + code.ToString("0000");
		string titleKey = "ErrorHeader_" + code.ToString("0000");
		msg = Data.SystemText.Get(errKey);
		title = Data.SystemText.Get(titleKey);
	}
	
	private void RetryFinishTask()
	{
		// Only the six listed battle types are retried. Any other type makes the retry button do
		// nothing.
		switch(GameMgr.GetIns().GetDataMgrIns().m_BattleType)
		{
		  case DataMgr.BattleType.FREEBATTLE:
			Toolbox.DebugManager.Log ("RetryFinishTask StartFreeMatchFinishTaskData", DebugManager.LOG_LEVEL.VERY_HIGH);
			// The saved caller, message and retry values are passed back in, and evolution counts
			// are read again from the battle manager.
			StartFreeMatchFinishTaskData(returnSendObj, returnMsg, retry_ClassCharaId, retry_Result_Type, retry_Total_Turn);
			break;
			
		  case DataMgr.BattleType.RANKBATTLE:
			StartRankMatchFinishTaskData(returnSendObj, returnMsg, retry_ClassCharaId, retry_Result_Type, retry_Total_Turn);
			break;

		  case DataMgr.BattleType.ROOMBATTLE:
			StartRoomMatchFinishTaskData(returnSendObj, returnMsg, retry_ClassCharaId, retry_Result_Type, retry_Total_Turn);
			break;
			
		  case DataMgr.BattleType.TWO_PICK:
			StartTwoPickFinishBattleTaskData(returnSendObj, returnMsg, retry_ClassCharaId, retry_Result_Type, retry_Total_Turn);
			break;
			
		  case DataMgr.BattleType.QUEST:
			// The quest finish takes everything from statics and the battle manager, so only the
			// caller and message are passed.
			StartFinishQuest(returnSendObj, returnMsg);
			break;
			
		  case DataMgr.BattleType.PRACTICE:
			// The saved win flag is passed again. The deck and counts are read again.
			StartFinishPractice(returnSendObj, returnMsg, retry_IsWin);
			break;
		}
	}

    /// <summary>
    /// トレースログをサーバに送信する
    /// </summary>
    /// <param name="onSended">通信完了時に呼び出されるデリゲート</param>
    public void SendTraceLog(Action onSended, string key = "TraceLog")
    {
        string log = string.Empty;
        // When nothing is stored under key, onSended runs right away and no request is made.
        if (PlayerPrefs.HasKey(key))
        {
            log = PlayerPrefs.GetString(key);
            // The stored text is wrapped with the viewer id in braces.
            string userIDAndLog = "ID:" + PlayerStaticData.UserViewerID + " {\n" + log + " \n}";
            
            SendTraceLogTask task = new SendTraceLogTask();
            // Real newline characters become the two characters backslash and n, so the payload is
            // a single line.
            userIDAndLog = userIDAndLog.Replace("\n", @"\n");
            task.SetParameter(userIDAndLog);

            task.SkipCuteHttpStatusErrorPopup();
            task.SkipCuteTimeOutPopup();
            task.SkipAllCuteResultCodeCheckErrorPopup();

            StartCoroutine(Toolbox.NetworkManager.Connect(
                task,
                (NetworkTask.ResultCode code) =>
                {
                    // Only the uploaded prefix is removed. Anything appended during the request
                    // stays: log "\nA" with current "\nA\nB" leaves "\nB". If current no longer
                    // starts with log, all of it is kept.
                    string current = PlayerPrefs.GetString(key, string.Empty);
                    string rest = current.StartsWith(log, StringComparison.Ordinal) ? current.Substring(log.Length) : current;
                    // The key is deleted when nothing is left, so a later HasKey check skips
                    // sending.
                    if (rest.Length > 0) PlayerPrefs.SetString(key, rest); else PlayerPrefs.DeleteKey(key);
                    onSended.Call();
                },
                (NetworkTask.ResultCode code) =>
                {
                    // 通信エラーが出てもしょうがない
                    onSended.Call();
                },
                (int code) =>
                {
                    // 通信エラーが出てもしょうがない
                    onSended.Call();
                },
                true
                ));
        }
        else
        {
            // ログがないときはそのまま終了
            onSended.Call();
        }
    }

    /// <summary>
    /// Failure handlers below leave the stored text untouched, so it is sent again on the next
    /// call.
    /// </summary>
    public void AccumulateTraceLog(string log)
    {
        Toolbox.DebugManager.Log(log, DebugManager.LOG_LEVEL.VERY_HIGH4);

        // とりあえず日付は入れとく
        DateTime time = DateTime.Now.ToUniversalTime();
        // The UTC stamp has no month or year, and only milliseconds are zero-padded: day 5 at
        // 09:07:03.042 gives "5/9:7:3:042:".
        log = time.Day + "/" + time.Hour + ":" + time.Minute + ":" + time.Second  + ":" + time.Millisecond.ToString("000") + ":" + log;

        string key = "TraceLog";

        string oldLog = string.Empty;
        if (PlayerPrefs.HasKey(key))
        {
            oldLog = PlayerPrefs.GetString(key);
        }

        // A newline is always put before each entry, so the stored text begins with "\n". The text
        // grows until a send or ClearTraceLog removes it.
        PlayerPrefs.SetString(key, oldLog + "\n" + log);
    }

    // Also kept under its own key: the trace of the running battle, which the consistency report sends.
    public void AccumulateLastTraceLog(string log)
    {
        // The timestamp is added only to the copy under TraceLog, because AccumulateTraceLog
        // reassigns its own parameter. LastTraceLog receives the raw text.
        AccumulateTraceLog(log);
        PlayerPrefs.SetString("LastTraceLog", PlayerPrefs.GetString("LastTraceLog", string.Empty) + "\n" + log);
    }

    // The running battle's trace (the consistency report sends it).
    public void SendLastTraceLog(Action onSended)
    {
        // Goes through SendTraceLog, so a successful upload removes the sent part of LastTraceLog.
        SendTraceLog(onSended, "LastTraceLog");
    }

    // A battle's trace starts again at its first turn; each turn is marked in it.
    public void SetLastTraceLogTurn(int turn)
    {
        // Turn 1 wipes LastTraceLog before writing its marker, so the key holds only the current
        // battle. The marker is also added to TraceLog.
        if (turn == 1) PlayerPrefs.DeleteKey("LastTraceLog");
        AccumulateLastTraceLog("Turn:" + turn);
    }

    /// <summary>
    /// Clears only TraceLog. LastTraceLog is left as it is.
    /// </summary>
    public void ClearTraceLog()
    {
        string key = "TraceLog";
        if(PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.DeleteKey(key);
        }
    }

	private void BackToHome()
	{
		// The gray button of the finish-failure dialog calls this method. It ends the battle and
		// opens MyPage without sending the result.
		GameMgr.GetIns().GetBattleCtrlIns().BattleEnd (UIManager.ViewScene.MyPage, null);		
	}

	/// <summary>
	/// Data the specified error.
	/// </summary>
	/// <param name="error">Error.</param>
	private void FinishTutorialUpdateTaskData(NetworkTask.ResultCode error)
	{
		// Closes the loading indicator before the tutorial step is checked and the caller is
		// notified.
		UIManager.GetInstance().closeInSceneCenterLoading(true);

		// [LTV] チュートリアル終了状態なら送信する.
		if(Data.Load.data.user_tutorial.tutorial_step == (int)TutorialStep.END)
		{
			FoxPlugin.sendLtv(7620, Certification.ViewerId.ToString());
		}
	
		// returnSendObj is not null-checked here, unlike in OnRequestFinished2.
		returnSendObj.SendMessage(returnMsg);
	}

	/// <summary>
	/// Sends GameMgr's quest info task with an empty success handler, so no caller is notified and
	/// returnMsg is not touched.
	/// </summary>
	public void StartLoadQuestDataDebug() 
	{
		QuestInfoTask task = GameMgr.GetIns ().GetQuestInfoTask ();
		
		StartCoroutine (Toolbox.NetworkManager.Connect (
			task, BaseTask.OnRequestFinishedEmpty, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode,  true));
	}
}
