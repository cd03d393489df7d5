/*
 * Makes a skill end when its owner card is about to evolve. Start hooks the owner's OnBeforeEvolve
 * with a handler that first unsubscribes itself, then stops the skill and hands back Stop's
 * effect, so it fires once. The condition check always passes.
 */
using System;


using Wizard;
using Wizard.Battle;
//using Wizard.Battle.Action;
using Wizard.Battle.View.Vfx;
//using Wizard.Battle.View.Vfx.Scenario;




using static Wizard.Scenario;
using Object 				= System.Object;
public class SkillPreprocessEvolutionRemoveEnd : SkillPreprocessBase
{
    public override bool IsAdditionalEffect { get { return false; } }

    public override bool IsRight(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
    {
        return true;
    }

    public override VfxBase Start(BattlePlayerPair playerPair, SkillBase skill, SkillProcessor skillProcessor, SkillOptionValue optionValue)
    {
        // Declared as null first so that the lambda can refer to itself when unsubscribing.
        Func<VfxBase> callStopOneTime =  null;
        callStopOneTime = () =>
        {
            skill.SkillPrm.ownerCard.OnBeforeEvolve -= callStopOneTime;
            var ret = skill.Stop();
            return ret;
        };
        skill.SkillPrm.ownerCard.OnBeforeEvolve += callStopOneTime;
        return NullVfx.GetInstance();
    }
}
