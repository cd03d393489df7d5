/*
 * Grants guard to each target and records each card with its buff info entry, so Stop can take
 * guard and the entry back off. A one-time leave-play callback on each target removes the record
 * and forcibly strips guard, and the isOneSkill flag lets only the first pass add buff text.
 */
using System.Collections.Generic;
using Wizard.Battle.View.Vfx;

public class Skill_guard : SkillBase
{
	//条件を満たした時にガードを付与した相手。条件を満たさなくなるか、自身が状態異常になった時にガード効果を解除する。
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
	
	public Skill_guard(SkillParameter skillPrm, string option)
		: base(skillPrm, option)
	{
	}

	public override VfxBase Start(CallParameter parameter)
	{
		base.Start(parameter);

		ParallelVfxPlayer seq = new ParallelVfxPlayer();
		
		foreach(var card in parameter.targetCards)
		{
			VfxBase vfx = card.GiveGuard();

			var targetCard = card;
			// Stays null for the owner card, whose record still makes Stop remove guard from it.
			BuffInfo buff = null;
			//自身の強化スキルは追加しない
			if (card != SkillPrm.ownerCard)
			{
				//スキル持ち主のカード名目で、スキル名を外向けで変換したものを挿入
				buff = new BuffInfo(SkillPrm.ownerCard.BaseParameter.CardName, SkillPrm.ownerCard.GetBuffText());
				// The flag is set only after the loop, so all targets of this call follow the same
				// choice.
				if (!parameter.isOneSkill)
				{
					targetCard.AddBuffInfo(buff);
				}
			}
			
			BuffInfoContainer contant = new BuffInfoContainer(targetCard, buff);
			_buffinfoContainer.Add(contant);

			// 場から離れた時にガードを解除するコールバックを登録
			card.OnRemoveFromInPlayOneTime += () =>
			{
				// Dropping this record first means that a later Stop does not act on a card that
				// has already left play.
				targetCard.RemoveBuffInfo(buff);
				_buffinfoContainer.Remove(contant);
				return targetCard.FourceDepriveGuard();
			};
			seq.Register(vfx);
		}
		parameter.isOneSkill = true;

		// スキルはカードをすべて消化し終わった後REを再生
		return new SequentialVfxPlayer(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards), seq);
	}

	/// <summary>
	/// Takes guard and the entries off all recorded cards in parallel, then empties the record so
	/// that a repeated Stop does nothing.
	/// </summary>
	public override VfxBase Stop()
	{
		base.Stop();
		
		ParallelVfxPlayer seq = new ParallelVfxPlayer();
		foreach (var buff in _buffinfoContainer)
		{
			VfxBase vfx = buff._targetCard.DepriveGuard();
			//バフ情報削除
			buff._targetCard.RemoveBuffInfo(buff._buffInfo);
			seq.Register(vfx);
		}
		
		_buffinfoContainer.Clear();

		return seq;
	}
}
