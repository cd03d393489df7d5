/*
 * Destroys every target after the skill effect, with all destroy animations running together.
 * Before destroying, targets are split by side into the owner's and the opponent's
 * SkillDestroyCards, and each card is flagged as destroyed by a skill.
 */
using System.Linq;
using UnityEngine;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

/// <summary>
/// 破壊スキル
/// </summary>
public class Skill_destroy : SkillBase
{
	public Skill_destroy(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{

	}

	public override VfxBase Start(CallParameter parameter)
	{

		var destroyList = new ParallelVfxPlayer();
		var vfx = new SequentialVfxPlayer();
		
		var targetCards = parameter.targetCards.ToList();
		// A card is on the owner's side when its IsPlayer matches the owning card's.
		var myDestroyCards = targetCards.Where(c => SkillPrm.ownerCard.IsPlayer == c.IsPlayer);
		var opponentDestroyCards = targetCards.Where(c => !(SkillPrm.ownerCard.IsPlayer == c.IsPlayer));
		SkillPrm.ownerCard.SelfBattlePlayer.SkillDestroyCards = myDestroyCards.ToList();
		SkillPrm.ownerCard.OpponentBattlePlayer.SkillDestroyCards = opponentDestroyCards.ToList();
		foreach (var card in parameter.targetCards)
		{
			card.FlagCardAsDestroyedBySkill();
			VfxBase destroyCard = card.DestroyInPlay(parameter.skillProcessor);
			destroyList.Register(destroyCard);
		}

		vfx.Register(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards));
		vfx.Register(destroyList);
		if (!BattleMgrBase.IsForecast)
		{
			Wizard.Battle.UI.BattleLogManager.GetInstance().CreateSkillDestroy(parameter.targetCards.ToList());
		}
		return vfx;
	}

	public override void Apply(Wizard.AIVirtualCard card)
	{
		// The AI treats a destroyed card as having life -1.
		card.life = -1;
	}
}
