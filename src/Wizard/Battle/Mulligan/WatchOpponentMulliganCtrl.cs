/*
 * Opponent mulligan controller for watching. The constructor clears _isHideCard. The start VFX
 * appends a 0.8 second pause and a sort of the first draws into the keep zone after the base VFX.
 * The swap override calls the shared swap-and-move helper with false, where the player watch
 * version passes true.
 */
using System.Collections;
using System.Collections.Generic;
using Wizard.Battle.Mulligan;
using UnityEngine;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Mulligan
{
  public class WatchOpponentMulliganCtrl : OpponentMulliganCtrl
  {
    public WatchOpponentMulliganCtrl(BattlePlayerBase player, MulliganInfoControl mulliganInfo, bool isUseExchangeMark)
      : base(player, mulliganInfo, isUseExchangeMark)
    {
      _isHideCard = false;
    }
    /// <summary>
    /// 敵のマリガン見せかけ演出VFX再生
    /// </summary>
    public override VfxBase StartMulliganVfx(SkillProcessor skillProcessor)
    {
      SequentialVfxPlayer sequence = SequentialVfxPlayer.Create();

      // The card face objects are activated while this sequence is being built, before any of it
      // plays.
      sequence.Register(base.StartMulliganVfx(skillProcessor));
      sequence.Register(WaitVfx.Create(0.8f));
      sequence.Register(_mulliganView.SortFirstDrawsToKeepZone(_firstDrawList));

      //開始直前に表のカードゲームオブジェクトを表示にする
      for (int i = 0; i < _firstDrawList.Count; i++)
      {
        _firstDrawList[i].BattleCardView.CardTemplate.CardNormalTemp.gameObject.SetActive(true);
      }

      return sequence;
    }
    protected override VfxBase _MulliganSwap(IDictionary<int, BattleCardBase> newList, IList<BattleCardBase> oldList)
    {
      return _CardSwapAndMoveToStaticPositionVfx(newList, oldList, false);
    }
  }
}
