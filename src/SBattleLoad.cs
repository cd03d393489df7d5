// Stands for the battle scene's loader: waits for the battle manager, loads the field and both sides' resources, then starts the opening.
using System;
using System.Collections;
using UnityEngine;
using Wizard;

public class SBattleLoad : MonoBehaviour
{
	// Prefab of the life-pool icon the leader characters clone next to their portrait.
	public GameObject LifePoolIcon;

	public bool isLoadEnd { get; private set; }

	public event Action OnEndWaitCallBack;

	public void WaitCallBack()
	{
		isLoadEnd = false;
		StartCoroutine(Load());
	}

	private IEnumerator Load()
	{
		while (BattleMgrBase.GetIns() == null || BattleMgrBase.GetIns().IsDisposed)
		{
			yield return null;
		}
		BattleMgrBase battleMgr = BattleMgrBase.GetIns();
		battleMgr.m_SBattleLoad = this;
		BackGroundBase field = battleMgr.CreateBattleField();
		while (field != null && !field.IsLoadDone)
		{
			yield return null;
		}
		battleMgr.SetupBattleView();
		// Network battles take the turn order from the match; -1 lets the manager decide.
		int firstAttack = -1;
		if (GameMgr.GetIns().m_isNetworkBattle)
		{
			// a replay plays stored moves: it has no link to wait for
			while (!GameMgr.GetIns().IsReplayBattle && (ToolboxGame.RealTimeNetworkBattle == null || !ToolboxGame.RealTimeNetworkBattle.isOpen()))
			{
				yield return null;
			}
			firstAttack = ToolboxGame.RealTimeNetworkBattle.isFirstPlayer();
		}
		isLoadEnd = true;
		if (OnEndWaitCallBack != null)
		{
			OnEndWaitCallBack();
		}
		// A player tells the relay it has loaded (a watcher does not): with both sides loaded, the matching reports it.
		if (GameMgr.GetIns().m_isNetworkBattle && !GameMgr.GetIns().IsWatchBattle)
		{
			ToolboxGame.RealTimeNetworkBattle.EmitMsgPack(RealTimeNetworkBattleAgent.NetworkDataURI.Loaded);
		}
		// A watched or replayed battle opens once its matching shows it (Prepared): its controller has then hooked the opening.
		while (GameMgr.GetIns().IsWatchBattle && ToolboxGame.RealTimeNetworkBattle.CurrentMatchingStatus != RealTimeNetworkBattleAgent.MatchingStatus.Prepared)
		{
			yield return null;
		}
		battleMgr.OnLoadEnd(firstAttack);
	}
}
