/*
 * Gives each target the number of extra turns read from the option key "add". The grant visuals
 * play in parallel after the skill effect has finished, and Stop only defers to the base class.
 */
using Wizard;
using Wizard.Battle;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

public class Skill_extra_turn : SkillBase
{
	public Skill_extra_turn(SkillParameter skillPrm, string option) : base (skillPrm, option)
	{
	}

	public override VfxBase Start(CallParameter parameter)
	{
		base.Start(parameter);

		int addTurn = this.GetAddTurn();
		
		ParallelVfxPlayer seq = new ParallelVfxPlayer();
		
		foreach(var card in parameter.targetCards)
		{
			VfxBase vfx = card.GiveExtraTurn(addTurn);
			seq.Register(vfx);
		}

		// スキルはカードをすべて消化し終わった後REを再生
		return new SequentialVfxPlayer(
			CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards), seq);
	}
	
	/// <summary>
	/// Reads the option's "add" value on each call rather than caching it.
	/// </summary>
	public int GetAddTurn()
	{
		return this.OptionValue.GetInt("add");
	}

	public override VfxBase Stop()
	{
		return base.Stop();
	}
}
