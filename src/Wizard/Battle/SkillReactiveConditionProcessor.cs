/*
 * Base class for reactive passive skills. SaveBeforeSkill records, for every skill on the target
 * cards, whether its condition held before a skill resolves. Process then compares that against
 * the board afterwards: it queues a start entry for each condition that became true and a stop
 * entry for each that became false. Subclasses choose the target cards, the start and stop
 * methods, and whether a skill takes part at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Wizard.Battle
{
public abstract class SkillReactiveConditionProcessor
{
    // 【常在スキル】
    /// <summary>
    /// スキルの発動条件と、発動前の盤面状態を保持する。
    /// </summary>
    protected class ConditionPair
    {
        public ConditionPair(BattleCardBase card, SkillBase skill, BattlePlayerPair past, bool isActiveCondition)
        {
            this.card = card;
            this.skill = skill;
            this.past = past;
            this.IsActiveCondition = isActiveCondition;
        }
        public BattleCardBase card;
        public SkillBase skill;
        public BattlePlayerPair past;
        public bool IsActiveCondition;
    }
    /// <summary>
    /// Holds one entry per skill per target card at the time of the save.
    /// </summary>
    protected List<ConditionPair> beforeConditionPair = new List<ConditionPair>();
    protected BattlePlayerPair m_playerPair;
    protected BattlePlayerPair m_pastPlayerPair;

    public SkillReactiveConditionProcessor(BattlePlayerBase battlePlayer, BattlePlayerBase opponentBattlePlayer)
    {
        m_playerPair = new BattlePlayerPair(battlePlayer, opponentBattlePlayer);
    }
    /// <summary>
    /// スキル発動前の盤面と、対象カードの各スキルの条件状態を保存する
    /// </summary>
    public void SaveBeforeSkill(BattlePlayerPair past = null)
    {
        if (past == null)
        {
            // With no board given, the current board is cloned with the InPlayCards flag and kept
            // as the before state.
            m_pastPlayerPair = m_playerPair.VirtualClone(CloneActualFlags.InPlayCards);
        }
        else
        {
            m_pastPlayerPair = past;
        }
        beforeConditionPair.Clear();

        foreach (var card in TargetCards)
        {
            foreach (var skill in card.Skills)
            {
                var activeState = CheckCondition(card, skill, true);
                beforeConditionPair.Add(activeState);
            }
        }
    }

    /// <summary>
    /// The result's IsActiveCondition equals isCondition when the skill's condition equals
    /// isCondition and GetCheckMethod accepts the skill; otherwise it is the opposite. So with
    /// isCondition true, a skill rejected by GetCheckMethod always reports inactive, and with false
    /// it always reports active.
    /// </summary>
    protected ConditionPair CheckCondition(BattleCardBase card, SkillBase skill, bool isCondition)
    {
        var option = new SkillConditionCheckerOption();
        if (skill.CheckCondition(m_playerPair, m_pastPlayerPair, option, false) == isCondition)
        {
            if (GetCheckMethod(skill))
            {
                // 発動前の盤面を保存して、本当に発動できるかを後で見に行く
                return new ConditionPair(card, skill, m_pastPlayerPair, isCondition);
            }
        }
        return new ConditionPair(card, skill, m_pastPlayerPair, !isCondition);
    }

    protected abstract IEnumerable<BattleCardBase> TargetCards { get; }

    public void Process(SkillProcessor skillProcessor, BattleCardBase target = null)
    {
        foreach (var card in TargetCards)
        {
            var filterConditionPair = beforeConditionPair.Where(s => s.card.EquelsID(card));

            // A card that was not a target when the state was saved gets inactive pairs against a
            // fresh clone, so any condition it meets now produces a start.
            if(filterConditionPair.Count() == 0)
            {
                var tempFilterConditionPair = new List<ConditionPair>();
                foreach(var skill  in card.Skills)
                {
                    tempFilterConditionPair.Add(new ConditionPair(card, skill, m_playerPair.VirtualClone(CloneActualFlags.InPlayCards), false));
                }
                filterConditionPair = tempFilterConditionPair;
            }

            foreach (var pair in filterConditionPair)
            {
                // notActiveで、今回の条件でアクティブになった場合
                if (!pair.IsActiveCondition && CheckCondition(pair.card, pair.skill, true).IsActiveCondition)
                {
                    // Both registrations pass false, so the owner-dead check follows the
                    // processor's own flag; the start or stop is only queued here, not run.
                    skillProcessor.Register(pair.skill.CreateProcessInfo(GetSkillStartMethod(pair.skill), target, card.IsPlayer, skillProcessor, m_playerPair, pair.past, new SkillConditionCheckerOption(), false), false);
                }
                // activeで、いますでに条件を満たさなくなった場合
                else if (pair.IsActiveCondition && !CheckCondition(pair.card, pair.skill, false).IsActiveCondition)
                {
                    skillProcessor.Register(pair.skill.CreateProcessInfo(GetStopStartMethod(pair.skill), target, card.IsPlayer, skillProcessor, m_playerPair, pair.past, new SkillConditionCheckerOption(), false), false);
                }
            }
        }
    }

    protected abstract SkillBase.StartMethod GetSkillStartMethod(SkillBase skill);

    protected abstract SkillBase.StartMethod GetStopStartMethod(SkillBase skill);

    protected abstract bool GetCheckMethod(SkillBase skill);
}
}
