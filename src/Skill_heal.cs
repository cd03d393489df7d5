/*
 * Heals each target by the option's "healing" value and logs the change using clones taken just
 * before each heal. Visuals run in four sequential stages (pre-heal, skill effect, heal,
 * post-heal), with each stage parallel across targets. Apply performs the same heal on an AI
 * virtual card, capped at max life.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using Wizard;
using Wizard.Battle.UI;
using Wizard.Battle.View.Vfx;

public class Skill_heal : SkillBase
{
	public Skill_heal(SkillParameter skillPrm, string option)
		: base(skillPrm, option)	
	{
	}

	public override VfxBase Start(CallParameter parameter)
	{
		int healing = this.OptionValue.GetInt("healing");
		var healResults = new List<BattleCardBase.HealResult>();
		List<BattleCardBase> cardSnpList = new List<BattleCardBase>();
		foreach (BattleCardBase card in parameter.targetCards)
		{
			// The clone is taken before ApplyHealing so that the log has each card's pre-heal
			// state to compare against.
			cardSnpList.Add(card.VirtualClone(card.SelfBattlePlayer, card.OpponentBattlePlayer));
			BattleCardBase.HealResult healResult = card.ApplyHealing(healing);
			healResults.Add(healResult);
		}

		VfxBase seq = CreateSkillEffect(this.SkillPrm.resourceMgr, parameter.targetCards);
		var preVfx = new ParallelVfxPlayer();
		var healVfx = new ParallelVfxPlayer();
		var postVfx = new ParallelVfxPlayer();
		// Splitting each result into three stages lets every card's pre-heal finish before any
		// card's heal visual starts.
		foreach (BattleCardBase.HealResult healResult in healResults)
		{
			preVfx.Register(healResult.prehealVfxVfx);
			healVfx.Register(healResult.healVfx);
			postVfx.Register(healResult.posthealVfxVfx);
		}

		// Forecast runs only simulate, so they leave no log entry.
		if (!BattleMgrBase.IsForecast)
		{
			// ログ
			BattleLogManager.GetInstance().CreateSkillHeal(cardSnpList, parameter.targetCards.ToList());
		}

		return new SequentialVfxPlayer(preVfx, seq, healVfx, postVfx);
	}

	public override void Apply(AIVirtualCard card)
	{
		int healing = this.OptionValue.GetInt("healing");
		// A card already at max life is left unchanged. Example: maxLife 5, life 3, healing 4
		// gives Min(5, 7) = 5.
		if (card.maxLife > card.life)
		{
			card.life = Mathf.Min(card.maxLife, card.life + healing);
		}
	}

}
