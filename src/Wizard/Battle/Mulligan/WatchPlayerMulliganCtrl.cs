/*
 * Player mulligan controller for watching that changes only the swap step, calling the shared
 * swap-and-move helper with true where the opponent watch version passes false.
 */
using System.Collections;
using System.Collections.Generic;
using Wizard.Battle.Mulligan;
using UnityEngine;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Mulligan
{
  public class WatchPlayerMulliganCtrl : PlayerMulliganCtrl
  {
    public WatchPlayerMulliganCtrl(BattlePlayerBase player, MulliganInfoControl mulliganInfo, BattlePlayerView view)
      : base(player, mulliganInfo, view)
    {
    }
    protected override VfxBase _MulliganSwap(IDictionary<int, BattleCardBase> newList, IList<BattleCardBase> oldList)
    {
      return _CardSwapAndMoveToStaticPositionVfx(newList, oldList, true);
    }
  }
}
