/*
 * Main phase used when watching a network battle. It accepts any BattleMgrBase and adds nothing to
 * MainPhase, so all its behaviour comes from the base class.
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
  /// <summary>
  /// 観戦メイン
  /// </summary>
  public class NetworkWatchMainPhase : MainPhase
  {
    public NetworkWatchMainPhase(BattleMgrBase battleManager, BattleLogManager logManager) : base(battleManager, logManager)
    {
    }
  }
}
