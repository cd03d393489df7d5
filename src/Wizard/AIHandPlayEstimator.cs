/*
 * Simulates playing one hand card so the AI can see which new cards reach the field and how much
 * damage goes to the opposing leader. The constructor runs OperationSimulator.Play once. The
 * properties return the stored results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.Operation;

namespace Wizard
{
	public class AIHandPlayEstimator
	{
		private int _handIndex;
		private List<BattleCardBase> _inplayEstimations;
		private AIParamQuery _paramQuery;
		private int _SkillDamageToOpponentLeaderByPlaying;

        public AIHandPlayEstimator(AIParamQuery paramQuery, int handIndex, BattleCardBase handOriginal, BattlePlayerPair sourcePair)
		{
			_paramQuery = paramQuery;
			_handIndex = handIndex;

            if (handOriginal.Movable(true))
            {
                BattlePlayerPair resultPair = null;

                // Uses the first user-select skill whose condition holds and aims at the opposing
                // leader if selectable, else the first selectable card; First throws if no skill
                // or selectable card qualifies.
                if(handOriginal.Skills.CheckWhenPlaySelectTargetSkillCondition)
                {
                    var option = new SkillConditionCheckerOption();

                    var skill = handOriginal.Skills.First( s=> s.IsUserSelectType && s.CheckCondition(sourcePair, null, option, true, false) );
                    var selectables = skill.GetSelectableCards(sourcePair, option);
                    var target = ( selectables.Contains( sourcePair.Opponent.Class ) ? sourcePair.Opponent.Class : selectables.First() );

                    resultPair = OperationSimulator.Play(sourcePair, handOriginal, target);
                }
                else
                {
				    resultPair = OperationSimulator.Play(sourcePair, handOriginal, null);
                }

				_inplayEstimations = GetInplayEstimations(sourcePair, resultPair);
				// e.g. leader life 20 before and 18 after gives 2.
				_SkillDamageToOpponentLeaderByPlaying = sourcePair.Opponent.Class.Life - resultPair.Opponent.Class.Life;
			}
			else
			{
				// An unplayable card gives a null list and zero damage.
				_inplayEstimations = null;
				_SkillDamageToOpponentLeaderByPlaying = 0;
            }
		}

		public int HandIndex
		{
			get
			{
				return _handIndex;
			}
		}

		public List<BattleCardBase> InplayEstimations
		{
			get
			{
				return _inplayEstimations;
			}
		}

		public int SkillDamageToOpponentLeaderByPlay
		{
			get
			{
				return _SkillDamageToOpponentLeaderByPlaying;
			}
		}

		private List<BattleCardBase> GetInplayEstimations(BattlePlayerPair sourcePair, BattlePlayerPair resultPair)
		{
			List<BattleCardBase> inplayEstimations = resultPair.Self.ClassAndInPlayCardList.FindAll(card =>
			{
				int cardIndex = card.Index;

				// Cards already on the source side are excluded even if the play changed them.
				if (sourcePair.Self.ClassAndInPlayCardList.Any(sourceInplay => sourceInplay.Index == cardIndex))
				{
					return false;
				}

				return true;
			});

			return inplayEstimations;
		}
	}
}
