/*
 * Makes hand cards of one type unplayable while the owning card stays in play. Start registers the
 * skill with its player and marks the matching hand cards. Stop is also hooked to fire once when
 * the owner leaves play; it unregisters the skill and releases those cards.
 */
using System.Linq;
using UnityEngine;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

/// <summary>
/// プレイ不可効果.
/// </summary>
public class Skill_cant_play : SkillBase, IBattlePlayerSkill
{
	private ISkillCardFilter m_filter = null;

	public Skill_cant_play(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{
		// "card_type" picks the filter from unit, class, spell or field. Any other value only logs
		// an error.
		var type = OptionValue.GetString("card_type", null);

		switch (type)
		{
			case "unit":
				m_filter = new SkillUnitFilter();
				break;
			case "class":
				m_filter = new SkillClassFilter();
				break;
			case "spell":
				m_filter = new SkillSpellFilter();
				break;
			case "field":
				m_filter = new SkillFieldFilter();
				break;
			default:
				Debug.LogError("Skill_cant_play : " + type + " is not supported.");
				break;
		}

	}

	/// <summary>
	/// スキル発動.
	/// </summary>
	public override VfxBase Start(CallParameter parameter)
	{

		SkillPrm.ownerCard.OnRemoveFromInPlayOneTime += Stop;

		SkillPrm.selfBattlePlayer.RegisterSkill(this);

		// スキルエフェクト表示
		var parallelPlayer = new ParallelVfxPlayer();
		foreach (var card in SkillPrm.selfBattlePlayer.HandCardList)
		{
			var vfx = StartBattleHandCard(card);
			parallelPlayer.Register(vfx);
		}

		var vfxPlayer = new SequentialVfxPlayer();
		vfxPlayer.Register(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards));
		vfxPlayer.Register(parallelPlayer);
		return vfxPlayer;
	}

	/// <summary>
	/// スキル終了.
	/// </summary>
	public override VfxBase Stop()
	{
		base.Stop();
		SkillPrm.selfBattlePlayer.UnregisterSkill(this);

		var parallelPlayer = new ParallelVfxPlayer();
		foreach (var card in SkillPrm.selfBattlePlayer.HandCardList)
		{
			var vfx = StopBattleHandCard(card);
			parallelPlayer.Register(vfx);
		}
		return parallelPlayer;
	}

	public VfxBase StartBattleHandCard(BattleCardBase card)
	{
		// The card is tested on its own with an empty option value. A card the filter rejects gets
		// NullVfx and is left unchanged.
		var value = new SkillOptionValue(string.Empty);

		var cardList = m_filter.Filtering(new[]{card}, value);

		if (!cardList.Any())
		{
			return NullVfx.GetInstance();
		}

		return card.GiveCantPlay();
	}

	public VfxBase StopBattleHandCard(BattleCardBase card)
	{
		var value = new SkillOptionValue(string.Empty);

		// Uses the same single-card filter test as StartBattleHandCard, so only cards of the
		// blocked type get DepriveCantPlay.
		var cardList = m_filter.Filtering(new[]{card}, value);

		if (!cardList.Any())
		{
			return NullVfx.GetInstance();
		}

		return card.DepriveCantPlay();
	}
}
