/*
 * Deletes a skill from its owner card after it has ended once. Start hooks the skill's OnSkillEnd
 * with a handler that detaches itself and then removes the skill from the owner's Skills list. The
 * check always passes, and Start shows no effect.
 */
using System;
using System.Collections.Generic;


using Wizard;
using Wizard.Battle;
//using Wizard.Battle.Action;
using Wizard.Battle.View.Vfx;
//using Wizard.Battle.View.Vfx.Scenario;




using static Wizard.Scenario;
using Object 				= System.Object;

public class SkillPreprocessOnlyOnceRemove : SkillPreprocessBase
{
    public override bool IsAdditionalEffect { get { return false; } }

    public override bool IsRight(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
    {
        return true;
    }

    public override VfxBase Start(BattlePlayerPair playerPair, SkillBase skill, SkillProcessor skillProcessor, SkillOptionValue optionValue)
    {
        Action<int, SkillBase, IEnumerable<BattleCardBase>> callStopOneTime = null;

        callStopOneTime = (index, _, __) =>
        {
            // Unsubscribing first keeps this handler from running again on a later end event.
            skill.OnSkillEnd -= callStopOneTime;
            BattleCardBase card = skill.SkillPrm.ownerCard;
            card.Skills.Remove(skill);
        };

        skill.OnSkillEnd += callStopOneTime;
        return NullVfx.GetInstance();
    }
}
