/*
 * Simulates, for the AI, damage to field cards when the base card's OnDestroy fires. The
 * constructor picks the hook from the select type. The hooked handler later reads targets from
 * GetSkillTargets and applies damage through ApplyDamage.
 */
using System.Collections.Generic;

namespace Wizard
{
	public class AIBreakDamageSkill : AIBreakSkillBase
	{
		private AIScriptTokenArgType _selectType;
		private int _damageAmount;

		public AIBreakDamageSkill(AIScriptTokenArgType range, AIVirtualCard baseCard, AIScriptTokenArgType selectType, int damageAmount) : base(AIPlayTagType.BreakDamage,
		                                                                                                                                        range, baseCard)
		{
			_selectType = selectType;
			_damageAmount = damageAmount;

			// Select types other than ALL_SELECT and RANDOM_SELECT attach nothing.
			switch (selectType)
			{
			    case AIScriptTokenArgType.ALL_SELECT:
				    CreateAllSelectBreakDamage();
				    break;
			    case AIScriptTokenArgType.RANDOM_SELECT:
				    CreateRandomSelectBreakDamage();
				    break;
			    default:
				    break;
			}
		}

		private void CreateAllSelectBreakDamage()
		{
			// For an isBreakLast card, damage runs at once only if the card broke after the leader
			// attack; otherwise it waits for the field's leader-attack simulation to finish.
			if (_baseCard.isBreakLast)
			{
				_baseCard.OnDestroy += (isBrokenAfterLeaderAttack) =>
				{
					if (isBrokenAfterLeaderAttack)
					{
						ExecAllSelectBreakDamage();
					}
					else
					{
						_baseCard.Field.OnAfterLeaderAttackSimulation += () =>
						{
							ExecAllSelectBreakDamage();
						};
					}
				};
			}
			else
			{
				_baseCard.OnDestroy += (isBrokenAfterLeaderAttack) =>
				{
					ExecAllSelectBreakDamage();
				};
			}
		}

		private void ExecAllSelectBreakDamage()
		{
			List<AIVirtualCard> targets = GetSkillTargets();
			if (targets != null
			    && targets.Count > 0)
			{
				// Adds the bonus of the base card's own side, e.g. 2 base damage with
				// allyAddDamage 1 deals 3 to each target.
				int myAddDamage = (_baseCard.IsAlly ? _baseCard.Field.allyAddDamage : _baseCard.Field.enemyAddDamage);
				int damageAmount = _damageAmount + myAddDamage;

				for (int i = 0; i < targets.Count; i++)
				{
					AIVirtualCard card = targets[i];
					ApplyDamage(card, damageAmount);
				}
			}
		}

		private void CreateRandomSelectBreakDamage()
		{
		}

		public void ApplyDamage(AIVirtualCard target, int damage)
		{
			// Amulets and dead cards are skipped; otherwise the simulated damage is subtracted and
			// a card at 0 life or below is destroyed.
			if (target.isAmulet
			    || target.IsDead)
			{
				return;
			}

			target.life -= target.SimulateDamageAmount(damage, true);

			if (target.life <= 0)
			{
				target.Destroy();
			}
		}
	}
}
