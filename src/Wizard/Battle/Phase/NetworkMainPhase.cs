/*
 * Main phase for a network battle that keeps a typed reference to the network battle manager.
 */
using Cute;
using UnityEngine;
using Wizard.Battle.Mulligan;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Touch;
using Wizard.Battle.UI;
using Wizard.ClientOperation;
using CommandGenerator;
using Wizard.Battle.Log;
using Wizard.Battle.Phase;

namespace Wizard.Battle.Phase
{
  public class NetworkMainPhase : MainPhase
  {
    private readonly NetworkBattleManagerBase _networkBattleMgr;
    public NetworkMainPhase(NetworkBattleManagerBase battleManager, BattleLogManager logManager) : base(battleManager, logManager)
    {
      _networkBattleMgr = battleManager;
    }
    public override VfxBase Setup()
    {
      // The base setup VFX plays first. Only after it finishes does an instant step subscribe the
      // disconnect display checker events.
      return SequentialVfxPlayer.Create(base.Setup(), InstantVfx.Create(() => _networkBattleMgr.SetupPlayerDisconnectToDispCheckerEvents()));
    }
  }
}
