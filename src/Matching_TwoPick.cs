/*
 * Runs matching for the two-pick arena: DoMatching sends DoMatchingTask with the deck id or
 * class-based id and the caller's init flag, applies DoMatchingResultSetting, then calls
 * onFinished. GotoBattle reports load completion, and FinishTask sends the two-pick finish task;
 * error dialogs come from the base class.
 */
using UnityEngine;

using Cute;
using Wizard;
using Wizard.Scripts.Network.Task.Arena.TwoPick;

/// <summary>
/// マルチ用マッチンクラス
/// </summary>

public class Matching_TwoPick : Matching
{
	#region 生成削除

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="obj"></param> 
	public Matching_TwoPick(MonoBehaviour obj=null) : base(null)
	{
		baseObj = obj;

		ErrorDialogReturnText = SystemText.Get("Battle_0429");
	}

	#endregion 生成削除

	#region 外部から呼ぶ

	/// <summary>
	/// 2ピック専用マッチングを実行する
	/// </summary>
	/// <param name="onFinished">終了後に実行するイベント</param>
	/// <param name="need_init">初期化指定</param>
	public override void DoMatching(System.Action onFinished, int need_init)
	{
		base.DoMatching(onFinished, need_init);

		DoMatchingTask request = new DoMatchingTask();
		// Unlike the room version, need_init is passed on unchanged; a default deck sends
		// SelectClassId + 90.
		request.SetParameter(isDefaultDeck ? SelectClassId + 90 : SelectDeckID, need_init);

		ConnectAPI(request,
		(error) =>
		{
			// チケット数類の結果処理
			DoMatchingResultSetting();

			onFinished();
		});
	}

	public override void GotoBattle()
	{
		base.GotoBattle();
		
		FinishLoadTask request = new FinishLoadTask();
		// Runs the request on baseObj, so a MonoBehaviour must have been given to the constructor.
		baseObj.StartCoroutine(
			Cute.Toolbox.NetworkManager.Connect(request, OnFinishedLoadedTask,BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode));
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

	protected override void ChangeScene()
	{
		UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.TwoPick, null);
	}

	/// <summary>
	/// 戦闘後のタスク
	/// </summary>
	/// <param name="returnObj">次に戻って来るゲームオブジェクト</param>
	public override void FinishTask(GameObject returnObj, int class_chara_id, int resultType, int total_turn)
	{
		base.FinishTask(returnObj, class_chara_id, resultType, total_turn);
		TaskManager.GetInstance().StartTwoPickFinishBattleTaskData(returnObj, "ReturnPost", class_chara_id, resultType, total_turn);
	}

	#endregion 外部から呼ぶ

	// エラーダイアログは親をそのまま使います
}
