/*
 * Simulates, for the AI, a destroy effect that runs when the base card's OnDestroy fires.
 * ALL_SELECT destroys every target from GetSkillTargets, using the same isBreakLast timing as the
 * damage variant. RANDOM_SELECT instead attaches two field handlers on destroy. One returns the
 * average signed value of the targets; the other destroys the single target with the lowest signed
 * value.
 */
using System.Collections.Generic;
using System.Linq;

namespace Wizard
{
public class AIBreakDestroySkill : AIBreakSkillBase
{
	private AIScriptTokenArgType _selectType;

	public AIBreakDestroySkill(AIScriptTokenArgType range, AIVirtualCard baseCard, AIScriptTokenArgType selectType) : base(AIPlayTagType.BreakDestroy,
		range, baseCard)
	{
		_selectType = selectType;

		switch (selectType)
		{
		case AIScriptTokenArgType.ALL_SELECT:
			CreateAllSelectBreakDestroy();
			break;
		case AIScriptTokenArgType.RANDOM_SELECT:
			CreateRandomSelectBreakDestroy();
			break;
		default:
			break;
		}
	}

	private void CreateAllSelectBreakDestroy()
	{
		if (_baseCard.isBreakLast)
		{
			_baseCard.OnDestroy += (isBrokenAfterLeaderAttack) =>
			{
				// Breaking after the leader attack destroys at once; otherwise destruction waits
				// until the leader-attack simulation ends.
				if (isBrokenAfterLeaderAttack)
				{
					ExecAllSelectBreakDestroy();
				}
				else
				{
					_baseCard.Field.OnAfterLeaderAttackSimulation += () =>
					{
						ExecAllSelectBreakDestroy();
					};
				}
			};
		}
		else
		{
			_baseCard.OnDestroy += (isBrokenAfterLeaderAttack) =>
			{
                ExecAllSelectBreakDestroy();
			};
		}
	}

	private void ExecAllSelectBreakDestroy()
	{
		var targets = GetSkillTargets();

		if (targets != null
		    && targets.Count > 0)
		{
			for (int i = 0; i < targets.Count; i++)
			{
				AIVirtualCard card = targets[i];
				card.Destroy();
			}
		}
	}

	private void CreateRandomSelectBreakDestroy()
	{
		_baseCard.OnDestroy += (bool isBrokenAfterLeaderAttack) =>
		{
			// Enemy values count positive and ally values negative; the handler returns their
			// average, or 0 with no targets, e.g. enemy 4 and ally 2 give (4 - 2) / 2 = 1.
			_baseCard.Field.OnBattleFinished += () =>
			{
				List<AIVirtualCard> targets = GetSkillTargets();

				if (targets != null
				    && targets.Count > 0)
				{
					return targets.Average(target => (target.IsAlly ? -1.0f : 1.0f) * target.value);
				}

				return 0;
			};

            _baseCard.Field.OnBeforeEvaluateThreaten += () =>
            {
                var targets = GetSkillTargets();

                if( targets != null
                    && targets.Count > 0 )
                {
                    // Lowest signed value wins, so an ally of value 5 (-5) is chosen over an enemy
                    // of value 3; on ties the earlier target stays because the test is strict.
                    float selectedEvalValue = float.MaxValue;
                    AIVirtualCard selected = null;

                    for(int i = 0; i < targets.Count; i++ )
                    {
                        AIVirtualCard target = targets[i];

                        float evalValue = ( target.IsAlly ? -1.0f : 1.0f ) * target.value;

                        if(evalValue < selectedEvalValue)
                        {
                            selectedEvalValue = evalValue;
                            selected = target;
                        }
                    }

                    if(selected != null)
                    {
                        selected.Destroy();
                    }
                }
            };
		};
	}
}
}
