/*
 * Holds the base card, skill type and target range shared by the AI break skills, and resolves
 * which living field cards a range covers. Sides are taken relative to the base card, so ALLY
 * means the enemy list when the base card is an enemy.
 */
using System.Collections.Generic;
using System.Linq;

namespace Wizard
{
	public class AIBreakSkillBase
	{
		protected AIPlayTagType _skillType;
		protected AIScriptTokenArgType _range;
		protected AIVirtualCard _baseCard;

		public AIBreakSkillBase(AIPlayTagType type, AIScriptTokenArgType range, AIVirtualCard baseCard)
		{
			_skillType = type;
			_range = range;
			_baseCard = baseCard;
		}

		protected virtual List<AIVirtualCard> GetSkillTargets()
		{
			List<AIVirtualCard> fieldCards = null;

			switch (_range)
			{
			    case AIScriptTokenArgType.ALLY:
			    case AIScriptTokenArgType.ALLY_FOLLOWER:
				    fieldCards = (_baseCard.IsAlly ? _baseCard.Field.allyCards : _baseCard.Field.enemyCards);
				    break;
			    case AIScriptTokenArgType.OPPONENT:
			    case AIScriptTokenArgType.ENEMY_FOLLOWER:
				    fieldCards = (_baseCard.IsAlly ? _baseCard.Field.enemyCards : _baseCard.Field.allyCards);
				    break;
			    case AIScriptTokenArgType.BOTH:
			    case AIScriptTokenArgType.BOTH_FOLLOWER:
				    // Union also drops any card listed twice.
				    fieldCards = _baseCard.Field.allyCards.Union(_baseCard.Field.enemyCards).ToList();
				    break;
			    default:
				    break;
			}

			if (fieldCards != null)
			{
				switch (_range)
				{
				    case AIScriptTokenArgType.ALLY:
				    case AIScriptTokenArgType.OPPONENT:
				    case AIScriptTokenArgType.BOTH:
					    {
						    // Plain ranges keep every card that is not dead; FOLLOWER ranges also
						    // require the origin card to be a unit.
						    return fieldCards.FindAll(virtualCard =>
						    {
							    return (virtualCard.IsDead == false);
						    });
					    }
				    case AIScriptTokenArgType.ALLY_FOLLOWER:
				    case AIScriptTokenArgType.ENEMY_FOLLOWER:
				    case AIScriptTokenArgType.BOTH_FOLLOWER:
					    {
						    return fieldCards.FindAll(virtualCard =>
						    {
							    return (virtualCard.IsDead == false && virtualCard.originCard.IsUnit);
						    });
					    }
				    default:
					    break;
				}
			}

			// Unknown ranges return null, which the callers check before use.
			return null;
		}
	}
}
