/*
 * Changes target card costs through a cost modifier chosen from the options, checked in this
 * order: "add", then "gain_default", then an integer "set", then "set" equal to "half". Each
 * modifier is stored with its card so that Stop can remove that exact instance and show the new
 * cost. Start also records whether the change had any effect, for IsEffectiveSkill, and queues a
 * refresh of hand playability.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.Battle;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

/// <summary>
/// コスト変更.
/// </summary>
public class Skill_cost_change : SkillBase
{
	/// <summary>
	/// 対象のカードのコストを半分にする.
	/// </summary>
	public const string HALF_COST_PARAMETER = "half";

	/// <summary>
	/// Start sets this to false for an opponent's card in hand and to true for the player's card
	/// when any cost changed. Otherwise the value is left as it was.
	/// </summary>
	private bool isEffectiveSkill  = false;

	public override bool IsEffectiveSkill
	{
		get {return isEffectiveSkill;}
	}

	int add = 0;
	int addDefault = 0;
	int gainDefault = 0;
	int set = -1;
	private readonly List<CostModifierContainer> m_targetList = new List<CostModifierContainer>();

	/// <summary>
	/// Pairs a card with the modifier instance added to it, because removal takes that same
	/// instance.
	/// </summary>
	private class CostModifierContainer
	{
		public BattleCardBase m_targetCard;
		public ICardCostModifier m_costModifier;

		public CostModifierContainer(BattleCardBase targetCard, ICardCostModifier costModifier)
		{
			m_targetCard = targetCard;
			m_costModifier = costModifier;
		}
	}

	public Skill_cost_change(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{
	}

	public override VfxBase Start(CallParameter parameter)
	{
		base.Start(parameter);

		var vfxList = new ParallelVfxPlayer();

		add = GetAddCost();
		addDefault = OptionValue.GetInt("add_default", 0);
		gainDefault = OptionValue.GetInt("gain_default", -1);
		set = OptionValue.GetInt("set", int.MinValue);

		// コストの変動Vfx.
		CostAddModifier addModifier = null;
		CostSetModifier setModifier = null;
		CostHalfRoundUpModifier halfRoundUpModifier = null;
		var checkEffect = new List<bool>();
		foreach(var t in parameter.targetCards)
		{
			var target = t;
			var playerData = t.PlayerData;
			var view = t.BattleCardView;
			var prevCost = t.Cost;
			if(add != 0)
			{
				addModifier = new CostAddModifier(add);
				target.AddCostModifier(addModifier, true);
				vfxList.Register(new CostChangeVfx(view, t.Cost));
				m_targetList.Add(new CostModifierContainer(target, addModifier));
			}
			else if(gainDefault > -1)
			{
				var rawCost = t.BaseParameter.Cost;
				var _cost = t.Cost;
				// Brings the cost to the base cost minus gain_default. For example, base 5,
				// current 4 and gain_default 2 give (5-2)-4 = -1, so the card now costs 3.
				int cost = (rawCost - gainDefault) - _cost;
				addModifier = new CostAddModifier(cost);
				target.AddCostModifier(addModifier, true);
				vfxList.Register(new CostChangeVfx(view, t.Cost));
				m_targetList.Add(new CostModifierContainer(target, addModifier));
			}
			else if (set > int.MinValue)
			{
				var _cost = t.Cost;
				// For example, set 1 on a card costing 4 adds -3. A set value of int.MinValue
				// means the option is absent.
				var diff = set - _cost;
				addModifier = new CostAddModifier(diff);
				target.AddCostModifier(addModifier, true);
				vfxList.Register(new CostChangeVfx(view, t.Cost));
				m_targetList.Add(new CostModifierContainer(target, addModifier));
			}
			else if (IsHalfCostSkill())
			{
				halfRoundUpModifier = new CostHalfRoundUpModifier();
				target.AddCostModifier(halfRoundUpModifier, true);
				vfxList.Register(new CostChangeVfx(view, t.Cost));
				m_targetList.Add(new CostModifierContainer(target, halfRoundUpModifier));
			}
			
			// Only targets whose cost actually moved are counted, so a modifier that changes
			// nothing leaves isEffectiveSkill false for the player.
			if (prevCost != t.Cost) 
			{
				checkEffect.Add(true);
			}
		}

		// コスト変更効果は相手の場合はその効果は無しとする
		if (!SkillPrm.ownerCard.IsPlayer && SkillPrm.ownerCard.IsInHand)
		{
			isEffectiveSkill = false;
		}
		else if (SkillPrm.ownerCard.IsPlayer)
		{
			isEffectiveSkill = checkEffect.Any(s => s == true);
		}

		// Queued with the cost animations so that the player's hand playability is recomputed from
		// the new costs.
		var resetCost = InstantVfx.Create(
			() =>
			{
				SkillPrm.selfBattlePlayer.UpdateHandCardsPlayability();
			});

		vfxList.Register(resetCost);

		return vfxList;
	}

	public override VfxBase Stop()
	{
		base.Stop();

		var vfxList = new ParallelVfxPlayer();

		foreach (var modifier in m_targetList)
		{
			var view = modifier.m_targetCard.BattleCardView;
			modifier.m_targetCard.RemoveCostModifier(modifier.m_costModifier);
			vfxList.Register(new CostChangeVfx(view, modifier.m_targetCard.Cost));
		}

		if (!SkillPrm.ownerCard.IsPlayer && SkillPrm.ownerCard.IsInHand)
		{
			isEffectiveSkill = false;
		}
		else if (SkillPrm.ownerCard.IsPlayer)
		{
			// Stop sets this to true for the player's card, whatever Start found.
			isEffectiveSkill = true;
		}

		m_targetList.Clear();

		return vfxList;
	}
	public bool IsHalfCostSkill()
	{
		if (OptionValue.GetString("set", string.Empty) == HALF_COST_PARAMETER)
		{
			return true;
		}
		return false;
	}

	public int GetAddCost()
	{
		return OptionValue.GetInt("add", 0);
	}
}
