/*
 * Scores cards, skills and board states for an enemy AI. It reads each card's AI record from a
 * deck accessor and sums the values of its matching script tags, and it combines these with the
 * AI's own card evaluations and live board and hand data. Most bonus getters look up the card's AI
 * record by base card id, then pass chosen tag types to GetTagBonus, which checks each tag's
 * condition and adds its evaluated argument. The skill evaluators simulate removal, damage, heal
 * and random-hit skills, and random hits are weighed by counting the ordered ways hits can land.
 * SetDeck must run before any lookup, because the deck accessor is only created there.
 */
namespace Wizard
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class AIParamQuery
	{
		/// <summary>
		/// Returned when damage is lethal to a leader (EvalLeaderDamage, EvalClassDamage), so a
		/// kill outweighs ordinary board values.
		/// </summary>
		private const float MAX_ADVANTAGE = 1000f;
		public EnemyAI enemyAI;
		public AIStyleQuery styleQuery;
		/// <summary>
		/// Shared script parser handed to every tag condition and argument evaluation. It is built
		/// once in the constructor.
		/// </summary>
		private AIScriptParser parser;
		private AIComplicatedTagParser valueParser;
		private int classID;
		/// <summary>
		/// Holds the AI card records for the current deck and the common dictionary. It stays null
		/// until SetDeck runs, so a lookup made before that would fail.
		/// </summary>
		private AIDeckAcccessor deck;
		/// <summary>
		/// Stays STRONG until SetDeck overwrites it.
		/// </summary>
		private AI_LOGIC_LV logicLv = AI_LOGIC_LV.STRONG;
		public AIParamQuery(EnemyAI ai)
		{
			// Keeps the owning AI, which supplies ALLY, OPPONENT and the card evaluators used
			// throughout the class.
			enemyAI = ai;
			parser = new AIScriptParser();
			valueParser = new AIComplicatedTagParser();
		}

		/// <summary>
		/// Optional. GetBreakBonus only scales by the style when this is non-null.
		/// </summary>
		public void SetStyleQuery(AIStyleQuery query)
		{
			styleQuery = query;
		}

		/// <summary>
		/// Rebuilds the deck accessor from the current deck and the common dictionary. Call it
		/// before any method that looks up card records.
		/// </summary>
		public void SetDeck(int _classID,AI_LOGIC_LV _logicLv, AIDeckData _curDeck, AIDeckData _commonDic)
		{
			classID = _classID;
			logicLv = _logicLv;
			deck = new AIDeckAcccessor(_curDeck, _commonDic);
		}

		public int GetClassID()
		{
			return classID;
		}


		public AI_LOGIC_LV GetLogicLv()
		{
			return logicLv;
		}

		/// <summary>
		/// Same value as GetFieldBonus.
		/// </summary>
		public float CalcNormalBattleBonus(BattleCardBase card)
		{
			float bonus = GetFieldBonus(card);
			return bonus;
		}

		/// <summary>
		/// Sums the card's Break tags, then multiplies by the style's break rate when a style is
		/// set. Example: tags summing to 2 with a rate of 0.5 give 1. A card with no AI record
		/// scores 0, even after scaling.
		/// </summary>
		public float GetBreakBonus(BattleCardBase card)
		{
			float bonus = 0.0f;

			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				bonus += GetTagBonus(card, null, new List<AIPlayTagType> { AIPlayTagType.Break }, cardData);
			}

			if (styleQuery != null)
			{
				bonus *= styleQuery.GetBreakRate(card);
			}

			return bonus;
		}

		/// <summary>
		/// Combines four parts. The first is the card's battle-bonus expression, and the second is
		/// its BattleBonus tags, and both need an AI record. The third is a flat 0.2 for any card
		/// with a tribe. The fourth is the MemberBattleBonus that other friendly in-play cards
		/// grant this card.
		/// </summary>
		public float GetFieldBonus(BattleCardBase card)
		{

			float bonus = 0.0f;

			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				bonus = cardData.BattleBonusExpr.EvalArg(card, null, this);
				bonus += GetTagBonus(card, null, new List<AIPlayTagType> { AIPlayTagType.BattleBonus }, cardData);
			}

			if (card.BaseParameter.Tribe != CardBasePrm.TribeType.None)
			{
				bonus += 0.2f;
			}

			// A null plan is passed, so only cards already in play contribute member bonuses here.
			bonus += Tag_GetMemberFieldBonus(card, null);

				return bonus;
		}
		/// <summary>
		/// float.MinValue marks "no limit": no AI record or no PlayLimit tag at all. When the tag
		/// exists but its condition fails, the result is 0 instead, because GetTagBonus then adds
		/// nothing.
		/// </summary>
		public float GetPlayLimit(BattleCardBase card, IList<int> handPtn)
		{
			float playLimit = float.MinValue;

			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				if (cardData.TagList.Any(tag => tag.Type == AIPlayTagType.PlayLimit))
				{
					playLimit = GetTagBonus(card, handPtn, new List<AIPlayTagType> { AIPlayTagType.PlayLimit }, cardData);
				}
			}

			return playLimit;
		}

		/// <summary>
		/// Returns 0 when the card has no AI record. Otherwise it adds the play-bonus expression,
		/// the card's own PlayBonus and EvoBonus tags, MemberPlayBonus tags from the current plan,
		/// and AllyPlayBonus tags from the whole hand.
		/// </summary>
		public float GetPlayBonus(BattleCardBase card, IList<int> handPtn)
		{
			float bonus = 0.0f;

			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData == null) { return 0.0f; }

			float playBonus = cardData.PlayBonusExpr.EvalArg(card, handPtn, this);

			playBonus += GetTagBonus(card, handPtn, new List<AIPlayTagType> { AIPlayTagType.PlayBonus, AIPlayTagType.EvoBonus }, cardData);
			playBonus += Tag_GetMemberPlayBonus(card, handPtn);
			playBonus += Tag_GetAllyPlayBonus(card, handPtn);


			return playBonus;
		}

		/// <summary>
		/// Passing a null record to GetTagBonus is harmless because it returns 0, so a card without
		/// AI data scores 0.
		/// </summary>
		public float GetPriorityBonus(BattleCardBase card, IList<int> playPtn)
		{
			float bonus = 0.0f;

			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				bonus = cardData.PriorityExpr.EvalArg(card, playPtn, this);
			}

			bonus += GetTagBonus(card, playPtn, new List<AIPlayTagType> { AIPlayTagType.Priority }, cardData);


			return bonus;
		}

		/// <summary>
		/// Slots a play needs. Units and fields start at 1, and spells start at 0. The
		/// SpaceRequired and EvoSpaceRequired tags are added, and NecroSpaceRequired is added too
		/// when isNecro is set. The tag sum is truncated to int.
		/// </summary>
		public int GetPlaySpaceNeeds(BattleCardBase card, IList<int> handPtn, bool isNecro)
		{
			int cost = 0;

			if (card.IsUnit || card.IsField)
			{
				cost = 1;
			}

			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				if (!isNecro)
				{
					cost += (int)GetTagBonus(card, handPtn, new List<AIPlayTagType> { AIPlayTagType.SpaceRequired, AIPlayTagType.EvoSpaceRequired }, cardData);
				}
				else
				{
					cost += (int)GetTagBonus(card, handPtn, new List<AIPlayTagType> { AIPlayTagType.SpaceRequired, AIPlayTagType.EvoSpaceRequired, AIPlayTagType.NecroSpaceRequired }, cardData);
				}
			}

			return cost;
		}

		/// <summary>
		/// Current free ally slots plus the slots the AI expects to open.
		/// </summary>
		public int GetPredictiveAllyFieldSpace()
		{
			return enemyAI.GetAllySpaceNum() + enemyAI.CalcAllySpaceProspects();
		}

		/// <summary>
		/// handList holds indexes into the ally hand. Each card costs its cost minus its CostBonus,
		/// floored at 0. Example: cost 3 with a bonus of 5 adds 0, not -2.
		/// </summary>
		public int CalcHandPtnCost(IList<int> handList)
		{
			int sum = 0;
			foreach (int handNum in handList)
			{
				BattleCardBase card = enemyAI.ALLY.HandCardList[handNum];
				// The whole plan is passed as context, so a discount can depend on the other cards
				// played with it.
				sum += Mathf.Max(0, card.Cost - GetCostBonus(card, handList));
			}
			return sum;
		}

		/// <summary>
		/// The CostBonus tag total is truncated toward zero before it is returned.
		/// </summary>
		public int GetCostBonus(BattleCardBase card, IList<int> handPtn)
		{
			int bonus = 0;
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				bonus += (int)GetTagBonus(card, handPtn, new List<AIPlayTagType> { AIPlayTagType.CostBonus }, cardData);
			}

			return bonus;
		}

		/// <summary>
		/// The tag sum is truncated to int before it is returned as a float, so 1.7 becomes 1.
		/// </summary>
		public float GetMetamorphoseBonus(BattleCardBase card)
		{
			float bonus = 0.0f;

			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				bonus += (int)GetTagBonus(card, null, new List<AIPlayTagType> { AIPlayTagType.MetamorphoseBonus }, cardData);
			}
			return bonus;
		}

		/// <summary>
		/// Core tag evaluator. It selects every tag of the record whose type is in tagList, in
		/// record order, and adds EvalArg for each tag whose condition passes. tagTarget defaults
		/// to the owner, so by default a card's tags evaluate against itself. A null record yields
		/// 0.
		/// </summary>
		private float GetTagBonus(BattleCardBase tagOwner, IList<int> handPtn, List<AIPlayTagType> tagList, AICardData aiData, BattleCardBase tagTarget = null)
		{
			if (aiData == null) { return 0.0f; }

			if (tagTarget == null) { tagTarget = tagOwner; }

			float bonus = 0.0f;

			IEnumerable<AIPlayTag> extraTags = aiData.TagList.FindAll(tag => tagList.Contains(tag.Type));

			foreach (var tag in extraTags)
			{
				if (tag.CheckCondition(parser, tagOwner, handPtn, this, tagTarget))
				{
					bonus += tag.EvalArg(parser, tagOwner, handPtn, this, tagTarget);
				}
			}

			

			return bonus;
		}

		/// <summary>
		/// Estimates the gain from the removal or damage a card's skills would do. Skills whose
		/// pre-play conditions fail are dropped first. Metamorphose outranks banish, which outranks
		/// destroy. A return skill with any selectable target outranks all three. When none of
		/// these applies, the first eligible damage skill is scored.
		/// </summary>
		public float EvalBanishCard(BattleCardBase card, bool isEvo, bool isNecro, IList<int> playPtn)
		{
			SkillBase damageSkill = null;
			bool isBanish = false, isMetamorphose = false, isReturn = false;
			// An evolved play is judged by the evolution skill set and a normal play by the base
			// skills.
			SkillCollectionBase skillList = isEvo ? card.EvolutionSkills : card.Skills;
			List<SkillBase> possibleSkills = new List<SkillBase>();
			BattlePlayerReadOnlyInfoPair readonlyPair = new BattlePlayerReadOnlyInfoPair(card.SelfBattlePlayer, card.OpponentBattlePlayer);
			SkillConditionCheckerOption checkerOption = new SkillConditionCheckerOption();
			foreach (SkillBase skill in skillList)
			{
				bool canProspect = true;
				foreach (ISkillConditionChecker checker in skill.ConditionFilterCollection.ConditionCheckerFilterList)
				{
					// In necromancy mode the necromance preprocess check is skipped, and cemetery
					// filters are tested against a count of 99, so the grave size never blocks the
					// prospect.
					if (isNecro)
					{
						if (checker is SkillPreprocessNecromance)
							continue;
						if (checker is SkillCemetaryFilter && !(checker as SkillCemetaryFilter).CheckCemetary(99))
						{
							canProspect = false;
							break;
						}
					}
					if (!checker.IsRightPrePlay(readonlyPair, checkerOption))
					{
						canProspect = false;
						break;
					}
				}
				if (canProspect)
					possibleSkills.Add(skill);
			}

			if (possibleSkills.Any(s => s is Skill_destroy))
			{
				// Without necromancy, skills that need necromance are not chosen, so
				// FirstOrDefault may return null here.
				damageSkill = isNecro ? possibleSkills.FirstOrDefault(s => s is Skill_destroy) : possibleSkills.FirstOrDefault(s => (s is Skill_destroy) && !IsNecroSkill(s));
			}
			if (possibleSkills.Any(s => s is Skill_banish))
			{
				damageSkill = isNecro ? possibleSkills.FirstOrDefault(s => s is Skill_banish) : possibleSkills.FirstOrDefault(s => (s is Skill_banish) && !IsNecroSkill(s));
				isBanish = true;
			}
			if (possibleSkills.Any(s => s is Skill_metamorphose))
			{
				damageSkill = isNecro ? possibleSkills.FirstOrDefault(s => s is Skill_metamorphose) : possibleSkills.FirstOrDefault(s => (s is Skill_metamorphose) && !IsNecroSkill(s));
				isBanish = true;
				isMetamorphose = true;
			}

			// Each return skill with at least one selectable target replaces the choice, so the
			// last such skill wins.
			foreach (SkillBase skill in (isNecro ? possibleSkills.Where(s => s is Skill_return_card) : possibleSkills.Where(s => (s is Skill_return_card) && !IsNecroSkill(s))))
			{
				BattlePlayerReadOnlyInfoPair readOnlyPair = new BattlePlayerReadOnlyInfoPair(enemyAI.ALLY, enemyAI.OPPONENT);
				IEnumerable<BattleCardBase> selectableCards = skill.GetSelectableCards(readOnlyPair, new SkillConditionCheckerOption());
				foreach (BattleCardBase targetCard in selectableCards)
				{
					damageSkill = skill;
					isReturn = true;
					break;
				}
			}

			if (damageSkill != null)
			{
				BattlePlayerReadOnlyInfoPair readOnlyPair = new BattlePlayerReadOnlyInfoPair(enemyAI.ALLY, enemyAI.OPPONENT);
				IEnumerable<BattleCardBase> selectableCards = damageSkill.GetSelectableCards(readOnlyPair, new SkillConditionCheckerOption());

				// A chosen removal skill with no legal target is worth 0, and no damage skill is
				// tried.
				if (selectableCards.Count() <= 0) { return 0.0f; }

				// A user-chosen target keeps the best single advantage, so the sum starts at
				// float.MinValue. Select-all adds every advantage from 0. Any other filter leaves
				// the sum at 0.
				float sumAdvantage = float.MinValue;
				if (!(damageSkill.ApplySelectFilter is SkillUserSelectFilter))
				{
					sumAdvantage = 0.0f;
				}

				foreach (BattleCardBase targetCard in selectableCards)
				{
					float advantage = 0.0f;
					if (isBanish)
					{
						// A metamorphose on an opponent card subtracts the card's
						// MetamorphoseBonus from the erase value, and on an own card it adds it.
						advantage = enemyAI.Atk_EvaluateBattleCardOnErase(targetCard);
						if (isMetamorphose)
						{
							float bonus = GetMetamorphoseBonus(card);
							advantage += enemyAI.IsOpponentCard(targetCard) ? -bonus : bonus;
						}
					}
					else if (isReturn)
					{
						// A return's value depends on the PP left after paying for playPtn.
						int prosRemainPp = CalcProspectedRemainingPP(playPtn);
						advantage = enemyAI.Atk_EvaluateBattleCardOnReturn(targetCard, prosRemainPp);
					}
					else
					{
						float value = enemyAI.Atk_EvaluateBattleCard(targetCard, false);
						// Destroying an opponent card is worth its value minus its break bonus.
						// Destroying an own card is the negative of that.
						advantage = enemyAI.IsOpponentCard(targetCard) ? (value - GetBreakBonus(targetCard)) : (-value + GetBreakBonus(targetCard));
						
					}

					if (damageSkill.ApplySelectFilter is SkillSelectAllFilter)
					{
						sumAdvantage += advantage;
					}
					else if (damageSkill.ApplySelectFilter is SkillUserSelectFilter && advantage > sumAdvantage)
					{
						sumAdvantage = advantage;
					}
				}
				return sumAdvantage;
			}

			foreach (SkillBase skill in (isNecro ? possibleSkills.Where(s => s is Skill_damage) : possibleSkills.Where(s => (s is Skill_damage) && !IsNecroSkill(s))))
			{
				BattlePlayerReadOnlyInfoPair readOnlyPair = new BattlePlayerReadOnlyInfoPair(enemyAI.ALLY, enemyAI.OPPONENT);
				IEnumerable<BattleCardBase> selectableCards = skill.GetSelectableCards(readOnlyPair, new SkillConditionCheckerOption());
				// The damage includes follow-up damage skills that hit the same target (see
				// GetSkillDamageProspects).
				int damageAmount = GetSkillDamageProspects(card, skill, isNecro);
				float damageEval = EvalDamageSkill(card, skill, damageAmount, selectableCards);

				// Only the first eligible damage skill is scored, because the loop returns on its
				// first pass.
				return damageEval;
			}
			return 0.0f;
		}

		/// <summary>
		/// Scores a damage skill over its targets and skips the opponent's class card. A
		/// user-chosen target gives the best per-target advantage, floored at 0 because the result
		/// starts at 0. Select-all gives the sum. Any other filter gives 0.
		/// </summary>
		private float EvalDamageSkill(BattleCardBase actCard, SkillBase damageSkill, int damage, IEnumerable<BattleCardBase> selectableCards)
		{
			float sumAdvantage = 0.0f;

			foreach (BattleCardBase targetCard in selectableCards)
			{
				if (targetCard.IsClass && enemyAI.IsOpponentCard(targetCard))
					continue;
				float adv = EvalDamageToCertainUnit(actCard, targetCard, damage, damageSkill.HasWhenPlaySkill);
				if (damageSkill.ApplySelectFilter is SkillUserSelectFilter)
				{
					if (sumAdvantage < adv)
					{
						sumAdvantage = adv;
					}
				}
				else if (damageSkill.ApplySelectFilter is SkillSelectAllFilter)
				{
					sumAdvantage += adv;
				}
			}

			return sumAdvantage;
		}

		/// <summary>
		/// Scores damage against one target. A lethal hit on an opponent card is worth its value
		/// minus its break bonus, less 0.1 per point of overkill. A lethal hit on an own card is
		/// worth the negative of that. A non-lethal hit is worth 0 on own cards, on cards that
		/// can't be focused, and on non-guards while the opponent has guards. Otherwise it counts
		/// only when the skill lets available attackers finish a target they could not kill alone.
		/// </summary>
		private float EvalDamageToCertainUnit(BattleCardBase actCard, BattleCardBase target, int damage, bool isWhenPlaySkill)
		{
			float eval = enemyAI.Atk_EvaluateBattleCard(target, false) - GetBreakBonus(target);
			int life = target.Life;
			float maxAdv = 0;
			if (life <= damage)
			{
				// Example: 5 damage to a 3-life target gives (5-3)*-0.1 = -0.2.
				float lifeOverBonus = (damage - life) * -0.1f;
				maxAdv = enemyAI.IsOpponentCard(target) ? (eval + lifeOverBonus) : (-1) * (eval + lifeOverBonus);
			}
			else
			{
				if (enemyAI.IsAllyCard(target)) return 0.0f;

				if (target.CantBeFocusedAttack)
					maxAdv = maxAdv;

				else if (GetEnemyGuardiansCount() > 0 && !target.IsGuard)
					maxAdv = maxAdv;

				else
				{
					bool evoAvailable = false;
					List<int> attackList = new List<int>();
					List<int> lifeList = new List<int>();
					List<float> advantageList = new List<float>();

					// A unit with a when-play skill that can evolve on play joins the attackers
					// with its evolved attack and life.
					if (actCard.IsUnit && isWhenPlaySkill)
					{
						if (IsAbleEvoCard(actCard, true))
						{
							evoAvailable = true;
							attackList.Add(actCard.BaseParameter.EvoAtk);
							lifeList.Add(actCard.BaseParameter.EvoLife);
							advantageList.Add(enemyAI.Atk_EvaluateBattleCard(actCard, false));
						}
					}

					foreach (BattleCardBase inplayCard in enemyAI.ALLY.InPlayCards)
					{
						if (inplayCard.IsUnit && inplayCard.Attackable)
						{
							attackList.Add(inplayCard.Atk);
							lifeList.Add(inplayCard.Life);
							advantageList.Add(enemyAI.Atk_EvaluateBattleCard(inplayCard, false));
						}
					}

					// Each bit of ptn picks one attacker, and bit 0 is the first list entry. With
					// n attackers there are 2^n subsets, including the empty one.
					int ptnNum = (int)Mathf.Pow(2, attackList.Count);
					for (int ptn = 0; ptn < ptnNum; ptn++)
					{
						int ptn_temp = ptn;
						int bonusPenalty = 0;
						float bonusAdvantage = 0.0f;
						float advSum = 0.0f;

						for (int ptnLength = 0; ptn_temp > 0; ptnLength++, ptn_temp /= 2)
						{
							bool pick = ptn_temp % 2 == 1;
							if (pick)
							{
								bonusPenalty += attackList.ElementAt(ptnLength);

								// A picked attacker whose life is at most the target's attack is
								// expected to die in the trade, so its value is subtracted.
								if (lifeList.ElementAt(ptnLength) <= target.Atk)
								{
									bonusAdvantage += advantageList.ElementAt(ptnLength);
								}
							}
						}

						// A subset counts only when its attack alone can't kill the target but
						// attack plus skill damage can. Example: life 5, damage 2 and one attacker
						// with 3 attack: the empty set (0 < 3) scores 0, and {attacker} (3 ≥ 3 and
						// 3 < 5) scores eval minus any trade loss.
						if (bonusPenalty >= life)
							advSum = advSum;
						else if (bonusPenalty < (life - damage))
							advSum = advSum;
						else
							advSum += eval - bonusAdvantage;

						// maxAdv starts at 0 in this branch, so the result is never negative.
						if (maxAdv < advSum)
							maxAdv = advSum;
					}
				}
			}

			return maxAdv;
		}

		/// <summary>
		/// Only the card's first heal skill is scored, because the loop returns after it. Each own
		/// unit target heals by the smaller of the heal amount and its missing life. Select-all
		/// returns the total, and a user choice returns the best single heal. With a user choice
		/// and no eligible target, the result is float.MinValue.
		/// </summary>
		public float EvalHealMax(BattleCardBase card)
		{

			SkillCollectionBase skillCollection = card.Skills;
			IEnumerable<SkillBase> healSkills = skillCollection.Where(s => s is Skill_heal);
			foreach (SkillBase skill in healSkills)
			{
				BattlePlayerReadOnlyInfoPair readOnlyPair = new BattlePlayerReadOnlyInfoPair(enemyAI.ALLY, enemyAI.OPPONENT);
				IEnumerable<BattleCardBase> selectableCards = skill.GetSelectableCards(readOnlyPair, new SkillConditionCheckerOption());
				int healAmount = GetSkillHealProspects(card, skill, false);
				float sum = 0.0f;
				float max = float.MinValue;
				foreach (BattleCardBase targetCard in selectableCards)
				{
					if (!targetCard.IsUnit || enemyAI.IsOpponentCard(targetCard))
						continue;
					int damage = targetCard.PlayerData.GetMaxLife() - targetCard.PlayerData.GetLife();
					float heal = Mathf.Min(damage, healAmount);

					sum += heal;

					if (heal > max)
					{
						max = heal;
					}
				}

				if (skill.ApplySelectFilter is SkillSelectAllFilter)
				{
					return sum;
				}
				else if (skill.ApplySelectFilter is SkillUserSelectFilter)
				{
					return max;
				}

				return 0.0f;
			}

			return 0.0f;
		}

		/// <summary>
		/// Example: 3 damage at 10 life gives 3*(20-10)/10 = 3. Lower life raises the value, and
		/// damage that reaches the life total returns MAX_ADVANTAGE.
		/// </summary>
		public float EvalLeaderDamage(int damageAmount, int currentLife)
		{
			float POSITIVE_ADVANTAGE = MAX_ADVANTAGE;

			if (damageAmount >= currentLife)
				return POSITIVE_ADVANTAGE;
			else
				return damageAmount * (20f - currentLife) / 10f;
		}

		/// <summary>
		/// Expected value of count random hits of damageAmount among the unit targets. Each 2^n
		/// subset is treated as the set of destroyed units, and the ordered hit sequences that
		/// destroy exactly that set are counted. The value of the destroyed units is weighted by
		/// that count. The result is the weighted average over all counted sequences, or 0 when no
		/// sequence fits.
		/// </summary>
		public float EvalRandomDamageMultiTimes(int damageAmount, int count, IEnumerable<BattleCardBase> TargetList)
		{
			float rawAdvSum = 0.0f;

			List<int> lifeList = new List<int>();
			List<BattleCardBase> unitList = new List<BattleCardBase>();

			for (int indexTarget = 0; indexTarget < TargetList.Count(); indexTarget++)
			{
				BattleCardBase target = TargetList.ElementAt(indexTarget);

				if (target.IsUnit)
				{
					rawAdvSum += enemyAI.Atk_EvaluateBattleCard(target, false);
					lifeList.Add(target.Life);
					unitList.Add(target);
				}
			}

			int ptnNum = (int)Mathf.Pow( 2, lifeList.Count);

			int counter = 0;
			float randDamageAdvSum = 0;

			for (int ptn = 0; ptn < ptnNum; ptn++)
			{
				List<int> nonBreakList = new List<int>();
				List<int> breakList = new List<int>();

				int ptn_temp = ptn;
				for (int indexTarget = 0; indexTarget < lifeList.Count; indexTarget++)
				{
					// The bits run from the first target as the most significant. Example with two
					// targets: ptn 2 (binary 10) marks target 0 as destroyed and target 1 as
					// surviving.
					int pattern = (int)Mathf.Pow(2, lifeList.Count - indexTarget - 1);
					if (ptn_temp / pattern <= 0)
					{
						nonBreakList.Add(indexTarget);
					}
					else
					{
						breakList.Add(indexTarget);
						ptn_temp -= pattern;
					}
				}

				// A copy is passed because MultiDamagePtnCount writes the remaining hits back
				// through its ref parameter.
				int temp_count = count;
				int ptnCount = MultiDamagePtnCount(damageAmount, ref temp_count, nonBreakList, breakList, lifeList);
				counter += ptnCount;

				if (ptnCount > 0)
				{
					float nonBreakAdvSum = 0;
					for (int i = 0; i < nonBreakList.Count; i++)
					{
						int index = nonBreakList[i];
						BattleCardBase bCard = unitList[index];
						nonBreakAdvSum += enemyAI.Atk_EvaluateBattleCard(bCard, false);
					}
					// The value of the destroyed units is the total unit value minus the value of
					// the survivors.
					float breakAdvSum = rawAdvSum - nonBreakAdvSum;

					randDamageAdvSum += breakAdvSum * ptnCount;
				}
			}

			if (counter > 0)
				return randDamageAdvSum / counter;

			return 0;
		}

		/// <summary>
		/// Same subset-and-count method as EvalRandomDamageMultiTimes, but for virtual cards. Their
		/// life comes from the virtual card, the total value uses UpdateValue with true and
		/// survivor values use UpdateValue with false.
		/// </summary>
		public float EvalRandomDamageMultiTimesVirtualField(int damageAmount, int count, IEnumerable<AIVirtualCard> TargetList)
		{
			float rawAdvSum = 0.0f;

			List<int> lifeList = new List<int>();
			List<AIVirtualCard> unitList = new List<AIVirtualCard>();

			for (int indexTarget = 0; indexTarget < TargetList.Count(); indexTarget++)
			{
				AIVirtualCard target = TargetList.ElementAt(indexTarget);

				if (target.originCard.IsUnit)
				{
					rawAdvSum += target.UpdateValue(this, styleQuery, true);
					lifeList.Add(target.life);
					unitList.Add(target);
				}
			}

			int ptnNum = (int)Mathf.Pow(2, lifeList.Count);

			int counter = 0;
			float randDamageAdvSum = 0;

			for (int ptn = 0; ptn < ptnNum; ptn++)
			{
				List<int> nonBreakList = new List<int>();
				List<int> breakList = new List<int>();

				int ptn_temp = ptn;
				for (int indexTarget = 0; indexTarget < lifeList.Count; indexTarget++)
				{
					int pattern = (int)Mathf.Pow(2, lifeList.Count - indexTarget - 1);
					if (ptn_temp / pattern <= 0)
					{
						nonBreakList.Add(indexTarget);
					}
					else
					{
						breakList.Add(indexTarget);
						ptn_temp -= pattern;
					}
				}

				int temp_count = count;
				int ptnCount = MultiDamagePtnCount(damageAmount, ref temp_count, nonBreakList, breakList, lifeList);
				counter += ptnCount;

				if (ptnCount > 0)
				{
					float nonBreakAdvSum = 0;
					for (int i = 0; i < nonBreakList.Count; i++)
					{
						int index = nonBreakList[i];
						AIVirtualCard aivc = unitList[index];
						nonBreakAdvSum += aivc.UpdateValue(this, styleQuery, false);
					}
					float breakAdvSum = rawAdvSum - nonBreakAdvSum;

					randDamageAdvSum += breakAdvSum * ptnCount;
				}
			}

			if (counter > 0)
				return randDamageAdvSum / counter;

			return 0.0f;
		}

		/// <summary>
		/// Counts ordered hit sequences in which exactly breakList dies. Hits fall on break targets
		/// in list order until each reaches 0 life, and the orderings of those hits are counted as
		/// a factorial. The rest must fit within the survivors' capacities. Example: damage 1,
		/// count 2, lives [1,2], break [0]: one hit kills target 0, and target 1 absorbs the other.
		/// That gives 1! * 1 * C(2,1) = 2.
		/// </summary>
		private int MultiDamagePtnCount(int damageAmount, ref int count, List<int> nonBreakList, List<int> breakList, List<int> lifeList)
		{
			int temp_count = count;

			int breakPtnCount = 1;
			if (breakList.Count > 0)
			{
				int index = 0;
				int breakIndex = breakList[index];
				int life = lifeList[breakIndex];

				for (; ; )
				{
					// Running out of hits before every break target dies means the pattern is
					// impossible.
					if (temp_count <= 0) return 0;

					life -= damageAmount;
					temp_count--;

					if (life <= 0)
					{
						index++;
						if (index < breakList.Count)
						{
							breakIndex = breakList[index];
							life = lifeList[breakIndex];
						}
						else
						{
							breakPtnCount = Factorial(count - temp_count);
							break;
						}
					}
				}
			}

			int nonBreakPtnCount = 1;
			if (nonBreakList.Count > 0)
			{
				List<int> capri_lifeList = new List<int>();
				for (int i = 0; i < nonBreakList.Count; i++)
				{
					int listIndex = nonBreakList[i];
					// Capacity is life / damage - 1 in integer division. Example: life 4 and
					// damage 2 give a capacity of 1 hit.
					capri_lifeList.Add(lifeList[listIndex] / damageAmount - 1);
				}
				// The leftover hits can't all land without killing another target, so no sequence
				// fits.
				if (capri_lifeList.Sum() < temp_count) return 0;

				nonBreakPtnCount = NonBreakPtnCount(capri_lifeList, temp_count);

				// Chooses which positions in the full hit sequence go to the survivors. Here count
				// is still the caller's total.
				int combination = Combination(count, temp_count);

				// Writes the leftover hits back to the caller. This happens only on this path.
				count = temp_count;
				return breakPtnCount * nonBreakPtnCount * combination;
			}

			return breakPtnCount;
		}

		/// <summary>
		/// Looks for own remaining cards with damage skills that trigger at turn end on random
		/// targets. The number of such skills is used as the hit count and their largest damage as
		/// the per-hit damage. Example: two skills dealing 1 and 2 give 2 hits of 2.
		/// </summary>
		public float CalcTurnEndRandomDamageBonus(IEnumerable<AIVirtualCard> selfRemainings, IEnumerable<AIVirtualCard> opponentRemainings)
		{
			float bonus = 0;

			int inPlayCount = selfRemainings.Count();
			int maxDamage = 0;
			int count = 0;

			for (int i = 0; i < inPlayCount; i++)
			{
				AIVirtualCard vCard = selfRemainings.ElementAt(i);
				BattleCardBase card = vCard.originCard;
				IEnumerable<SkillBase> damageSkills = card.Skills.Where(skill => skill is Skill_damage);

				int damageSkillCount = damageSkills.Count();

				if (damageSkillCount > 0)
				{
					for (int j = 0; j < damageSkillCount; j++)
					{
						SkillBase skill = damageSkills.ElementAt(j);
						if (skill.OnSelfTurnEndStart != null && skill.ApplySelectFilter is SkillRandomSelectFilter)
						{
							count++;
							int dmg = GetSkillDamageProspects(card, skill, false);
							if (dmg > maxDamage)
								maxDamage = dmg;
						}
					}
				}
			}

			if (count > 0 && maxDamage > 0)
			{
				bonus += EvalRandomDamageMultiTimesVirtualField(maxDamage, count, opponentRemainings);
			}

			return bonus;
		}

		/// <summary>
		/// The AI fills the opponent's best battle advantage. The result is clamped at 0, so it
		/// reads as a non-negative loss.
		/// </summary>
		public float EvalCounterMaxLoss()
		{
			int opponentUnitCount = enemyAI.OPPONENT.InPlayCards.Count();
			float[] advantageList = new float[opponentUnitCount];
			float opponentMaxAdvantage = 0;
			enemyAI.EvaluateEnemyBattleAdvantage(ref advantageList, ref opponentMaxAdvantage);

			if (opponentMaxAdvantage > 0)
				return opponentMaxAdvantage;

			return 0;
		}

		/// <summary>
		/// Counts ordered sequences of count hits spread over targets, where target i takes between
		/// 0 and capacityList[i] hits. Every vector of per-target hits is enumerated as a
		/// mixed-radix number. When a vector sums to count, the multinomial count!/(h1!*h2!...) is
		/// added. Example: capacities [1,1] and count 2 have only the vector [1,1], which gives 2.
		/// </summary>
		private int NonBreakPtnCount(List<int> capacityList, int count)
		{
			int ptnCount = 0;
			int constAllPtnNum = 1;

			for (int i = 0; i < capacityList.Count; i++)
				constAllPtnNum *= (capacityList[i] + 1);

			for (int ptn = 0; ptn < constAllPtnNum; ptn++)
			{
				int ptn_temp = ptn;
				IList<int> divPtnList = new List<int>();
				for (int i = 0; i < capacityList.Count; i++)
				{
					int divisor = 1;
					for (int j = i + 1; j < capacityList.Count; j++)
						divisor *= (capacityList[j] + 1);

					// The first target is the most significant digit. Its divisor is the product
					// of (capacity+1) over all later targets.
					int div = ptn_temp / divisor;
					divPtnList.Add(div);
					ptn_temp -= div * divisor;
				}

				if (divPtnList.Sum() == count)
				{
					int divPtnCount = Factorial(count);

					for (int i = 0; i < divPtnList.Count; i++)
					{
						if (divPtnList[i] > 0)
							divPtnCount /= Factorial(divPtnList[i]);
					}
					ptnCount += divPtnCount;
				}
			}

			return ptnCount;
		}

		/// <summary>
		/// Recursive, and gives 1 for n ≤ 1. For n above 12 the product no longer fits in int.
		/// </summary>
		public int Factorial(int n)
		{
			return (n > 1) ? n * Factorial(n - 1) : 1;
		}

		/// <summary>
		/// total choose take. It uses the same int factorials, so the same size limit applies.
		/// </summary>
		private int Combination(int total, int take)
		{
			return Factorial(total) / (Factorial(take) * Factorial(total - take));
		}

		/// <summary>
		/// Total value of the Self side's in-play cards minus the Opponent side's.
		/// </summary>
		public float EvaluateBattlePlayerPair(BattlePlayerPair pair)
		{
			float advantageSum = 0.0f;

			int myUnitCount = pair.Self.InPlayCards.Count();
			for (int indexMy = 0; indexMy < myUnitCount; indexMy++)
			{
				BattleCardBase myCard = pair.Self.InPlayCards.ElementAt(indexMy);
				float advantageValue = enemyAI.Atk_EvaluateBattleCard(myCard, true);
				advantageSum += advantageValue;
			}

			int opponentUnitCount = pair.Opponent.InPlayCards.Count();
			for (int indexOp = 0; indexOp < opponentUnitCount; indexOp++)
			{
				BattleCardBase opCard = pair.Opponent.InPlayCards.ElementAt(indexOp);
				float advantageValue = enemyAI.Atk_EvaluateBattleCard(opCard, true);
				advantageSum -= advantageValue;
			}

			return advantageSum;
		}

		/// <summary>
		/// Ally PP minus the discounted cost of the planned cards, floored at 0.
		/// </summary>
		public int CalcProspectedRemainingPP(IList<int> playPtn)
		{
			return Mathf.Max(enemyAI.ALLY.Pp - CalcHandPtnCost(playPtn), 0);
		}

		/// <summary>
		/// Returns 0 with no ally cards in play. Otherwise it returns the lowest evaluated value
		/// among them.
		/// </summary>
		public float CalcMinAllyUnitValue()
		{
			if (enemyAI.ALLY.InPlayCards.Count() <= 0)
			{
				return 0.0f;
			}
			float evalTemp = float.MaxValue;
			foreach (BattleCardBase minCandidate in enemyAI.ALLY.InPlayCards)
			{
				float candidateValue = enemyAI.Atk_EvaluateBattleCard(minCandidate, true);
				if (candidateValue < evalTemp)
				{
					evalTemp = candidateValue;
				}
			}
			return evalTemp;
		}

		/// <summary>
		/// Returns 0 with no ally cards in play. Otherwise it returns the highest value, which can
		/// be negative.
		/// </summary>
		public float CalcMaxAllyUnitValue()
		{
			if (enemyAI.ALLY.InPlayCards.Count() <= 0)
			{
				return 0.0f;
			}
			float evalTemp = float.MinValue;
			foreach (BattleCardBase maxCandidate in enemyAI.ALLY.InPlayCards)
			{
				float candidateValue = enemyAI.Atk_EvaluateBattleCard(maxCandidate, true);
				if (candidateValue > evalTemp)
				{
					evalTemp = candidateValue;
				}
			}
			return evalTemp;
		}

		/// <summary>
		/// Only attackable ally cards are considered, and the result is 0 when none exist.
		/// </summary>
		public float CalcMinAllyAttackableUnitValue()
		{
			if (enemyAI.ALLY.InPlayCards.Count(card => card.Attackable) <= 0)
			{
				return 0.0f;
			}
			float evalTemp = float.MaxValue;
			foreach (BattleCardBase minCandidate in enemyAI.ALLY.InPlayCards)
			{
				if (!minCandidate.Attackable)
					continue;
				float candidateValue = enemyAI.Atk_EvaluateBattleCard(minCandidate, true);
				if (candidateValue < evalTemp)
				{
					evalTemp = candidateValue;
				}
			}
			return evalTemp;
		}

		/// <summary>
		/// Highest attack among attackable ally cards, read from PlayerData, with 0 as the floor.
		/// </summary>
		public int CalcMaxAllyAttackableUnitAttack()
		{
			int atk = 0;
			foreach (BattleCardBase inPlayCard in enemyAI.ALLY.InPlayCards)
			{
				if (!inPlayCard.Attackable)
					continue;
				int cardAttack = inPlayCard.PlayerData.GetAtk();
				if (cardAttack > atk)
				{
					atk = cardAttack;
				}
			}
			return atk;
		}

		/// <summary>
		/// Highest current attack among ally units that can't attack now, with 0 as the floor.
		/// </summary>
		public int CalcMaxAllyNonAttackableUnitAttack()
		{
			int atk = 0;
			foreach (BattleCardBase inPlayCard in enemyAI.ALLY.InPlayCards)
			{
				if (!inPlayCard.IsUnit)
					continue;
				if (inPlayCard.Attackable)
					continue;
				int cardAttack = inPlayCard.Atk;
				if (cardAttack > atk)
				{
					atk = cardAttack;
				}
			}
			return atk;
		}


		/// <summary>
		/// Returns 0 with no opponent cards in play. Otherwise it returns the lowest value among
		/// them.
		/// </summary>
		public float CalcMinEnemyUnitValue()
		{
			if (enemyAI.OPPONENT.InPlayCards.Count() <= 0)
			{
				return 0.0f;
			}
			float evalTemp = float.MaxValue;
			foreach (BattleCardBase minCandidate in enemyAI.OPPONENT.InPlayCards)
			{
				float candidateValue = enemyAI.Atk_EvaluateBattleCard(minCandidate, true);
				if (candidateValue < evalTemp)
				{
					evalTemp = candidateValue;
				}
			}
			return evalTemp;
		}

		/// <summary>
		/// Returns 0 with no opponent cards in play. Otherwise it returns the highest value among
		/// them.
		/// </summary>
		public float CalcMaxEnemyUnitValue()
		{
			if (enemyAI.OPPONENT.InPlayCards.Count() <= 0)
			{
				return 0.0f;
			}
			float evalTemp = float.MinValue;
			foreach (BattleCardBase maxCandidate in enemyAI.OPPONENT.InPlayCards)
			{
				float candidateValue = enemyAI.Atk_EvaluateBattleCard(maxCandidate, true);
				if (candidateValue > evalTemp)
				{
					evalTemp = candidateValue;
				}
			}
			return evalTemp;
		}

		/// <summary>
		/// Lowest value over the planned hand cards and the ally in-play cards. With both empty it
		/// stays float.MaxValue.
		/// </summary>
		public float GetMemberMinValue(IList<int> playPtn)
		{
			float minValue = float.MaxValue;
			foreach (int ptn in playPtn)
			{
				BattleCardBase cardPtn = enemyAI.ALLY.HandCardList.ElementAt(ptn);
				float value = enemyAI.Atk_EvaluateBattleCard(cardPtn, true);
				if (value < minValue)
				{
					minValue = value;
				}
			}
			foreach (BattleCardBase inPlay in enemyAI.ALLY.InPlayCards)
			{
				float value = enemyAI.Atk_EvaluateBattleCard(inPlay, true);
				if (value < minValue)
				{
					minValue = value;
				}
			}

			return minValue;
		}

		/// <summary>
		/// Highest value over planned and in-play cards. With both empty it stays float.MinValue.
		/// </summary>
		public float GetMemberMaxValue(IList<int> playPtn)
		{
			float maxValue = float.MinValue;
			foreach (int ptn in playPtn)
			{
				BattleCardBase cardPtn = enemyAI.ALLY.HandCardList.ElementAt(ptn);
				float value = enemyAI.Atk_EvaluateBattleCard(cardPtn, true);
				if (value > maxValue)
				{
					maxValue = value;
				}
			}
			foreach (BattleCardBase inPlay in enemyAI.ALLY.InPlayCards)
			{
				float value = enemyAI.Atk_EvaluateBattleCard(inPlay, true);
				if (value > maxValue)
				{
					maxValue = value;
				}
			}

			return maxValue;
		}

		/// <summary>
		/// Highest attack among planned and in-play units, with 0 as the floor.
		/// </summary>
		public int GetMemberMaxAtk(IList<int> playPtn)
		{
			int maxValue = 0;
			foreach (int ptn in playPtn)
			{
				BattleCardBase cardPtn = enemyAI.ALLY.HandCardList.ElementAt(ptn);
				if (cardPtn.IsUnit && cardPtn.Atk > maxValue)
				{
					maxValue = cardPtn.Atk;
				}
			}
			foreach (BattleCardBase inPlay in enemyAI.ALLY.InPlayCards)
			{
				if (inPlay.IsUnit && inPlay.Atk > maxValue)
				{
					maxValue = inPlay.Atk;
				}
			}

			return maxValue;
		}

		/// <summary>
		/// All or nothing: MAX_ADVANTAGE if the damage reaches the opponent leader's life,
		/// otherwise 0.
		/// </summary>
		public float EvalClassDamage(int damage)
		{
			int classLife = enemyAI.OPPONENT.Class.PlayerData.GetLife();

			if (damage >= classLife)
			{
				return MAX_ADVANTAGE;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Best value of an opponent unit this damage would destroy, less 0.1 per point of
		/// overkill. Example: 4 damage on a 3-life unit valued 5 gives 4.9. With no unit in reach
		/// it returns float.MinValue.
		/// </summary>
		public float EvalDamage(int damage)
		{
			int count = 0;
			float maxAdv = float.MinValue;
			foreach (BattleCardBase target in enemyAI.OPPONENT.InPlayCards)
			{
				if (!target.IsUnit || enemyAI.IsAllyCard(target)) continue;

				if (target.PlayerData.GetLife() <= damage)
				{
					float eval = enemyAI.Atk_EvaluateBattleCard(target, false);
					float lifeOverBonus = damage - target.PlayerData.GetLife();
					if (lifeOverBonus > 0)
						eval -= lifeOverBonus * 0.1f;

					if (eval > maxAdv)
						maxAdv = eval;
				}
			}

			return maxAdv;
		}

		/// <summary>
		/// Returns true whenever the card has any OneCostKeep tag. The keep number is the tag sum
		/// and may be 0 when the conditions fail.
		/// </summary>
		public bool Tag_OneCostKeep(BattleCardBase card, ref int dstKeepNum)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				if (cardData.TagList.Any(tag => tag.Type == AIPlayTagType.OneCostKeep))
				{
					dstKeepNum = (int)GetTagBonus(card, null, new List<AIPlayTagType> { AIPlayTagType.OneCostKeep }, cardData);
					return true;
				}
			}

			return false;
		}

		public bool Tag_MulliganKeep(BattleCardBase card)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				if (cardData.TagList.Any(tag => tag.Type == AIPlayTagType.MulliganKeep))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only the first MulliganChange tag's condition is checked.
		/// </summary>
		public bool Tag_MulliganChange(BattleCardBase card)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				if (cardData.TagList.Any(tag => tag.Type == AIPlayTagType.MulliganChange))
				{
					AIPlayTag tag = cardData.TagList.First(t => t.Type == AIPlayTagType.MulliganChange);
					if (tag.CheckCondition(parser, card, null, this))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Only the first TurnStartAttack tag is used. priority is written only when that tag's
		/// condition passes.
		/// </summary>
		public bool Tag_TurnStartAttack(BattleCardBase card, ref float priority)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				AIPlayTag tag = cardData.TagList.Find(t => t.Type == AIPlayTagType.TurnStartAttack);
				if (tag != null)
				{
					if (tag.CheckCondition(parser, card, null, this))
					{
						priority = tag.EvalArg(parser, card, null, this);
						return true;
					}
				}
			}

			return false;
		}

		public bool Tag_PlaySkip(BattleCardBase card, IList<int> playPtn)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				AIPlayTag tag = cardData.TagList.Find(t => t.Type == AIPlayTagType.PlaySkip);
				if (tag != null)
				{
					if (tag.CheckCondition(parser, card, playPtn, this))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// True if any opponent in-play card has a PlaySkipEnemy tag whose condition passes with
		/// playCard as the target.
		/// </summary>
		public bool Tag_PlaySkipEnemy(BattleCardBase playCard)
		{
			foreach (BattleCardBase card in enemyAI.OPPONENT.InPlayCards)
			{
				AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

				if (cardData != null)
				{
					AIPlayTag tag = cardData.TagList.Find(t => t.Type == AIPlayTagType.PlaySkipEnemy);
					if (tag != null)
					{
						if (tag.CheckCondition(parser, card, null, this, playCard))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		public bool Tag_Syncro(BattleCardBase card)
		{
			return card.HasSpellCharge;
		}

		/// <summary>
		/// dstValue receives the FastEvo sum whenever an AI record exists. The result is true only
		/// when that sum is positive.
		/// </summary>
		public bool Tag_ImmediateEvo(BattleCardBase card, ref float dstValue)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);
			if (cardData == null) { return false; }
			float bonus = 0.0f;
			bonus += GetTagBonus(card, null, new List<AIPlayTagType> { AIPlayTagType.FastEvo }, cardData);
			dstValue = bonus;
			return bonus > 0.0f;
		}

		public float GetEvoBonus(BattleCardBase card, IList<int> playPtn)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);
			if (cardData == null) { return 0.0f; }

			float bonus = 0.0f;
			bonus += GetTagBonus(card, playPtn, new List<AIPlayTagType> { AIPlayTagType.EvoBonus }, cardData);
			return bonus;
		}

		/// <summary>
		/// Uses the first ForceTargetEvo tag without checking its condition.
		/// </summary>
		public bool Tag_ForceTargetEvo(BattleCardBase card, ref int dstTargetID)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);
			if (cardData == null) { return false; }

			if (cardData.TagList.Any(tag => tag.Type == AIPlayTagType.ForceTargetEvo))
			{
				AIPlayTag tag = cardData.TagList.First(t => t.Type == AIPlayTagType.ForceTargetEvo);
				dstTargetID = tag.EvalID(0);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The EvoSpaceRequired sum is truncated into dstValue. The result is true only when the
		/// sum is positive.
		/// </summary>
		public bool Tag_EvoSpaceRequired(BattleCardBase card, ref int dstValue)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);
			if (cardData == null) { return false; }

			float bonus = GetTagBonus(card, null, new List<AIPlayTagType> { AIPlayTagType.EvoSpaceRequired }, cardData);
			dstValue = (int)bonus;
			return bonus > 0.0f;
		}

		public bool Tag_BanNormalEvo(BattleCardBase card)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				if (cardData.TagList.Any(tag => tag.Type == AIPlayTagType.NoNormalEvo))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// When the Target tag's condition passes, candidates are replaced by the parsed cards only
		/// if the parse finds any. The method still returns true when the parse finds none, so the
		/// candidates stay as they were.
		/// </summary>
		public bool Tag_SpecifyTarget(BattleCardBase card, ref IEnumerable<BattleCardBase> candidates)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				AIPlayTag tag = cardData.TagList.Find(t => t.Type == AIPlayTagType.Target);
				if (tag != null)
				{
					if (tag.CheckCondition(parser, card, null, this))
					{
						IEnumerable<BattleCardBase> specifyCards = valueParser.ParseSpecifiedCards(card, tag, this, parser, candidates);
						if (specifyCards.Count() > 0) { candidates = specifyCards; }

						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Adds the MemberBattleBonus tags of other cards with this card as the target. The cards
		/// come from the unit's own side in play and, when a plan is given, the planned ally hand
		/// cards. The card itself is skipped. Non-units score 0.
		/// </summary>
		private float Tag_GetMemberFieldBonus(BattleCardBase card, IList<int> playPtn)
		{

			if (!card.IsUnit)
				return 0.0f;

			float bonus = 0.0f;

			BattlePlayerBase player = card.SelfBattlePlayer;
			foreach (BattleCardBase inPlayCard in player.InPlayCards)
			{
				if (inPlayCard == card) continue;

				AICardData refCard = deck.SearchCardData(inPlayCard.BaseParameter.BaseCardId);
				if (refCard != null)
				{
					bonus += GetTagBonus(
						inPlayCard,
						playPtn,
						new List<AIPlayTagType> { AIPlayTagType.MemberBattleBonus },
						refCard,
						card);
				}
			}

			if (playPtn != null)
			{
				foreach (int num in playPtn)
				{
					BattleCardBase handCard = enemyAI.ALLY.HandCardList.ElementAt(num);
					if (handCard == card) continue;
					AICardData refCard = deck.SearchCardData(handCard.BaseParameter.BaseCardId);
					if (refCard != null)
					{
						bonus += GetTagBonus(
							handCard,
							playPtn,
							new List<AIPlayTagType> { AIPlayTagType.MemberBattleBonus },
							refCard,
							card);
					}
				}
			}

			

			return bonus;
		}

		/// <summary>
		/// Gathers the ally in-play cards plus the planned hand cards. Each MemberPlayBonus tag
		/// whose condition passes against tagTarget adds the parser's ally play bonus. tagTarget
		/// itself is not excluded.
		/// </summary>
		private float Tag_GetMemberPlayBonus(BattleCardBase tagTarget, IList<int> playPtn)
		{
			float bonus = 0.0f;

			List<BattleCardBase> cardList = new List<BattleCardBase>();

			foreach (BattleCardBase inPlay in enemyAI.ALLY.InPlayCards)
			{
				cardList.Add(inPlay);
			}
			foreach (int num in playPtn)
			{
				BattleCardBase handCard = enemyAI.ALLY.HandCardList.ElementAt(num);
				cardList.Add(handCard);
			}

			foreach (BattleCardBase card in cardList)
			{
				AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);
				if (cardData != null)
				{
					if (cardData.TagList.Any(tag => tag.Type == AIPlayTagType.MemberPlayBonus))
					{
						IEnumerable<AIPlayTag> tags = cardData.TagList.Where(tag => tag.Type == AIPlayTagType.MemberPlayBonus);
						foreach (var tag in tags)
						{
							if (tag.CheckCondition(parser, card, playPtn, this, tagTarget))
							{
								bonus += valueParser.EvalAllyPlayBonus(card, tagTarget, playPtn, tag, this, parser);
							}
						}
					}
				}
			}

			return bonus;
		}

		/// <summary>
		/// Like Tag_GetMemberPlayBonus, but it uses AllyPlayBonus tags and scans the whole ally
		/// hand, not just the plan.
		/// </summary>
		private float Tag_GetAllyPlayBonus(BattleCardBase tagTarget, IList<int> playPtn)
		{
			float bonus = 0.0f;

			List<BattleCardBase> cardList = new List<BattleCardBase>();

			foreach (BattleCardBase inPlay in enemyAI.ALLY.InPlayCards)
			{
				cardList.Add(inPlay);
			}
			foreach (BattleCardBase handCard in enemyAI.ALLY.HandCardList)
			{
				cardList.Add(handCard);
			}

			foreach (BattleCardBase card in cardList)
			{
				AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);
				if (cardData != null)
				{
					if (cardData.TagList.Any(tag => tag.Type == AIPlayTagType.AllyPlayBonus))
					{
						IEnumerable<AIPlayTag> tags = cardData.TagList.Where(tag => tag.Type == AIPlayTagType.AllyPlayBonus);
						foreach (var tag in tags)
						{
							if (tag.CheckCondition(parser, card, playPtn, this, tagTarget))
							{
								bonus += valueParser.EvalAllyPlayBonus(card, tagTarget, playPtn, tag, this, parser);
							}
						}
					}
				}
			}

			return bonus;
		}

		/// <summary>
		/// The card's own SneakCancelPenalty plus the AllySneakCancelPenalty that ally cards assign
		/// to it.
		/// </summary>
		public float Tag_GetSneakCancelPenalty(BattleCardBase card)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			float bonus = 0.0f;

			if (cardData != null)
			{
				bonus += GetTagBonus(card, null, new List<AIPlayTagType> { AIPlayTagType.SneakCancelPenalty }, cardData);
			}

			bonus += Tag_GetAllySneakCancelPenalty(card);

			return bonus;
		}

		public float Tag_GetAllySneakCancelPenalty(BattleCardBase target)
		{
			float bonus = 0.0f;

			// Union removes duplicates, so a card found in both lists counts once.
			IEnumerable<BattleCardBase> cardList = enemyAI.ALLY.HandCardList.Union(enemyAI.ALLY.InPlayCards);

			foreach (BattleCardBase card in cardList)
			{
				AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);
				if (cardData != null)
				{
					bonus += GetTagBonus(card, null, new List<AIPlayTagType> { AIPlayTagType.AllySneakCancelPenalty }, cardData, target);
				}
			}

			return bonus;
		}

		public float Tag_GetBounceBonus(BattleCardBase target)
		{
			float bonus = 0.0f;

			AICardData cardData = deck.SearchCardData(target.BaseParameter.BaseCardId);
			if (cardData != null)
			{
				// The card is both tag owner and target, so the bounce bonus depends only on its
				// own state.
				bonus += GetTagBonus(target, null, new List<AIPlayTagType> { AIPlayTagType.BounceBonus }, cardData, target);
			}

			return bonus;
		}

		/// <summary>
		/// Opponent units whose AI record carries a BreakFirst tag.
		/// </summary>
		public List<BattleCardBase> Tag_breakFirst()
		{
			List<BattleCardBase> breakfirstopponent = new List<BattleCardBase>();
			foreach (BattleCardBase target in enemyAI.OPPONENT.InPlayCards)
			{
				if (!target.IsUnit) { continue; }
				AICardData targetData = deck.SearchCardData(target.BaseParameter.BaseCardId);
				if (targetData != null)
				{
					if (targetData.TagList.Any(tag => tag.Type == AIPlayTagType.BreakFirst))
					{
						breakfirstopponent.Add(target);
					}
				}
			}
			return breakfirstopponent;
		}

		/// <summary>
		/// Sums the EngagePreDamage tags of opponent units, each truncated to int before it is
		/// added.
		/// </summary>
		public int Tag_EngagePreDamage()
		{
			int buffAlly = 0;
			foreach (BattleCardBase target in enemyAI.OPPONENT.InPlayCards)
			{
				if (!target.IsUnit) { continue; }
				AICardData targetData = deck.SearchCardData(target.BaseParameter.BaseCardId);
				if (targetData != null)
				{
					buffAlly += (int)GetTagBonus(target, null, new List<AIPlayTagType> { AIPlayTagType.EngagePreDamage }, targetData, null);
				}
			}

			return buffAlly;
		}

		/// <summary>
		/// Same as Tag_EngagePreDamage, but for EngagePreDebuff tags.
		/// </summary>
		public int Tag_EngagePreDebuff()
		{
			int buffOpp = 0;
			foreach (BattleCardBase target in enemyAI.OPPONENT.InPlayCards)
			{
				if (!target.IsUnit) { continue; }
				AICardData targetData = deck.SearchCardData(target.BaseParameter.BaseCardId);
				if (targetData != null)
				{
					buffOpp += (int)GetTagBonus(target, null, new List<AIPlayTagType> { AIPlayTagType.EngagePreDebuff }, targetData, null);
				}
			}
			return buffOpp;
		}

		public float Tag_BanishLossLimit(BattleCardBase card)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);
			if (cardData != null)
				return GetTagBonus(card, null, new List<AIPlayTagType> { AIPlayTagType.BanishLossLimit }, cardData);

			return 0.0f;
		}

		/// <summary>
		/// True only when the card's first user-targeted skill has candidates and an IgnoreTarget
		/// tag removes all of them. The list comes from GetSkillTargetCandidatesProspect, so
		/// planned units count as candidates.
		/// </summary>
		public bool IsOnlyIgnoreTargetExists(BattleCardBase card, IList<int> playPtn)
		{
			if (card.Skills.Any(skill => skill.ApplySelectFilter is SkillUserSelectFilter))
			{
				SkillBase spellSkill = card.Skills.First(skill => skill.ApplySelectFilter is SkillUserSelectFilter);
				IEnumerable<BattleCardBase> targetCandidates = GetSkillTargetCandidatesProspect(spellSkill, card, playPtn);
				if (targetCandidates.Count() <= 0)
					return false;

				if (Tag_IgnoreTarget(card, ref targetCandidates) && targetCandidates.Count() <= 0)
					return true;
			}

			return false;
		}

		/// <summary>
		/// When the IgnoreTarget tag's condition passes, the parsed cards are removed from
		/// candidates and the method returns true, even if nothing was removed. The filter is lazy:
		/// it runs when the caller enumerates candidates.
		/// </summary>
		public bool Tag_IgnoreTarget(BattleCardBase card, ref IEnumerable<BattleCardBase> candidates)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				AIPlayTag tag = cardData.TagList.Find(t => t.Type == AIPlayTagType.IgnoreTarget);
				if (tag != null)
				{
					if (tag.CheckCondition(parser, card, null, this))
					{
						IEnumerable<BattleCardBase> ignoreCards = valueParser.ParseSpecifiedCards(card, tag, this, parser, candidates);
						if (ignoreCards.Count() > 0) { candidates = candidates.Where(candidate => !ignoreCards.Contains(candidate)); }

						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Only the first DoNotAttack tag's condition decides the answer.
		/// </summary>
		public bool Tag_DoNotAttack(BattleCardBase card, IList<int> playPtn)
		{
			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				if (cardData.TagList.Any(tag => tag.Type == AIPlayTagType.DoNotAttack))
				{
					AIPlayTag tag = cardData.TagList.Find(t => t.Type == AIPlayTagType.DoNotAttack);
					if (tag.CheckCondition(parser, card, playPtn, this))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Units never count. Skills with random targets are ignored. Any destroy, banish or return
		/// skill counts. A damage skill counts if it can target anything other than the ally class
		/// card.
		/// </summary>
		public bool IsBanishCard(BattleCardBase card)
		{
			if (card.IsUnit) { return false; }

			IEnumerable<SkillBase> skills = card.Skills.Where(s => !(s.ApplySelectFilter is SkillRandomSelectFilter));
			if (skills.Any(s => s is Skill_destroy)) { return true; }
			if (skills.Any(s => s is Skill_banish)) { return true; }
			if (skills.Any(s => s is Skill_return_card)) { return true; }

			IEnumerable<SkillBase> damageSkills = skills.Where(s => s is Skill_damage);
			foreach (SkillBase skill in damageSkills)
			{
				BattlePlayerReadOnlyInfoPair readOnlyPair = new BattlePlayerReadOnlyInfoPair(enemyAI.ALLY, enemyAI.OPPONENT);
				IEnumerable<BattleCardBase> selectableCards = skill.GetSelectableCards(readOnlyPair, new SkillConditionCheckerOption());
				foreach (BattleCardBase targetCard in selectableCards)
				{
					if (targetCard == enemyAI.ALLY.Class) continue;
					return true;
				}
			}

			return false;
		}

		public bool IsBanishSkill(SkillBase skill)
		{
			return skill is Skill_banish || skill is Skill_destroy || skill is Skill_damage || skill is Skill_return_card || skill is Skill_metamorphose;
		}

		public int Get_HandCountBonus(BattleCardBase card)
		{
			int bonus = 0;

			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				bonus += (int)GetTagBonus(card, null, new List<AIPlayTagType> { AIPlayTagType.HandPlus }, cardData);
			}

			return bonus;
		}

		public int Get_EvoHandCountBonus(BattleCardBase card)
		{
			int bonus = 0;

			AICardData cardData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (cardData != null)
			{
				bonus += (int)GetTagBonus(card, null, new List<AIPlayTagType> { AIPlayTagType.EvoHandPlus }, cardData);
			}

			return bonus;
		}

		/// <summary>
		/// dstHandCount starts as the current hand size. Each planned card removes one card and
		/// adds its HandPlus. Every card above 8 costs a penalty and clamps the count to 8. In-play
		/// HandPlus is added afterwards, and each card above 7 is penalized again. Example: 8
		/// cards, one play with HandPlus 2: 9 costs 1 penalty and clamps to 8, and 8 &gt; 7 costs
		/// another, so the total is 2*penalty.
		/// </summary>
		public float CalcHandCardOverflowPenalty(IList<int> playPtn, float penalty, ref int dstHandCount)
		{
			float ansPenalty = 0;

			for (int j = 0; j < playPtn.Count; j++)
			{
				int ptn = playPtn.ElementAt(j);
				BattleCardBase card = enemyAI.ALLY.HandCardList.ElementAt(ptn);
				int bonus = Get_HandCountBonus(card);

				dstHandCount--;
				dstHandCount += bonus;

				if (dstHandCount > 8)
				{
					ansPenalty += penalty * (dstHandCount - 8);
					dstHandCount = 8;
				}
			}

			foreach (BattleCardBase card in enemyAI.ALLY.InPlayCards)
			{
				dstHandCount += Get_HandCountBonus(card);
			}

			if (dstHandCount > 7)
			{
				ansPenalty += penalty * (dstHandCount - 7);
			}

			return ansPenalty;
		}

		/// <summary>
		/// Damage that when-play damage skills would deal to the ally class card, counted once per
		/// skill that can target it.
		/// </summary>
		public int Get_LifePenaltyOnPlay(BattleCardBase card)
		{
			int penalty = 0;
			IEnumerable<SkillBase> damageSkills = card.Skills.Where(s => s is Skill_damage);
			foreach (SkillBase skill in damageSkills)
			{
				if (skill.OnWhenPlayStart == null) { continue; }

				BattlePlayerReadOnlyInfoPair readOnlyPair = new BattlePlayerReadOnlyInfoPair(enemyAI.ALLY, enemyAI.OPPONENT);
				IEnumerable<BattleCardBase> selectableCards = skill.GetSelectableCards(readOnlyPair, new SkillConditionCheckerOption());
				foreach (BattleCardBase targetCard in selectableCards)
				{
					if (targetCard == enemyAI.ALLY.Class)
					{
						penalty += GetSkillDamageProspects(card, skill, false);
					}
				}
			}
			return penalty;
		}

		/// <summary>
		/// Number of spells among the planned hand indexes.
		/// </summary>
		public int GetHandPtnSpellChargeNum(BattleCardBase card, IList<int> handPtn)
		{
			int cnt = handPtn.Count(hand => enemyAI.ALLY.HandCardList.ElementAt(hand).IsSpell);
			return cnt;
		}

		// ### Hands Parameter ###

		public float EvaluateTag_PlayBonus_TurnLimit(int turnLimit, float bonusRate)
		{
			// Pays bonusRate while the AI's turn count is still at or below turnLimit, and 0 after
			// that.
			if (enemyAI.TurnCount <= turnLimit)
			{
				return bonusRate;
			}
			return 0.0f;
		}


		public float EvaluateTag_PlayBonus_MemberTribe(CardBasePrm.TribeType tribeType, float bonusRate, IList<int> handPtn)
		{
			return bonusRate * GetMemberTribeNum(tribeType, handPtn);
		}

		/// <summary>
		/// Counts ally in-play cards plus planned hand cards of the given tribe. handPtn must not
		/// be null.
		/// </summary>
		public int GetMemberTribeNum(CardBasePrm.TribeType tribeType, IList<int> handPtn)
		{
			int num = 0;

			foreach (BattleCardBase card in enemyAI.ALLY.InPlayCards)
			{
				if (card.BaseParameter.Tribe == tribeType)
				{
					num++;
				}
			}

			foreach (int ptn in handPtn)
			{
				BattleCardBase card = enemyAI.ALLY.HandCardList.ElementAt(ptn);
				if (card.BaseParameter.Tribe == tribeType)
				{
					num++;
				}
			}

			return num;
		}

		public int GetMemberSpellNum(IList<int> playPtn)
		{
			int num = 0;
			foreach (int ptn in playPtn)
			{
				BattleCardBase card = enemyAI.ALLY.HandCardList.ElementAt(ptn);
				if (card.IsSpell)
				{
					num++;
				}
			}

			return num;
		}

		public int GetMemberUnitNum(IList<int> handPtn)
		{
			int num = 0;

			foreach (BattleCardBase inPlayCard in enemyAI.ALLY.InPlayCards)
			{
				if (inPlayCard.IsUnit)
				{
					num++;
				}
			}

			foreach (int ptn in handPtn)
			{
				BattleCardBase card = enemyAI.ALLY.HandCardList.ElementAt(ptn);
				if (card.IsUnit)
				{
					num++;
				}
			}

			return num;
		}

		public int GetMemberFieldNum(IList<int> handPtn)
		{
			int num = 0;

			foreach (BattleCardBase inPlayCard in enemyAI.ALLY.InPlayCards)
			{
				if (inPlayCard.IsField)
				{
					num++;
				}
			}

			foreach (int ptn in handPtn)
			{
				BattleCardBase card = enemyAI.ALLY.HandCardList.ElementAt(ptn);
				if (card.IsField)
				{
					num++;
				}
			}

			return num;
		}

		/// <summary>
		/// Unlike the other member counters, this one accepts a null plan and counts in-play chant
		/// fields only.
		/// </summary>
		public int GetMemberChantFieldNum(IList<int> handPtn)
		{
			int num = 0;

			foreach (BattleCardBase inPlayCard in enemyAI.ALLY.InPlayCards)
			{
				if (inPlayCard.IsChantField)
				{
					num++;
				}
			}

			if (handPtn != null)
			{
				foreach (int ptn in handPtn)
				{
					BattleCardBase card = enemyAI.ALLY.HandCardList.ElementAt(ptn);
					if (card.IsChantField)
					{
						num++;
					}
				}
			}

			return num;
		}

		/// <summary>
		/// An argument without a case falls through to the total in-play count.
		/// </summary>
		public int GetInPlayCount(AIScriptTokenArgType arg, bool isAlly = true)
		{
			IEnumerable<BattleCardBase> inPlayCards = isAlly ? enemyAI.ALLY.InPlayCards : enemyAI.OPPONENT.InPlayCards;

			switch (arg)
			{
				case AIScriptTokenArgType.LEGION:
					return inPlayCards.Count(card => card.Tribe == CardBasePrm.TribeType.LEGION);
				case AIScriptTokenArgType.LORD:
					return inPlayCards.Count(card => card.Tribe == CardBasePrm.TribeType.LORD);
				case AIScriptTokenArgType.WHITE_RITUAL:
					return inPlayCards.Count(card => card.Tribe == CardBasePrm.TribeType.WHITE_RITUAL);
				case AIScriptTokenArgType.ALL:
					return inPlayCards.Count();
				case AIScriptTokenArgType.UNIT:
					return inPlayCards.Count(card => card.IsUnit);
				case AIScriptTokenArgType.FIELD:
					return inPlayCards.Count(card => card.IsField);
				case AIScriptTokenArgType.CHANT_FIELD:
					return inPlayCards.Count(card => card.IsChantField);
				default:
					break;
			}

			return inPlayCards.Count();
		}

		/// <summary>
		/// Only units that can attack are counted. An argument without a case returns the total
		/// number of such units.
		/// </summary>
		public int GetInPlayAttackableCount(AIScriptTokenArgType arg, bool isAlly = true)
		{
			IEnumerable<BattleCardBase> cards = isAlly ? enemyAI.ALLY.InPlayCards : enemyAI.OPPONENT.InPlayCards;
			IEnumerable<BattleCardBase> usefulInplays = cards.Where(unit => unit.IsUnit && unit.Attackable);
			switch (arg)
			{
				case AIScriptTokenArgType.LEGION:
					return usefulInplays.Count(unit => unit.Tribe == CardBasePrm.TribeType.LEGION);

				case AIScriptTokenArgType.LORD:
					return usefulInplays.Count(unit => unit.Tribe == CardBasePrm.TribeType.LORD);

				case AIScriptTokenArgType.KILLER:
					return usefulInplays.Count(unit => unit.IsKiller);

				default: break;
			}

			return usefulInplays.Count();
		}

		/// <summary>
		/// An argument without a case returns 0, unlike GetInPlayCount.
		/// </summary>
		public int GetHandCount(AIScriptTokenArgType arg)
		{
			IEnumerable<BattleCardBase> handCards = enemyAI.ALLY.HandCardList;

			switch (arg)
			{
				case AIScriptTokenArgType.ALL:
					return handCards.Count();
				case AIScriptTokenArgType.UNIT:
					return handCards.Count(card => card.IsUnit);
				case AIScriptTokenArgType.SPELL:
					return handCards.Count(card => card.IsSpell);
				case AIScriptTokenArgType.SPELL_CHARGE_CARD:
					return handCards.Count(card => card.HasSpellCharge);
				case AIScriptTokenArgType.FIELD:
					return handCards.Count(card => card.IsField);					
				case AIScriptTokenArgType.CHANT_FIELD:					
					return handCards.Count(card => card.IsChantField);
				default:
					break;
			}

			return 0;
		}

		public int GetInplayCountWithIdDesignation(int id, bool isAlly)
		{
			IEnumerable<BattleCardBase> inPlayCards = isAlly ? enemyAI.ALLY.InPlayCards : enemyAI.OPPONENT.InPlayCards;
			return inPlayCards.Count(card => card.BaseParameter.BaseCardId == id);
		}

		public int GetInplayAttackableCountWithID(int id)
		{
			IEnumerable<BattleCardBase> inPlayCards = enemyAI.ALLY.InPlayCards;
			IEnumerable<BattleCardBase> usefulInplays = inPlayCards.Where(unit => unit.IsUnit && unit.Attackable);
			return usefulInplays.Count(card => card.BaseParameter.BaseCardId == id);
		}

		public int GetHandCountWithIdDesignation(int id)
		{
			IEnumerable<BattleCardBase> handCards = enemyAI.ALLY.HandCardList;
			return handCards.Count(card => card.BaseParameter.BaseCardId == id);
		}

		public int GetMemberNumWithIdDesignation(int id, IList<int> playPtn)
		{
			int num = 0;
			foreach (int ptn in playPtn)
			{
				BattleCardBase card = enemyAI.ALLY.HandCardList.ElementAt(ptn);
				if (card.BaseParameter.BaseCardId == id)
				{
					num++;
				}
			}
			foreach (BattleCardBase card in enemyAI.ALLY.InPlayCards)
			{
				if (card.BaseParameter.BaseCardId == id)
				{
					num++;
				}
			}
			return num;
		}


		public float EvaluateTag_PlayBonus_Awake(float bonus)
		{
			// Checks the awake condition against the ally's total PP.
			if (SkillConditionAwake.IsAwake((enemyAI.ALLY.PpTotal)))
			{
				return bonus;
			}
			return 0.0f;
		}

		public float EvaluateTag_PlayBonus_FieldAdvantage(float bonus)
		{
			if (enemyAI.CalcFieldAdvantage() >= 0.0f)
			{
				return bonus;
			}
			return 0.0f;
		}


		// ### BerserkParameter ###

		public float EvaluateTag_PlayBonus_OnBerserk(float bonusRate)
		{
			// Pays bonusRate only while the ally leader is at half life by SkillConditionHalfLife.
			if (!SkillConditionHalfLife.IsHalfLife(enemyAI.ALLY.Class.Life))
			{
				return 0.0f;
			}
			return bonusRate;
		}

		/// <summary>
		/// Subtracts the self-damage from the planned cards' when-play skills from the ally
		/// leader's life, then tests the half-life condition on the result.
		/// </summary>
		public bool Tag_IsToBeBerserk(IList<int> handPtn)
		{
			int totalDamage = 0;
			if (handPtn != null)
			{
				foreach (int ptn in handPtn)
				{
					BattleCardBase card = enemyAI.ALLY.HandCardList.ElementAt(ptn);
					totalDamage += Get_LifePenaltyOnPlay(card);
				}
			}
			if (SkillConditionHalfLife.IsHalfLife(enemyAI.ALLY.Class.Life - totalDamage))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Applies the same projected half-life test. For a removal card it scales the non-evolved,
		/// non-necro EvalBanishCard score by bonusRate. Otherwise it returns bonusRate.
		/// </summary>
		public float EvaluateTag_PlayBonus_OnBerserkPlan(BattleCardBase card, IList<int> handPtn, float bonusRate, bool doesBanish)
		{

			int totalDamage = 0;
			foreach (int ptn in handPtn)
			{
				BattleCardBase _card = enemyAI.ALLY.HandCardList.ElementAt(ptn);
				totalDamage += Get_LifePenaltyOnPlay(_card);
			}

			if (!SkillConditionHalfLife.IsHalfLife(enemyAI.ALLY.Class.Life - totalDamage))
			{
				return 0.0f;
			}

			if (doesBanish)
			{
				return (EvalBanishCard(card, false, false, handPtn) * bonusRate);
			}
			else
			{
				return bonusRate;
			}
		}

		/// <summary>
		/// Counts the planned cards plus enemyAI.PlayedCount against playNum.
		/// </summary>
		public float EvaluateTag_PlayBonus_PlayNum(IList<int> handPtn, int playNum, float bonusRate)
		{
			if ((handPtn.Count + enemyAI.PlayedCount) >= playNum)
			{
				return bonusRate;
			}
			return 0.0f;
		}

		/// <summary>
		/// Counts ally in-play cards that already have a chant count, plus planned hand cards whose
		/// leading chant-count-change skills set a positive set_chant. TakeWhile stops at the first
		/// skill of another kind. Each card counts at most once.
		/// </summary>
		public int ChantSettingCount(IList<int> handPtn)
		{
			int num = 0;

			foreach (BattleCardBase inPlayCard in enemyAI.ALLY.InPlayCards)
			{
				if (inPlayCard.ChantCount > 0)
				{
					num++;
				}
			}

			foreach (int ptn in handPtn)
			{
				BattleCardBase card = enemyAI.ALLY.HandCardList[ptn];
				IEnumerable<SkillBase> chantSkillList = card.Skills.TakeWhile(s => s is Skill_chant_count_change);
				if (chantSkillList.Count() <= 0) continue;

				foreach (SkillBase skill in chantSkillList)
				{
					BattlePlayerReadOnlyInfoPair readOnlyPair = new BattlePlayerReadOnlyInfoPair(enemyAI.ALLY, enemyAI.OPPONENT);
					// The option values must be set up against the current board before set_chant
					// is read.
					SkillCollectionBase.SetupOptionValue(skill.OptionValue, readOnlyPair, null, card);

					int count = skill.OptionValue.GetInt("set_chant", -1);

					if (count > 0)
					{
						num++;
						break;
					}
				}
			}

			return num;
		}

		/// <summary>
		/// Pairs the lowest-value attackable ally unit with at least attackLimit attack against the
		/// highest-value opponent card. The result is their value gap. It is 0 when either card is
		/// missing, or when the ally attack or attackLimit would already kill the opponent card.
		/// </summary>
		public float EvalForcedExchange(int attackLimit)
		{
			BattleCardBase advCard = null;
			float minCardValue = float.MaxValue;
			int allyAttack = 0;

			foreach (BattleCardBase allyCard in enemyAI.ALLY.InPlayCards)
			{
				int attack = allyCard.PlayerData.GetAtk();
				if (allyCard.Attackable && attack >= attackLimit)
				{
					float value = enemyAI.Atk_EvaluateBattleCard(allyCard, false);
					if (value < minCardValue)
					{
						advCard = allyCard;
						minCardValue = value;
						allyAttack = attack;
					}
				}
			}

			if (advCard == null)
			{
				return 0.0f;
			}

			BattleCardBase disCard = null;

			float maxCardValue = float.MinValue;
			foreach (BattleCardBase oppoCard in enemyAI.OPPONENT.InPlayCards)
			{
				float value = enemyAI.Atk_EvaluateBattleCard(oppoCard, false);
				if (value > maxCardValue)
				{
					maxCardValue = value;
					disCard = oppoCard;
				}
			}

			if (disCard == null)
			{
				return 0.0f;
			}

			int opponentLife = disCard.PlayerData.GetLife();

			if (allyAttack >= opponentLife || attackLimit >= opponentLife)
			{
				return 0.0f;
			}

			return (maxCardValue - minCardValue);
		}

		public float EvaluateEnemyTag_ClassAttackBonus(BattleCardBase card)
		{
			// Reads only the common dictionary, not the current deck.
			AICardData cardData = deck.SearchCardDataFromCommon(card.BaseParameter.BaseCardId);
			if (cardData != null)
			{
				if (cardData.TagList.Any(tag => tag.Type == AIPlayTagType.ClassAttackBonusE))
				{
					return GetTagBonus(card, null, new List<AIPlayTagType> { AIPlayTagType.ClassAttackBonusE }, cardData);
				}
			}
			return 0.0f;
		}

		/// <summary>
		/// Evolution needs three things: no evolve wait, the evolve right this turn, and enough
		/// evolution points. The card must be a unit that has not evolved. Unless evolving on play,
		/// it must be able to attack or have been played this turn, and a quick card must still be
		/// able to attack.
		/// </summary>
		public bool IsAbleEvoCard(BattleCardBase card, bool onPlay)
		{
			if (enemyAI.ALLY.EvolveWaitTurnCount > 0 || !enemyAI.ALLY.NowTurnEvol) { return false; }

			if (!card.IsUnit || card.IsEvolution) { return false; }

			if (onPlay == false)
			{
				if (!card.IsFirstTurn && !card.Attackable) { return false; }

				if (card.IsQuick && !card.Attackable) { return false; }
			}

			return card.ConsumEp <= enemyAI.ALLY.EvolCount;
		}

		public int GetAllyMaxPp()
		{
			return enemyAI.ALLY.PpTotal;
		}

		public int GetOpponentMaxPp()
		{
			return enemyAI.OPPONENT.PpTotal;
		}

		public int GetAllyEp()
		{
			return enemyAI.ALLY.EvolCount;
		}

		public int GetOpponentEp()
		{
			return enemyAI.OPPONENT.EvolCount;
		}

		/// <summary>
		/// Total missing life across ally units, measured as max life minus current life.
		/// </summary>
		public int CalcAllyUnitTotalDamage()
		{
			int sum = 0;
			foreach (BattleCardBase inPlay in enemyAI.ALLY.InPlayCards)
			{
				if (inPlay.IsUnit)
				{
					int life = inPlay.PlayerData.GetMaxLife() - inPlay.Life;
					sum += life;
				}
			}
			return sum;
		}

		// # Special # 
		public int GetEnemyGuardiansCount()
		{
			// Number of guards among opponent in-play cards. EvalDamageToCertainUnit uses it to
			// skip non-guard targets.
			int num = 0;

			foreach (BattleCardBase inPlayCard in enemyAI.OPPONENT.InPlayCards)
			{
				if (inPlayCard.IsGuard)
				{
					num++;
				}
			}

			return num;
		}

		/// <summary>
		/// Only user-selected and select-all skills are supported, and any other filter returns
		/// null. Planned non-spell hand cards other than actCard are added as if already in play,
		/// so targets that will exist after the plan are found.
		/// </summary>
		public IEnumerable<BattleCardBase> GetSkillTargetCandidatesProspect(SkillBase skill, BattleCardBase actCard, IList<int> playPtn)
		{
			if (!(skill.ApplySelectFilter is SkillUserSelectFilter) && !(skill.ApplySelectFilter is SkillSelectAllFilter))
			{
				return null;
			}

			IList<BattleCardBase> addCards = new List<BattleCardBase>();
			foreach (int ptn in playPtn)
			{
				BattleCardBase handCard = enemyAI.ALLY.HandCardList.ElementAt(ptn);
				if (handCard.Equals(actCard) || handCard.IsSpell)
				{
					continue;
				}
				addCards.Add(handCard);
			}

			return GetSkillTargetCandidatesProspect(skill, actCard, addCards);
		}

		public IEnumerable<BattleCardBase> GetSkillTargetCandidatesProspect(SkillBase skill, BattleCardBase actCard, IList<BattleCardBase> addCards)
		{
			if (!(skill.ApplySelectFilter is SkillUserSelectFilter) && !(skill.ApplySelectFilter is SkillSelectAllFilter))
			{
				return null;
			}

			// The estimator acts as the ally side with the extra cards merged in. The hand and
			// class skill info are copied from the real ally.
			BattleEnemyInfoAIEstimator estimator = new BattleEnemyInfoAIEstimator();
			IEnumerable<BattleCardBase> _inPlayCards = enemyAI.ALLY.InPlayCards.Union(addCards);
			IEnumerable<BattleCardBase> _classAndInPlayCards = enemyAI.ALLY.ClassAndInPlayCardList.Union(addCards);
			estimator.SetClassAndInPlayCards(_inPlayCards, _classAndInPlayCards);

			estimator.SkillInfoHandCards = enemyAI.ALLY.SkillInfoHandCards;
			estimator.SkillInfoClass = enemyAI.ALLY.SkillInfoClass;

			BattlePlayerReadOnlyInfoPair readOnlyPair = new BattlePlayerReadOnlyInfoPair(estimator, enemyAI.OPPONENT);

			IEnumerable<BattleCardBase> cards = skill.GetSelectableCards(readOnlyPair, new SkillConditionCheckerOption());
			return cards;
		}

		/// <summary>
		/// Keeps current buffs on top of the base evolution stats. Example: attack 4 (base 2 plus a
		/// 2 buff) with evolved attack 4 gives 6. A virtual card's attack replaces the current
		/// attack.
		/// </summary>
		public int GetEvoAtk(BattleCardBase card, AIVirtualCard virtualCard)
		{
			if (virtualCard == null)
			{
				return card.Atk - card.BaseParameter.Atk + card.BaseParameter.EvoAtk;
			}
			else
			{
				return virtualCard.attack - card.BaseParameter.Atk + card.BaseParameter.EvoAtk;
			}
		}

		/// <summary>
		/// Same as GetEvoAtk, applied to life and measured from the base max life.
		/// </summary>
		public int GetEvoLife(BattleCardBase card, AIVirtualCard virtualCard)
		{
			if (virtualCard == null)
			{
				return card.Life - card.BaseMaxLife + card.BaseParameter.EvoLife;
			}
			else
			{
				return virtualCard.life - card.BaseMaxLife + card.BaseParameter.EvoLife;
			}
		}

		public bool IsNecroSkill(SkillBase skill)
		{
			return skill.PreprocessList.Any(p => p is SkillPreprocessNecromance);
		}

		/// <summary>
		/// Sums NecromanceCount from the leading necromance preprocesses of every skill. TakeWhile
		/// stops at the first preprocess of another kind.
		/// </summary>
		public int GetNecromanceCost(BattleCardBase card)
		{
			int cost = 0;
			foreach (SkillBase skill in card.Skills)
			{
				IEnumerable<SkillPreprocessBase> preprocesses = skill.PreprocessList.TakeWhile(p => p is SkillPreprocessNecromance);
				foreach (SkillPreprocessBase preprocess in preprocesses)
				{
					cost += ((SkillPreprocessNecromance)preprocess).NecromanceCount;
				}
			}
			return cost;
		}

		public bool IsNecroCard(BattleCardBase card)
		{
			AICardData aiData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (aiData != null)
			{
				if (aiData.TagList.Any(tag => tag.Type == AIPlayTagType.NecroBonus))
				{
					return true;
				}
			}

			return false;
		}

		public float GetNecroBonus(BattleCardBase card, IList<int> handPtn)
		{
			AICardData aiData = deck.SearchCardData(card.BaseParameter.BaseCardId);
			float bonus = 0.0f;
			if (aiData != null)
			{
				bonus += GetTagBonus(card, handPtn, new List<AIPlayTagType> { AIPlayTagType.NecroBonus }, aiData);
			}
			return bonus;
		}

		/// <summary>
		/// Spells start at 1, and the Grave tags are added, truncated to int.
		/// </summary>
		public int GetGraveProspects(BattleCardBase card, IList<int> handPtn)
		{
			int ret = 0;
			if (card.IsSpell)
			{
				ret = 1;
			}
			AICardData aiData = deck.SearchCardData(card.BaseParameter.BaseCardId);

			if (aiData != null)
			{
				ret += (int)GetTagBonus(card, handPtn, new List<AIPlayTagType> { AIPlayTagType.Grave }, aiData);
			}

			return ret;
		}

		public int GetSelfGraveCount(BattleCardBase tagOwner)
		{
			BattlePlayerBase tagPlayer = tagOwner.SelfBattlePlayer;
			return tagPlayer.CemetaryList.Count;
		}

		public int GetOpponentGraveCount(BattleCardBase tagOwner)
		{
			BattlePlayerBase tagPlayer = tagOwner.OpponentBattlePlayer;
			return tagPlayer.CemetaryList.Count;
		}

		/// <summary>
		/// Returns the truncated argument of the first EmoteOnPlay tag whose condition passes, or
		/// -1 if none does. The other emote getters follow the same rule.
		/// </summary>
		public int GetEmoteOnPlay(BattleCardBase tagOwner)
		{
			AICardData aiData = deck.SearchCardData(tagOwner.BaseParameter.BaseCardId);

			if (aiData != null)
			{
				IEnumerable<AIPlayTag> tags = aiData.TagList.FindAll(tag => tag.Type == AIPlayTagType.EmoteOnPlay);
				foreach (AIPlayTag tag in tags)
				{
					if (tag.CheckCondition(parser, tagOwner, null, this))
						return (int)tag.EvalArg(parser, tagOwner, null, this);
				}
			}

			return -1;
		}

		public int GetEmoteOnEvo(BattleCardBase tagOwner)
		{
			AICardData aiData = deck.SearchCardData(tagOwner.BaseParameter.BaseCardId);

			if (aiData != null)
			{
				IEnumerable<AIPlayTag> tags = aiData.TagList.FindAll(tag => tag.Type == AIPlayTagType.EmoteOnEvo);
				foreach (AIPlayTag tag in tags)
				{
					if (tag.CheckCondition(parser, tagOwner, null, this))
						return (int)tag.EvalArg(parser, tagOwner, null, this);
				}
			}

			return -1;
		}

		public int GetEmoteOnAtk(BattleCardBase tagOwner)
		{
			AICardData aiData = deck.SearchCardData(tagOwner.BaseParameter.BaseCardId);

			if (aiData != null)
			{
				IEnumerable<AIPlayTag> tags = aiData.TagList.FindAll(tag => tag.Type == AIPlayTagType.EmoteOnAtk);
				foreach (AIPlayTag tag in tags)
				{
					if (tag.CheckCondition(parser, tagOwner, null, this))
						return (int)tag.EvalArg(parser, tagOwner, null, this);
				}
			}

			return -1;
		}

		public int GetEmoteOnDestroy(BattleCardBase tagOwner)
		{
			AICardData aiData = deck.SearchCardData(tagOwner.BaseParameter.BaseCardId);

			if (aiData != null)
			{
				IEnumerable<AIPlayTag> tags = aiData.TagList.FindAll(tag => tag.Type == AIPlayTagType.EmoteOnDestroy);
				foreach (AIPlayTag tag in tags)
				{
					if (tag.CheckCondition(parser, tagOwner, null, this))
						return (int)tag.EvalArg(parser, tagOwner, null, this);
				}
			}

			return -1;
		}

		public int GetEmoteOnReturn(BattleCardBase tagOwner)
		{
			AICardData aiData = deck.SearchCardData(tagOwner.BaseParameter.BaseCardId);

			if (aiData != null)
			{
				IEnumerable<AIPlayTag> tags = aiData.TagList.FindAll(tag => tag.Type == AIPlayTagType.EmoteOnReturn);
				foreach (AIPlayTag tag in tags)
				{
					if (tag.CheckCondition(parser, tagOwner, null, this))
						return (int)tag.EvalArg(parser, tagOwner, null, this);
				}
			}

			return -1;
		}

		public int GetEmoteOnTurnEnd(BattleCardBase tagOwner)
		{
			AICardData aiData = deck.SearchCardData(tagOwner.BaseParameter.BaseCardId);

			if (aiData != null)
			{
				IEnumerable<AIPlayTag> tags = aiData.TagList.FindAll(tag => tag.Type == AIPlayTagType.EmoteOnTurnEnd);
				foreach (AIPlayTag tag in tags)
				{
					if (tag.CheckCondition(parser, tagOwner, null, this))
						return (int)tag.EvalArg(parser, tagOwner, null, this);
				}
			}

			return -1;
		}

		/// <summary>
		/// Starts from the skill's healing option. It then scans the skills after it and adds the
		/// healing of each heal skill aimed at the last target. The scan stops at the first skill
		/// not aimed at the last target, or at a necro skill when necromancy is off.
		/// </summary>
		public int GetSkillHealProspects(BattleCardBase card, SkillBase skill, bool isNecromance)
		{
			BattlePlayerReadOnlyInfoPair pair = new BattlePlayerReadOnlyInfoPair(enemyAI.ALLY, enemyAI.OPPONENT);
			SkillCollectionBase.SetupOptionValue(skill.OptionValue, pair, null, card);
			int healAmount = skill.OptionValue.GetInt("healing", 0);

			bool isProspectSkill = false;
			foreach (SkillBase mySkill in card.Skills)
			{
				if (!isProspectSkill)
				{
					if (mySkill == skill)
					{
						isProspectSkill = true;
					}
				}
				else
				{
					if (IsNecroSkill(mySkill) && !isNecromance)break;
					if (!(mySkill.ApplyingTargetFilter is SkillTargetLastTargetFilter)) break;

					if (!(mySkill is Skill_heal)) continue;
					healAmount += mySkill.OptionValue.GetInt("healing", 0);
				}
			}
			return healAmount;
		}

		/// <summary>
		/// Same chain rule as GetSkillHealProspects, but for damage. Example: a 2-damage skill
		/// followed by a 1-damage skill aimed at the last target gives 3, and a skill with another
		/// target stops the scan.
		/// </summary>
		public int GetSkillDamageProspects(BattleCardBase card, SkillBase skill, bool isNecromance)
		{
			BattlePlayerReadOnlyInfoPair pair = new BattlePlayerReadOnlyInfoPair(enemyAI.ALLY, enemyAI.OPPONENT);
			SkillCollectionBase.SetupOptionValue(skill.OptionValue, pair, null, card);
			int damageAmount = skill.OptionValue.GetInt("damage", 0);

			bool isProspectSkill = false;
			foreach (SkillBase mySkill in card.Skills)
			{
				if (!isProspectSkill)
				{
					if (mySkill == skill)
					{
						isProspectSkill = true;
					}
				}
				else
				{
					if (IsNecroSkill(mySkill) && !isNecromance) break;
					if (!(mySkill.ApplyingTargetFilter is SkillTargetLastTargetFilter)) break;

					if (!(mySkill is Skill_damage)) continue;
					damageAmount += mySkill.OptionValue.GetInt("damage", 0);
				}
			}
			return damageAmount;
		}
	}
}
