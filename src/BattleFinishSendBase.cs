/*
 * Sends a battle's finish result and keeps offering a retry until it succeeds or the player
 * leaves. The task is filled with the class, finish status, turn count and evolution counts, then
 * sent on the battle coroutine host. Either failure path calls the failure callback, closes any
 * earlier error dialog and opens a new one. The new dialog's first button resends the same task,
 * and its second button ends the battle to My Page.
 */
using Cute;
using System;
using UnityEngine;
using Wizard.ErrorDialog;

/// <summary>
/// 対戦情報送信クラス
/// </summary>
public class BattleFinishSendBase
{
	#region Never wait.
	private FinishTaskBase _finishTaskBase;
	private Action<NetworkTask.ResultCode> _onSuccess;
	private Action<NetworkTask.ResultCode> _onFailed;
	private NetworkManager _networkManager;
	private NetworkBattleManagerBase _networkBattleMgr;
	private DialogBase _errorDialog = null;
	#endregion

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="mgr">Mgr.</param>
	public BattleFinishSendBase(NetworkBattleManagerBase mgr)
	{
		_networkManager = Toolbox.NetworkManager;
		_networkBattleMgr = mgr;
	}

	/// <summary>
	/// 終了情報送信
	/// </summary>
	/// <param name="finishTaskBase">Finish task base.</param>
	/// <param name="callbackOnSuccess">成功時処理.</param>
	/// <param name="callbackOnFailed">Failed時処理.</param>
	public void SendMatchingFinish(FinishTaskBase finishTaskBase, Action<NetworkTask.ResultCode> callbackOnSuccess, Action<NetworkTask.ResultCode> callbackOnFailed)
	{
		_finishTaskBase = finishTaskBase;
		// The task's own HTTP error popup is skipped because the failure handlers below show their
		// own dialog.
		finishTaskBase.SkipCuteHttpStatusErrorPopup();


		SettingFinishBattleParameter(finishTaskBase);
		_onSuccess = callbackOnSuccess;
		_onFailed = callbackOnFailed;
		StartMatchingFinish();
	}
	
	/// <summary>
	/// 終了通信開始
	/// </summary>
	private void StartMatchingFinish()
	{
		// Every attempt, whether the first or a retry, reuses the stored task and callbacks;
		// Connect receives the success callback, a failure handler and an error-code handler.
		BattleCoroutine.GetInstance().StartCoroutine(_networkManager.Connect(_finishTaskBase, _onSuccess, OnFailedResult, code => OnFailedResultErrorCode(code)));
	}

	/// <summary>
	/// バトル終了要求(送信パラメータ情報設定)
	/// </summary>
	/// <param name="data">Finish task base.</param>
	private void SettingFinishBattleParameter(FinishTaskBase data)
	{
		// The counts are read at send time, so they reflect the battle state when the result is
		// sent.
		int cumulativeEvolutionCount = _networkBattleMgr.BattlePlayer._cumulativeEvolutionCount;
		int cumulativeEvolutionCountByEnemy = _networkBattleMgr.BattleEnemy._cumulativeEvolutionCount;

		DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
		data.SettingFinishBattleParameter(
			dataMgr.GetClassId()
			, (TaskManager.BattleFinishStatus)_networkBattleMgr.GetbattleFinishStatus()
			, _networkBattleMgr.TurnCount
			, cumulativeEvolutionCount
			, cumulativeEvolutionCountByEnemy
		);
	}

	/// <summary>
	/// 通信失敗時(アサートで落ちない限りこれは必ず実行される)
	/// </summary>
	private void OnFailedResult(NetworkTask.ResultCode error)
	{
		// The failure callback fires on every failed attempt, including each retry.
		_onFailed.Call(error);
		var systemText = Wizard.Data.SystemText;
		if (_errorDialog != null)
		{
			// Closing the old dialog keeps at most one retry dialog open.
			_errorDialog.Close();
		}

		_errorDialog = UIManager.GetInstance().CreateDialogClose(false);
		_errorDialog.SetTitleLabel(systemText.Get("Error_0002"));			//	//通信に失敗しました
		_errorDialog.SetText(systemText.Get("Error_0012"), false);		//サーバーに接続されていません。
		SettingDialogButtonEvent(_errorDialog);
	}

	/// <summary>
	/// 通信失敗時(Errorコード)
	/// </summary>
	private void OnFailedResultErrorCode(int code)
	{
		// The server code is cast straight to ResultCode before being passed on.
		_onFailed.Call((NetworkTask.ResultCode)code);
		if (_errorDialog != null)
		{
			_errorDialog.Close();
		}
		_errorDialog = Wizard.ErrorDialog.Dialog.Create(code);
		SettingDialogButtonEvent(_errorDialog);
	}

	/// <summary>
	/// ダイアログのボタン押下イベント紐づけ
	/// </summary>
	private void SettingDialogButtonEvent(DialogBase dialog)
	{
		var systemText = Wizard.Data.SystemText;
		// 「再接続」
		dialog.SetButtonText(systemText.Get("Battle_0301"), systemText.Get("Battle_0202"), null);
		dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_GrayBtn);
		dialog.SetFadeButtonEnabled(false);
		dialog.ClickSe_Btn2 = Se.TYPE.SYS_BTN_CANCEL_TRANS;

		// ボタンにイベント登録
		dialog.onPushButton1 += () =>
		{
			StartMatchingFinish();
		};

		dialog.onPushButton2 += () =>
		{
			// Leaves the battle for My Page without a successful send.
			GameMgr.GetIns().GetBattleCtrlIns().BattleEnd(UIManager.ViewScene.MyPage);
		};
	}
}
