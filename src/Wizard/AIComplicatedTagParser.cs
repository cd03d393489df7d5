/*
 * Interprets two kinds of compound play tags for the computer player. ParseSpecifiedCards narrows
 * a candidate list to the cards a tag names, either by base card id or by a class token, and logs
 * an error when the named card is not among the candidates. EvalAllyPlayBonus checks whether a
 * played card matches a tag's first argument by id, card kind or tribe, and if it does, adds the
 * value of the second argument. Both first try tag.EvalID and evaluate argument 0 as a token only
 * when that returns 0.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cute;
using Wizard.Battle.Model;

namespace Wizard
{
    public class AIComplicatedTagParser
    {
        public AIComplicatedTagParser()
        {
        }

        // enumarableにして返す。
        public IEnumerable<BattleCardBase> ParseSpecifiedCards(BattleCardBase tagOwner, AIPlayTag tag, AIParamQuery query, AIScriptParser parser, IEnumerable<BattleCardBase> candidates)
        {
            // ターゲットを固有カードで指定する処理。INT系の使用はparser.evalで行われる。
            int idTemp = tag.EvalID();
            // Starts as an empty list, so an unmatched id, a missing class or any other token
            // returns no targets.
            IEnumerable<BattleCardBase> targets = new List<BattleCardBase>();
            if (idTemp != 0)
            {
                if (candidates.Any(card => card.BaseParameter.BaseCardId == idTemp))
                {
                    // Where is lazy: the filter runs when the caller enumerates the result,
                    // against candidates as they are at that time.
                    targets = candidates.Where(card => card.BaseParameter.BaseCardId == idTemp);
                }
                else
                {
                    query.enemyAI.AILog("Error!!", "選択不可のユニットがターゲットとして指定されています", DebugManager.LOG_LEVEL.HIGH);
                }
            }
            else
            {
                // tagOwner is passed as both owner and target, with no play pattern, and the
                // numeric result is cast to the token enum.
                int tagArg = (int)tag.EvalArg(parser, tagOwner, null, query, tagOwner);
                switch ((AIScriptTokenArgType)tagArg)
                {
                    case AIScriptTokenArgType.ALLY_CLASS:
                        if (candidates.Any(card => card == query.enemyAI.ALLY.Class))
                        {
                            targets = candidates.Where(card => card == query.enemyAI.ALLY.Class);
                        }
                        else
                        {
                            query.enemyAI.AILog("Error!!", "選択不可のユニットがターゲットとして指定されています", DebugManager.LOG_LEVEL.HIGH);
                        }
                        break;
                    case AIScriptTokenArgType.ENEMY_CLASS:
                        if (candidates.Any(card => card == query.enemyAI.OPPONENT.Class))
                        {
                            targets = candidates.Where(card => card == query.enemyAI.OPPONENT.Class);
                        }
                        else
                        {
                            query.enemyAI.AILog("Error!!", "選択不可のユニットがターゲットとして指定されています", DebugManager.LOG_LEVEL.HIGH);
                        }
                        break;
                    default:
                        break;
                }
            }
            return targets;
        }

        // vt.PlayBonusの算出用
        // allyという名前だがargによって自陣とも相手の陣とも解釈される。
        public float EvalAllyPlayBonus(BattleCardBase tagOwner, BattleCardBase tagTarget, IList<int> playPtn, AIPlayTag tag, AIParamQuery query, AIScriptParser parser)
        {
            float bonus = 0f;
            bool matched = false;
            // Requires exactly two arguments, a selector and an amount; any other count yields 0.
            if (tag.ArgCount != 2)
            {
                return 0f;
            }
            int idTemp = tag.EvalID();
            if (idTemp != 0)
            {
                // tagTarget is dereferenced here and below, so it must not be null.
                if (tagTarget.BaseParameter.BaseCardId == idTemp)
                {
                    matched = true;
                }
            }
            else
            {
                // Example: a selector that evaluates to LEGION matches only targets whose Tribe is
                // LEGION, and ALL matches any target.
                int tagArg = (int)tag.EvalArg(parser, tagOwner, playPtn, query, tagTarget);
                switch ((AIScriptTokenArgType)tagArg)
                {
                    case AIScriptTokenArgType.ALL:
                        matched = true;
                        break;
                    case AIScriptTokenArgType.UNIT:
                        matched = tagTarget.IsUnit;
                        break;
                    case AIScriptTokenArgType.SPELL:
                        matched = tagTarget.IsSpell;
                        break;
                    case AIScriptTokenArgType.SPELL_CHARGE_CARD:
                        matched = tagTarget.HasSpellCharge;
                        break;
                    case AIScriptTokenArgType.FIELD:
                        matched = tagTarget.IsField;
                        break;
                    case AIScriptTokenArgType.CHANT_FIELD:
                        matched = tagTarget.IsChantField;
                        break;
                    case AIScriptTokenArgType.LEGION:
                        matched = (tagTarget.Tribe == CardBasePrm.TribeType.LEGION);
                        break;
                    case AIScriptTokenArgType.LORD:
                        matched = (tagTarget.Tribe == CardBasePrm.TribeType.LORD);
                        break;
                    case AIScriptTokenArgType.WHITE_RITUAL:
                        matched = (tagTarget.Tribe == CardBasePrm.TribeType.WHITE_RITUAL);
                        break;
                    default:
                        break;
                }
            }
            if (matched)
            {
                // Example: with selector UNIT and an amount that evaluates to 30, a unit target
                // returns 30 and a spell target returns 0.
                bonus += tag.EvalArg(parser, tagOwner, playPtn, query, tagTarget, 1);
            }
            return bonus;
        }
    }
}
