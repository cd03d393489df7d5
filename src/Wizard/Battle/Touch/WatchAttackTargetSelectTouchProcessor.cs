/*
 * Attack target selection for watching. It takes the same constructor arguments as the base, but
 * its event setup override is empty, so none of the base's touch processor events are wired.
 */
using System;
using Wizard.Battle.Touch;
using Wizard.Battle.View.Vfx;
using CommandGenerator;

namespace Wizard.Battle.Touch
{
  public class WatchAttackTargetSelectTouchProcessor : AttackTargetSelectTouchProcessor
  {
    public WatchAttackTargetSelectTouchProcessor(BattleMgrBase battleMgr, BattleCardBase touchCard, InputMgr inputMgr, VfxMgr predictionVfxMgr,
        Func<BattleCardBase, BattleCardBase, VfxBase> onFocusAttackTarget, Func<VfxBase> onUnfocusAttackTarget) : base(battleMgr, touchCard, inputMgr, predictionVfxMgr, onFocusAttackTarget, onUnfocusAttackTarget)
    {
    }

    protected override void SetupTouchProcessorEvents()
    {
    }
  }
}
