/*
 * Adds "add_count" dummy cards (default 0) to the owner's graveyard, with their animations playing
 * together. A zero or negative count adds no cards.
 */
using UnityEngine;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

/// <summary>
/// 墓地にカード追加
/// </summary>
public class Skill_change_cemetery : SkillBase
{
	public Skill_change_cemetery(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{

	}

	public override VfxBase Start(CallParameter parameter)
	{
		
		base.Start(parameter);
		var count = OptionValue.GetInt("add_count", 0);

		var vfx = new ParallelVfxPlayer();

		for(var i = 0; i < count; i ++)
		{
			var card = CardCreatorBase.CreateDummyInstance();

			vfx.Register(SkillPrm.selfBattlePlayer.DummyCardToSemetary(card));
		}
		return vfx;
	}
}
