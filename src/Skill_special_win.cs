/*
 * Ends the battle with a special win for each target's own player, skipping all effects during
 * forecast. For every target it flags the opposing leader as destroyed by a skill and queues the
 * win. It then plays the skill effect on those opposing leaders before that queued sequence.
 */
using System.Collections.Generic;
using Wizard;
using Wizard.Battle.View.Vfx;

public class Skill_special_win : SkillBase
{
    public Skill_special_win(SkillParameter skillPrm, string option) : base(skillPrm, option) { }

    public override VfxBase Start(CallParameter parameter)
    {
        if (BattleMgrBase.IsForecast)
        {
            return NullVfx.GetInstance();
        }

        SequentialVfxPlayer SkilleffectSequential = SequentialVfxPlayer.Create();
        SkilleffectSequential.Register(base.Start(parameter));

        var targetcards = parameter.targetCards;

        foreach (BattleCardBase battleCard in targetcards)
        {
            // Each target must be a ClassBattleCardBase, or this cast throws.
            ClassBattleCardBase classCard = (ClassBattleCardBase)battleCard;

            battleCard.OpponentBattlePlayer.Class.FlagCardAsDestroyedBySkill();

            SkilleffectSequential.Register(battleCard.SelfBattlePlayer._battleMgr.PlaySpecialWin(battleCard.SelfBattlePlayer));
        }

        List<BattleCardBase> menberCard = new List<BattleCardBase>();

        foreach (BattleCardBase battleCard in targetcards)
        {
            menberCard.Add(battleCard.OpponentBattlePlayer.Class);
        }

        VfxBase SkilleffectSimultaneous = CreateSkillEffect(SkillPrm.resourceMgr, menberCard);
        return SequentialVfxPlayer.Create(SkilleffectSimultaneous, SkilleffectSequential);
    }
}
