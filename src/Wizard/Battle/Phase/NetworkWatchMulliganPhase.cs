/*
 * Mulligan phase for watching a network battle, plus the creator that supplies it. The phase
 * builds a WatchMulliganMgr, installs it on the battle manager and subscribes to three
 * OperateReceive events. Received opponent and player mulligans store the post-mulligan indexes
 * and return the change-card VFX. The end event clears registered cards, stops the mulligan-end
 * checker and completes the mulligan. Teardown removes the same three handlers, and the creator
 * pairs this phase with NetworkWatchMainPhase.
 */
using System.Collections.Generic;
using Cute;
using UnityEngine;
using Wizard.Battle.Mulligan;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.UI;
using Wizard.ClientOperation;
using Wizard.Battle.AI;
using Wizard.Sound;

namespace Wizard.Battle.Phase
{
  public class WatchMulliganPhase : MulliganPhaseBase
  {
    private readonly WatchMulliganMgr _watchMulliganMgr;
    private readonly NetworkWatchBattleMgr _networkBattleMgr;

    public WatchMulliganPhase(NetworkWatchBattleMgr battleMgr) : base(battleMgr)
    {
      _watchMulliganMgr = new WatchMulliganMgr();
      Initialize(_watchMulliganMgr);

      _networkBattleMgr = battleMgr;
      // The battle manager is given the same watch manager instance that the event handlers below
      // drive.
      _networkBattleMgr.m_MulliganMgr = _watchMulliganMgr;

      _networkBattleMgr.OperateReceive.OnEndMulligan += EndMulligan;
      _networkBattleMgr.OperateReceive.OnReceiveOpponentMulligan += ReceiveOpponentMulligan;
      _networkBattleMgr.OperateReceive.OnReceivePlayerMulligan += ReceivePlayerMulligan;
    }

    public override VfxBase Teardown()
    {
      // The base teardown runs before the handlers are removed, and its VFX is returned unchanged.
      VfxBase vfx = base.Teardown();

      _networkBattleMgr.OperateReceive.OnEndMulligan -= EndMulligan;
      _networkBattleMgr.OperateReceive.OnReceiveOpponentMulligan -= ReceiveOpponentMulligan;
      _networkBattleMgr.OperateReceive.OnReceivePlayerMulligan -= ReceivePlayerMulligan;

      return vfx;
    }

    /// <summary>
    /// マリガンを終了し、ゲームを開始する
    /// </summary>
    private VfxBase EndMulligan()
    {
      SequentialVfxPlayer sequence = SequentialVfxPlayer.Create();

      // These two steps happen at once when the end event fires; only the completion VFX is
      // deferred into the returned sequence.
      _networkBattleMgr.ClearRegisterCardList();
      _networkBattleMgr.notMulliganEndToJudgeChecker.StopChecker();

      sequence.Register(_watchMulliganMgr.CompleteMulligan(_networkBattleMgr));
      return sequence;
    }

    protected override MulliganOperateControl CreateMulliganOperateControl()
    {
      return new WatchMulliganOperateControl(_mulliganMgr.PlayerMlgCtrl, _mulliganMgr.OpponentMlgCtrl);
    }

    protected override void ShowMulliganInfo()
    {
      _mulliganMgr.GetMulliganInfo().Show(MulliganInfoControl.ViewType.Watch);
    }

    private VfxBase ReceiveOpponentMulligan(List<int> mulliganAfterCardIndexes)
    {
      // Indexes are stored first because EnemyChangeCardVfx reads them back when recording the
      // opponent's mulligan.
      _watchMulliganMgr.SetOpponentHandCardIndexList(mulliganAfterCardIndexes);

      var sequence = SequentialVfxPlayer.Create();

      sequence.Register(_watchMulliganMgr.EnemyChangeCardVfx(_networkBattleMgr));
      return sequence;
    }

    private VfxBase ReceivePlayerMulligan(List<int> mulliganAfterCardIndexes)
    {
      // As in the opponent handler, the indexes are stored before the change VFX is built.
      _watchMulliganMgr.SetPlayerHandCardIndexList(mulliganAfterCardIndexes);
      return _watchMulliganMgr.PlayerChangeCardVfx(_networkBattleMgr);
    }
  }

  public class NetworkWatchBattlePhaseCreator : PhaseCreatorBase
  {
    private readonly NetworkWatchBattleMgr _networkBattleManager;

    public NetworkWatchBattlePhaseCreator(NetworkWatchBattleMgr battleMgr) : base(battleMgr)
    {
      _networkBattleManager = battleMgr;
    }
    public override IPhase CreateMulliganPhase()
    {
      return new WatchMulliganPhase(_networkBattleManager);
    }

    public override IPhase CreateMainPhase()
    {
      // Each main phase created gets a new log manager.
      BattleLogManager log_manager = CreateBattleLogManager();
      return new NetworkWatchMainPhase(_networkBattleManager, log_manager);

    }
  }
}
