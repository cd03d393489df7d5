/*
 * Grants reflection of an option-named kind to each target card and tracks every grant so it can
 * be taken back. Start gives the reflection, adds a buff label when allowed, stores a container,
 * and registers a one-time handler that clears the grant when the card leaves play. Stop withdraws
 * every grant still tracked, each with its own reflection kind. The returned effect plays the
 * skill effect first, then all reflection effects together.
 */
using System.Collections.Generic;

using Wizard;
using Wizard.Battle;
//using Wizard.Battle.Action;
using Wizard.Battle.UI;
using Wizard.Battle.View.Vfx;


public class Skill_reflection : SkillBase
{
    readonly List<BuffInfoReflectionContainer> _buffInfoContainerList = new List<BuffInfoReflectionContainer>();

    public Skill_reflection(SkillParameter skillPrm, string option) : base(skillPrm, option)
    {
    }

    public override VfxBase Start(CallParameter callParameter)
    {
        base.Start(callParameter);
        var reflectionTarget = OptionValue.GetString("target", string.Empty);
        var vfx = ParallelVfxPlayer.Create();

        // With no target kind, nothing is granted or shown, but base.Start has already run.
        if (reflectionTarget == string.Empty)
        {
            return NullVfx.GetInstance();
        }

        foreach (var card in callParameter.targetCards)
        {
            var targetCard = card;

            VfxBase effect = targetCard.GiveReflection(reflectionTarget);
            vfx.Register(effect);

            BuffInfo buffInfo = null;
            // A buff label is made only when OnResidentStart is unset; otherwise buffInfo stays
            // null, and the container holds null.
            if (OnResidentStart == null)
            {
                buffInfo = new BuffInfo(SkillPrm.ownerCard.BaseParameter.CardName, SkillPrm.ownerCard.GetBuffText());
                if (!callParameter.isOneSkill)
                {
                    targetCard.AddBuffInfo(buffInfo);
                }
            }

            var buffInfoContainer = new BuffInfoReflectionContainer(targetCard, buffInfo, reflectionTarget);
            _buffInfoContainerList.Add(buffInfoContainer);
            // Leaving play removes the label and the container, so a later Stop does not withdraw
            // this grant again.
            targetCard.OnRemoveFromInPlayOneTime += () =>
            {
                targetCard.RemoveBuffInfo(buffInfo);
                _buffInfoContainerList.Remove(buffInfoContainer);
                return targetCard.ForceDepriveReflection();
            };
        }
        return SequentialVfxPlayer.Create(CreateSkillEffect(SkillPrm.resourceMgr, callParameter.targetCards), vfx);
    }

    public override VfxBase Stop()
    {
        base.Stop();
        var vfx = ParallelVfxPlayer.Create();
        foreach (var container in _buffInfoContainerList)
        {
            var deprivevfx = container._targetCard.DepriveReflection(container._reflectionTarget);
            container._targetCard.RemoveBuffInfo(container._buffInfo);
            vfx.Register(deprivevfx);
        }
        _buffInfoContainerList.Clear();

        return vfx;
    }

    // 効果を受けるカードが２つのリフレクションを受けている時のことを想定したコンテナ
    public class BuffInfoReflectionContainer : Skill_guard.BuffInfoContainer
    {
        public string _reflectionTarget;
        public BuffInfoReflectionContainer(BattleCardBase targetCard, BuffInfo buffInfo, string reflectionTarget) : base(targetCard, buffInfo)
        {
            _reflectionTarget = reflectionTarget;
        }
    }
}
