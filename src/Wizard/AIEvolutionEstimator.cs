/*
 * Simulates evolving one card to measure what the AI gains from it. The constructor runs
 * OperationSimulator.Evolve once and stores the cards it changed plus the damage it dealt to the
 * opposing leader. The properties only return these stored results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.Operation;

namespace Wizard
{
	public class AIEvolutionEstimator
	{
		private BattleCardBase _baseCard;
		private List<BattleCardBase> _evolutionEstimations;
		private AIParamQuery _paramQuery;
		private int _skillDamageToOpponentLeaderByEvolving;

		public AIEvolutionEstimator(BattleCardBase baseCard, BattlePlayerPair sourcePair, AIParamQuery paramQuery)
		{
			_baseCard = baseCard;
			_paramQuery = paramQuery;

			if (paramQuery.IsAbleEvoCard(baseCard))
			{
				BattlePlayerPair resultPair = null;

				List<BattleCardBase> evoSelectCandidates = paramQuery.GetEvoSelectCandidates(baseCard, sourcePair);

				if (evoSelectCandidates != null
				    && evoSelectCandidates.Count > 0)
				{
                    // The opposing leader is chosen when it is a valid candidate, otherwise the
                    // first candidate; with no candidates the evolution runs without a target.
                    var enemyBase = ( evoSelectCandidates.Contains( sourcePair.Opponent.Class ) ? sourcePair.Opponent.Class : evoSelectCandidates[0] );
					resultPair = OperationSimulator.Evolve(sourcePair, baseCard, enemyBase);
				}
				else
				{
					resultPair = OperationSimulator.Evolve(sourcePair, baseCard, null);
				}

				_evolutionEstimations = GetEvolveEstimations(sourcePair, resultPair);
				// Life lost by the opposing leader, e.g. 20 before and 17 after gives 3.
				_skillDamageToOpponentLeaderByEvolving = sourcePair.Opponent.Class.Life - resultPair.Opponent.Class.Life;
			}
			else
			{
				// A card that cannot evolve leaves a null list, not an empty one, and zero damage.
				_evolutionEstimations = null;
				_skillDamageToOpponentLeaderByEvolving = 0;
			}
		}

		public BattleCardBase BaseCard
		{
			get
			{
				return _baseCard;
			}
		}

		public int SkillDamageToOpponentLeaderByEvolving
		{
			get
			{
				return _skillDamageToOpponentLeaderByEvolving;
			}
		}

		public List<BattleCardBase> EvolutionEstimations
		{
			get
			{
				return _evolutionEstimations;
			}
		}

		private List<BattleCardBase> GetEvolveEstimations(BattlePlayerPair sourcePair, BattlePlayerPair resultPair)
		{
			List<BattleCardBase> evoEstimations = resultPair.Self.ClassAndInPlayCardList.FindAll(card =>
			{
				int cardIndex = card.Index;

				// Keeps cards whose index is absent from the source side, and cards that are
				// evolved only in the result.
				if (!sourcePair.Self.ClassAndInPlayCardList.Any(sourceInplay => sourceInplay.Index == cardIndex))
				{
					return true;
				}

				if (card.IsEvolution)
				{
					BattleCardBase sourceCard = sourcePair.Self.ClassAndInPlayCardList.First(sourceInplay => sourceInplay.Index == cardIndex);

					return !sourceCard.IsEvolution;
				}

				return false;
			});

			return evoEstimations;
		}
	}
}
