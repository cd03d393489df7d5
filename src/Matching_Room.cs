/*
 * Runs matching for room battles: DoMatching sends the room matching task and reads the battle and
 * matching states the server stored, and OnFinishedDoMatching then shows an error, waits as room
 * owner or completes the match. While the room screen is open it also runs its own liveness
 * exchange: RoomStartAliveCheck starts three coroutines on BattleCoroutine that share two tick
 * timestamps. One emits Alive on the room channel at least every 5 units of
 * NetworkUtility.GetTimeSpanSecond and refreshes emitSelfAliveTimer on each ack, OnAlive refreshes
 * the opponent timestamp, and the other two compare both timestamps against OFFLINE_TIME and
 * DISCONNECT_TIME to raise the show and hide callbacks. RoomStopAliveCheck stops all three
 * coroutines.
 */
using UnityEngine;
using System.Collections;
using Cute;
using Wizard;


/*
	ルーム戦専用マッチン
*/
/// <summary>
/// マルチ用マッチンクラス
/// </summary>

public class Matching_Room : Matching
{
	#region 切断関連

	/// <summary>
	/// 相手の通信がオフラインだと判定されるまでの時間
	/// </summary>
	const int OFFLINE_TIME = 16;
	public System.Action OnOpponentDispDisconnect;		// 相方表示
	public System.Action OnOpponentDispDisconnectErase;	// 相方非表示
	public System.Action OnOpponentDisconnect;			// 相方中断
	/// <summary>
	/// 自分がオフラインだと判定されるまでの時間
	/// </summary>
	const int DISCONNECT_TIME = 35;
	public System.Action OnSelfDispDisconnect;		// 自分表示
	public System.Action OnSelfDispDisconnectErase;	// 自分非表示
	public System.Action OnSelfDisconnect;			// 自分中断

	#endregion 切断関連

	#region 更新

	/// <summary>
	/// 猶予判定などで使用する相手からのAlive受信タイマー
	/// </summary>
	long _receivedOpponentAliveTimer = 0;
	
	/// <summary>
	/// Ticks of the last ack to our own Alive, or of the start of the check; both watcher
	/// coroutines read it.
	/// </summary>
	long emitSelfAliveTimer = 0;
	/// <summary>
	/// These handles let RoomStopAliveCheck stop the coroutines, and a non-null
	/// aliveOpponentCheckCoroutine also marks the check as running.
	/// </summary>
	private Coroutine aliveOpponentCheckCoroutine = null;
	private Coroutine aliveSelfCheckCoroutine = null;
	private Coroutine aliveSendCoroutine = null;

	#endregion 更新

	#region 生成削除

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="obj"></param>
	public Matching_Room(MonoBehaviour obj=null) : base(null)
	{
		// The base constructor gets null, so baseObj is set here instead.
		baseObj = obj;
		ErrorDialogReturnText = SystemText.Get("Battle_0434");
		isCancelButtonDisp = false;
	}

	#endregion 生成削除

	#region コルーチン
	
	/// <summary>
	/// マッチング後の対戦準備
	/// </summary>
	protected override IEnumerator CheckGameMgr()
	{
		// With a realtime connection, one frame is yielded before ConnectClient; without one the
		// base flow runs.
		if (ToolboxGame.RealTimeNetworkBattle != null)
		{
			// ★サーバー側のマッチング完了が車されるため通信の安定を待つ
			yield return null;
			ConnectClient();
		}
		else
		{
			yield return base.CheckGameMgr();
		}
	}

	#endregion コルーチン

	#region 外部から呼ぶ

	public override void OnFinishedDoMatching()
	{
		if (ToolboxGame.RealTimeNetworkBattle == null)
		{
			return;
		}

		// ロードしに行くオブジェクトとしてこのマッチングオブジェクトを設定
		ToolboxGame.RealTimeNetworkBattle.returnMatching = this;

		// マッチングの初期化が行われるので、バトルの結果をもとに処理
		switch (battleState)
		{
			// A battle already in loading, battle or result state gets its own message under one
			// shared title, and returning skips the matching-state step.
			case eBATTLE_STATE.LOADING:
				// 対戦シーン参加でエラー
				ErrorDialogWithReturn(SystemText.Get("Battle_0401"), SystemText.Get("Battle_0411"));
				return;
			case eBATTLE_STATE.BATTLE:
				// 対戦シーン参加でエラー
				ErrorDialogWithReturn(SystemText.Get("Battle_0402"), SystemText.Get("Battle_0411"));
				return;
			case eBATTLE_STATE.RESULT:
				// 対戦シーン参加でエラー
				ErrorDialogWithReturn(SystemText.Get("Battle_0403"), SystemText.Get("Battle_0411"));
				return;
			default:
				break;
		}

		// マッチングの初期化が行われるので、マッチングの結果をもとに処理
		switch (matchingState)
		{
			case eMATCHING_STATE.OWNER:
				// ORDERボタン表示有り(タイムアウトは慎重に設定)
				StartTimeOut(30);
				break;
			case eMATCHING_STATE.SUCCESS:
				// マッチング成功(初期化ではないので、ライブラリの更新は不要)
				Matched(false);
				break;
			default:
				// 想定外(Order成立後に初期化の時間に若干の食い違いが生じたか、何か通信障害)
				ErrorDialogWithReturn(SystemText.Get("Battle_0404"), SystemText.Get("Error_0002"));
				break;
		}
	}

	/// <summary>
	/// マルチ用マッチングを実行する
	/// </summary>
	/// <param name="onFinished">処理後のdelegate</param>
	/// <param name="init">初期化指定(常に0で実行)</param>
	public override void DoMatching(System.Action onFinished, int init)
	{
	    // The init argument is not used; the base always gets 0.
	    base.DoMatching(onFinished, 0);

		// GQLで保存して対戦情報を取得
		RoomBattleDoMatchingTask request = new RoomBattleDoMatchingTask();
		// A default deck sends SelectClassId + 90 (class 3 sends 93); otherwise the chosen deck id
		// is sent.
		request.SetParameter(isDefaultDeck ? SelectClassId + 90 : SelectDeckID);
		ConnectAPI(request,
		(error) =>
		{
			// The states come from Data.RoomBattleMatching, and the result is set to succeeded
			// before onFinished runs.
			battleState = (eBATTLE_STATE)Data.RoomBattleMatching.data.battle_state;
			matchingState = (eMATCHING_STATE)Data.RoomBattleMatching.data.matching_state;
			doMatching_Result = DoMatchingResult.RC_BATTLE_MATCHING_SUCCEEDED;
			onFinished.Call();
		});
	}

	public override void GotoBattle()
	{
		base.GotoBattle();

		RoomBattleFinishLoadTask request = new RoomBattleFinishLoadTask();
		ConnectAPI(request, OnFinishedLoadedTask);
	}

	/// <summary>
	/// RealTimeネットワークを切断する
	/// </summary>
	/// <param name="onDisconnected">切断後の動作</param>
	public override void DisConnect(System.Action onDisconnected)
	{
		base.DisConnect (onDisconnected);

		// 次回があれば、開始前に切断する
		// ⇒対戦後に行うとマッチング成功直後の切断時に受信待ちが止まらないため
		onDisconnected.Call();
	}

	/// <summary>
	/// 戦闘後のタスク
	/// </summary>
	/// <param name="returnObj">次に戻って来るゲームオブジェクト</param>
	public override void FinishTask(GameObject returnObj, int class_chara_id, int resultType, int total_turn)
	{
		base.FinishTask(returnObj, class_chara_id, resultType, total_turn);
		TaskManager.GetInstance().StartRoomMatchFinishTaskData(returnObj, "ReturnPost", class_chara_id, resultType, total_turn);
	}

	protected override void ChangeScene()
	{
		UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Room, null);
	}

	#endregion 外部から呼ぶ

	#region エラーダイアログ ※継承先でオーバーライドします

	/// <summary>
	/// エラーダイアログを生成
	/// </summary>
	/// <param name="text">エラー内容テキスト</param>
	/// <param name="title">タイトルテキスト</param>
	protected override void ErrorDialog(string text, string title)
	{
		DialogBase obj = UIManager.GetInstance().CreateDialogClose(false);
		
		obj.SetTitleLabel(title);
		
		// 初期化メッセージを作成
		obj.SetText(text, false);
		
		obj.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
		obj.SetButtonText(ErrorDialogReturnText);

		// 閉じるボタンは無効化
		obj.SetFadeButtonEnabled(false);
		// The Close control is turned off, so the OK button, which runs ReturnScene, is the only
		// way out.
		obj.SetPanelDepth(5400);
		obj.ClickSe_Btn1 = Se.TYPE.SYS_BTN_CANCEL_TRANS;
		var onFadein  = new EventDelegate(ReturnScene);
		
		obj.SetButtonDelegate(onFadein, null, null, null);
	}
	#endregion エラーダイアログ

	#region 切断処理

	/// <summary>
	/// A write-only property: every write fires the show or hide callback, even if the value has
	/// not changed, so a watcher that writes true each frame fires it each frame.
	/// </summary>
	private bool IsDispOpponentDisconnect
	{
		set
		{
			if (value == true)
			{
                OnOpponentDispDisconnect.Call();
			}
			else
			{
                OnOpponentDispDisconnectErase.Call();
			}
		}
	}
	
	private bool IsSelfOpponentDisconnect
	{
		set
		{
			if(value == true)
			{
                OnSelfDispDisconnect.Call();
			}
			else
			{
				OnSelfDispDisconnectErase.Call();
			}
		}
	}
	#endregion

	#region ルーム専用アライブ
	
	/// <summary>
	/// ルーム戦専用のアライブチェックを始める
	/// </summary>
	public void RoomStartAliveCheck()
	{
		// The guard stops a second start while one is running; both timestamps are set to now so
		// neither watcher fires before any Alive has been exchanged.
		if(aliveOpponentCheckCoroutine == null)
		{
			System.DateTime nowTimer = System.DateTime.Now;
			_receivedOpponentAliveTimer = emitSelfAliveTimer = nowTimer.Ticks;
			aliveSendCoroutine = BattleCoroutine.GetInstance().StartCoroutine(RoomAliveStart());
			aliveOpponentCheckCoroutine = BattleCoroutine.GetInstance().StartCoroutine(CheckOpponentDisconnect());
			aliveSelfCheckCoroutine = BattleCoroutine.GetInstance().StartCoroutine(CheckSelfDisconnect());	
			// Both indicators start hidden.
			IsDispOpponentDisconnect = false;
			IsSelfOpponentDisconnect = false;
		}
	}
	
	/// <summary>
	/// ルーム戦専用アライブチェックを終える
	/// </summary>
	public void RoomStopAliveCheck()
	{
		StopAliveCheck();
		
		// The other two handles are stopped only inside this check, since all three are started
		// and cleared together.
		if(aliveOpponentCheckCoroutine != null)
		{
			BattleCoroutine.GetInstance().StopCoroutine(aliveOpponentCheckCoroutine);
			aliveOpponentCheckCoroutine = null;
			BattleCoroutine.GetInstance().StopCoroutine(aliveSelfCheckCoroutine);
			aliveSelfCheckCoroutine = null;
			BattleCoroutine.GetInstance().StopCoroutine(aliveSendCoroutine);
			aliveSendCoroutine = null;
		}
	}

	/// <summary>
	/// アライブを受信したときに行う処理
	/// </summary>
	public override void OnAlive()
	{
		// ルームの場合とルーム以外で処理が変わるので、ルーム戦はここで動作を終わらせます
		if(UIManager.GetInstance().GetCurrentScene() == UIManager.ViewScene.Room)
		{
			// On the room screen an incoming Alive only refreshes the opponent timestamp and hides
			// its indicator.
			_receivedOpponentAliveTimer = System.DateTime.Now.Ticks;
			IsDispOpponentDisconnect = false;
		}
		// ルーム以外の処理 待機画面などではOKを返さなくても行われますがこのままの運用にします
		else
		{
			base.OnAlive();
		}
	}

	/// <summary>
	/// ルーム戦専用アライブの監視をする
	/// </summary>
	/// <returns></returns>
	private IEnumerator RoomAliveStart()
	{
		System.DateTime nowTimer = System.DateTime.Now;
		// The send timer starts at now, so the first Alive goes out after 5, not at once.
		long aliveSendTimer = nowTimer.Ticks;

		// アライブを繰り返す
		while(true)
		{
			// 5秒以上経てば送信する
			if(NetworkUtility.GetTimeSpanSecond(aliveSendTimer) >= 5)
			{
				nowTimer = System.DateTime.Now;
				aliveSendTimer = nowTimer.Ticks;

				// OKが帰ってこなくても、このルーム専用のアライブ処理では相方の再接続の判定に使うため、
				// 時間計測は行われる

				// 送信
				ToolboxGame.RealTimeNetworkBattle.EmitMsgPack(RealTimeNetworkBattleAgent.NetworkDataURI.Alive.ToString(), RealTimeNetworkAgent.EmitCategory.room, null);
				// 受け取ったら実行される関数を登録
				ToolboxGame.RealTimeNetworkBattle.OnAck = ()=>{
					// OnAck is reassigned on every send; each ack hides our own indicator and
					// refreshes emitSelfAliveTimer.
					IsSelfOpponentDisconnect = false;
					nowTimer = System.DateTime.Now;
					emitSelfAliveTimer = nowTimer.Ticks;
				};
			}
			yield return null;
		}
	}

	/// <summary>
	/// 相手から来たアライブがちゃんと帰ってきていてかつ相手の送信が来ていないか調べる
	/// </summary>
	/// <returns></returns>
	private IEnumerator CheckOpponentDisconnect()
	{
		while (true)
		{
			// Shown only when our own link is fresh: last ack 3 ago and last opponent Alive 20 ago
			// shows it, but a value of exactly 16 does not.
			if ((NetworkUtility.GetTimeSpanSecond(emitSelfAliveTimer) < OFFLINE_TIME)
			    && (NetworkUtility.GetTimeSpanSecond(_receivedOpponentAliveTimer) > OFFLINE_TIME))
			{
				IsDispOpponentDisconnect = true;
			}
			yield return null;
		}
	}

	/// <summary>
	/// 自分が繋がってないか調べる
	/// </summary>
	/// <returns></returns>
	private IEnumerator CheckSelfDisconnect()
	{
		while (true)
		{
			// More than 35 since the last ack shows our own indicator, written again each frame.
			if (NetworkUtility.GetTimeSpanSecond(emitSelfAliveTimer) > DISCONNECT_TIME)
			{
				IsSelfOpponentDisconnect = true;
			}
			yield return null;
		}
	}
	#endregion
}
