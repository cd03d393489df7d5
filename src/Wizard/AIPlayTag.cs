/*
 * Holds one scripted card-play tag for the computer player: a type taken from a fixed set of
 * strings, plus an argument expression and a condition expression. InitFromTextAsset must succeed
 * first. It parses both strings once into AIArgExpr and AIConditionExpr, and every later query
 * delegates to those objects. CheckCondition decides whether the tag applies. EvalArg computes a
 * value from the argument at a given index, and EvalID reads a card id or token from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 *  [カードプレイに付加するタグ。]
 *  [引数、プレイユニットについている条件。]
 */

namespace Wizard
{
    public class AIPlayTag
    {
        /// <summary>
        /// Set only by InitFromTextAsset; it stays at the enum default until a recognised type
        /// string arrives.
        /// </summary>
        public AIPlayTagType Type
        {
            get;
            private set;
        }
        private string arg; // 評価値
        private string condition;
        private AIArgExpr argExpr;
        private AIConditionExpr condExpr;
        /// <summary>
        /// Starts at -1, which EvalEmoteKey reports as 0.
        /// </summary>
        private int emoteKey = -1;

        public AIPlayTag()
        {
        }
        /// <summary>
        /// Matching is exact and case-sensitive: "spaceR" gives SpaceRequired, while "SpaceR" falls
        /// to default. An unknown type returns false before any field is written, so a rejected
        /// asset leaves both expressions null and the tag must not be queried.
        /// </summary>
        public bool InitFromTextAsset(AIPlayTagAsset asset)
        {
            switch (asset.Type)
            {
                case "playBonus":
                    Type = AIPlayTagType.PlayBonus;
                    break;
                case "fastEvo":
                    Type = AIPlayTagType.FastEvo;
                    break;
                case "evoBonus":
                    Type = AIPlayTagType.EvoBonus;
                    break;
                case "necroBonus":
                    Type = AIPlayTagType.NecroBonus;
                    break;
                case "metamorphoseBonus":
                    Type = AIPlayTagType.MetamorphoseBonus;
                    break;
                case "battleBonus":
                    Type = AIPlayTagType.BattleBonus;
                    break;
                case "priority":
                    Type = AIPlayTagType.Priority;
                    break;
                // "classAttackBonusE" keeps its E in the enum name, while "playSkipE" becomes
                // PlaySkipEnemy.
                case "classAttackBonusE":
                    Type = AIPlayTagType.ClassAttackBonusE;
                    break;
                case "grave":
                    Type = AIPlayTagType.Grave;
                    break;
                case "spaceR":
                    Type = AIPlayTagType.SpaceRequired;
                    break;
                case "evoSpaceR":
                    Type = AIPlayTagType.EvoSpaceRequired;
                    break;
                case "necroSpaceR":
                    Type = AIPlayTagType.NecroSpaceRequired;
                    break;
                case "costBonus":
                    Type = AIPlayTagType.CostBonus;
                    break;
                case "playLimit":
                    Type = AIPlayTagType.PlayLimit;
                    break;
                case "mlgKeep":
                    Type = AIPlayTagType.MulliganKeep;
                    break;
                case "mlgChange":
                    Type = AIPlayTagType.MulliganChange;
                    break;
                case "turnStartA":
                    Type = AIPlayTagType.TurnStartAttack;
                    break;
                case "handPlus":
                    Type = AIPlayTagType.HandPlus;
                    break;
                case "evoHandPlus":
                    Type = AIPlayTagType.EvoHandPlus;
                    break;
                case "oneCostK":
                    Type = AIPlayTagType.OneCostKeep;
                    break;
                case "noNormalEvo":
                    Type = AIPlayTagType.NoNormalEvo;
                    break;
                case "break":
                    Type = AIPlayTagType.Break;
                    break;
                case "playSkip":
                    Type = AIPlayTagType.PlaySkip;
                    break;
                case "playSkipE":
                    Type = AIPlayTagType.PlaySkipEnemy;
                    break;
                case "target":
                    Type = AIPlayTagType.Target;
                    break;
                case "ignoreTarget":
                    Type = AIPlayTagType.IgnoreTarget;
                    break;
                case "memBattleB":
                    Type = AIPlayTagType.MemberBattleBonus;
                    break;
                case "memPlayB":
                    Type = AIPlayTagType.MemberPlayBonus;
                    break;
                case "allyPlayB":
                    Type = AIPlayTagType.AllyPlayBonus;
                    break;
                case "forceTargetEvo":
                    Type = AIPlayTagType.ForceTargetEvo;
                    break;
                case "engagePreDmg":
                    Type = AIPlayTagType.EngagePreDamage;
                    break;
                case "engagePreDbf":
                    Type = AIPlayTagType.EngagePreDebuff;
                    break;
                case "breakFirst":
                    Type = AIPlayTagType.BreakFirst;
                    break;
                case "banishLossLimit":
                    Type = AIPlayTagType.BanishLossLimit;
                    break;
                case "doNotAttack":
                    Type = AIPlayTagType.DoNotAttack;
                    break;
                case "sneakCancelPenalty":
                    Type = AIPlayTagType.SneakCancelPenalty;
                    break;
                case "allySneakCancelPenalty":
                    Type = AIPlayTagType.AllySneakCancelPenalty;
                    break;
                case "bounceBonus":
                    Type = AIPlayTagType.BounceBonus;
                    break;
                case "emoOnPlay":
                    Type = AIPlayTagType.EmoteOnPlay;
                    break;
                case "emoOnEvo":
                    Type = AIPlayTagType.EmoteOnEvo;
                    break;
                case "emoOnAtk":
                    Type = AIPlayTagType.EmoteOnAtk;
                    break;
                case "emoOnDestroy":
                    Type = AIPlayTagType.EmoteOnDestroy;
                    break;
                case "emoOnReturn":
                    Type = AIPlayTagType.EmoteOnReturn;
                    break;
                case "emoOnTurnEnd":
                    Type = AIPlayTagType.EmoteOnTurnEnd;
                    break;
                default:
                    return false;
            }
            // The raw strings are kept next to the parsed forms; both expressions are built
            // straight from the asset values.
            arg = asset.Arg;
            condition = asset.Condition;
            argExpr = new AIArgExpr(asset.Arg);
            condExpr = new AIConditionExpr(asset.Condition);
            return true;
        }
        /// <summary>
        /// タグの条件判定を行う
        /// </summary>
        /// <returns>条件が真ならtrue</returns>
        public bool CheckCondition(AIScriptParser parser, BattleCardBase tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget = null)
        {
            // Passes the owner, play pattern, query and optional target through to the parsed
            // condition, which alone decides the result.
            return condExpr.CheckCondition(tagOwner, playPtn, query, tagTarget);
        }
        /// <summary>
        /// タグの評価値を評価して返す
        /// </summary>
        /// <param name="tagOwner">IDTARGETがあればプレイ時のカードのIDを返す。</param>
        /// <param name="tagTarget">プレイターゲット</param>
        /// <returns>計算されたタグ評価値</returns>
        public float EvalArg(AIScriptParser parser, BattleCardBase tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget = null, int index = 0)
        {
            // index chooses which argument of the expression to evaluate and defaults to 0;
            // EvalAllyPlayBonus, for example, reads index 1 for its bonus amount.
            return argExpr.EvalArg(index, tagOwner, playPtn, query, tagTarget);
        }


        /// <summary>
        /// タグの引数の数を取得する。
        /// [0]は名称タグなどに利用するattr。
        /// [1]以降はintまたはbool型の解釈可能な引数。
        /// </summary>
        /// <returns>タグの引数の数</returns>
        public int ArgCount
        {
            get
            {
                // Counts the arguments in the parsed expression, so it also requires a successful
                // InitFromTextAsset.
                return argExpr.Count;
            }
        }

        /// <summary>
        /// [0]がIDまたはIDTARGET、もしくはINTだった場合にそれを返す。
        /// </summary>
        /// <returns>IDTARGETか、ID(-1はinvalid)</returns>
        public int EvalID(int index = 0)
        {
            // AIComplicatedTagParser treats a result of 0 as "no card id" and then evaluates the
            // same argument as a token through EvalArg.
            return argExpr.EvalID(index);
        }

        public int EvalEmoteKey()
        {
            // Negative keys, including the initial -1, come out as 0, so callers always get a
            // non-negative value.
            if (emoteKey < 0)
            {
                return 0;
            }
            else
            {
                return emoteKey;
            }
        }
    }
}
