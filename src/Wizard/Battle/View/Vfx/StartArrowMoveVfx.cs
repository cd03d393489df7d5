/*
 * VFX that shows the battle manager's arrow from a start object to an arrow head and ends in the
 * same Play call.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
  public class StartArrowMoveVfx : VfxBase
  {
    readonly GameObject m_object;
    private readonly GameObject _startObject;
    private readonly GameObject _arrowHead;
    private readonly BattleMgrBase _battleMgr;

    public StartArrowMoveVfx(BattleMgrBase battleMgr, GameObject startObject, GameObject arrowHead)
    {
      _startObject = startObject;
      _arrowHead = arrowHead;
      _battleMgr = battleMgr;
    }

    public override void Play()
    {
      var arrowControl = _battleMgr.m_ArrowControl;
      // IsEnd is set right after the arrow is shown, so this VFX waits for no arrow movement.
      arrowControl.ShowArrow(_startObject, _arrowHead);
      IsEnd = true;
    }
  }
}
