/*
 * Tutorial touch control whose attack, card play and evolution checks all defer to a
 * caller-supplied delegate without the base checks, and whose emotion processor is a null one.
 */
using UnityEngine;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Touch;
using System;

namespace Wizard.Battle.Tutorial
{
  public class TutorialWithMulliganTouchControl : OldTouchControl
  {
    private Func<bool> _CanPlayerAct;

    /// <summary>
    /// CanPlayerAct is called on every check, so its answer can change during the battle. It must
    /// not be null.
    /// </summary>
    public TutorialWithMulliganTouchControl(BattleMgrBase battleMgr, BattleCamera battleCamera, BackGroundBase backGround, Func<bool> CanPlayerAct) : base(battleMgr, battleCamera, backGround)
    {
      _CanPlayerAct = CanPlayerAct;
    }

    protected override EmotionTouchProcessor CreateEmotionTouchProcessor(BattleMgrBase battleMgr, InputMgr inputMgr)
    {
      return new NullEmotionTouchProcessor(this.BattlePlayer.PlayerEmotion, battleMgr.BattleResourceMgr, inputMgr);
    }

    protected override bool IsFeasibleAttack()
    {
      return _CanPlayerAct();
    }

    protected override bool IsFeasiblePlayCard() {
      return _CanPlayerAct();
    }

    protected override bool IsFeasibleEvol()
    {
      return _CanPlayerAct();
    }
  }
}
