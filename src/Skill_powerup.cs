// Raises each target's attack by "add_offense" and life by "add_life"; Stop takes the raise back.
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle.View.Vfx;

public class Skill_powerup : SkillBase
{
	// Adds a fixed amount to attack and to (max) life.
	private class AddModifier : ICardOffenseModifier, ICardLifeModifier
	{
		private readonly int m_offense;
		private readonly int m_life;

		public AddModifier(int offense, int life)
		{
			m_offense = offense;
			m_life = life;
		}

		public bool IsClearBeforeModifier { get { return false; } }
		/// <summary>
		/// Offense results are clamped at 0 but life results are not: offense 2 with add_offense -3
		/// gives 0, while life 3 with add_life -4 gives -1.
		/// </summary>
		public int CalcOffense(int offense) { return System.Math.Max(0, offense + m_offense); }
		public int CalcMaxOffense(int baseOffense) { return System.Math.Max(0, baseOffense + m_offense); }
		public int CalcLife(int baseLife, int baseMaxLife) { return baseLife + m_life; }
		public int CalcMaxLife(int baseMaxLife) { return baseMaxLife + m_life; }
	}

	/// <summary>
	/// Each buffed card paired with its own modifier object, so Stop removes exactly the modifiers
	/// this skill added and no others.
	/// </summary>
	private readonly List<KeyValuePair<BattleCardBase, AddModifier>> m_buffs = new List<KeyValuePair<BattleCardBase, AddModifier>>();

	public Skill_powerup(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{
	}

	public override VfxBase Start(CallParameter parameter)
	{
		var seq = SequentialVfxPlayer.Create(base.Start(parameter), CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards));
		int offense = OptionValue.GetInt("add_offense", 0);
		int life = OptionValue.GetInt("add_life", 0);
		var par = ParallelVfxPlayer.Create();
		// Dead targets are skipped; ToList snapshots the targets before the cards' modifier lists
		// and events change.
		foreach (var card in parameter.targetCards.Where(c => !c.IsDead).ToList())
		{
			var target = card;
			// A new modifier per card, so removing it from one card never touches another card's
			// modifier.
			var modifier = new AddModifier(offense, life);
			target.PlayerData.AddOffenseModifier(modifier);
			target.PlayerData.AddLifeModifier(modifier);
			var entry = new KeyValuePair<BattleCardBase, AddModifier>(target, modifier);
			m_buffs.Add(entry);
			// One-time handler: when the card leaves play its pair is dropped from m_buffs, so a
			// later Stop leaves that card alone.
			target.OnRemoveFromInPlayOneTime += () =>
			{
				m_buffs.Remove(entry);
				return NullVfx.GetInstance();
			};
			if (target.BattleCardView != null)
			{
				par.Register(new StartBuffVfx(target.BattleCardView, new BattleCardBase.ParameterChangeInfo(target)));
			}
		}
		seq.Register(par);
		return seq;
	}

	public override VfxBase Stop()
	{
		var par = ParallelVfxPlayer.Create();
		foreach (var entry in m_buffs)
		{
			entry.Key.PlayerData.RemoveOffenseModifier(entry.Value);
			entry.Key.PlayerData.RemoveLifeModifier(entry.Value);
			if (entry.Key.BattleCardView != null)
			{
				par.Register(new StopBuffVfx(entry.Key.BattleCardView, new BattleCardBase.ParameterChangeInfo(entry.Key), entry.Key.IsDead));
			}
		}
		// Cleared after removal, so a second Stop removes nothing and returns an empty parallel
		// player.
		m_buffs.Clear();
		return par;
	}

	/// <summary>
	/// The AI copy adds the raw amounts with no clamp; add_life raises both life and maxLife, as
	/// CalcLife and CalcMaxLife do.
	/// </summary>
	public override void Apply(AIVirtualCard card)
	{
		card.attack += OptionValue.GetInt("add_offense", 0);
		card.life += OptionValue.GetInt("add_life", 0);
		card.maxLife += OptionValue.GetInt("add_life", 0);
	}
}
