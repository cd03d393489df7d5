/*
 * Attaches EP modifiers to target cards: either one that adds the negated "gain_ep" value or, if
 * that value is zero, one that sets EP to "set_ep". Each target keeps its modifiers until it
 * leaves play or Stop runs. m_targetList tracks which cards still hold them.
 */
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

public class Skill_consum_ep_modifier : SkillBase
{
    public static readonly int EP_NONE = -1;
    int gainEp = 0;
    int setEp = EP_NONE;
    private ICardEpModifier m_epSetModifier;
    private ICardEpModifier m_epAddModifier;
    private readonly List<BattleCardBase> m_targetList = new List<BattleCardBase>();

    public Skill_consum_ep_modifier(SkillParameter skillPrm, string option) : base(skillPrm, option)
    {
    }

    public override VfxBase Start(CallParameter parameter)
    {
        gainEp = OptionValue.GetInt("gain_ep", 0);
        // set_ep defaults to 0 rather than EP_NONE, so with gain_ep 0 and no set_ep an
        // EpSetModifier(0) is attached. Only an explicit -1 skips it.
        setEp = OptionValue.GetInt("set_ep", 0);

        if (gainEp != 0)
        {
            // For example, gain_ep 1 becomes EpAddModifier(-1).
            m_epAddModifier = new EpAddModifier(gainEp * -1);
        }
        else if (setEp != EP_NONE)
        {
            m_epSetModifier = new EpSetModifier(setEp);
        }

        foreach (var targetCard in parameter.targetCards)
        {
            m_targetList.Add(targetCard);
            if (m_epAddModifier != null)
            {
                targetCard.AddEpModifier(m_epAddModifier);
            }
            if (m_epSetModifier != null)
            {
                targetCard.AddEpModifier(m_epSetModifier);
            }
            // Fires once when the card leaves play. It removes both modifiers and drops the card
            // so that Stop doesn't touch it again.
            targetCard.OnRemoveFromInPlayOneTime += () =>
            {
                ClearParameterModifier(targetCard);
                m_targetList.Remove(targetCard);
                return NullVfx.GetInstance();
            };
        }
        return NullVfx.GetInstance();
    }

    public override VfxBase Stop()
    {
        base.Stop();
        foreach (var targetCard in m_targetList)
        {
            ClearParameterModifier(targetCard);
        }
        m_targetList.Clear();

        return NullVfx.GetInstance();
    }

    private void ClearParameterModifier(BattleCardBase targetCard)
    {
        if (m_epSetModifier != null)
        {
            targetCard.RemoveEpModifier(m_epSetModifier);
        }
        if (m_epAddModifier != null)
        {
            targetCard.RemoveEpModifier(m_epAddModifier);
        }
    }
}
