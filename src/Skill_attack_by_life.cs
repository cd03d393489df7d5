/*
 * Grants attack-by-life to each target card and remembers the cards so Stop can take it away
 * again; a card that leaves play loses it through a one-time handler.
 */
using System.Collections.Generic;
//using Wizard.Battle.Data;
using static Wizard.CardMaster;
using Wizard.Battle.View.Vfx;


public class Skill_attack_by_life : SkillBase
{
    public Skill_attack_by_life(SkillParameter skillPrm, string option)
        : base(skillPrm, option)
    {
    }

    /// <summary>
    /// Holds the targets of every Start since the last Stop; Stop reverts them all and empties the
    /// list.
    /// </summary>
    readonly List<BattleCardBase> m_targetCardList = new List<BattleCardBase>();

    public override VfxBase Start(CallParameter parameter)
    {
        var effect = new ParallelVfxPlayer();
        foreach (var card in parameter.targetCards)
        {
            var vfx = card.GiveAttackByLife();
            var targetCard = card;
            card.OnRemoveFromInPlayOneTime += targetCard.FourceDepriveAttackByLife;
            m_targetCardList.Add(card);
            effect.Register(vfx);
        }

        var sequentialEffect = new SequentialVfxPlayer();
        // The skill's own effect plays first, then the grant effects for all cards play together.
        sequentialEffect.Register(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards));
        sequentialEffect.Register(effect);

        return sequentialEffect;
    }

    public override VfxBase Stop()
    {
        base.Stop();
        var parralel = new ParallelVfxPlayer();
        foreach (var card in m_targetCardList)
        {
            var vfx = card.DepriveAttackByLife();
            parralel.Register(vfx);
        }
        m_targetCardList.Clear();
        return parralel;
    }
}
