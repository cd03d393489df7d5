/*
 * Keeps the attacker–target pairs of the current turn and returns the visual effect for each
 * attack step. Pairs are added to a list when registered and leave it when removed, which drops
 * the initiator to the ground. The between-turn reset clears the whole list. Resetting a card
 * after an attack only moves it when its wrap object has a TranslatableAdapter that can translate;
 * otherwise the shared no-op effect is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

public class AttackSelectControl : IAttackSelectControl, IInterTurnInfoResetable
{
	public virtual void RegisterAttackPair(AttackSelectControl.AttackPair attackPair)
	{
		// A pair is added only if no stored pair has both the same target and the same initiator,
		// so two different initiators on one target are both kept.
		List<AttackSelectControl.AttackPair> list = this._attackList.FindAll((AttackSelectControl.AttackPair ap) => ap.AttackTarget.Equals(attackPair.AttackTarget));
		if (list.Count <= 0)
		{
			this._attackList.Add(attackPair);
		}
		else
		{
			bool flag = list.Any((AttackSelectControl.AttackPair ap) => ap.AttackInitiator.Equals(attackPair.AttackInitiator));
			if (!flag)
			{
				this._attackList.Add(attackPair);
			}
		}
	}

	public virtual VfxBase RemoveAttackPairVfx(BattleCardView attackInitiator, BattleCardView attackTarget)
	{
		VfxBase result;
		// Matches both cards with == and removes every matching pair. With no match, a new no-op
		// effect is returned; a null initiator gives a fall effect with no object.
		if (this._attackList.Any((AttackSelectControl.AttackPair pair) => pair.AttackInitiator == attackInitiator && pair.AttackTarget == attackTarget))
		{
			this._attackList.RemoveAll((AttackSelectControl.AttackPair pair) => pair.AttackInitiator == attackInitiator && pair.AttackTarget == attackTarget);
			result = new FallToGroundVfx((!(attackInitiator != null)) ? null : attackInitiator.CardWrapObject);
		}
		else
		{
			result = new NullVfx();
		}
		return result;
	}

	public virtual VfxBase ResetCardAfterAttack(BattleCardView cardToReset)
	{
		VfxBase result;
		if (this.IsCardTranslatable(cardToReset))
		{
			result = new FallToGroundVfx(cardToReset.CardWrapObject);
		}
		else
		{
			result = NullVfx.GetInstance();
		}
		return result;
	}

	// Settles a card back in place once its queued attacks are done (BattleCardView.ResetCardAfterAttack).
	public virtual void ResetCardPosition(BattleCardView cardView)
	{
		BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(this.ResetCardAfterAttack(cardView));
	}

	public virtual void StartCardIdling(BattleCardView battleCardView)
	{
		this._idelingCards.Add(battleCardView);
	}

	public void ResetInterTurnInfo()
	{
		this._attackList.Clear();
	}

	/// <summary>
	/// False for a null card or wrap object, for a wrap object without a TranslatableAdapter, or
	/// when that adapter reports it cannot translate.
	/// </summary>
	protected bool IsCardTranslatable(BattleCardView cardView)
	{
		bool result;
		if (cardView == null || cardView.CardWrapObject == null)
		{
			result = false;
		}
		else
		{
			TranslatableAdapter component = cardView.CardWrapObject.GetComponent<TranslatableAdapter>();
			result = (component != null && component.CanTranslate);
		}
		return result;
	}

	/// <summary>
	/// Per-turn pairs, emptied by ResetInterTurnInfo.
	/// </summary>
	private readonly List<AttackSelectControl.AttackPair> _attackList = new List<AttackSelectControl.AttackPair>();

	protected readonly List<BattleCardView> _idelingCards = new List<BattleCardView>();

	public class AttackPair
	{
		public AttackPair(BattleCardView attackInitiator, BattleCardView attackTarget)
		{
			this.AttackInitiator = attackInitiator;
			this.AttackTarget = attackTarget;
		}

		public BattleCardView AttackInitiator { get; protected set; }

		public BattleCardView AttackTarget { get; private set; }

		// Set when the pair's target may be attacked (the card's earlier attack in its queue has finished).
		public bool isAttackTargetReady;
	}
}
