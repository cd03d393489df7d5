/*
 * The computer opponent of single battles. Each turn (ExecuteEnemyAI) runs as a coroutine: it plays
 * the hand in the best play pattern (the affordable subset of the hand that scores highest with the
 * AI card data, estimated by AIHandPlayEstimator), then attacks and evolves along the board the
 * AIBattleSimulator scores best (or goes for the leader when AIPlayOutChecker finds lethal), evolves
 * for bonuses (AIEvolutionEstimator), and ends the turn. Between steps it waits until the queued effects have played.
 * The logic level limits it: WEAK plays one card at a time and trades plainly, MIDDLE does not
 * evolve inside the attack search, STRONG does everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard
{
	public class EnemyAI : IEnemyAI
	{
		private const int FIELD_MAX = 5;
		private const int MAX_ACTIONS_IN_TURN = 40;
		private const int PATTERNS_PER_FRAME = 64;

		private AIParamQuery paramQuery;
		private AIStyleQuery styleQuery;
		private AIStyleQuery neutralStyleQuery;
		private AIPlayOutChecker playOutChecker = new AIPlayOutChecker();
		private IAIEmoteCtrl emoteCtrl = new AIEmoteCtrlNull();
		private List<AIPolicyData> deckStyle;
		private int turnSerial;
		private bool isStopped;
		private bool isSelectingTarget;
		private HashSet<BattleCardBase> evolveTried = new HashSet<BattleCardBase>();
		private Dictionary<BattleCardBase, int> attackCount = new Dictionary<BattleCardBase, int>();

		public BattlePlayerBase ALLY { get; private set; }
		public BattlePlayerBase OPPONENT { get; private set; }
		/// <summary>Hand indices the AI means to play this turn, in play order; never null.</summary>
		public IList<int> bestPlayPtn { get; private set; }
		/// <summary>The AI's own turns so far (the current one included).</summary>
		public int TurnCount { get; private set; }
		/// <summary>Cards played in the current turn.</summary>
		public int PlayedCount { get; private set; }
		/// <summary>The last CalcFieldAdvantage result.</summary>
		public float FieldAdvantage { get; private set; }

		public EnemyAI()
		{
			bestPlayPtn = new List<int>();
			paramQuery = new AIParamQuery(this);
			neutralStyleQuery = new AIStyleQuery(paramQuery, AICategory.COMMON, null, null);
			styleQuery = neutralStyleQuery;
			paramQuery.SetStyleQuery(styleQuery);
			AIDataLibrary library = Library();
			paramQuery.SetDeck(0, AI_LOGIC_LV.STRONG, null, (library != null) ? library.CommonDeck : new AIDeckData());
		}

		private static AIDataLibrary Library()
		{
			GameMgr gameMgr = GameMgr.GetIns();
			DataMgr dataMgr = (gameMgr != null) ? gameMgr.GetDataMgrIns() : null;
			return (dataMgr != null) ? dataMgr.m_AIDataLibrary : null;
		}

		/// <summary>
		/// Sets the AI up from what DataMgr saved for this battle (class, logic level, deck, style, emotes).
		/// </summary>
		public bool LoadBufferedBattleState()
		{
			AIDataLibrary library = Library();
			AISetUpData info = (library != null) ? library.GetBattleSetUpInfo() : null;
			if (info == null)
			{
				AILog("SetUp", "no saved AI set-up; the common data is used", Cute.DebugManager.LOG_LEVEL.HIGH);
				return false;
			}
			return SetUpBattleState(info.classID, info.logicLv, info.deckName, info.styleName, info.doesUseEmote ? info.emoteName : string.Empty);
		}

		public bool SetUpBattleState(int classID, AI_LOGIC_LV logicLv, string deckName, string styleName, string emoteName)
		{
			AIDataLibrary library = Library();
			AIDeckData deck = (library != null) ? library.SearchDeckData(deckName) : null;
			paramQuery.SetDeck(classID, logicLv, deck, (library != null) ? library.CommonDeck : new AIDeckData());
			deckStyle = (library != null) ? library.SearchStyleData(styleName) : null;
			CreateStyleQuery();
			AIEmoteSet emoteSet = (library != null && !string.IsNullOrEmpty(emoteName)) ? library.SearchEmoteSet(emoteName) : null;
			emoteCtrl = (emoteSet != null) ? (IAIEmoteCtrl)new AIEmoteCtrl(emoteSet) : new AIEmoteCtrlNull();
			if (deck == null)
			{
				AILog("SetUp", "deck not found: " + deckName, Cute.DebugManager.LOG_LEVEL.HIGH);
			}
			return deck != null;
		}

		private void CreateStyleQuery()
		{
			AIDataLibrary library = Library();
			int opponentClassId = 0;
			if (GameMgr.GetIns() != null && GameMgr.GetIns().GetDataMgrIns() != null)
			{
				opponentClassId = GameMgr.GetIns().GetDataMgrIns().GetClassId();
			}
			styleQuery = new AIStyleQuery(paramQuery, AIPolicyData.ConvertClassIdToCategory(opponentClassId), deckStyle, (library != null) ? library.CommonStyle : null);
			paramQuery.SetStyleQuery(styleQuery);
		}

		public IAIEmoteCtrl EmoteCtrl()
		{
			return emoteCtrl;
		}

		public void InitOnGame(BattlePlayerBase selfBattlePlayer, BattlePlayerBase opponentBattlePlayer)
		{
			ALLY = selfBattlePlayer;
			OPPONENT = opponentBattlePlayer;
			TurnCount = 0;
			PlayedCount = 0;
			bestPlayPtn = new List<int>();
			isStopped = false;
		}

		private void EnsureInit()
		{
			if (ALLY == null || OPPONENT == null)
			{
				BattleMgrBase btlMgr = BattleMgrBase.GetIns();
				InitOnGame(btlMgr.BattleEnemy, btlMgr.BattlePlayer);
			}
		}

		public void StopEnemyAI()
		{
			isStopped = true;
			turnSerial++;
		}

		public void AILog(string title, string message, Cute.DebugManager.LOG_LEVEL level)
		{
			if (Cute.Toolbox.DebugManager != null)
			{
				Cute.Toolbox.DebugManager.Log("【AI】" + title + " " + message, level);
			}
		}

		#region evaluation
		public bool IsOpponentCard(BattleCardBase card)
		{
			if (card.SelfBattlePlayer == OPPONENT) { return true; }
			if (card.SelfBattlePlayer == ALLY) { return false; }
			// a card of a simulated (cloned) board: its side tells
			return card.IsPlayer == OPPONENT.IsPlayer;
		}

		public bool IsAllyCard(BattleCardBase card)
		{
			return !IsOpponentCard(card);
		}

		/// <summary>
		/// What a card on the board is worth: for units attack and life with the battle bonus (and the style, when asked).
		/// </summary>
		public float Atk_EvaluateBattleCard(BattleCardBase card, bool useStyle)
		{
			if (card == null) { return 0f; }
			if (card.IsClass) { return card.Life; }
			if (!card.IsUnit) { return paramQuery.CalcNormalBattleBonus(card) + card.Cost * 0.5f; }
			var virtualCard = new AIVirtualCard(card, false, paramQuery);
			return virtualCard.UpdateValue(paramQuery, useStyle ? styleQuery : neutralStyleQuery, true);
		}

		/// <summary>
		/// The gain of banishing a card (no break effects): its worth for an opponent card, the loss for an own one.
		/// </summary>
		public float Atk_EvaluateBattleCardOnErase(BattleCardBase card)
		{
			float value = Atk_EvaluateBattleCard(card, false);
			return IsOpponentCard(card) ? value : -value;
		}

		/// <summary>
		/// The gain of returning a card to its owner's hand: the opponent must pay its cost again; an own card
		/// loses its board worth (half when it can be replayed with the rest of the PP) but gains its bounce bonus.
		/// </summary>
		public float Atk_EvaluateBattleCardOnReturn(BattleCardBase card, int restPp)
		{
			float value = Atk_EvaluateBattleCard(card, false);
			if (IsOpponentCard(card))
			{
				return value + card.Cost * 0.5f;
			}
			return paramQuery.Tag_GetBounceBonus(card) - value * ((card.Cost <= restPp) ? 0.5f : 1f);
		}

		/// <summary>
		/// Board worth of the AI's side minus the opponent's side (positive: the AI is ahead).
		/// </summary>
		public float CalcFieldAdvantage()
		{
			float advantage = 0f;
			foreach (BattleCardBase card in ALLY.InPlayCards)
			{
				advantage += Atk_EvaluateBattleCard(card, true);
			}
			foreach (BattleCardBase card in OPPONENT.InPlayCards)
			{
				advantage -= Atk_EvaluateBattleCard(card, true);
			}
			FieldAdvantage = advantage;
			return advantage;
		}

		/// <summary>
		/// For each opponent card in play, the best trade it can make against the AI's units on its next turn
		/// (worth of the unit it destroys less its own worth when it dies too); the largest one goes to maxAdvantage.
		/// </summary>
		public void EvaluateEnemyBattleAdvantage(ref float[] advantageList, ref float maxAdvantage)
		{
			List<BattleCardBase> opponents = OPPONENT.InPlayCards.ToList();
			if (advantageList == null || advantageList.Length != opponents.Count)
			{
				advantageList = new float[opponents.Count];
			}
			List<BattleCardBase> allyUnits = ALLY.InPlayCards.Where(c => c.IsUnit).ToList();
			List<BattleCardBase> targets = allyUnits.Where(c => c.IsGuard).ToList();
			if (targets.Count <= 0)
			{
				targets = allyUnits.Where(c => !c.CantBeFocusedAttack).ToList();
			}
			for (int i = 0; i < opponents.Count; i++)
			{
				BattleCardBase attacker = opponents[i];
				float best = 0f;
				if (attacker.IsUnit)
				{
					foreach (BattleCardBase target in targets)
					{
						if (attacker.Atk < target.Life) { continue; }
						float adv = Atk_EvaluateBattleCard(target, false);
						if (target.Atk >= attacker.Life)
						{
							adv -= Atk_EvaluateBattleCard(attacker, false);
						}
						best = Mathf.Max(best, adv);
					}
				}
				advantageList[i] = best;
				maxAdvantage = Mathf.Max(maxAdvantage, best);
			}
		}

		public int GetAllySpaceNum()
		{
			return Mathf.Max(0, FIELD_MAX - ALLY.InPlayCards.Count());
		}

		/// <summary>
		/// The change of the AI's free field space the planned plays bring (each unit or field card takes one).
		/// </summary>
		public int CalcAllySpaceProspects()
		{
			int used = 0;
			foreach (int index in bestPlayPtn)
			{
				if (index < ALLY.HandCardList.Count && (ALLY.HandCardList[index].IsUnit || ALLY.HandCardList[index].IsField))
				{
					used++;
				}
			}
			return -used;
		}

		/// <summary>
		/// Play order of a hand card within a pattern (higher first): the card's priority expression and tags.
		/// </summary>
		public float EvaluateHandPriority(int handIndex, IList<int> playPtn)
		{
			BattleCardBase card = ALLY.HandCardList[handIndex];
			float priority = paramQuery.GetPriorityBonus(card, playPtn);
			// cards that clear the way (removal) go before the units that follow them
			if (card.IsSpell && paramQuery.IsBanishCard(card))
			{
				priority += 0.5f;
			}
			return priority;
		}
		#endregion

		#region mulligan and targets
		/// <summary>
		/// Adds to dstList the hand cards the AI exchanges: tagged changes, and cards costing more than 3 unless
		/// tagged to keep; one-cost keep tags keep that many one-cost cards.
		/// </summary>
		public void Mulligan(IList<BattleCardBase> dstList, BattlePlayerBase selfBattlePlayer, BattlePlayerBase opponentBattlePlayer)
		{
			InitOnGame(selfBattlePlayer, opponentBattlePlayer);
			int oneCostKept = 0;
			foreach (BattleCardBase card in selfBattlePlayer.HandCardList)
			{
				bool change;
				int keepNum = 0;
				if (paramQuery.Tag_MulliganChange(card))
				{
					change = true;
				}
				else if (paramQuery.Tag_MulliganKeep(card))
				{
					change = false;
				}
				else if (card.Cost == 1 && paramQuery.Tag_OneCostKeep(card, ref keepNum))
				{
					change = oneCostKept >= keepNum;
				}
				else
				{
					change = card.Cost > 3;
				}
				if (change)
				{
					dstList.Add(card);
				}
				else if (card.Cost == 1)
				{
					oneCostKept++;
				}
			}
		}

		/// <summary>
		/// Picks the target of a skill the engine asks the AI for and selects it a moment later.
		/// </summary>
		public void SelectSkillTarget(BattleCardBase actCard, SkillBase skill, IEnumerable<BattleCardBase> selectableCards)
		{
			EnsureInit();
			BattleCardBase target = ChooseSkillTarget(actCard, skill, selectableCards);
			if (target == null)
			{
				return;
			}
			isSelectingTarget = true;
			BattleMgrBase btlMgr = BattleMgrBase.GetIns();
			var seqVfx = Wizard.Battle.View.Vfx.SequentialVfxPlayer.Create(
				WaitVfx.Create(0.2f),
				Wizard.Battle.View.Vfx.InstantVfx.Create(() =>
				{
					isSelectingTarget = false;
					var vSelect = btlMgr.OperateMgr.BattleCardSelect(actCard, target, false);
					btlMgr.VfxMgr.RegisterSequentialVfx(vSelect);
				}));
			Wizard.Battle.View.Vfx.ImmediateVfxMgr.GetInstance().Register(seqVfx);
		}

		private BattleCardBase ChooseSkillTarget(BattleCardBase actCard, SkillBase skill, IEnumerable<BattleCardBase> selectableCards)
		{
			List<BattleCardBase> selectables = selectableCards.ToList();
			if (selectables.Count <= 0)
			{
				return null;
			}
			IEnumerable<BattleCardBase> candidates = selectables;
			paramQuery.Tag_SpecifyTarget(actCard, ref candidates);
			paramQuery.Tag_IgnoreTarget(actCard, ref candidates);
			List<BattleCardBase> list = candidates.ToList();
			if (list.Count <= 0)
			{
				list = selectables;
			}
			bool hostile = paramQuery.IsBanishSkill(skill);
			int damage = (skill is Skill_damage) ? paramQuery.GetSkillDamageProspects(actCard, skill, false) : 0;
			BattleCardBase best = null;
			float bestScore = float.MinValue;
			foreach (BattleCardBase card in list)
			{
				float value;
				if (card.IsClass && damage > 0)
				{
					value = paramQuery.EvalLeaderDamage(damage, card.Life);
				}
				else
				{
					value = Atk_EvaluateBattleCard(card, true);
					if (damage > 0 && card.Life > damage)
					{
						value *= 0.3f; // survives the damage
					}
				}
				float score = (hostile == IsOpponentCard(card)) ? value : -value;
				if (score > bestScore)
				{
					bestScore = score;
					best = card;
				}
			}
			return best;
		}
		#endregion

		#region turn
		public void ExecuteEnemyAI(bool useWait)
		{
			EnsureInit();
			isStopped = false;
			turnSerial++;
			BattleCoroutine.GetInstance().StartCoroutine(TurnRoutine(turnSerial, useWait));
		}

		private bool IsTurnOver(int serial)
		{
			BattleMgrBase btlMgr = BattleMgrBase.GetIns();
			return isStopped || serial != turnSerial || btlMgr.IsBattleEnd || btlMgr.GetState() == BattleMgrBase.STATE_TYPE.RESULT;
		}

		private IEnumerator WaitIdle(int serial, float delay)
		{
			if (delay > 0f)
			{
				yield return new WaitForSeconds(delay);
			}
			BattleMgrBase btlMgr = BattleMgrBase.GetIns();
			while (!IsTurnOver(serial) && (isSelectingTarget || !btlMgr.VfxMgr.IsEnd))
			{
				yield return null;
			}
		}

		private IEnumerator TurnRoutine(int serial, bool useWait)
		{
			BattleMgrBase btlMgr = BattleMgrBase.GetIns();
			float thinkTime = useWait ? 0.5f : 0.1f;
			TurnCount++;
			PlayedCount = 0;
			evolveTried.Clear();
			attackCount.Clear();
			var emoteCtrlWithTable = emoteCtrl as AIEmoteCtrl;
			if (emoteCtrlWithTable != null)
			{
				emoteCtrlWithTable.OnTurnStart();
			}
			yield return WaitIdle(serial, useWait ? 1.0f : 0f);

			bool attackFirst = ALLY.InPlayCards.Any(c =>
			{
				float priority = 0f;
				return paramQuery.Tag_TurnStartAttack(c, ref priority);
			});
			if (attackFirst)
			{
				yield return AttackPhase(serial, thinkTime);
			}
			yield return PlayPhase(serial, thinkTime);
			yield return EvolveForBonus(serial, thinkTime, false);
			yield return AttackPhase(serial, thinkTime);
			yield return EvolveForBonus(serial, thinkTime, true);

			if (IsTurnOver(serial))
			{
				yield break;
			}
			foreach (BattleCardBase card in ALLY.InPlayCards.ToList())
			{
				PlayEmote(paramQuery.GetEmoteOnTurnEnd(card));
			}
			yield return new WaitForSeconds(useWait ? 1.0f : 0.2f);
			if (!IsTurnOver(serial))
			{
				btlMgr.OperateMgr.TurnEndOperation(isPlayer: false);
			}
		}

		private IEnumerator PlayPhase(int serial, float thinkTime)
		{
			BattleMgrBase btlMgr = BattleMgrBase.GetIns();
			var tried = new HashSet<BattleCardBase>();
			for (int action = 0; action < MAX_ACTIONS_IN_TURN; action++)
			{
				if (IsTurnOver(serial)) { yield break; }
				yield return DecidePlayPattern(tried);
				if (bestPlayPtn.Count <= 0) { break; }

				BattleCardBase card = ALLY.HandCardList[bestPlayPtn[0]];
				tried.Add(card);
				bestPlayPtn = new List<int>(); // the hand indices change once the card leaves the hand
				AILog("Play", card.BaseParameter.BaseCardId.ToString(), Cute.DebugManager.LOG_LEVEL.NORMAL);
				var vCard = btlMgr.OperateMgr.SetCard(card, isPlayer: false);
				btlMgr.VfxMgr.RegisterSequentialVfx(vCard);
				PlayedCount++;
				PlayEmote(paramQuery.GetEmoteOnPlay(card));
				yield return WaitIdle(serial, thinkTime);
			}
		}

		/// <summary>
		/// Scores every affordable subset of the playable hand (WEAK: single cards) and keeps the best one, in play order,
		/// in bestPlayPtn; it stays empty when no pattern is worth playing.
		/// </summary>
		private IEnumerator DecidePlayPattern(HashSet<BattleCardBase> tried)
		{
			bestPlayPtn = new List<int>();
			var candidates = new List<int>();
			for (int i = 0; i < ALLY.HandCardList.Count; i++)
			{
				BattleCardBase card = ALLY.HandCardList[i];
				if (!tried.Contains(card) && card.Cost <= ALLY.Pp && card.Movable(true))
				{
					candidates.Add(i);
				}
			}
			if (candidates.Count <= 0) { yield break; }

			Dictionary<int, float> baseValues = EstimatePlayValues(candidates);
			bool singleOnly = paramQuery.GetLogicLv() == AI_LOGIC_LV.WEAK;
			int count = Mathf.Min(candidates.Count, 10);
			int patternNum = 1 << count;
			List<int> best = null;
			float bestValue = 0f;
			for (int bits = 1; bits < patternNum; bits++)
			{
				var ptn = new List<int>();
				for (int i = 0; i < count; i++)
				{
					if ((bits & (1 << i)) != 0) { ptn.Add(candidates[i]); }
				}
				if (singleOnly && ptn.Count > 1) { continue; }
				float value;
				if (EvaluatePlayPattern(ptn, baseValues, out value) && (best == null || value > bestValue))
				{
					best = ptn;
					bestValue = value;
				}
				if (bits % PATTERNS_PER_FRAME == 0) { yield return null; }
			}
			if (best == null || bestValue <= 0f) { yield break; }
			best.Sort(new PriorityComparer(this, best));
			bestPlayPtn = best;
		}

		/// <summary>
		/// The worth of playing each candidate alone, from a simulated play (AIHandPlayEstimator): what it brings
		/// to the board and its leader damage; spells also count their removal and healing.
		/// </summary>
		private Dictionary<int, float> EstimatePlayValues(List<int> candidates)
		{
			var values = new Dictionary<int, float>();
			var sourcePair = new BattlePlayerPair(ALLY, OPPONENT);
			var single = new List<int>();
			foreach (int index in candidates)
			{
				BattleCardBase card = ALLY.HandCardList[index];
				single.Clear();
				single.Add(index);
				float value = 0f;
				try
				{
					var estimator = new AIHandPlayEstimator(paramQuery, index, card, sourcePair);
					if (estimator.InplayEstimations != null)
					{
						foreach (BattleCardBase estimated in estimator.InplayEstimations)
						{
							value += Atk_EvaluateBattleCard(estimated, true);
						}
					}
					if (estimator.SkillDamageToOpponentLeaderByPlay > 0)
					{
						value += paramQuery.EvalLeaderDamage(estimator.SkillDamageToOpponentLeaderByPlay, OPPONENT.Class.Life);
					}
				}
				catch (Exception e)
				{
					AILog("Estimate", e.Message, Cute.DebugManager.LOG_LEVEL.HIGH);
					value = card.IsUnit ? Atk_EvaluateBattleCard(card, true) : 0f;
				}
				if (card.IsSpell)
				{
					value += Mathf.Max(0f, paramQuery.EvalBanishCard(card, false, false, single)) + paramQuery.EvalHealMax(card) * 0.5f;
				}
				values[index] = value;
			}
			return values;
		}

		private bool EvaluatePlayPattern(List<int> ptn, Dictionary<int, float> baseValues, out float value)
		{
			value = 0f;
			if (paramQuery.CalcHandPtnCost(ptn) > ALLY.Pp) { return false; }
			int space = 0;
			int lifePenalty = 0;
			foreach (int index in ptn)
			{
				space += paramQuery.GetPlaySpaceNeeds(ALLY.HandCardList[index], ptn, false);
			}
			if (space > GetAllySpaceNum()) { return false; }

			foreach (int index in ptn)
			{
				BattleCardBase card = ALLY.HandCardList[index];
				if (paramQuery.Tag_PlaySkip(card, ptn) || paramQuery.Tag_PlaySkipEnemy(card) || paramQuery.IsOnlyIgnoreTargetExists(card, ptn))
				{
					return false;
				}
				float cardValue = baseValues[index] + paramQuery.GetPlayBonus(card, ptn);
				if (paramQuery.IsNecroCard(card) && paramQuery.GetSelfGraveCount(card) >= paramQuery.GetNecromanceCost(card))
				{
					cardValue += paramQuery.GetNecroBonus(card, ptn);
				}
				float limit = paramQuery.GetPlayLimit(card, ptn);
				if (limit != float.MinValue && cardValue < limit) { return false; }
				lifePenalty += paramQuery.Get_LifePenaltyOnPlay(card);
				value += cardValue;
			}
			if (lifePenalty >= ALLY.Class.Life) { return false; }

			int handCount = ALLY.HandCardList.Count;
			value -= paramQuery.CalcHandCardOverflowPenalty(ptn, 1f, ref handCount);
			value += paramQuery.CalcHandPtnCost(ptn) * 0.1f; // use the PP
			return true;
		}

		private IEnumerator AttackPhase(int serial, float thinkTime)
		{
			BattleMgrBase btlMgr = BattleMgrBase.GetIns();
			for (int action = 0; action < MAX_ACTIONS_IN_TURN; action++)
			{
				if (IsTurnOver(serial)) { yield break; }
				CalcFieldAdvantage();
				BattleCardBase attacker = null;
				BattleCardBase target = null;
				BattleCardBase evolveCard = null;
				if (paramQuery.GetLogicLv() == AI_LOGIC_LV.WEAK)
				{
					ChoosePlainAttack(ref attacker, ref target);
				}
				else
				{
					ChooseSimulatedAttack(ref attacker, ref target, ref evolveCard);
				}

				if (evolveCard != null)
				{
					evolveTried.Add(evolveCard);
					AILog("Evolve", evolveCard.BaseParameter.BaseCardId.ToString(), Cute.DebugManager.LOG_LEVEL.NORMAL);
					btlMgr.VfxMgr.RegisterSequentialVfx(btlMgr.OperateMgr.Evolution(evolveCard, false, false));
					PlayEmote(paramQuery.GetEmoteOnEvo(evolveCard));
					yield return WaitIdle(serial, thinkTime);
					continue;
				}
				if (attacker == null || target == null) { yield break; }

				AILog("Attack", attacker.BaseParameter.BaseCardId + " -> " + target.BaseParameter.BaseCardId, Cute.DebugManager.LOG_LEVEL.NORMAL);
				PlayEmote(paramQuery.GetEmoteOnAtk(attacker));
				int count;
				attackCount.TryGetValue(attacker, out count);
				attackCount[attacker] = count + 1;
				btlMgr.VfxMgr.RegisterSequentialVfx(btlMgr.OperateMgr.Attack(attacker, target, isPlayer: false));
				yield return WaitIdle(serial, thinkTime);
			}
		}

		/// <summary>
		/// A unit that may attack and has not yet used its attacks this turn (so a refused attack is not repeated).
		/// </summary>
		private bool CanAttack(BattleCardBase card)
		{
			int count;
			attackCount.TryGetValue(card, out count);
			return card.IsUnit && card.Attackable && count < card.MaxAttackTimes && !paramQuery.Tag_DoNotAttack(card, null);
		}

		private bool CanEvolveNow(BattleCardBase card)
		{
			return !evolveTried.Contains(card) && paramQuery.IsAbleEvoCard(card, false) && !paramQuery.Tag_BanNormalEvo(card);
		}

		/// <summary>
		/// The best attack (and evolution) of the simulated boards; on lethal every attacker goes for the leader.
		/// </summary>
		private void ChooseSimulatedAttack(ref BattleCardBase attacker, ref BattleCardBase target, ref BattleCardBase evolveCard)
		{
			List<BattleCardBase> guards = OPPONENT.InPlayCards.Where(c => c.IsUnit && c.IsGuard).ToList();
			BattleCardBase playOutEvo = null;
			if (guards.Count <= 0 && playOutChecker.CheckPlayOut(paramQuery, ALLY, OPPONENT, new List<int>(), ref playOutEvo))
			{
				if (playOutEvo != null && ALLY.InPlayCards.Contains(playOutEvo) && CanEvolveNow(playOutEvo))
				{
					evolveCard = playOutEvo;
					return;
				}
				attacker = ALLY.InPlayCards.FirstOrDefault(c => CanAttack(c) && !c.IsCantAttackClass);
				if (attacker != null)
				{
					target = OPPONENT.Class;
					return;
				}
			}

			bool useEvo = paramQuery.GetLogicLv() == AI_LOGIC_LV.STRONG && ALLY.InPlayCards.Any(CanEvolveNow);
			var simulator = new AIBattleSimulator(this, paramQuery, styleQuery);
			simulator.CloneGameField();
			float maxValue = float.MinValue;
			AIVirtualCard first = simulator.Simulate(ref maxValue, useEvo);
			if (first != null && first.attackTarget != null && CanAttack(first.originCard))
			{
				if (first.isUseEvo && CanEvolveNow(first.originCard))
				{
					evolveCard = first.originCard;
					return;
				}
				attacker = first.originCard;
				target = first.attackTarget;
				return;
			}
			// no enemy unit to fight (or no plan): the leader, when nothing guards it
			if (guards.Count <= 0 && (first == null || !OPPONENT.InPlayCards.Any(c => c.IsUnit)))
			{
				attacker = ALLY.InPlayCards.FirstOrDefault(c => CanAttack(c) && !c.IsCantAttackClass);
				target = (attacker != null) ? OPPONENT.Class : null;
			}
		}

		/// <summary>
		/// WEAK: the first unit that can attack hits a guard, else a unit it destroys and survives, else the leader.
		/// </summary>
		private void ChoosePlainAttack(ref BattleCardBase attacker, ref BattleCardBase target)
		{
			List<BattleCardBase> units = OPPONENT.InPlayCards.Where(c => c.IsUnit && !c.CantBeFocusedAttack).ToList();
			List<BattleCardBase> guards = units.Where(c => c.IsGuard).ToList();
			foreach (BattleCardBase card in ALLY.InPlayCards.ToList())
			{
				if (!CanAttack(card)) { continue; }
				BattleCardBase choice = null;
				if (guards.Count > 0)
				{
					choice = guards.OrderBy(g => g.Life).First();
				}
				else
				{
					choice = units.Where(u => card.Atk >= u.Life && u.Atk < card.Life).OrderByDescending(u => Atk_EvaluateBattleCard(u, false)).FirstOrDefault();
					if (choice == null && !card.IsCantAttackClass)
					{
						choice = OPPONENT.Class;
					}
				}
				if (choice != null)
				{
					attacker = card;
					target = choice;
					return;
				}
			}
		}

		/// <summary>
		/// Evolves the unit whose evolution is worth most for its own sake: evolve bonus and fast-evolve tags and, before the
		/// attacks, what its evolve skills bring (cards they add, leader damage) as AIEvolutionEstimator simulates them.
		/// </summary>
		private IEnumerator EvolveForBonus(int serial, float thinkTime, bool afterAttack)
		{
			if (IsTurnOver(serial)) { yield break; }
			BattleCardBase best = null;
			float bestValue = 0f;
			foreach (BattleCardBase card in ALLY.InPlayCards.ToList())
			{
				if (!card.IsUnit || evolveTried.Contains(card) || !paramQuery.IsAbleEvoCard(card, afterAttack) || paramQuery.Tag_BanNormalEvo(card))
				{
					continue;
				}
				int requiredSpace = 0;
				if (paramQuery.Tag_EvoSpaceRequired(card, ref requiredSpace) && requiredSpace > GetAllySpaceNum())
				{
					continue;
				}
				float fastEvo = 0f;
				paramQuery.Tag_ImmediateEvo(card, ref fastEvo);
				float value = paramQuery.GetEvoBonus(card, bestPlayPtn) + fastEvo - styleQuery.GetEvoPenalty(card);
				if (!afterAttack)
				{
					value += EstimateEvolveEffects(card);
				}
				if (value > bestValue)
				{
					bestValue = value;
					best = card;
				}
			}
			if (best == null) { yield break; }
			BattleMgrBase btlMgr = BattleMgrBase.GetIns();
			evolveTried.Add(best);
			btlMgr.VfxMgr.RegisterSequentialVfx(btlMgr.OperateMgr.Evolution(best, false, false));
			PlayEmote(paramQuery.GetEmoteOnEvo(best));
			yield return WaitIdle(serial, thinkTime);
		}

		private float EstimateEvolveEffects(BattleCardBase card)
		{
			float value = 0f;
			try
			{
				var estimator = new AIEvolutionEstimator(card, new BattlePlayerPair(ALLY, OPPONENT), paramQuery);
				if (estimator.EvolutionEstimations != null)
				{
					foreach (BattleCardBase estimated in estimator.EvolutionEstimations)
					{
						if (estimated.Index != card.Index)
						{
							value += Atk_EvaluateBattleCard(estimated, true);
						}
					}
				}
				if (estimator.SkillDamageToOpponentLeaderByEvolving > 0)
				{
					value += paramQuery.EvalLeaderDamage(estimator.SkillDamageToOpponentLeaderByEvolving, OPPONENT.Class.Life);
				}
			}
			catch (Exception e)
			{
				AILog("Estimate", e.Message, Cute.DebugManager.LOG_LEVEL.HIGH);
			}
			return value;
		}

		private void PlayEmote(int emoteKey)
		{
			var ctrl = emoteCtrl as AIEmoteCtrl;
			if (ctrl == null || emoteKey < 0)
			{
				return;
			}
			AIEmoteCmd cmd = ctrl.Choose(emoteKey);
			if (cmd != null)
			{
				BattleMgrBase btlMgr = BattleMgrBase.GetIns();
				btlMgr.VfxMgr.RegisterImmediateVfx(ALLY.Emotion.PlayEmotion(cmd.emoteType, 1.5f));
			}
		}
		#endregion
	}
}
