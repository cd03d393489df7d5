/*
 * Searches attack orders for the computer player and picks the board that scores best.
 * CloneGameField snapshots both sides into AIVirtualCard lists: enemy guards, other enemy units,
 * ally units, ally non-units and both classes. It must run before any search because the classes
 * are dereferenced. The search loops over an optional attacker to evolve and over 2^n pattern
 * indices for the n non-guard enemies. For each combination, MostValuableAttackPattern simulates
 * every attacker order through AIVirtualField. Simulate and SimulateMostValuableField run the
 * whole search at once, while _CrSimulate runs it as a coroutine, yields between patterns and
 * leaves its results in the Cr_ fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Wizard
{
    public class AIBattleSimulator
    {
        AIVirtualCard allyClass;
        AIVirtualCard enemyClass;

        /// <summary>
        /// Enemy units that can be targeted, split by IsGuard; non-units and units marked
        /// CantBeFocusedAttack are not added to either list.
        /// </summary>
        List<AIVirtualCard> enemyGuardSequence;
        List<AIVirtualCard> enemyNormalSequence;
        /// <summary>
        /// Ally units become attackers, while ally non-units are kept apart so that skills can
        /// still be applied to them.
        /// </summary>
        List<AIVirtualCard> allySequence_attacker;
        List<AIVirtualCard> allySequence_notAttacker;

        EnemyAI AI;
        AIParamQuery paramQuery;
        AIStyleQuery styleQuery;

        // Using Coroutine
        // 分割演算用
        public AIVirtualField Cr_MaxField;
        /// <summary>
        /// Set to float.MinValue at the start of each _CrSimulate run, and meaningful only after
        /// the coroutine finishes.
        /// </summary>
        public float Cr_MaxFieldValue;
        public AIVirtualCard Cr_FirstAttacker;

        public AIBattleSimulator(EnemyAI ai, AIParamQuery _paramQuery, AIStyleQuery _styleQuery)
        {
            AI = ai;
            paramQuery = _paramQuery;
            styleQuery = _styleQuery;
            enemyGuardSequence = new List<AIVirtualCard>();
            enemyNormalSequence = new List<AIVirtualCard>();
            allySequence_attacker = new List<AIVirtualCard>();
            allySequence_notAttacker = new List<AIVirtualCard>();
        }

        public List<AIVirtualCard> GetEnemyGuardians()
        {
            return enemyGuardSequence;
        }

        public List<AIVirtualCard> GetAllyAttackers()
        {
            return allySequence_attacker;
        }

        public void CloneGameField()
        {
            // Clearing before reassigning empties the lists the getters handed out earlier, so
            // callers must fetch them again after cloning.
            enemyGuardSequence.Clear();
            enemyNormalSequence.Clear();
            allySequence_attacker.Clear();
            allySequence_notAttacker.Clear();

            allyClass = new AIVirtualCard(AI.ALLY.Class, false, paramQuery);
            enemyClass = new AIVirtualCard(AI.OPPONENT.Class, false, paramQuery);

            enemyGuardSequence = new List<AIVirtualCard>();
            enemyNormalSequence = new List<AIVirtualCard>();

            foreach (var card in AI.OPPONENT.InPlayCards)
            {
                // Cards skipped here are in neither enemy list, so the simulation has no virtual
                // copy of them to attack.
                if (!card.IsUnit || card.CantBeFocusedAttack) { }
                else if (card.IsGuard)
                {
                    enemyGuardSequence.Add(new AIVirtualCard(card, false, paramQuery));
                }
                else
                {
                    enemyNormalSequence.Add(new AIVirtualCard(card, false, paramQuery));
                }
            }

            allySequence_attacker = new List<AIVirtualCard>();
            allySequence_notAttacker = new List<AIVirtualCard>();

            foreach (var card in AI.ALLY.InPlayCards)
            {
                if (!card.IsUnit)
                {
                    // ユニット以外はスキル適用に使用
                    allySequence_notAttacker.Add(new AIVirtualCard(card, false, paramQuery));
                    continue;
                }

                allySequence_attacker.Add(new AIVirtualCard(card, false, paramQuery));
            }
        }

        /// <summary>
        /// Call after CloneGameField, because cloning replaces the attacker list and would drop
        /// this card. Quick cards may attack at once but not the class; other cards are added
        /// unable to attack.
        /// </summary>
        public void AddVirtualAttacker(BattleCardBase card)
        {
            var tmp = new AIVirtualCard(card, false, paramQuery);
            if (card.IsQuick)
            {
                tmp.isAttackable = true;
                tmp.isCantClassAttack = true;
            }
            else
            {
                tmp.isAttackable = false;
                tmp.isCantClassAttack = false;
            }
            allySequence_attacker.Add(tmp);
        }

        /// <summary>
        /// Changes only the simulated board; a card with no virtual copy is ignored.
        /// </summary>
        public void ApplySkill(BattleCardBase originCard, SkillBase skill)
        {
            AIVirtualCard card = SearchVirtualCard(originCard);
            if (card == null) { return; }
            skill.Apply(card);
        }

        /// <summary>
        /// Checks the two classes first and then each list in turn, returning the first IsEqual
        /// match or null. Requires CloneGameField to have run, since allyClass and enemyClass are
        /// dereferenced.
        /// </summary>
        public AIVirtualCard SearchVirtualCard(BattleCardBase originCard)
        {
            if (allyClass.IsEqual(originCard)) { return allyClass; }
            if (enemyClass.IsEqual(originCard)) { return enemyClass; }
            foreach (var card in enemyGuardSequence)
            {
                if (card.IsEqual(originCard)) { return card; }
            }
            foreach (var card in enemyNormalSequence)
            {
                if (card.IsEqual(originCard)) { return card; }
            }
            foreach (var card in allySequence_attacker)
            {
                if (card.IsEqual(originCard)) { return card; }
            }
            foreach (var card in allySequence_notAttacker)
            {
                if (card.IsEqual(originCard)) { return card; }
            }
            return null;
        }

        // 分割計算用
        public IEnumerator _CrSimulate(bool doesUseEvo)
        {
            // Results are reset before the early exits, so an empty board leaves Cr_MaxField and
            // Cr_FirstAttacker null.
            Cr_MaxField = null;
            Cr_FirstAttacker = null;
            Cr_MaxFieldValue = float.MinValue;
            if (enemyGuardSequence.Count <= 0 && enemyNormalSequence.Count <= 0)
                yield break;

            if (allySequence_attacker.Count <= 0)
                yield break;

            // evoIndex -1 is the pass with no evolution; with doesUseEvo set, each attacker index
            // is then tried as the one to evolve. With doesUseEvo false, loopNum is 0 and only -1
            // runs.
            int loopNum = doesUseEvo ? allySequence_attacker.Count : 0;
            for (int evoIndex = -1; evoIndex < loopNum; evoIndex++)
            {
                // 通常進化をする場合、進化可能なユニット以外はスキップする
                if (evoIndex >= 0 && (!paramQuery.IsAbleEvoCard(allySequence_attacker[evoIndex].originCard, false)))
                {
                    continue;
                }

                // There is one index per subset of the non-guard enemies: 3 of them give 2^3 = 8
                // indices, 0 to 7, each passed to AIVirtualField as breakIndex.
                int enemyBreakPtn = (int)Mathf.Pow(2, enemyNormalSequence.Count);

                for (int breakIndex = 0; breakIndex < enemyBreakPtn; breakIndex++)
                {
                    // Each pattern starts from float.MinValue so it returns its own best field,
                    // which is kept only if its value beats the best found across all patterns so
                    // far.
                    float dstMaxFieldValue = float.MinValue;
                    AIVirtualField currentField = MostValuableAttackPattern(ref dstMaxFieldValue, evoIndex, breakIndex);
                    if (currentField != null && dstMaxFieldValue > Cr_MaxFieldValue)
                    {
                        Cr_MaxField = currentField;
                        Cr_MaxFieldValue = dstMaxFieldValue;
                    }
                    // Yields once per pattern so the search is spread over frames.
                    yield return null;
                }
            }

            // The comparison with 9000 is passed to GetFirstAttacker as a flag that is true when
            // the best value is below 9000.
            if (Cr_MaxField != null && Cr_MaxField.AttackerSequence.Count > 0)
                Cr_FirstAttacker = Cr_MaxField.GetFirstAttacker(Cr_MaxFieldValue < 9000f);

            yield break;
        }

        /// <summary>
        /// 盤面を評価し、一番価値のある陣形に対して最初にアタックすべきカードを返す
        /// </summary>
        /// <returns>最初にアタックすべきカード、攻撃できない場合はnullを返す</returns>
        public AIVirtualCard Simulate(ref float dstMaxValue, bool doesUseEvo)
        {
            // dstMaxValue is written only when a field is found, so on failure the caller's value
            // is left untouched.
            var max = float.MinValue;

            AIVirtualField field = SimulateMostValuableField(ref max, doesUseEvo);
            if (field != null)
            {
                dstMaxValue = max;
                if (field.AttackerSequence.Count > 0)
                    return field.GetFirstAttacker(dstMaxValue < 9000f);
            }
            return null;
        }

        public AIVirtualField SimulateMostValuableField(ref float dstMaxValue, bool doesUseEvo)
        {
            // Zero is reported when the board has no targets or no attackers.
            dstMaxValue = 0;
            if (enemyGuardSequence.Count <= 0 && enemyNormalSequence.Count <= 0)
                return null;

            if (allySequence_attacker.Count <= 0)
                return null;

            // Unlike _CrSimulate, the running best maxValue is passed into every call. Each call
            // therefore returns a field only when it judged that field better than the running
            // value, except that an isAll field is taken on its first appearance in a call
            // regardless of value. The last non-null field wins.
            float maxValue = float.MinValue;
            AIVirtualField maxField = null;

            int loopNum = doesUseEvo ? allySequence_attacker.Count : 0;
            for (int evoIndex = -1; evoIndex < loopNum; evoIndex++)
            {
                // 通常進化をする場合、進化可能なユニット以外はスキップする
                if (evoIndex >= 0 && (!paramQuery.IsAbleEvoCard(allySequence_attacker[evoIndex].originCard, false)))
                {
                    continue;
                }

                int enemyBreakPtn = (int)Mathf.Pow(2, enemyNormalSequence.Count);

                for (int breakIndex = 0; breakIndex < enemyBreakPtn; breakIndex++)
                {
                    AIVirtualField field = MostValuableAttackPattern(ref maxValue, evoIndex, breakIndex);
                    if (field != null)
                    {
                        maxField = field;
                        dstMaxValue = maxValue;
                    }
                }
            }
            // 有力な陣形をプレイヤーに返す
            return maxField;
        }

        /// <summary>
        /// 最も優位な攻撃順序のattacker集合を返す。攻撃できない状況の場合はnullを返す
        /// </summary>
        public AIVirtualField MostValuableAttackPattern(ref float maxValue, int evoIndex, int breakIndex)
        {
            AIVirtualField maxField = null;

            // Each attacker index appears once per allowed attack. For example, attackers with
            // MaxAttackTimes 2 and 1 give [0, 0, 1], so every order lists each single attack in
            // sequence.
            List<int> permutationSource = new List<int>();
            for (int i = 0; i < allySequence_attacker.Count; ++i)
            {
                for (int j = 0, loop = allySequence_attacker[i].originCard.MaxAttackTimes; j < loop; ++j)
                {
                    permutationSource.Add(i);
                }
            }

            var permutation = new Permutation();

            bool candidateFlag = false; // 攻撃候補が見つかったかどうか
            int temporaryMinimumAttackCnt = int.MaxValue; // 現時点で最も少ない結界攻撃※回数

            // Each order yielded by Permutation.Enumerate is simulated on a new AIVirtualField
            // built from the cloned lists; orders whose ExecSimulation returns false are not
            // scored.
            foreach (var order in permutation.Enumerate(permutationSource))
            {
                AIVirtualField field = new AIVirtualField(AI, paramQuery, styleQuery, allySequence_attacker, allySequence_notAttacker, enemyGuardSequence, enemyNormalSequence, order, breakIndex, evoIndex, allyClass, enemyClass);
                if (field.ExecSimulation())
                {
                    // Before scoring, damage skills with a select-all filter on the hand cards
                    // listed in bestPlayPtn are applied to their prospective targets on this
                    // field, so the score includes the effect of those plays.
                    foreach (int handIndex in paramQuery.enemyAI.bestPlayPtn)
                    {
                        // ElementAt walks HandCardList by position; an index past its count
                        // throws.
                        BattleCardBase playCard = AI.ALLY.HandCardList.ElementAt(handIndex);
                        var skillList = playCard.Skills.Where(skill => skill is Skill_damage);
                        if (skillList.Count() > 0)
                        {
                            foreach (var skill in skillList)
                            {
                                if (skill.ApplySelectFilter is SkillSelectAllFilter)
                                {
                                    List<int> work = new List<int>();
                                    var candidates = paramQuery.GetSkillTargetCandidatesProspect(skill, playCard, work);

                                    if (candidates != null)
                                    {
                                        field.ApplySkillToVirtualField(candidates, skill, playCard);
                                    }
                                }
                            }
                        }
                    }

                    // Once any order gives isAll, only isAll orders are considered: fewer attacks
                    // on non-class units win first, then higher value. Example: isAll with 2 unit
                    // attacks and value 50 beats isAll with 3 unit attacks and value 80. Before
                    // any isAll, the higher value wins, and the first isAll result replaces it
                    // even if its value is lower.
                    bool isAll = false;
                    float fieldValue = field.EvaluateField(out isAll);
                    if (candidateFlag) // 攻撃候補が見つかっている
                    {
                        if (isAll)
                        {
                            // 結界攻撃の回数が少ない場合は盤面評価へ進む
                            int attackCnt = field.AttackerSequence.Count(a => a.attackTarget != null && a.attackTarget.IsUnit && !a.attackTarget.IsClass);

                            if (attackCnt < temporaryMinimumAttackCnt)
                            {
                                maxValue = fieldValue;
                                maxField = field;
                                temporaryMinimumAttackCnt = attackCnt;
                            }
                            else if (attackCnt == temporaryMinimumAttackCnt)
                            {
                                if (fieldValue > maxValue)
                                {
                                    maxValue = fieldValue;
                                    maxField = field;
                                }
                            }
                        }
                    }
                    else // 初めて攻撃候補が見つかった場合
                    {
                        if (isAll)
                        {
                            candidateFlag = true;

                            maxValue = fieldValue;
                            maxField = field;
                            temporaryMinimumAttackCnt = field.AttackerSequence.Count(a => a.attackTarget != null && a.attackTarget.IsUnit && !a.attackTarget.IsClass);
                        }
                        else
                        {
                            if (fieldValue > maxValue)
                            {
                                maxValue = fieldValue;
                                maxField = field;
                            }
                        }
                    }
                }
            }
            return maxField;
        }

        // シミュレートせずに現在の盤面をただ評価する
        public float EvaluateCurField()
        {
            // Uses no attack order, breakIndex 0 and evoIndex -1, so the board is scored as
            // cloned; the isAll result is discarded.
            AIVirtualField maxField = new AIVirtualField(AI, paramQuery, styleQuery, allySequence_attacker, allySequence_notAttacker, enemyGuardSequence, enemyNormalSequence, null, 0, -1, allyClass, enemyClass);
            bool dumb = false;
            return maxField.EvaluateField(out dumb);
        }
    }
}
