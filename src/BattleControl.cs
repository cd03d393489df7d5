// Stands for the battle scene's exit: tears the battle down, forgets the manager and moves to the next view.
using System;
using System.Collections;
using UnityEngine;

public class BattleControl : MonoBehaviour
{
	// Leaves the battle for the given view; onEnd runs after the view change was requested.
	public void BattleEnd(UIManager.ViewScene nextScene, Action onEnd = null)
	{
		DisposeBattle();
		UIManager.GetInstance().ChangeViewScene(nextScene);
		if (onEnd != null)
		{
			onEnd();
		}
	}

	// Leaves the battle and lets onEnd choose where to go; the teardown happens at once, the returned routine is for callers that wait on it.
	public IEnumerator BattleEnd(Action onEnd)
	{
		DisposeBattle();
		if (onEnd != null)
		{
			onEnd();
		}
		return EndRoutine();
	}

	public void BattleEnd()
	{
		BattleEnd(UIManager.ViewScene.MyPage, null);
	}

	private IEnumerator EndRoutine()
	{
		yield return null;
	}

	private static void DisposeBattle()
	{
		BattleMgrBase battleMgr = BattleMgrBase.GetIns();
		if (battleMgr != null)
		{
			battleMgr.DisposeBattleGameObj();
		}
		GameMgr gameMgr = GameMgr.GetIns();
		gameMgr.DestroyBattleManagements();
		gameMgr.GetDataMgrIns().m_BattleType = DataMgr.BattleType.NONE;
		UIManager.GetInstance().DestroyView(UIManager.ViewScene.Battle);
	}
}
