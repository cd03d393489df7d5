/*
 * Makes each target not attackable and records each card with its buff info entry, so that Stop
 * can take the effect and the entry back off every card still recorded. A one-time callback, run
 * when the card leaves play, removes its record and forcibly strips the effect. The shared
 * isOneSkill flag lets only the first pass add buff text, and the visuals play the skill effect
 * first, then the grants in parallel.
 */
using System.Collections.Generic;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

public class Skill_not_be_attacked : SkillBase
{
	//条件を満たした時に攻撃対象にならないを付与した相手。条件を満たさなくなるか、自身が状態異常になった時に攻撃対象にならないを解除する。
	private readonly List<BuffInfoContainer> _buffinfoContainer = new List<BuffInfoContainer>();

	/// <summary>
	/// Pairs a target card with its shown buff info entry; the entry is null when the target is the
	/// owner card.
	/// </summary>
	public class BuffInfoContainer
	{
		public BuffInfoContainer(BattleCardBase targetCard, BuffInfo buffInfo)
		{
			_targetCard = targetCard;
			_buffInfo = buffInfo;
		}

		public BattleCardBase _targetCard { get; set; }
		public BuffInfo _buffInfo { get; set; }
	}

	public Skill_not_be_attacked(SkillParameter skillPrm, string option)
		: base(skillPrm, option)
	{
		
	}

	public override VfxBase Start(CallParameter parameter)
	{
		base.Start( parameter );

		ParallelVfxPlayer seq = new ParallelVfxPlayer();
		
		foreach(var card in parameter.targetCards)
		{
			VfxBase vfx = card.GiveNotBeAttacked();

			var targetCard = card;
			// Stays null for the owner card, which is still recorded so that Stop removes the
			// effect from it.
			BuffInfo buff = null;
			//自身の強化スキルは追加しない
			if (card != SkillPrm.ownerCard)
			{
				//スキル持ち主のカード名目で、スキル名を外向けで変換したものを挿入
				buff = new BuffInfo(SkillPrm.ownerCard.BaseParameter.CardName, SkillPrm.ownerCard.GetBuffText());
				// The flag is set only after the loop, so all targets of this call share the same
				// choice.
				if (!parameter.isOneSkill)
				{
					targetCard.AddBuffInfo(buff);
				}
			}
			
			BuffInfoContainer contant = new BuffInfoContainer(targetCard, buff);
			_buffinfoContainer.Add(contant);

			// 場から離れた時に攻撃対象にならないを解除するコールバックを登録
			card.OnRemoveFromInPlayOneTime += () =>
			{
				// Dropping the record here keeps a later Stop from acting on a card that has
				// already left play.
				targetCard.RemoveBuffInfo(buff);
				_buffinfoContainer.Remove(contant);
				return targetCard.FourceDepriveNotBeAttacked();
			};

			seq.Register(vfx);
		}
		
		parameter.isOneSkill = true;

		// スキルはカードをすべて消化し終わった後REを再生
		return new SequentialVfxPlayer(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards), seq);
	}

	/// <summary>
	/// Removes the effect and the entries from all recorded cards in parallel, then clears the
	/// record so that a second Stop does nothing.
	/// </summary>
	public override VfxBase Stop()
	{
		base.Stop();

		ParallelVfxPlayer seq = new ParallelVfxPlayer();
		
		foreach (var buff in _buffinfoContainer)
		{
			VfxBase vfx = buff._targetCard.DepriveNotBeAttacked();
			//バフ情報削除
			buff._targetCard.RemoveBuffInfo(buff._buffInfo);
			seq.Register(vfx);
		}
		
		_buffinfoContainer.Clear();

		return seq;
	}
}
