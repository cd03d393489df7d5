/*
 * Preprocess step for a fixed play-cost skill that always passes its pre-play and normal condition
 * checks and, when started, does nothing but return an empty visual effect.
 */
using System;


using Wizard;
using Wizard.Battle;
//using Wizard.Battle.Action;
using Wizard.Battle.View.Vfx;
//using Wizard.Battle.View.Vfx.Scenario;




using static Wizard.Scenario;
using Object 				= System.Object;


public class SkillPreprocessFixedUsePP : SkillPreprocessBase
{
    public SkillPreprocessFixedUsePP(BattleCardBase ownerCard, int fixedUsePP)
    {
    
    }

    public override bool IsAdditionalEffect { get { return false; } }

    /// <summary>
    /// Accepts every state, so this step never blocks the skill before play.
    /// </summary>
    public override bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
    {
        return true;
    }

    public override bool IsRight(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
    {
        return true;
    }

    public override VfxBase Start(BattlePlayerPair playerPair, SkillBase skill, SkillProcessor skillProcessor, SkillOptionValue optionValue)
    {
        return NullVfx.GetInstance();
    }
}
