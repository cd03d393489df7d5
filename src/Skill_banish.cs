/*
 * Banishes every target. Each card's own player handles the banish first, one card after another.
 * Then the skill effect plays, and then all the cards' own banish animations run together.
 */
using System.Linq;
using UnityEngine;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

/// <summary>
/// バニッシュ効果
/// </summary>
public class Skill_banish : SkillBase
{
	public Skill_banish(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{

	}

	public override VfxBase Start(CallParameter parameter)
	{
		var vfx = new ParallelVfxPlayer();
		var playerChageVfx = new SequentialVfxPlayer();
		foreach(var t in parameter.targetCards)
		{
			
			// 相手 -> 自分の送りたいプレイヤー変更
			var changecVfx = t.SelfBattlePlayer.BanishCard(t, parameter.skillProcessor);
			
			var destroyVfx = t.Banish(parameter.skillProcessor);

			playerChageVfx.Register(changecVfx);
			vfx.Register(destroyVfx);
		}

		playerChageVfx.Register(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards));
		playerChageVfx.Register(vfx);

		// The battle log is written only outside forecast runs.
		if (!BattleMgrBase.IsForecast)
		{
			Wizard.Battle.UI.BattleLogManager.GetInstance().CreateSkillBanish(parameter.targetCards.ToList());
		}

		return playerChageVfx;
	}

	public override void Apply(Wizard.AIVirtualCard card)
	{
		// For AI evaluation, a banished card is scored as having life -1.
		card.life = -1;
	}
}
