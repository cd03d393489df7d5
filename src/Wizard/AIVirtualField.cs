/*
 * Scores one candidate attack plan by replaying it on copies of the board. The constructor orders
 * allied attacker copies by a permutation and flags one copy for evolution. It also splits the
 * enemy's non-guard units into targets and bystanders by a bit pattern. ExecSimulation must run
 * before EvaluateField: attackers fight the front guard until all guards fall, then the chosen
 * targets, and leftovers hit the enemy leader. EvaluateField reads the lists, classDamage and
 * breakBonus into one score, with a large bonus for a lethal plan and a large penalty when the
 * counterattack could be lethal.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Cute;
using System;

namespace Wizard
{
    public class AIVirtualField
    {
        private EnemyAI AI;
        /// <summary>
        /// Same list object as the AI's bestPlayPtn; its Count picks the hand limit in
        /// EvaluateField, and it is passed on to GetEvoBonus.
        /// </summary>
        private IList<int> bestPlayPtn;  // for determine best strategy
        AIParamQuery paramQuery;
        AIStyleQuery styleQuery;

        /// <summary>
        /// Attack order. The same AIVirtualCard object appears more than once when the permutation
        /// repeats an index, so its life and flags carry over between its fights.
        /// </summary>
        List<AIVirtualCard> attackerSequence;
        /// <summary>
        /// Allied units that do not attack; the given list is kept, read by the turn-end bonus and
        /// changed by ApplySkillToVirtualField.
        /// </summary>
        List<AIVirtualCard> nonAttackers;

        /// <summary>
        /// Guards are always fought first; targets are the non-guard enemies picked by
        /// breakPtnIndex, and non-targets only count toward the score and the counterattack.
        /// </summary>
        List<AIVirtualCard> enemyTargetSequence;
        List<AIVirtualCard> enemyGuardSequence;
        List<AIVirtualCard> enemyNonTargets;

        int breakPtnIndex;
        /// <summary>
        /// Attack sent at the enemy leader by ExecSimulation; compared with enemy life in
        /// EvaluateField.
        /// </summary>
        int classDamage;
        /// <summary>
        /// Origin card of the copy built with the evolution flag; null skips all evolution scoring.
        /// </summary>
        BattleCardBase evoUsedCard;
        /// <summary>
        /// Starting values of the distinct allied attackers and of all enemy units; only compared
        /// when an evolution is used.
        /// </summary>
        float allyDefValues;
        float enemyDefValues;
        /// <summary>
        /// Running sum of GetBreakBonus for cards destroyed in simulated fights, added to the
        /// score.
        /// </summary>
        float breakBonus;

        /// <summary>
        /// allyClass.life bounds the counterattack check, enemyClass.life the leader damage check.
        /// </summary>
        AIVirtualCard allyClass;
        AIVirtualCard enemyClass;

        /// <summary>Each side's cards in this simulation, their skill damage bonus, and the break skills' hooks.</summary>
        public List<AIVirtualCard> allyCards;
        public List<AIVirtualCard> enemyCards;
        public int allyAddDamage;
        public int enemyAddDamage;
        public bool isLeaderAttackDone;
        public event Action OnAfterLeaderAttackSimulation;
        public event Func<float> OnBattleFinished;
        public event Action OnBeforeEvaluateThreaten;
        
        public AIVirtualField(
            EnemyAI ai,
            AIParamQuery _paramQuery,
            AIStyleQuery _styleQuery,
            List<AIVirtualCard> _oAllyAttackers, List<AIVirtualCard> _oAllyNormals,
            List<AIVirtualCard> _oGuardEnemys, List<AIVirtualCard> _oNormalEnemys,
            int[] _perm,
            int _breakPtnIndex, int _evoIndex,
            AIVirtualCard _allyClass, AIVirtualCard _enemyClass)
        {
            AI = ai;
            bestPlayPtn = ai.bestPlayPtn;
            paramQuery = _paramQuery;
            styleQuery = _styleQuery;

            classDamage = 0;
            allyDefValues = 0;
            enemyDefValues = 0;
            evoUsedCard = null;
            breakPtnIndex = _breakPtnIndex;
            breakBonus = 0;

            allyClass = new AIVirtualCard(_allyClass);
            enemyClass = new AIVirtualCard(_enemyClass);

            nonAttackers = _oAllyNormals;
            attackerSequence = new List<AIVirtualCard>();
            // _perm lists indices into _oAllyAttackers in attack order, and copied makes each
            // index yield one copy, reused on repeats. Example: perm {1,0,1} with evoIndex 0 gives
            // copy B, the evolution-flag copy of A, then B again.
            if (_perm != null)
            {
                var copied = new AIVirtualCard[_oAllyAttackers.Count];
                for (int i = 0; i < _oAllyAttackers.Count; i++)
                {
                    copied[i] = null;
                }

                foreach (int no in _perm)
                {
                    if (copied[no] == null)
                    {
                        AIVirtualCard card = _oAllyAttackers[no];
                        if (no == _evoIndex)
                        {
                            AIVirtualCard cp = new AIVirtualCard(card.originCard, true, paramQuery);
                            copied[no] = cp;
                            attackerSequence.Add(cp);
                            // Each distinct copy adds its value to allyDefValues once, however
                            // often it repeats.
                            allyDefValues += cp.UpdateValue(paramQuery, styleQuery, false);
                            evoUsedCard = cp.originCard;
                        }
                        else
                        {
                            AIVirtualCard cp = new AIVirtualCard(card);
                            allyDefValues += cp.UpdateValue(paramQuery, styleQuery, false); 
                            copied[no] = cp; 
                            attackerSequence.Add(cp);
                        }
                    }
                    else
                    {
                        attackerSequence.Add(copied[no]);
                    }
                }
            }
            else
            {
                // Without a permutation, attackers keep input order and no evolution copy is made,
                // so evoUsedCard stays null.
                foreach (var a in _oAllyAttackers)
                {
                    attackerSequence.Add(new AIVirtualCard(a));
                }
            }
            nonAttackers = _oAllyNormals;

            enemyGuardSequence = new List<AIVirtualCard>();
            foreach (var guard in _oGuardEnemys)
            {
                enemyDefValues += guard.UpdateValue(paramQuery, styleQuery, false);
                enemyGuardSequence.Add(new AIVirtualCard(guard));
            }

            enemyNonTargets = new List<AIVirtualCard>();
            enemyTargetSequence = new List<AIVirtualCard>();
            int nums = _oNormalEnemys.Count;
            int ptn = _breakPtnIndex;
            for(int i=0; i<nums; i++)
            {
                AIVirtualCard card = _oNormalEnemys[i];
                enemyDefValues += card.UpdateValue(paramQuery, styleQuery, false);
                // The bits of _breakPtnIndex pick targets, highest bit for the first enemy.
                // Example: three enemies and pattern 5 (binary 101) give divisors 4, 2, 1, sending
                // enemies 0 and 2 to enemyTargetSequence and enemy 1 to enemyNonTargets.
                int divisor = (int)Mathf.Pow(2, nums - i - 1);
                if(ptn / divisor <= 0)
                {
                    enemyNonTargets.Add(new AIVirtualCard(card));
                }
                else
                {
                    enemyTargetSequence.Add(new AIVirtualCard(card));
                    ptn -= divisor;
                }
            }        
            allyCards = attackerSequence.Union(nonAttackers).ToList();
            enemyCards = enemyGuardSequence.Union(enemyTargetSequence).Union(enemyNonTargets).ToList();
            foreach (var card in allyCards.Concat(enemyCards))
            {
                card.Field = this;
            }
            allyAddDamage = ai.ALLY.AddDamage;
            enemyAddDamage = ai.OPPONENT.AddDamage;
        }

        public IList<AIVirtualCard> AttackerSequence { get { return attackerSequence;  } }

        public AIVirtualCard GetFirstAttacker(bool useSneakPenalty = false)
        {
            // 「決戦！」の効果がある時は指定カードへの攻撃を行ってからクラスへの攻撃を行う
            var bfTargets = paramQuery.Tag_breakFirst();
            // With break-first tags, the first attacker aimed at one of those cards wins.
            if (bfTargets.Count > 0)
            {
                foreach (var attacker in attackerSequence)
                {
                    if (bfTargets.Contains(attacker.attackTarget))
                    {
                        return attacker;
                    }
                    // Scanning stops at the first attacker aimed at a guard, so a break-first
                    // target is only picked when its attacker comes before every guard fight.
                    if (attacker.attackTarget != null)
                    {
                        if (attacker.attackTarget.IsGuard)
                        {
                            break;
                        }
                    }
                }
            }
            // Otherwise the first attacker that has any target is returned.
            foreach (var attacker in attackerSequence)
            {
                if (attacker.attackTarget == null)
                {
                    continue;
                }
                // Casting to object forces a reference comparison with the opponent's class card,
                // bypassing any overloaded ==. With the penalty on, a leader attack no larger than
                // the sneak-cancel penalty is skipped.
                if (useSneakPenalty && (object)attacker.attackTarget == (object)AI.OPPONENT.Class)
                {
                    float penalty = paramQuery.Tag_GetSneakCancelPenalty(attacker.originCard);
                    if (attacker.attack <= penalty)
                    {
                        continue;
                    }
                }
                return attacker;
            }
            return null;
        }

        // execute simulation of enemies and allies invasion
        public bool ExecSimulation()
        {
            // m walks the attack order and is shared by all three phases, so each slot is used
            // once; n stays 0, so every fight hits the front card of its list.
            int m = 0, n = 0;
            if (attackerSequence.Count <= 0)
            {
                return false;
            }
            // An attacker that cannot attack still uses up its slot: _SimulateUnitBattle returns
            // early but m advances.
            while (enemyGuardSequence.Count > 0 && m < attackerSequence.Count)
            {
                AIVirtualCard attacker = attackerSequence[m];
                AIVirtualCard defender = enemyGuardSequence[n];

                _SimulateUnitBattle(attacker, defender);
                ++m;

                if (defender.life <= 0)
                {
                    defender.Destroy();
                    enemyGuardSequence.RemoveAt(n);
                }
            }
            // False means the order ran out before every guard fell; targets and leader damage are
            // then not simulated.
            if (enemyGuardSequence.Count > 0)
            {
                return false;
            }

            while (enemyTargetSequence.Count > 0 && m < attackerSequence.Count)
            {
                AIVirtualCard attacker = attackerSequence[m];
                AIVirtualCard defender = enemyTargetSequence[n];

                _SimulateUnitBattle(attacker, defender);
                ++m;

                if (defender.life <= 0)
                {
                    defender.Destroy();
                    enemyTargetSequence.RemoveAt(n);
                }
            }
            // Likewise false when a chosen target survives every remaining attacker.
            if (enemyTargetSequence.Count > 0)
            {
                return false;
            }

            // Leftover attackers hit the leader. Pre-damage and pre-debuff change the card itself
            // here, and only survivors add their reduced attack. Example: attack 4, pre-debuff 1,
            // survives: classDamage grows by 3.
            for(; m < attackerSequence.Count; m++)
            {
                if (attackerSequence[m].isAttackable &&
                    !attackerSequence[m].isCantClassAttack)
                {
                    AIVirtualCard attacker = attackerSequence[m];
                    // apply pre-damage
                    int pre_dmg = paramQuery.Tag_EngagePreDamage();
                    attacker.life -= pre_dmg;
                    // apply pre-debuff
                    int pre_deb = paramQuery.Tag_EngagePreDebuff();
                    attacker.attack -= pre_deb;
                    if (attacker.life > 0)
                    {
                        attacker.attackTarget = AI.OPPONENT.Class;
                        classDamage += attacker.attack;
                    }
                }
            }
            isLeaderAttackDone = true;
            if (OnAfterLeaderAttackSimulation != null)
            {
                OnAfterLeaderAttackSimulation();
            }
            return true;
        }
        public float EvaluateField(out bool dstDoesWin)
        {
            dstDoesWin = false;

            if (allyClass == null || enemyClass == null)
            {
                Toolbox.DebugManager.Log("AIVirtual Field ClassCard Null Error!:", DebugManager.LOG_LEVEL.VERY_HIGH2);
                allyClass = new AIVirtualCard(AI.ALLY.Class, false, paramQuery);
                enemyClass = new AIVirtualCard(AI.OPPONENT.Class, false, paramQuery);
            }

            {
                float ae = 0;
                // Allied score counts each appearance in the attack order, minus the sneak-cancel
                // penalty for attackers that lost sneak in a fight.
                foreach (var ally in attackerSequence)
                {
                    ae += ally.UpdateValue(paramQuery, styleQuery, false);
                    if (ally.isSneakCancel)
                    {
                        ae -= paramQuery.Tag_GetSneakCancelPenalty(ally.originCard);
                    }
                }

                // Collect surviving enemy units that could strike back next turn, from all three
                // enemy lists.
                int rAtk = 0;
                int rAtkNum = 0;
                List<AIVirtualCard> rAtkers = new List<AIVirtualCard>();

                float ee = 0;
                foreach (var guard in enemyGuardSequence)
                {
                    // true is passed for enemy values; allied values use false.
                    ee += guard.UpdateValue(paramQuery, styleQuery, true);

                    if (guard.originCard.IsUnit && guard.life > 0)
                    {
                        rAtk += guard.attack;
                        ++rAtkNum;
                        rAtkers.Add(guard);
                    }
                }

                foreach (var enemy in enemyTargetSequence)
                {
                    ee += enemy.UpdateValue(paramQuery, styleQuery, true);

                    if (enemy.originCard.IsUnit && enemy.life > 0)
                    {
                        rAtk += enemy.attack;
                        ++rAtkNum;
                        rAtkers.Add(enemy);
                    }
                }

                foreach (var enemy in enemyNonTargets)
                {
                    ee += enemy.UpdateValue(paramQuery, styleQuery, true);

                    if (enemy.originCard.IsUnit && enemy.life > 0)
                    {
                        rAtk += enemy.attack;
                        ++rAtkNum;
                        rAtkers.Add(enemy);
                    }
                }

                float value = (ae - ee + breakBonus);
                if (OnBattleFinished != null)
                {
                    value += OnBattleFinished.GetInvocationList().Sum(f => ((Func<float>)f)());
                }
                // If the opponent has evolutions left, 2 is added once to the counterattack total
                // when any enemy unit survives.
                if (AI.OPPONENT.EvolCount > 0)
                {
                    if (rAtkNum > 0)
                    {
                        rAtk += 2;
                    }
                }

                // 自分が負けそうな場合.
                if (rAtk >= allyClass.life)
                {
                    // Example: survivors with attack 3 and 3 plus the evolution 2 give 8; against
                    // ally leader life 8 the plan returns value minus 1000 and skips the rest.
                    return value - 1000f;
                }
                
                // The strongest single enemy follow-up from _EvaluateThreaten is taken off the
                // score.
                if (OnBeforeEvaluateThreaten != null)
                {
                    OnBeforeEvaluateThreaten();
                    rAtkers.RemoveAll(enemy => enemy.IsDead);
                }
                float threat = _EvaluateThreaten(rAtkers);
                value -= threat;

                // Union merges surviving attackers with non-attackers and drops repeats, such as
                // an attacker listed twice.
                var attackerOrNon = attackerSequence.Where(attacker => attacker.life > 0).Union(nonAttackers);
                if (attackerOrNon.Count() > 0 && rAtkers.Count > 0)
                {
                    value += paramQuery.CalcTurnEndRandomDamageBonus(attackerOrNon, rAtkers);
                }

                if(evoUsedCard != null)
                {
                    int requiredSpace = 0;
                    // When the evolution needs board space, its bonus is granted only if the ally
                    // has at least that much space.
                    if (paramQuery.Tag_EvoSpaceRequired(evoUsedCard, ref requiredSpace))
                    {
                        if (requiredSpace <= AI.GetAllySpaceNum())
                        {
                            value += paramQuery.GetEvoBonus(evoUsedCard, bestPlayPtn);
                        }
                    }
                    else
                    {
                        value += paramQuery.GetEvoBonus(evoUsedCard, bestPlayPtn);
                    }

                    int useCardMove = paramQuery.Get_EvoHandCountBonus(evoUsedCard);
                    // Hand overflow penalty: with useCardMove 1, 8 cards in hand and no best play
                    // pattern (limit 7), 1 + 8 - 7 = 2, so 4 is taken off; results below zero cost
                    // nothing.
                    int maxUse = (bestPlayPtn.Count > 0) ? 8 : 7;
                    int maxCost = useCardMove + AI.ALLY.HandCardList.Count - maxUse;
                    float cost = Mathf.Max(maxCost, 0) * 2f;
                    value -= cost;

                    value -= styleQuery.GetEvoPenalty(evoUsedCard);


                    // A further 9 is taken off when the allied starting values exceed the enemy's.
                    if(allyDefValues > enemyDefValues)
                    {
                        value -= 9f;
                    }
                }
                
                // Each of LEGION and LORD costs 2 once if any surviving enemy belongs to that
                // tribe, regardless of how many do.
                foreach (var rAtker in rAtkers)
                {
                    if (rAtker.originCard.BaseParameter.Tribe == CardBasePrm.TribeType.LEGION)
                    {
                        value -= 2.00f;
                        break;
                    }
                }

                foreach (var rAtker in rAtkers)
                {
                    if (rAtker.originCard.BaseParameter.Tribe == CardBasePrm.TribeType.LORD)
                    {
                        value -= 2.00f;
                        break;
                    }
                }

                // 相手が負けそうな場合
                if (classDamage >= enemyClass.life)
                {
                    dstDoesWin = true;
                    // Adding classDamage on top of 9999 ranks bigger overkill higher among winning
                    // plans.
                    return value + classDamage + 9999f;
                }

                {
                    // The leader damage score is floored at 0, so it never lowers the value.
                    float leaderValue = paramQuery.EvalLeaderDamage(classDamage, enemyClass.life);
                    return value + Mathf.Max(0,leaderValue);
                }
            }
        }

        private void _SimulateUnitBattle(AIVirtualCard attacker, AIVirtualCard defender)
        {
            if (!attacker.isAttackable)
            {
                return;
            }
            // Set before any life check, so an attacker that dies on the way keeps its target for
            // GetFirstAttacker.
            attacker.attackTarget = defender.originCard;
            // attack and life are locals: the self buff, pre-damage and pre-debuff count for this
            // fight only, and only life is written back.
            int attack = attacker.attack;
            int life = attacker.life;

            if (life > 0)
            {
                // 攻撃前にカードを破壊するスキル(Frame Shotなど)は真っ先に判定する
                if(attacker.originCard.Skills.Any(c => (c is Skill_destroy && c.OnBeforeAttackStart != null) ))
                {
                    // This path returns at once, leaving attacker life, sneak flags and breakBonus
                    // unchanged.
                    defender.life = -1;
                    return;
                }
            }

            // on before attack self buff
            SkillBase bafselfBuff = attacker.GetOnBeforeAttackSelfBuff(AI);
            if (bafselfBuff != null)
            {
                attack += bafselfBuff.OptionValue.GetInt("add_offense");
                life += bafselfBuff.OptionValue.GetInt("add_life");
            }

            // apply pre-damage
            int pre_dmg = paramQuery.Tag_EngagePreDamage();
            life -= pre_dmg;
            // apply pre-debuff
            int pre_deb = paramQuery.Tag_EngagePreDebuff();
            attack -= pre_deb;

            // Damage is exchanged only if the attacker survives pre-damage; a killer sets the
            // other side's life to -1 unless that side is divine.
            if (life > 0)
            {
                if (attacker.isKiller && !defender.isDivine)
                {
                    defender.life = -1;
                }
                else
                {
                    defender.life -= defender.SimulateDamageAmount(attack);
                }

                if (defender.isKiller && !attacker.isDivine)
                {
                    life = -1;
                }
                else
                {
                    life -= attacker.SimulateDamageAmount(defender.attack);
                }
            }

            attacker.life = life;

            // After its first fight a sneaking attacker loses sneak and gains isSneakCancel, which
            // EvaluateField turns into a penalty.
            if (attacker.isSneak)
            {
                attacker.isSneak = false;
                attacker.isSneakCancel = true;
            }


            // breakBonus falls for a destroyed opponent card and rises for a destroyed allied
            // card, by GetBreakBonus of that card.
            if (defender.life <= 0)
            {
                if (AI.IsOpponentCard(defender.originCard))
                {
                    breakBonus -= paramQuery.GetBreakBonus(defender.originCard);
                }
                else
                {
                    breakBonus += paramQuery.GetBreakBonus(defender.originCard);
                }
            }

            if (attacker.life <= 0)
            {
                if (AI.IsOpponentCard(attacker.originCard))
                {
                    breakBonus -= paramQuery.GetBreakBonus(attacker.originCard);
                }
                else
                {
                    breakBonus += paramQuery.GetBreakBonus(attacker.originCard);
                }
            }
        }

        /// <summary>
        /// Tries every subset of surviving enemy units as a counterattack: bit j of i, highest
        /// first, selects enemy j. Example: two enemies give i from 0 to 3, and i = 2 (binary 10)
        /// selects enemy 0 only. Each subset is scored against every allied attacker and the
        /// leader; the largest score, never below 0, is returned. Work grows as 2^n times the
        /// attacker count.
        /// </summary>
        private float _EvaluateThreaten(List<AIVirtualCard> enemyRemains)
        {
            float maxValue = 0f;
            int numEnemyRemain = enemyRemains.Count;
            int permWidth = (int)Mathf.Pow(2, numEnemyRemain);
            for (int i = 0; i < permWidth; ++i)
            {
                List<AIVirtualCard> atkers = new List<AIVirtualCard>();
                int sumValue = 0;
                int k = i;
                for (int j = 0; j < numEnemyRemain; ++j)
                {
                    int divisor = (int)Mathf.Pow(2, numEnemyRemain - j - 1);
                    if (k / divisor > 0)
                    {
                        var atker = enemyRemains.ElementAt(j);
                        atkers.Add(atker);
                        sumValue += atker.attack;
                        k -= divisor;
                    }
                }

                foreach (var ap in attackerSequence)
                {
                    float atkValue = _EvaluateSimpleAtk(atkers, ap);
                    if (atkValue > maxValue)
                    {
                        maxValue = atkValue;
                    }
                }
                if (sumValue > 0)
                {
                    float atkValue = paramQuery.EvalLeaderDamage(sumValue, allyClass.life);
                    if (atkValue > maxValue)
                    {
                        maxValue = atkValue;
                    }
                }
            }

            return maxValue;
        }
        /// <summary>
        /// Scores one enemy group attacking target; -1 rules the trade out. Cost adds an attacker's
        /// full value when it would die or the target is a killer, else the damage it takes.
        /// Example, if SimulateDamageAmount passes damage through: target value 5, life 3, attack
        /// 1; two enemies of attack 2 and life 4 deal 4 and each take 1, giving 5 - 2 = 3.
        /// </summary>
        private float _EvaluateSimpleAtk(List<AIVirtualCard> attackers, AIVirtualCard target)
        {
            if (!target.originCard.IsUnit)
            {
                return -1f;
            }
            // Life 0 passes this check; only negative life is excluded.
            if (target.life < 0)
            {
                return -1f;
            }

            int sum_damage = 0;
            float sum_value = 0;
            bool isSneakIncluded = false;
            foreach (var attacker in attackers)
            {
                sum_damage += target.SimulateDamageAmount(attacker.attack);
                if (target.isKiller)
                {
                    sum_value += attacker.value;
                }
                else if (attacker.life <= attacker.SimulateDamageAmount(target.attack))
                {
                    sum_value += attacker.value;
                }
                else
                {
                    sum_value += attacker.SimulateDamageAmount(target.attack);
                }

                // A killer in the group skips the check that total damage reaches the target's
                // life.
                if (attacker.isKiller)
                {
                    isSneakIncluded = true;
                }
            }

            if (!isSneakIncluded)
            {
                if (sum_damage < target.life)
                {
                    return -1;
                }
            }
            return target.value - sum_value;
        }

        /// <summary>
        /// Sets up the skill's option values for both players and actCard, then applies it to every
        /// virtual card whose origin card is in targets, across both class cards and all five
        /// lists. A card repeated in the attack order is one object visited once per appearance.
        /// </summary>
        public void ApplySkillToVirtualField(IEnumerable<BattleCardBase> targets, SkillBase skill, BattleCardBase actCard)
        {
            BattlePlayerReadOnlyInfoPair infoPair = new BattlePlayerReadOnlyInfoPair(AI.ALLY, AI.OPPONENT);
            SkillCollectionBase.SetupOptionValue(skill.OptionValue, infoPair, null, actCard);

            if (targets.Contains(allyClass.originCard))
            {
                skill.Apply(allyClass);
            }
            if (targets.Contains(enemyClass.originCard))
            {
                skill.Apply(enemyClass);
            }

            foreach (AIVirtualCard ac in AttackerSequence)
            {
                if (targets.Contains(ac.originCard))
                {
                    skill.Apply(ac);
                }
            }
            foreach (AIVirtualCard ac in nonAttackers)
            {
                if (targets.Contains(ac.originCard))
                {
                    skill.Apply(ac);
                }
            }
            foreach (AIVirtualCard ec in enemyGuardSequence)
            {
                if (targets.Contains(ec.originCard))
                {
                    skill.Apply(ec);
                }
            }
            foreach (AIVirtualCard ec in enemyTargetSequence)
            {
                if (targets.Contains(ec.originCard))
                {
                    skill.Apply(ec);
                }
            }
            foreach (AIVirtualCard ec in enemyNonTargets)
            {
                if (targets.Contains(ec.originCard))
                {
                    skill.Apply(ec);
                }
            }
            
        }
        
    }
}
