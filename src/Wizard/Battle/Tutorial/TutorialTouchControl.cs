/*
 * Touch control for tutorial battles. It swaps in tutorial-specific skill target and evolution
 * processors, both given the tutorial battle manager, and a null emotion processor. Evolution
 * touches are allowed only while the tutorial reports the EVOLVE_DRAG action as executable, and
 * the base evolution check is not consulted.
 */
using UnityEngine;
using Wizard.Battle.View.Vfx;
using CommandGenerator;
using Wizard.Battle.Result;
using System.Collections.Generic;
using Wizard.Battle.Touch;

namespace Wizard.Battle.Tutorial
{
  public class TutorialTouchControl : OldTouchControl
  {
    private readonly TutorialBattleMgrBase _tutorialBattleMgr;

    public TutorialTouchControl(TutorialBattleMgrBase tutorialBattleMgr, BattleCamera battleCamera, BackGroundBase backGround ) : base(tutorialBattleMgr, battleCamera, backGround)
    {
      _tutorialBattleMgr = tutorialBattleMgr;
    }

    protected override SkillTargetSelectTouchProcessor CreateSkillTargetSelectTouchProcessor(OperateMgr operateMgr, BattleCardBase actingCard, IEnumerable<BattleCardBase> targetCards, InputMgr inputMgr)
    {
      // The tutorial manager is passed twice, as the battle manager and as the last argument, with
      // null in between.
      return new TutorialSkillTargetSelectTouchProcessor(_tutorialBattleMgr, operateMgr, actingCard, targetCards, inputMgr, null, _tutorialBattleMgr);
    }

    protected override EvolutionTouchProcessor CreateEvolutionTouchProcessor(InputMgr inputMgr, bool isDetailPanelEvolution = false)
    {
      return new TutorialEvolutionTouchProcessor(_tutorialBattleMgr, inputMgr, _tutorialBattleMgr.BattleResourceMgr, isDetailPanelEvolution);
    }

    protected override EmotionTouchProcessor CreateEmotionTouchProcessor(BattleMgrBase battleMgr, InputMgr inputMgr)
    {
      return new NullEmotionTouchProcessor(this.BattlePlayer.PlayerEmotion, battleMgr.BattleResourceMgr, inputMgr);
    }

    //進化(スキルを使う)をTouchできるか否か
    protected override bool IsFeasibleEvol()
    {
      return _tutorialBattleMgr.IsActionTypeExecutable(TutorialAction.ActionType.EVOLVE_DRAG);
    }
  }
}
