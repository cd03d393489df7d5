/*
 * Runs the room spectating match flow. Setup flags a watch battle, marks the matching data ready
 * and stops the timeout and alive checks. Entering battle waits in a coroutine for the battle
 * load, then sets the network status to Prepared, shows the battle views and closes the loading
 * screen. It sends no load-finished report, builds no finish task and returns to the Room view.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// マッチング:ルーム観戦戦
/// </summary>
public class Matching_RoomWatch : Matching
{
	/// <summary>コンストラクタ
	/// </summary>
	public Matching_RoomWatch(MonoBehaviour obj = null) : base( null )		// 継承先
	{
		baseObj = obj;
		//
		ErrorDialogReturnText = Wizard.Data.SystemText.Get("Battle_0434");	// ロビーに戻る
		isCancelButtonDisp = false;
	}

	/// <summary>チュートリアルでなく実際に始まる第一回目の場合の設定
	/// </summary>
	public override void FirstSetting(int classId , int selDeck , bool def)
	{
		base.FirstSetting(classId , selDeck , def);

		GameMgr.GetIns().IsWatchBattle = true;

		// データの設定終了
		MatchingDataReady();

		// Alive通信停止
		StopTimeOut();
		StopAliveCheck();
	}


	/// <summary>
	/// バトルへ移る(シーンをバトル画面に遷移するFadeOutを開始する直前に行う)
	/// </summary>
	public override void GotoBattle()
	{
		// The coroutine runs on the MonoBehaviour passed to the constructor, so one must be
		// supplied before this is called.
		baseObj.StartCoroutine(GotoBattleAfterLoad());
	}

	private IEnumerator GotoBattleAfterLoad()
	{
		// Polls every frame, with no time limit, until the manager and its load object exist and
		// isLoadEnd is true.
		while (BattleMgrBase.GetIns() == null
			|| BattleMgrBase.GetIns().m_SBattleLoad == null
			|| BattleMgrBase.GetIns().m_SBattleLoad.isLoadEnd == false)
		{
			yield return null;
		}

		if (Wizard.ToolboxGame.RealTimeNetworkBattle)
		{
			Wizard.ToolboxGame.RealTimeNetworkBattle.SetCurrentMatchingStatus(RealTimeNetworkBattleAgent.MatchingStatus.Prepared);
		}

		// 見えないカメラを見えるようにしとく
		UIManager.GetInstance().OffViewAllOutside(UIManager.ViewScene.Battle);

		// 戦闘開始の設定がすんだので、
		// ローディング画面クローズ
		Wizard.ToolboxGame.UIManager.closeInSceneLoadingBattle();
	}

	#region 通信関連

	/// <summary>戦闘シーンロード終了報告
	/// </summary>
	protected override void SendFinshBattleLoad()
	{
		// 観戦戦はしない！
	}
	#endregion

	public override void DisConnect(System.Action onDisconnected = null)
	{
		base.DisConnect(onDisconnected);

		// The callback is invoked here after the base disconnect returns.
		Cute.EventExtension.Call(onDisconnected);
	}

	protected override void ChangeScene()
	{
		UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Room);	// 自分観戦　
	}

	protected override FinishTaskBase GetBattleFinishTask()
	{
		return (null);
	}
}
