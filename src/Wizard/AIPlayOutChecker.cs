/*
 * Decides whether the AI can bring the opponent's leader life to zero this turn, and which card to
 * evolve to do it. CheckPlayOut first gives up when the opponent has a guard unit in play or
 * paramQuery reports a break-first tag. Otherwise it sums attack from field units, quick units
 * among the given hand indexes, and the leader damage of each listed hand card's skills, as
 * computed by _CalcSkillClassDamage. Quick units are collected into a list as they are found, so
 * later power-up skills can count them as targets. Only one evolution is credited: the best
 * evolution skill if any scores, otherwise the largest evolve attack gain.
 */
using Wizard.Battle;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Wizard
{
    /// <summary>
    /// 詰みチェック用＆プレイ用評価。
    /// 暫定対戦者のみで厳密じゃない所がある。
    /// </summary>
    public class AIPlayOutChecker
    {
        /// <summary>
        /// 詰みチェック。
        /// 指定の条件で相手の体力を消し飛ばせるかどうかを判定して、
        /// 削れるなら削るのに必要な情報を渡す。
        /// </summary>
        /// <param name="paramQuery">クラス攻撃用パラメータ取得器。</param>
        /// <param name="ally">味方。</param>
        /// <param name="opponent">敵。</param>
        /// <param name="handIndexList">チェックしたい手札のインデックス配列。</param>
        /// <param name="dstEvoUnit">進化対象。</param>
        /// <returns>
        /// trueならdstEvoUnitを進化すれば詰ませられる。
        /// falseは詰ませる方法なし
        /// </returns>
        public bool CheckPlayOut(AIParamQuery paramQuery, BattlePlayerBase ally, BattlePlayerBase opponent, List<int> handIndexList, ref BattleCardBase dstEvoUnit)
        {
            // Running total compared against the opponent's leader life at the end; evolution
            // bonuses are kept apart until then so that only one of them is ever added.
            int sendClassDamageVal = 0;
            int evoClassDamageVal = 0;
            BattleCardBase selectEvoCard = null;
            int selectEvoUseClassSkillVal = 0;
            BattleCardBase selectEvoUseClassSkillCard = null;

            var unitFilter = new List<BattleCardBase>();
            foreach (var card in opponent.InPlayCards)
            {
                // Any guard on the opponent's field ends the check with false; no damage is
                // counted around it.
                if (card.IsGuard)
                {
                    return false;
                }
            }

            // Any result from Tag_breakFirst likewise ends the check with false before anything is
            // summed.
            if (paramQuery.Tag_breakFirst().Count() > 0)
            {
                return false;
            }

            // 場にいる味方ユニットでクラス攻撃できる物を絞込み。
            foreach (var card in ally.InPlayCards)
            {
                if (card.IsUnit && card.Attackable && !card.IsCantAttackClass)
                {
                    sendClassDamageVal += card.Atk;                     // 進化前の攻撃力で算入。

                    // Evolving is credited only when the ally can evolve and EvolCount covers the
                    // card's ConsumEp; the gain is base EvoAtk minus base Atk (2 to 4 gives 2),
                    // and only a strictly larger gain replaces the kept one, so ties keep the
                    // first card.
                    if (ally.IsEvolve && ally.EvolCount >= card.ConsumEp)
                    {
                        int evoUpVal = card.BaseParameter.EvoAtk - card.BaseParameter.Atk;
                        if (evoUpVal > evoClassDamageVal)
                        {
                            evoClassDamageVal = evoUpVal;
                            selectEvoCard = card;
                        }
                    }
                }
            }

            // 手札内にあるユニットでクラス攻撃のスキルがある。
            foreach (int handIndex in handIndexList)
            {
                BattleCardBase handCard = ally.HandCardList[handIndex];
                if (handCard.IsUnit)
                {
                    // 当該ユニットカードがクイックを持ってたら有効判定。
                    if (handCard.Skills.Any(s => s is Skill_quick))
                    {
                        // SingleOrDefault picks out the quick skill already confirmed by the Any
                        // check above.
                        var quick = handCard.Skills.SingleOrDefault(s => s is Skill_quick);
                        bool isQuickEnable = true;
                        
                        // クイックが重いハーフライフの場合
                        if (quick.ConditionCheckerList.Any(f => f is SkillConditionHalfLife) && !paramQuery.Tag_IsToBeBerserk(handIndexList))
                        {
                            // バーサクの条件のカードを出さない場合はHLは使用不能
                            isQuickEnable = false;
                        }
                        
                        if (isQuickEnable)
                        {
                            // クイックを持ってるので、攻撃に加担
                            unitFilter.Add(handCard);
                            // An enabled quick unit adds its current Atk and enters the same
                            // evolve-gain comparison as the field units.
                            sendClassDamageVal += handCard.Atk;
                            if (ally.IsEvolve && ally.EvolCount >= handCard.ConsumEp)
                            {
                                int evoUpVal = handCard.BaseParameter.EvoAtk - handCard.BaseParameter.Atk;
                                if (evoUpVal > evoClassDamageVal)
                                {
                                    evoClassDamageVal = evoUpVal;
                                    selectEvoCard = handCard;
                                }
                            }
                        }
                    }
                    
                    // 即時進化してダメージが増えるなら検索。
                    if (ally.IsEvolve && ally.EvolCount >= handCard.ConsumEp)
                    {
                        float dmy = 0f;
                        // dmy is only an output of Tag_ImmediateEvo; the card is considered only
                        // when the tag holds and that output is positive.
                        if (paramQuery.Tag_ImmediateEvo(handCard, ref dmy) && dmy > 0f)
                        {
                            foreach (var evoSkill in handCard.EvolutionSkills)
                            {
                                // Each evolution skill is scored on its own, and only the single
                                // best one across all hand cards is remembered, not summed.
                                int evoSkillDamage = _CalcSkillClassDamage(evoSkill, handCard, unitFilter, ally, opponent, paramQuery);
                                if (evoSkillDamage > selectEvoUseClassSkillVal)
                                {
                                    selectEvoUseClassSkillCard = handCard;
                                    selectEvoUseClassSkillVal = evoSkillDamage;
                                }
                            }
                        }
                    }
                }

                // 手持ちスキルからクラス攻撃量算出。
                foreach (SkillBase skill in handCard.Skills)
                {
                    // Runs for every listed hand card, unit or not; unitFilter holds only quick
                    // units from this and earlier indexes, so power-ups see targets in
                    // handIndexList order.
                    sendClassDamageVal += _CalcSkillClassDamage(skill, handCard, unitFilter, ally, opponent, paramQuery);
                }

            }

            // An evolution skill that scored above zero replaces the stat-gain choice entirely,
            // even if the gain is larger; e.g. field Atk 2 + 3 plus a gain of 2 against life 7
            // gives 7 and returns true with that unit.
            if (selectEvoUseClassSkillCard == null)
            {
                sendClassDamageVal += evoClassDamageVal;
                // dstEvoUnit is written even when the result is false, and is null when no card
                // could evolve.
                dstEvoUnit = selectEvoCard;
            }
            else
            {
                sendClassDamageVal += selectEvoUseClassSkillVal;
                dstEvoUnit = selectEvoUseClassSkillCard;
            }

            return (sendClassDamageVal >= opponent.Class.Life);
        }

        /// <summary>
        /// スキルを使って与えられる敵クラスへのダメージ見込みを算出。
        /// </summary>
        /// <param name="skill">算出スキル。</param>
        /// <param name="hand">スキルのあるカード。</param>
        /// <param name="exAttackers">使用するユニットリスト。</param>
        /// <param name="ally">味方サイド。</param>
        /// <param name="opponent">敵サイド。</param>
        /// <param name="paramQuery">算出用ユーティル。</param>
        /// <returns>与えられるダメージ見込み。</returns>
        int _CalcSkillClassDamage(SkillBase skill, BattleCardBase hand, IList<BattleCardBase> exAttackers, BattlePlayerBase ally, BattlePlayerBase opponent, AIParamQuery paramQuery)
        {
            // Only power-up and damage skills contribute; any other skill, or a case that falls
            // through below, yields 0.
            if (skill is Skill_powerup)
            {
                // 対象カードリスト取得。
                var selectCards = paramQuery.GetSkillTargetCandidatesProspect(skill, hand, exAttackers);
                if (selectCards == null)
                {
                    return 0;
                }


                var infoPair = new BattlePlayerReadOnlyInfoPair(ally, opponent);
                // Option values are set up from the current board before add_offense is read, so
                // the amount reflects this state.
                SkillCollectionBase.SetupOptionValue(skill.OptionValue, infoPair, null, hand);

                // リストからユニットのみにして攻撃可能かつ攻撃をしなかったユニットのみ選出。
                var unitList = selectCards.Count(
                    c => c.IsUnit && c.Attackable && !c.IsCantAttackClass && !c.IsPlayer
                );
                // With an all-target filter every eligible unit counts, e.g. 3 units with
                // add_offense 1 give 3; a user-select filter buffs one unit, so it counts once;
                // any other filter yields 0.
                if (unitList > 0)
                {
                    if (skill.ApplySelectFilter is SkillSelectAllFilter)
                    {
                        return unitList * skill.OptionValue.GetInt("add_offense", 0);
                    }
                    else if (skill.ApplySelectFilter is SkillUserSelectFilter)
                    {
                        return skill.OptionValue.GetInt("add_offense", 0);
                    }
                }
            }
            else if (skill is Skill_damage)
            {
                var infoPair = new BattlePlayerReadOnlyInfoPair(ally, opponent);
                // Targets are gathered with a default condition option; damage counts only when
                // the opponent's leader is among them.
                var selectCards = skill.GetSelectableCards(infoPair, new SkillConditionCheckerOption()); 
                if (selectCards == null)
                {
                    return 0;
                }

                // 選択肢に相手のプレイヤーでたらクラス攻撃可能ダメージとして算出。
                if (selectCards.Any(c => c.EquelsID(opponent.Class)))
                {
                    // Options must be set up before GetSkillDamageProspects so the prospect uses
                    // current board values.
                    SkillCollectionBase.SetupOptionValue(skill.OptionValue, infoPair, null, hand);

                    // 使用時に使うAI用見込みダメージ算出器を使用。
                    return paramQuery.GetSkillDamageProspects(hand, skill, false);
                }
            }

            // ダメージを見込めない。
            return 0;
        }
    }
}
