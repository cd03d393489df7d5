/*
 * Grants guard-ignoring to each target and records each card with its buff info entry, so Stop can
 * take the effect and entry back off every card still recorded. A one-time callback, run when the
 * card leaves play, removes the record and forcibly strips the effect. The shared isOneSkill flag
 * lets only the first pass add buff text, and the visuals play the skill effect first, then the
 * grants in parallel.
 */
using System.Collections.Generic;
using Wizard;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

public class Skill_ignore_guard : SkillBase
{
	//条件を満たした時に突破を付与した相手。条件を満たさなくなるか、自身が状態異常になった時に突破効果を解除する。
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
	
	public Skill_ignore_guard(SkillParameter skillPrm, string option)
		: base(skillPrm, option)
	{
	}

	public override VfxBase Start(CallParameter parameter)
	{
		base.Start(parameter);

		ParallelVfxPlayer seq = new ParallelVfxPlayer();
		
		foreach (var card in parameter.targetCards)
		{
			VfxBase vfx = card.GiveIgnoreGuard();

			var targetCard = card;
			// Stays null for the owner card, which still gets recorded so that Stop removes the
			// effect from it.
			BuffInfo buff = null;
			//自身の強化スキルは追加しない
			if (card != SkillPrm.ownerCard)
			{
				//スキル持ち主のカード名目で、スキル名を外向けで変換したものを挿入
				buff = new BuffInfo(SkillPrm.ownerCard.BaseParameter.CardName, SkillPrm.ownerCard.GetBuffText());
				// The flag is set after the loop, so all targets of this call either get the entry
				// or none do.
				if (!parameter.isOneSkill)
				{
					targetCard.AddBuffInfo(buff);
				}
			}
			
			BuffInfoContainer contant = new BuffInfoContainer(targetCard, buff);
			_buffinfoContainer.Add(contant);

			// 場から離れた時に突破を解除するコールバックを登録
			card.OnRemoveFromInPlayOneTime += () =>
			{
				// Removing this record means that a later Stop skips a card that has already left
				// play.
				targetCard.RemoveBuffInfo(buff);
				_buffinfoContainer.Remove(contant);
				return targetCard.FourceDepriveIgnoreGuard();
			};
			seq.Register(vfx);
		}

		parameter.isOneSkill = true;

		// スキルはカードをすべて消化し終わった後REを再生
		return new SequentialVfxPlayer(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards), seq);
	}

	/// <summary>
	/// Undoes the effect on all recorded cards in parallel and clears the record, so that a second
	/// Stop has nothing left.
	/// </summary>
	public override VfxBase Stop()
	{
		base.Stop();
		
		ParallelVfxPlayer seq = new ParallelVfxPlayer();
		foreach (var buff in _buffinfoContainer)
		{
			VfxBase vfx = buff._targetCard.DepriveIgnoreGuard();
			//バフ情報削除
			buff._targetCard.RemoveBuffInfo(buff._buffInfo);
			seq.Register(vfx);
		}
		
		_buffinfoContainer.Clear();

		return seq;
	}
}
