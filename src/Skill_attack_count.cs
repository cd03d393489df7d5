/*
 * Sets each target's attack count to the "attack_count" option (default 1) by adding the
 * difference from its current MaxAttackTimes. Each difference is saved in attackCountlist so that
 * Stop can remove exactly that amount, and Stop then empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

public class Skill_attack_count : SkillBase
{
	public class CardPair
	{
		public BattleCardBase card {get; private set;}
		public int attackCountSub {get; private set;}
		public CardPair(BattleCardBase card, int attackCountSub) {
			this.card = card;
			this.attackCountSub = attackCountSub;
		}
	}
	private List<CardPair> attackCountlist = new List<CardPair>();
	public Skill_attack_count(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{
	}

	public override VfxBase Start(CallParameter parameter)
	{
		int ateackCount = OptionValue.GetInt("attack_count", 1);
		SequentialVfxPlayer vfx = new SequentialVfxPlayer();
		foreach(var card in parameter.targetCards)
		{
			var maxAttackTimes = card.MaxAttackTimes;
			var target = card;
			var subValue = 0;
			// For example, an option of 2 on a card with MaxAttackTimes 1 gives subValue 1, while
			// the same option on a card with 3 gives -1, which is passed to GiveAttackCount
			// unchanged.
			subValue = ateackCount - maxAttackTimes;

			vfx.Register(target.GiveAttackCount(subValue));
			target.OnRemoveFromInPlayOneTime += target.ForceDepriveAttackCount;
			attackCountlist.Add(new CardPair(target, subValue));
		}
		vfx.Register(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards));
		return vfx;
	}

	public override VfxBase Stop()
	{
		var vfx = new ParallelVfxPlayer();
		vfx.Register(base.Stop());

		foreach(var cardPair in attackCountlist)
		{
			// Removes the same amount that Start added to each card.
			vfx.Register(cardPair.card.DepriveAttackCount(cardPair.attackCountSub));
		}
		attackCountlist.Clear();

		return vfx;
	}
}
