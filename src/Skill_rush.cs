/*
 * Grants Rush to each target card and takes it back, per card when that card leaves play or all at
 * once in Stop. Start records each card with its buff info in _buffinfoContaioner, and both the
 * leave-play handler and Stop shrink that list. Each card's Rush effect is queued before the skill
 * effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle.UI;
using Wizard.Battle.View.Vfx;


public class Skill_rush : SkillBase
{
    private readonly List<Skill_guard.BuffInfoContainer> _buffinfoContaioner = new List<Skill_guard.BuffInfoContainer>();

    public Skill_rush(SkillParameter skillPrm, string option) : base(skillPrm, option) { }

	public override VfxBase Start(CallParameter parameter)
	{
        base.Start(parameter);

        SequentialVfxPlayer sequentialPlayer = SequentialVfxPlayer.Create();

        foreach (var card in parameter.targetCards)
		{
            VfxBase rushEffectPlayer = card.GiveRush();

            BattleCardBase targetCard = card;
            BuffInfo buff = null;

            // Buff info is built only when OnResidentStart is null; otherwise a null buff is
            // stored and later passed to RemoveBuffInfo.
            if (OnResidentStart == null)
            {
                buff = new BuffInfo(SkillPrm.ownerCard.BaseParameter.CardName, SkillPrm.ownerCard.GetBuffText());

                // isOneSkill turns true after the first card, so only the first target can get
                // this buff info added.
                if (!parameter.isOneSkill)
                {
                    targetCard.AddBuffInfo(buff);
                }
            }

            var content = new Skill_guard.BuffInfoContainer(targetCard, buff);
            _buffinfoContaioner.Add(content);

            card.OnRemoveFromInPlayOneTime += () =>
            {
                targetCard.RemoveBuffInfo(buff);
                _buffinfoContaioner.Remove(content);
                return targetCard.ForceDepriveRush();
            };

            parameter.isOneSkill = true;

            sequentialPlayer.Register(rushEffectPlayer);
        }

        sequentialPlayer.Register(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards));

		if (!BattleMgrBase.IsForecast
		    && (IsUserSelectType && parameter.targetCards.Count() > 0))
		{
            BattleLogManager.GetInstance().CreateSkillSelect(parameter.targetCards.First(), SkillPrm.ownerCard);
		}

		return sequentialPlayer;
	}

    public override VfxBase Stop(){
        base.Stop();

        var parallelPlayer = ParallelVfxPlayer.Create();

        // Strips Rush from every recorded card in parallel; clearing the list makes a second Stop
        // do nothing.
        foreach( var content in _buffinfoContaioner){
            parallelPlayer.Register(content._targetCard.DepriveRush());
            content._targetCard.RemoveBuffInfo(content._buffInfo);
        }

        _buffinfoContaioner.Clear();

        return parallelPlayer;
    }
}
