/*
 * Turns space-separated AI script text into tokens, reorders infix token lists into reverse Polish
 * order, and evaluates that order on a stack into a float for a given owner card, target card,
 * play pattern and AIParamQuery. Text flows from _SplitToToken through _ConvertWordToToken into
 * _ConvertExprToIPolish and then _CalcIPolishExpr. ConvertExprToPolish stops after reordering so
 * the list can be stored and evaluated later with ParsePolish, while ParseExpr and ParseCondition
 * run the whole path on each call. Variable tokens become numbers only during evaluation, by
 * reading the query and cards, so a stored list gives current values each time. Comparisons and
 * flags produce 1 or 0, and conditions treat any result above 0 as true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Wizard
{
    /// <summary>
    /// Its only fields are the two static tables below; the instance methods ParseExpr and
    /// ParseCondition read no instance state and only call static helpers.
    /// </summary>
    public class AIScriptParser {
        /// <summary>
        /// AIスクリプトの優先順位設定
        /// </summary>
        private static Dictionary<string, int> dicMathPriority = new Dictionary<string, int>()
        {
            { "+", 1 },
            { "-", 1 },
            { "*", 2 },
            { "/", 2 },
            { "(", 3 },
            { ")", 10 },
            { ",", 10 },
            { ">", 0 },
            { ">=", 0 },
            { "<", 0 },
            { "<=", 0 },
            { "==", 0 },
            { "max", 4 },
            { "min", 4 },
            { "|", 4 },
        };

        /// <summary>
        /// Maps each function word to a count equal to the argument count _ConvertWordToToken gives
        /// that word's function token: 2 for EVAL_RANDOM_MULTI_DAMAGE and POW, 1 for the other
        /// entries.
        /// </summary>
        private static Dictionary<string, int> dicFunc = new Dictionary<string, int>()
        {
            { "MEMBER_NUM", 1 },
            { "INPLAY_COUNT", 1 },
            { "INPLAY_ATTACKABLE_COUNT", 1 },
            { "HAND_COUNT", 1 },
            { "CLASS_DAMAGE", 1 },
            { "EVAL_RANDOM_MULTI_DAMAGE", 2 },
            { "EVAL_DAMAGE", 1 },
            { "FORCED_EXCHANGE", 1 },
            { "LIFE_M", 1 },
            { "FACTORIAL", 1 },
            { "POW", 2 },
        };


        /// <summary>
        /// 中置記法の数式を逆ポーランド記法に置き換える
        /// </summary>
        public static List<AIScriptToken> ConvertExprToPolish(string expr) {
            /// 式がなしならnullを返す
            if (expr == string.Empty) {
                // Only the exact empty string is caught here; a string of spaces passes on, yields
                // no tokens, and the next check turns that into null as well.
                return null;
            }

            /// 式を解析
            List<AIScriptToken> ltExpr = _SplitToToken(expr);

            // Words that _ConvertWordToToken cannot read are dropped rather than reported, so text
            // made only of unknown words also ends here with null.
            if (ltExpr == null || ltExpr.Count <= 0) {
                return null;
            }

            // 式がひとつだけで、式が数値だったら変換せずに返す
            if (ltExpr.Count == 1 && ltExpr[0].Type == AIScriptTokenType.NUM) {
                // A lone number needs no reordering; ParsePolish and _CalcExpr take the same
                // shortcut and read its Value directly.
                return ltExpr;
            }

            /// 逆ポーランド記法に置き換え
            List<AIScriptToken> ltiPolish = _ConvertExprToIPolish(ltExpr);
            // The returned list can be stored and evaluated many times through ParsePolish,
            // because variable tokens in it are only resolved during evaluation.
            return ltiPolish;
        }

        /// <summary>
        /// 逆ポーランド記法になっている式リストをパースする
        /// </summary>
        public static float ParsePolish(List<AIScriptToken> iPolish, BattleCardBase tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget = null) {
            // Null or empty lists evaluate to 0, so passing on a null result from
            // ConvertExprToPolish gives 0.
            if (iPolish == null || iPolish.Count <= 0) {
                return 0f;
            }
            // Without an explicit target, LIFE_M ( TAG_TARGET ) reads the owner's own Life.
            if (tagTarget == null) {
                tagTarget = tagOwner;
            }
            // A null play pattern falls back to the AI's current best pattern, which
            // SETTING_MEMBER_NUM, REST_PP, PLAYPTN_NUM and the member functions then read.
            if (playPtn == null) {
                playPtn = query.enemyAI.bestPlayPtn;
            }
            if (iPolish.Count == 1 && iPolish[0].Type == AIScriptTokenType.NUM) {
                return iPolish[0].Value;
            }
            // virtualCard is null for a real card, so OWN_ATK and OWN_LIFE read the card's own Atk
            // and Life.
            return _CalcIPolishExpr(iPolish, playPtn, query, tagOwner, tagTarget, null);
        }

        /// <summary>
        /// 逆ポーランド記法になっている式リストをパースする(仮想Card用)
        /// </summary>
        public static float ParsePolish(List<AIScriptToken> iPolish, AIVirtualCard tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget = null) {
            if (iPolish == null || iPolish.Count <= 0) {
                return 0f;
            }
            if (tagTarget == null) {
                // The target defaults to the real card the virtual card was made from, not to the
                // virtual card.
                tagTarget = tagOwner.originCard;
            }
            if (playPtn == null) {
                playPtn = query.enemyAI.bestPlayPtn;
            }
            if (iPolish.Count == 1 && iPolish[0].Type == AIScriptTokenType.NUM) {
                return iPolish[0].Value;
            }
            // The origin card is passed as owner for owner-based reads such as CHANT_COUNT and
            // OWN_COST, while the virtual card is also passed so OWN_ATK and OWN_LIFE take its
            // attack and life and OWN_EVO_ATK and OWN_EVO_LIFE hand it to the query.
            return _CalcIPolishExpr(iPolish, playPtn, query, tagOwner.originCard, tagTarget, tagOwner);
        }

        /// <summary>
        /// 中置記法の式を計算
        /// </summary>
        public float ParseExpr(string expr, BattleCardBase tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget = null) {
            // Unlike ParsePolish, this overload leaves a null playPtn as null, and it tokenizes
            // and reorders the text again on every call instead of reusing a stored list.
            if (expr == string.Empty) {
                return 0f;
            }
            if (tagTarget == null) {
                tagTarget = tagOwner;
            }
            List<AIScriptToken> ltExpr = _SplitToToken(expr);
            // Text with no readable words gives an empty token list, which _CalcExpr turns into 0.
            return _CalcExpr(ltExpr, playPtn, query, tagOwner, tagTarget, null);
        }

        /// <summary>
        /// 中置記法の式を計算(仮想Card用)
        /// </summary>
        public float ParseExpr(string expr, AIVirtualCard tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget = null) {
            if (expr == string.Empty) {
                return 0;
            }
            if (tagTarget == null) {
                tagTarget = tagOwner.originCard;
            }
            List<AIScriptToken> ltExpr = _SplitToToken(expr);
            // Same owner split as the virtual ParsePolish: origin card for card reads, virtual
            // card for its own attack and life.
            return _CalcExpr(ltExpr, playPtn, query, tagOwner.originCard, tagTarget, tagOwner);
        }

        public static int ParseID(string expr)
        {
            // The pattern needs at least one character after the '@', so a bare "@" is rejected
            // here.
            if(System.Text.RegularExpressions.Regex.IsMatch(expr, @"^@."))
            {
                // Takes the text from the first character that is not '@' to the end, so all
                // leading '@' characters are skipped: "@@5" gives "5".
                string value = System.Text.RegularExpressions.Regex.Match(expr, @"[^@].*").Value;
                int id = 0;
                if(int.TryParse( value, out id))
                {
                    return id;
                }
            }
            return 0;
        }

        /// <summary>
        /// 条件式のパース
        /// </summary>
        public bool ParseCondition(string condition, BattleCardBase tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget) {
            // An empty condition counts as met.
            if (condition == string.Empty) {
                return true;
            }
            // '&' joins sub-expressions that must all be above 0; e.g. "NOW_TURN >= 3 & HAND_NUM >
            // 0" becomes two parts, and the spaces left at their edges become empty words that the
            // tokenizer drops.
            string[] ltEachCondition = condition.Split('&');

            foreach (string eachCondition in ltEachCondition) {
                float result = this.ParseExpr(eachCondition, tagOwner, playPtn, query, tagTarget);
                // Checking stops at the first part that is 0 or less, so later parts are not
                // evaluated. An empty part, as left by "a && b" or a trailing '&', evaluates to 0
                // and so fails the whole condition.
                if (result <= 0f) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 条件式のパース(仮想Card用)
        /// </summary>
        public bool ParseCondition(string condition, AIVirtualCard tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget) {
            // Same rules as the overload above; each part goes to the virtual-card ParseExpr, so
            // the virtual card's attack and life are used where that overload reads them.
            if (condition == string.Empty) {
                return true;
            }
            string[] ltEachCondition = condition.Split('&');

            foreach (string eachCondition in ltEachCondition) {
                float result = this.ParseExpr(eachCondition, tagOwner, playPtn, query, tagTarget);
                if (result <= 0f) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// int値に変換する汎用関数
        /// </summary>
        public static int ParseInt(string num) {
            // Empty text gives 0 without a parse attempt; any other failure, such as non-digits, a
            // value outside int range or null, is caught below and also gives 0, so a real 0
            // cannot be told apart from a failed parse.
            if (num == string.Empty) {
                return 0;
            }
            try {
                return int.Parse(num);
            }
            catch (Exception) {
                return 0;
            }
        }

        /// <summary>
        /// float値に変換する汎用関数
        /// </summary>
        public static float ParseFloat(string num) {
            // Same rules as ParseInt: empty text and every parse exception give 0f. float.Parse
            // reads the text with the current culture's number format.
            if (num == string.Empty) {
                return 0f;
            }
            try {
                return float.Parse(num);
            }
            catch (Exception) {
                return 0f;
            }
        }

        /// <summary>
        /// 中置記法の式を計算
        /// </summary>
        private static float _CalcExpr(List<AIScriptToken> expr, IList<int> playPtn, AIParamQuery query, BattleCardBase tagOwner, BattleCardBase tagTarget, AIVirtualCard virtualCard) {
            // _SplitToToken always returns a list, possibly empty, so this count check covers text
            // with no readable words.
            if (expr.Count <= 0) {
                return 0f;
            }
            // 式がひとつだけで、式が数値だったら変換せずに返す
            if (expr.Count == 1 && expr[0].Type == AIScriptTokenType.NUM) {
                return expr[0].Value;
            }

            // Reordering happens here on every call; text evaluated often can instead be converted
            // once with ConvertExprToPolish and evaluated with ParsePolish.
            List<AIScriptToken> iPolish = _ConvertExprToIPolish(expr);

            return _CalcIPolishExpr(iPolish, playPtn, query, tagOwner, tagTarget, virtualCard);
        }

        /// <summary>
        /// 逆ポーランド記法の式を計算
        /// </summary>
        private static float _CalcIPolishExpr(List<AIScriptToken> expr, IList<int> playPtn, AIParamQuery query, BattleCardBase tagOwner, BattleCardBase tagTarget, AIVirtualCard virtualCard) {
            // Walks the reverse Polish list left to right: operands are pushed, and each function
            // or operator pops its inputs and pushes one number token, so a balanced list leaves
            // exactly one token.
            Stack<AIScriptToken> stackTotal = new Stack<AIScriptToken>();

            foreach (AIScriptToken token in expr) {
                // スタックに積むだけのトークンならスタックに積む
                if (token.Type == AIScriptTokenType.NUM || token.Type == AIScriptTokenType.ARG || token.Type == AIScriptTokenType.ID) {
                    // ARG and ID tokens are not numbers themselves; they wait on the stack until a
                    // function token pops them and reads their Value or Int_Value.
                    stackTotal.Push(token);
                    continue;
                }
                // 変数トークンなら数値トークンに変換して積む
                if (token.Type == AIScriptTokenType.VARIABLE) {
                    // Variables are read here, at evaluation time, against tagOwner, the play
                    // pattern and the query, not when the list is built.
                    AIScriptToken newToken = _ConvertVariableTokenToPrimitiveToken(token, tagOwner, playPtn, query, virtualCard);
                    // A variable type the converter does not handle yields null, and then nothing
                    // is pushed for it.
                    if (newToken == null) {
                        continue;
                    }
                    stackTotal.Push(newToken);
                    continue;
                }

                // 関数トークンなら計算して積み直す
                if (token.Type == AIScriptTokenType.FUNC) {
                    // MEMBER_NUM, CLASS_DAMAGE, EVAL_DAMAGE, FORCED_EXCHANGE, LIFE and FACTORIAL
                    // each pop exactly one argument, regardless of the count stored in the token.
                    switch (token.FuncType) {
                        case AIScriptTokenFuncType.MEMBER_NUM:
                            {
                                AIScriptToken arg = stackTotal.Pop();
                                int cardNum = _FuncMemberNum(arg, playPtn, query);
                                stackTotal.Push(new AIScriptToken(cardNum));
                                break;
                            }
                        case AIScriptTokenFuncType.CLASS_DAMAGE:
                            {
                                AIScriptToken arg = stackTotal.Pop();
                                float damage = _FuncClassDamage(arg, playPtn, query);
                                stackTotal.Push(new AIScriptToken(damage));
                                break;
                            }
                        case AIScriptTokenFuncType.EVAL_DAMAGE:
                            {
                                AIScriptToken arg = stackTotal.Pop();
                                float damage = _FuncEvalDamage(arg, playPtn, query);
                                stackTotal.Push(new AIScriptToken(damage));
                                break;
                            }
                        case AIScriptTokenFuncType.INPLAY_COUNT:
                        case AIScriptTokenFuncType.INPLAY_COUNT_E:
                        case AIScriptTokenFuncType.INPLAY_ATTACKABLE_COUNT:
                        case AIScriptTokenFuncType.HAND_COUNT:
                        case AIScriptTokenFuncType.EVAL_RANDOM_MULTI_DAMAGE:
                        case AIScriptTokenFuncType.POW:
                            {
                                // For this group the token's Value is read as the argument count,
                                // and arguments are popped last-first: for POW ( 2 , 3 ),
                                // reordered to 2 3 POW, argList[0] is 3 and argList[1] is 2, and
                                // _FuncScriptToken relies on that reversed order.
                                int argNum = (int)token.Value;
                                IList<AIScriptToken> argList = new List<AIScriptToken>();
                                for (int i = 0; i < argNum; i++) {
                                    AIScriptToken arg = stackTotal.Pop();
                                    argList.Add(arg);
                                }
                                stackTotal.Push(_FuncScriptToken(argList, token, query, playPtn, tagOwner, tagTarget));
                                break;
                            }
                        case AIScriptTokenFuncType.FORCED_EXCHANGE:
                            {
                                AIScriptToken arg = stackTotal.Pop();
                                float damage = _FuncForcedExchange(arg, query);
                                stackTotal.Push(new AIScriptToken(damage));
                                break;
                            }
                        case AIScriptTokenFuncType.LIFE:
                            {
                                AIScriptToken arg = stackTotal.Pop();
                                // LIFE_M reads Life from the target, the ally class or the enemy
                                // class according to its argument; any other argument gives -1.
                                int life = _FuncGetLife(arg, query, tagOwner, tagTarget);
                                stackTotal.Push(new AIScriptToken(life));
                                break;
                            }
                        case AIScriptTokenFuncType.FACTORIAL:
                            {
                                AIScriptToken arg = stackTotal.Pop();
                                // The argument is truncated to an int before the query's Factorial
                                // is called, so 3.7 is treated as 3.
                                int factrl = query.Factorial((int)arg.Value);
                                stackTotal.Push(new AIScriptToken(factrl));
                                break;
                            }
                    }

                    // Function tokens never fall through to the binary operator code below.
                    continue;
                }

                // 演算トークンなら計算して積み直す
                float arg2 = stackTotal.Pop().Value;
                // The right operand was popped first on the line above, so this pop yields the
                // left one: "5 - 2" becomes 5 2 - and pushes 5 - 2 = 3, not -3.
                float arg1 = stackTotal.Pop().Value;

                switch (token.Type) {
                    case AIScriptTokenType.PLUS:
                        stackTotal.Push(new AIScriptToken(arg1 + arg2));
                        break;
                    case AIScriptTokenType.MINUS:
                        stackTotal.Push(new AIScriptToken(arg1 - arg2));
                        break;
                    case AIScriptTokenType.MULTI:
                        stackTotal.Push(new AIScriptToken(arg1 * arg2));
                        break;
                    case AIScriptTokenType.DIV:
                        // Float division: a zero divisor does not throw but gives infinity or NaN,
                        // which then flows into any later comparison.
                        stackTotal.Push(new AIScriptToken(arg1 / arg2));
                        break;
                    case AIScriptTokenType.MORE_THAN:
                        // Comparisons push 1 for true and 0 for false, so their results can feed
                        // '|' or be tested by ParseCondition's above-zero check.
                        stackTotal.Push(new AIScriptToken(arg1 > arg2 ? 1f : 0f));
                        break;
                    case AIScriptTokenType.MORE_EQUAL:
                        stackTotal.Push(new AIScriptToken(arg1 >= arg2 ? 1f : 0f));
                        break;
                    case AIScriptTokenType.LESS_THAN:
                        stackTotal.Push(new AIScriptToken(arg1 < arg2 ? 1f : 0f));
                        break;
                    case AIScriptTokenType.LESS_EQUAL:
                        stackTotal.Push(new AIScriptToken(arg1 <= arg2 ? 1f : 0f));
                        break;
                    case AIScriptTokenType.EQUAL:
                        stackTotal.Push(new AIScriptToken(arg1 == arg2 ? 1f : 0f));
                        break;
                    case AIScriptTokenType.MAX:
                        stackTotal.Push(new AIScriptToken(Mathf.Max(arg1, arg2)));
                        break;
                    case AIScriptTokenType.MIN:
                        stackTotal.Push(new AIScriptToken(Mathf.Min(arg1, arg2)));
                        break;
                    case AIScriptTokenType.OR:
                        // '|' is an or on positivity: 2 | -1 gives 1, while 0 | -3 gives 0.
                        stackTotal.Push(new AIScriptToken((arg1 > 0f || arg2 > 0f) ? 1f : 0f));
                        break;
                }
            }

            // ありえないけど計算した後にトークンが一個じゃなかったら0を返しとく
            if (stackTotal.Count > 1 || stackTotal.Count <= 0) {
                // Leftover or missing values, from a list whose operators and operands do not
                // balance, give 0 instead of a partial result.
                return 0f;
            }
            // ここまで正常に来たら計算結果を返す
            return stackTotal.Pop().Value;
        }

        /// <summary>
        /// 変数トークンを数値トークンに変換する
        /// </summary>
        private static AIScriptToken _ConvertVariableTokenToPrimitiveToken(AIScriptToken token, BattleCardBase actCard, IList<int> playPtn, AIParamQuery query, AIVirtualCard virtualActCard = null) {
            // Resolves one variable into a number token. actCard is the owner card (the origin
            // card for virtual cards), not the target; flag variables give 1 or 0; a type not
            // listed returns null.
            switch (token.VariableType) {
                case AIScriptTokenVariableType.NOW_TURN:
                    return new AIScriptToken(query.enemyAI.TurnCount);
                case AIScriptTokenVariableType.CHANT_COUNT:
                    // CHANT_COUNT, SPELL_CHARGE and OWN_COST read actCard directly, so for virtual
                    // cards they report the origin card's values.
                    return new AIScriptToken(actCard.ChantCount);
                case AIScriptTokenVariableType.SETTING_MEMBER_NUM:
                    return new AIScriptToken(query.ChantSettingCount(playPtn));
                case AIScriptTokenVariableType.BANISH_MAX:
                    return new AIScriptToken(query.EvalBanishCard(actCard, false, false, playPtn));
                case AIScriptTokenVariableType.NECRO_BANISH_MAX:
                    return new AIScriptToken(query.EvalBanishCard(actCard, false, true, playPtn));
                case AIScriptTokenVariableType.EVO_BANISH_MAX:
                    return new AIScriptToken(query.EvalBanishCard(actCard, true, false, playPtn));
                case AIScriptTokenVariableType.HEAL_MAX:
                    return new AIScriptToken(query.EvalHealMax(actCard));
                case AIScriptTokenVariableType.UNIT_TOTAL_DAMAGE:
                    return new AIScriptToken(query.CalcAllyUnitTotalDamage());
                case AIScriptTokenVariableType.SPELL_NUM_HANDPTN:
                    return new AIScriptToken(query.GetHandPtnSpellChargeNum(actCard, playPtn));
                case AIScriptTokenVariableType.SPELL_CHARGE:
                    return new AIScriptToken(actCard.SpellChargeCount);
                case AIScriptTokenVariableType.FIELD_SPACE:
                    return new AIScriptToken(query.GetPredictiveAllyFieldSpace());
                case AIScriptTokenVariableType.MEMBER_UNIT_MIN:
                    return new AIScriptToken(query.GetMemberMinValue(playPtn));
                case AIScriptTokenVariableType.MEMBER_UNIT_MAX:
                    return new AIScriptToken(query.GetMemberMaxValue(playPtn));
                case AIScriptTokenVariableType.ALLY_UNIT_MIN:
                    return new AIScriptToken(query.CalcMinAllyUnitValue());
                case AIScriptTokenVariableType.ALLY_UNIT_MAX:
                    return new AIScriptToken(query.CalcMaxAllyUnitValue());
                case AIScriptTokenVariableType.ALLY_ATTACKABLE_MIN:
                    return new AIScriptToken(query.CalcMinAllyAttackableUnitValue());
                case AIScriptTokenVariableType.ALLY_ATTACKABLE_ATK_MAX:
                    return new AIScriptToken(query.CalcMaxAllyAttackableUnitAttack());
                case AIScriptTokenVariableType.ALLY_NON_ATTACKABLE_ATK_MAX:
                    return new AIScriptToken(query.CalcMaxAllyNonAttackableUnitAttack());
                case AIScriptTokenVariableType.ENEMY_UNIT_MIN:
                    return new AIScriptToken(query.CalcMinEnemyUnitValue());
                case AIScriptTokenVariableType.ENEMY_UNIT_MAX:
                    return new AIScriptToken(query.CalcMaxEnemyUnitValue());
                case AIScriptTokenVariableType.LIFE:
                    // LIFE reads the ally class's player data, unlike LIFE_M ( ALLY_CLASS ), which
                    // reads Class.Life.
                    return new AIScriptToken(query.enemyAI.ALLY.Class.PlayerData.GetLife());
                case AIScriptTokenVariableType.HAND_NUM:
                    return new AIScriptToken(query.enemyAI.ALLY.HandCardList.Count);
                case AIScriptTokenVariableType.HAND_COUNT_E:
                    return new AIScriptToken(query.enemyAI.OPPONENT.HandCardList.Count);
                case AIScriptTokenVariableType.PLAYPTN_NUM:
                    // Counts both the cards in the pattern and those already played, e.g. 2 in the
                    // pattern plus 1 played gives 3.
                    return new AIScriptToken(playPtn.Count + query.enemyAI.PlayedCount);
                case AIScriptTokenVariableType.MEMBER_MAX_ATK:
                    return new AIScriptToken(query.GetMemberMaxAtk(playPtn));
                case AIScriptTokenVariableType.GRAVE_COUNT:
                    return new AIScriptToken(query.GetSelfGraveCount(actCard));
                case AIScriptTokenVariableType.GRAVE_COUNT_E:
                    return new AIScriptToken(query.GetOpponentGraveCount(actCard));
                case AIScriptTokenVariableType.PLAYED_COUNT:
                    return new AIScriptToken(query.enemyAI.PlayedCount);
                case AIScriptTokenVariableType.ALLY_MAX_PP:
                    return new AIScriptToken(query.GetAllyMaxPp());
                case AIScriptTokenVariableType.ENEMY_MAX_PP:
                    return new AIScriptToken(query.GetOpponentMaxPp());
                case AIScriptTokenVariableType.REST_PP:
                    return new AIScriptToken(query.CalcProspectedRemainingPP(playPtn));
                case AIScriptTokenVariableType.ALLY_EP:
                    return new AIScriptToken(query.GetAllyEp());
                case AIScriptTokenVariableType.ENEMY_EP:
                    return new AIScriptToken(query.GetOpponentEp());
                case AIScriptTokenVariableType.OWN_ATK:
                    // When a virtual card is given, its attack and life replace the real card's
                    // values for OWN_ATK and OWN_LIFE.
                    return new AIScriptToken(virtualActCard == null ? actCard.Atk : virtualActCard.attack);
                case AIScriptTokenVariableType.OWN_EVO_ATK:
                    return new AIScriptToken(query.GetEvoAtk(actCard, virtualActCard));
                case AIScriptTokenVariableType.OWN_LIFE:
                    return new AIScriptToken(virtualActCard == null ? actCard.Life : virtualActCard.life);
                case AIScriptTokenVariableType.OWN_EVO_LIFE:
                    return new AIScriptToken(query.GetEvoLife(actCard, virtualActCard));
                case AIScriptTokenVariableType.OWN_COST:
                    return new AIScriptToken(actCard.Cost);
                case AIScriptTokenVariableType.COUNTER_LOSS_MAX:
                    return new AIScriptToken(query.EvalCounterMaxLoss());
                case AIScriptTokenVariableType.IS_EVO_TURN:
                    // True once the ally's evolve wait count has reached 0 or gone below it.
                    return new AIScriptToken(query.enemyAI.ALLY.EvolveWaitTurnCount <= 0 ? 1f : 0f);
                case AIScriptTokenVariableType.IS_EVO_UNIT:
                    return new AIScriptToken(query.IsAbleEvoCard(actCard, true) ? 1f : 0f);
                case AIScriptTokenVariableType.IS_F_ADV:
                    // A FieldAdvantage of exactly 0 counts as an advantage here, so IS_F_ADV and
                    // IS_F_DISADV are always opposite.
                    return new AIScriptToken(query.enemyAI.FieldAdvantage >= 0 ? 1f : 0f);
                case AIScriptTokenVariableType.IS_F_DISADV:
                    return new AIScriptToken(query.enemyAI.FieldAdvantage < 0 ? 1f : 0f);
                case AIScriptTokenVariableType.IS_AWAKE:
                    return new AIScriptToken(SkillConditionAwake.IsAwake(query.enemyAI.ALLY.PpTotal) ? 1f : 0f);
                case AIScriptTokenVariableType.IS_BERSERK:
                    // IS_BERSERK passes null and IS_TO_BE_BERSERK passes the play pattern to the
                    // same query, so the two differ only in that argument.
                    return new AIScriptToken(query.Tag_IsToBeBerserk(null) ? 1f : 0f);
                case AIScriptTokenVariableType.IS_TO_BE_BERSERK:
                    return new AIScriptToken(query.Tag_IsToBeBerserk(playPtn) ? 1f : 0f);
                case AIScriptTokenVariableType.IS_ON_FIELD:
                    // IS_ON_FIELD and IS_IN_HAND look only at the ally's field and hand, so an
                    // opponent's card gives 0 for both.
                    return new AIScriptToken(query.enemyAI.ALLY.InPlayCards.Contains(actCard) ? 1f : 0f);
                case AIScriptTokenVariableType.IS_IN_HAND:
                    return new AIScriptToken(query.enemyAI.ALLY.HandCardList.Contains(actCard) ? 1f : 0f);
                case AIScriptTokenVariableType.IS_OWNER_TURN:
                    return new AIScriptToken(actCard.IsSelfTurn ? 1f : 0f);
                case AIScriptTokenVariableType.IS_ALLY:
                    // IS_ALLY is the negation of IS_ENEMY: a card counts as ally whenever
                    // IsOpponentCard is false.
                    return new AIScriptToken(query.enemyAI.IsOpponentCard(actCard) ? 0f : 1f);
                case AIScriptTokenVariableType.IS_ENEMY:
                    return new AIScriptToken(query.enemyAI.IsOpponentCard(actCard) ? 1f : 0f);
                default:
                    // Returning null makes _CalcIPolishExpr skip the token.
                    return null;
            }
        }

        /// <summary>
        /// 中置記法を逆ポーランド記法に変換する
        /// </summary>
        private static List<AIScriptToken> _ConvertExprToIPolish(List<AIScriptToken> expr) {
            // Builds an output list and an operator stack; commas and right brackets are never
            // written out, they only decide when stacked tokens move to the output.
            List<AIScriptToken> retPolish = new List<AIScriptToken>();
            Stack<AIScriptToken> stackOprtr = new Stack<AIScriptToken>();

            foreach (AIScriptToken token in expr) {
                // 対象の文字が数値・引数だったらListへ
                if (token.Type == AIScriptTokenType.NUM || token.Type == AIScriptTokenType.ARG) {
                    // Numbers and ARG words go straight to the output; every other kind, including
                    // variables, functions and ID tokens, goes through the priority branch at the
                    // end.
                    retPolish.Add(token);
                }
                // カンマだった場合
                else if (token.Type == AIScriptTokenType.COMMA) {
                    // 逆ポーランド記法となる配列へ代入し終わるか、演算記号の始め(括弧)までだったら中断
                    while (stackOprtr.Count > 0) {
                        // Moves stacked tokens to the output until the nearest '(' is found and
                        // removed; if none is left, the whole stack is emptied.
                        AIScriptToken polisher = stackOprtr.Pop();
                        if (polisher.Type == AIScriptTokenType.LEFT_BLACKET) {
                            break;
                        }
                        retPolish.Add(polisher);
                    }
                    // A fresh '(' replaces the one just removed so the next argument is closed off
                    // too and the final ')' still has a bracket to stop at. For POW ( 2 , 3 ) the
                    // output becomes 2 3 POW.
                    stackOprtr.Push(new AIScriptToken(AIScriptTokenType.LEFT_BLACKET));
                }
                // 演算記号の初め(括弧)だったらStackに入れる
                else if (token.Type == AIScriptTokenType.LEFT_BLACKET) {
                    // '(' is only stacked; it is dropped when a comma or ')' reaches it.
                    stackOprtr.Push(token);
                }
                // 演算記号の終わり(括弧)だったら
                else if (token.Type == AIScriptTokenType.RIGHT_BLACKET) {
                    // 逆ポーランド記法となる配列へ代入し終わるか、演算記号の始め(括弧)までだったら中断
                    while (stackOprtr.Count > 0) {
                        // Pops back to and drops the matching '('. A function pushed before its
                        // '(' stays below it, so it is written out only when later tokens or the
                        // final drain move it.
                        AIScriptToken polisher = stackOprtr.Pop();
                        if (polisher.Type == AIScriptTokenType.LEFT_BLACKET) {
                            break;
                        }
                        retPolish.Add(polisher);
                    }
                }
                // 演算記号もしくは関数だった場合
                else {
                    // スタック内になにもなかったらスタックに演算記号を追加
                    if (stackOprtr.Count <= 0) {
                        // With nothing stacked, the token is pushed without any comparison.
                        stackOprtr.Push(token);
                        continue;
                    }
                    // 先ほど演算記号Stackに追加した演算記号の優先順位を取得
                    AIScriptToken opfIndex = stackOprtr.Peek();
                    // Only the top of the stack is compared, using the Priority each token
                    // carries.
                    int popOperator = opfIndex.Priority;

                    // すでにStackにある演算記号の方が優先順位が低いか同じだったら次に解析する演算記号をStackに入れる
                    if (popOperator <= token.Priority) {
                        // An incoming token whose Priority is at least the top's is stacked above
                        // it and so is written out before it; with '*' ranked above '+', 1 + 2 * 3
                        // ends as 1 2 3 * +. Otherwise exactly one stacked token is written out
                        // before the new one is pushed, so 2 * 3 + 1 gives 2 3 * 1 +.
                        stackOprtr.Push(token);
                    }
                    // すでにStackにある演算記号の方が優先順位が高いだったら
                    else {
                        // 逆ポーランド記法となる配列へ代入
                        retPolish.Add(stackOprtr.Pop());

                        // 次に解析対象の演算記号StackにPush
                        stackOprtr.Push(token);
                    }
                }
            }

            // 逆ポーランド記法となる配列へ演算記号Stackの中身を移し終えるまで繰り返す
            while (stackOprtr.Count > 0) {
                // Whatever is still stacked, functions included, is written out in reverse order
                // of pushing.
                retPolish.Add(stackOprtr.Pop());
            }

            return retPolish;
        }

        #region--------------- 関数群 ---------------
        /// <summary>
        /// MEMBER_NUMの関数
        /// </summary>
        private static int _FuncMemberNum(AIScriptToken arg, IList<int> playPtn, AIParamQuery query) {
            // Counts cards in the play pattern or on the field by ID or by argument kind, capped
            // at 5; an argument matching no case leaves 0.
            int num = 0;

            // profileIDを元に場にいるProfileを検索して、そのIcardを検索
            if (arg.Type == AIScriptTokenType.ID) {
                // An ID token carries its number in Int_Value; other tokens carry their argument
                // kind as a number in Value, which the switch below reads.
                int profileID = arg.Int_Value;
                num = query.GetMemberNumWithIdDesignation(profileID, playPtn);
            }

            int argType = (int)arg.Value;
            switch ((AIScriptTokenArgType)argType) {
                case AIScriptTokenArgType.LEGION:
                    num = query.GetMemberTribeNum(CardBasePrm.TribeType.LEGION, playPtn);
                    break;
                case AIScriptTokenArgType.LORD:
                    num = query.GetMemberTribeNum(CardBasePrm.TribeType.LORD, playPtn);
                    break;
                case AIScriptTokenArgType.WHITE_RITUAL:
                    num = query.GetMemberTribeNum(CardBasePrm.TribeType.WHITE_RITUAL, playPtn);
                    break;
                case AIScriptTokenArgType.ALL:
                    // ALL adds the cards in the play pattern to the cards already on the ally
                    // field.
                    num = playPtn.Count + query.enemyAI.ALLY.InPlayCards.Count();
                    break;
                case AIScriptTokenArgType.UNIT:
                    num = query.GetMemberUnitNum(playPtn);
                    break;
                case AIScriptTokenArgType.SPELL:
                    num = query.GetMemberSpellNum(playPtn);
                    break;
                case AIScriptTokenArgType.FIELD:
                    num = query.GetMemberFieldNum(playPtn);
                    break;
                case AIScriptTokenArgType.CHANT_FIELD:
                    num = query.GetMemberChantFieldNum(playPtn);
                    break;
            }
            // Any count above 5 is reported as 5, e.g. 4 in the pattern plus 3 on the field gives
            // 5, not 7.
            return Mathf.Min(num, 5);
        }

        /// <summary>
        /// INPLAY_COUNTの関数
        /// </summary>
        private static int _FuncInplayCount(AIScriptToken arg, AIParamQuery query, bool isAlly = true) {
            // profileIDを元に場にいるProfileを検索して、そのIcardを検索
            if (arg.Type == AIScriptTokenType.ID) {
                // ID arguments count cards with that ID; isAlly chooses the side, and is false
                // only for INPLAY_COUNT_E.
                return query.GetInplayCountWithIdDesignation(arg.Int_Value, isAlly);
            }

            // Other arguments pass their kind, read from Value, to the query.
            int argType = (int)arg.Value;
            int num = query.GetInPlayCount((AIScriptTokenArgType)argType, isAlly);
            return num;
        }

        /// <summary>
        /// INPLAY_ATTACKABLE_COUNTの関数
        /// </summary>
        private static int _FuncInplayAttackableCount(AIScriptToken arg, AIParamQuery query) {
            // profileIDを元に場にいるProfileを検索して、そのIcardを検索
            if (arg.Type == AIScriptTokenType.ID) {
                // ID arguments go to the query by ID; the kind branch below always passes true for
                // the ally side.
                return query.GetInplayAttackableCountWithID(arg.Int_Value);
            }

            int argType = (int)arg.Value;
            int num = query.GetInPlayAttackableCount((AIScriptTokenArgType)argType, true);
            return num;
        }

        /// <summary>
        /// HAND_COUNTの関数
        /// </summary>
        private static int _FuncHandCount(AIScriptToken arg, AIParamQuery query) {
            // profileIDを元に手札のProfileを検索して、そのIcardを検索
            if (arg.Type == AIScriptTokenType.ID) {
                // ID arguments count hand cards with that ID; other arguments are counted by kind.
                return query.GetHandCountWithIdDesignation(arg.Int_Value);
            }

            int argType = (int)arg.Value;
            int num = query.GetHandCount((AIScriptTokenArgType)argType);
            return num;
        }

        /// <summary>
        /// CLASS_DAMAGEの関数
        /// </summary>
        private static float _FuncClassDamage(AIScriptToken arg, IList<int> playPtn, AIParamQuery query) {
            // CLASS_DAMAGE, EVAL_DAMAGE and FORCED_EXCHANGE each truncate their argument to an int
            // and return the query's evaluation as it comes.
            return query.EvalClassDamage((int)arg.Value);
        }

        /// <summary>
        /// EVAL_DAMAGEの関数
        /// </summary>
        private static float _FuncEvalDamage(AIScriptToken arg, IList<int> playPtn, AIParamQuery query) {
            return query.EvalDamage((int)arg.Value);
        }

        /// <summary>
        /// FORCED_EXCHANGEの関数
        /// </summary>
        private static float _FuncForcedExchange(AIScriptToken arg, AIParamQuery query) {
            return query.EvalForcedExchange((int)arg.Value);
        }

        /// <summary>
        /// LIFE_Mの関数
        /// </summary>
        private static int _FuncGetLife(AIScriptToken arg, AIParamQuery query, BattleCardBase tagOwner, BattleCardBase tagTarget) {
            // Any kind other than the three below, such as KILLER, gives -1, which a script
            // comparison like "> 0" treats as false.
            int argType = (int)arg.Value;
            switch ((AIScriptTokenArgType)argType) {
                case AIScriptTokenArgType.TAG_TARGET:
                    return tagTarget.Life;
                case AIScriptTokenArgType.ALLY_CLASS:
                    return query.enemyAI.ALLY.Class.Life;
                case AIScriptTokenArgType.ENEMY_CLASS:
                    return query.enemyAI.OPPONENT.Class.Life;
            }

            return -1;
        }

        /// <summary>
        /// 生成したスクリプトトークンを返す関数
        /// </summary>
        private static AIScriptToken _FuncScriptToken(IList<AIScriptToken> argList, AIScriptToken funcToken, AIParamQuery query, IList<int> playPtn, BattleCardBase tagOwner, BattleCardBase tagTarget = null) {
            // A list whose length differs from the function's count gives 0; from _CalcIPolishExpr
            // the lengths match, because it pops exactly that many.
            if (argList.Count != (int)funcToken.Value) {
                return new AIScriptToken(0f);
            }

            switch (funcToken.FuncType) {
                case AIScriptTokenFuncType.POW: {
                    // argList is in reverse of the written order: for POW ( 2 , 3 ) the base 2 is
                    // at index 1 and the exponent 3 at index 0, giving 8.
                    float tagPow = argList.ElementAt(1).Value;
                    float pow = argList.ElementAt(0).Value;
                    float powRes = Mathf.Pow(tagPow, pow);
                    return new AIScriptToken(powRes);
                }
                case AIScriptTokenFuncType.EVAL_RANDOM_MULTI_DAMAGE: {
                    // Same reversal: in EVAL_RANDOM_MULTI_DAMAGE ( a , b ) the first written value
                    // a is the hit count and b the damage, both truncated to int and evaluated
                    // against the opponent's cards in play.
                    int hitNum = (int)argList.ElementAt(1).Value;
                    int damage = (int)argList.ElementAt(0).Value;
                    float num = query.EvalRandomDamageMultiTimes(hitNum, damage, query.enemyAI.OPPONENT.InPlayCards);
                    return new AIScriptToken(num);
                }
                case AIScriptTokenFuncType.INPLAY_COUNT: {
                    // The one-argument functions read their single argument at index 0.
                    int num = _FuncInplayCount(argList.ElementAt(0), query);
                    return new AIScriptToken(num);
                }
                case AIScriptTokenFuncType.INPLAY_COUNT_E: {
                    int num = _FuncInplayCount(argList.ElementAt(0), query, false);
                    return new AIScriptToken(num);
                }
                case AIScriptTokenFuncType.INPLAY_ATTACKABLE_COUNT: {
                    int num = _FuncInplayAttackableCount(argList.ElementAt(0), query);
                    return new AIScriptToken(num);
                }
                case AIScriptTokenFuncType.HAND_COUNT: {
                    int num = _FuncHandCount(argList.ElementAt(0), query);
                    return new AIScriptToken(num);
                }
                default: {
                    // A function type with no case here yields 0.
                    return new AIScriptToken(0f);
                }
            }
        }
        #endregion

        #region----------- 解析関連 -----------
        /// <summary>
        /// スペース区切りの文字列をトークンリストにする
        /// </summary>
        private static List<AIScriptToken> _SplitToToken(string text) {
            // Splits on single spaces, so every number, word, operator and bracket must stand
            // apart: "(1+2)" is one word that _ConvertWordToToken cannot read, and it is dropped.
            List<AIScriptToken> res = new List<AIScriptToken>();
            string[] spr = text.Split(' ');

            foreach (string word in spr) {
                AIScriptToken token = _ConvertWordToToken(word);
                // Unreadable words, and the empty words left by repeated spaces, become null and
                // are skipped without error.
                if (token != null) {
                    res.Add(token);
                }
            }
            return res;
        }

        /// <summary>
        /// スペース区切りの文字列をトークンへ変換する
        /// </summary>
        private static AIScriptToken _ConvertWordToToken(string word) {
            // Numbers are tried first, so a signed word like "-3" becomes the number -3, while a
            // lone "-" falls through to the minus operator.
            float retNum;
            bool isNum = float.TryParse(word, out retNum);

            if (isNum) {
                return new AIScriptToken(retNum);
            }

            // Matching is exact and case-sensitive: "max" and "min" must be lower case, while
            // variable, function and argument words are upper case.
            switch (word) {
                case "+":
                    return new AIScriptToken(AIScriptTokenType.PLUS);
                case "-":
                    return new AIScriptToken(AIScriptTokenType.MINUS);
                case "*":
                    return new AIScriptToken(AIScriptTokenType.MULTI);
                case "/":
                    return new AIScriptToken(AIScriptTokenType.DIV);
                case "(":
                    return new AIScriptToken(AIScriptTokenType.LEFT_BLACKET);
                case ")":
                    return new AIScriptToken(AIScriptTokenType.RIGHT_BLACKET);
                case ",":
                    return new AIScriptToken(AIScriptTokenType.COMMA);
                case ">":
                    return new AIScriptToken(AIScriptTokenType.MORE_THAN);
                case ">=":
                    return new AIScriptToken(AIScriptTokenType.MORE_EQUAL);
                case "<":
                    return new AIScriptToken(AIScriptTokenType.LESS_THAN);
                case "<=":
                    return new AIScriptToken(AIScriptTokenType.LESS_EQUAL);
                case "==":
                    return new AIScriptToken(AIScriptTokenType.EQUAL);
                case "max":
                    return new AIScriptToken(AIScriptTokenType.MAX);
                case "min":
                    return new AIScriptToken(AIScriptTokenType.MIN);
                case "|":
                    return new AIScriptToken(AIScriptTokenType.OR);

                // Variable words become tokens that _ConvertVariableTokenToPrimitiveToken resolves
                // later against the game state.
                case "NOW_TURN":
                    return new AIScriptToken(AIScriptTokenVariableType.NOW_TURN);
                case "CHANT_COUNT":
                    return new AIScriptToken(AIScriptTokenVariableType.CHANT_COUNT);
                case "SETTING_MEMBER_NUM":
                    return new AIScriptToken(AIScriptTokenVariableType.SETTING_MEMBER_NUM);
                case "BANISH_MAX":
                    return new AIScriptToken(AIScriptTokenVariableType.BANISH_MAX);
                case "NECRO_BANISH_MAX":
                    return new AIScriptToken(AIScriptTokenVariableType.NECRO_BANISH_MAX);
                case "EVO_BANISH_MAX":
                    return new AIScriptToken(AIScriptTokenVariableType.EVO_BANISH_MAX);
                case "HEAL_MAX":
                    return new AIScriptToken(AIScriptTokenVariableType.HEAL_MAX);
                case "UNIT_TOTAL_DAMAGE":
                    return new AIScriptToken(AIScriptTokenVariableType.UNIT_TOTAL_DAMAGE);
                case "SPELL_NUM_HANDPTN":
                    return new AIScriptToken(AIScriptTokenVariableType.SPELL_NUM_HANDPTN);
                case "SPELL_CHARGE":
                    return new AIScriptToken(AIScriptTokenVariableType.SPELL_CHARGE);
                case "FIELD_SPACE":
                    return new AIScriptToken(AIScriptTokenVariableType.FIELD_SPACE);
                case "MEMBER_UNIT_MIN":
                    return new AIScriptToken(AIScriptTokenVariableType.MEMBER_UNIT_MIN);
                case "MEMBER_UNIT_MAX":
                    return new AIScriptToken(AIScriptTokenVariableType.MEMBER_UNIT_MAX);
                case "ALLY_UNIT_MIN":
                    return new AIScriptToken(AIScriptTokenVariableType.ALLY_UNIT_MIN);
                case "ALLY_UNIT_MAX":
                    return new AIScriptToken(AIScriptTokenVariableType.ALLY_UNIT_MAX);
                case "ALLY_ATTACKABLE_MIN":
                    return new AIScriptToken(AIScriptTokenVariableType.ALLY_ATTACKABLE_MIN);
                case "ALLY_ATTACKABLE_ATK_MAX":
                    return new AIScriptToken(AIScriptTokenVariableType.ALLY_ATTACKABLE_ATK_MAX);
                case "ALLY_NON_ATTACKABLE_ATK_MAX":
                    return new AIScriptToken(AIScriptTokenVariableType.ALLY_NON_ATTACKABLE_ATK_MAX);
                case "ENEMY_UNIT_MIN":
                    return new AIScriptToken(AIScriptTokenVariableType.ENEMY_UNIT_MIN);
                case "ENEMY_UNIT_MAX":
                    return new AIScriptToken(AIScriptTokenVariableType.ENEMY_UNIT_MAX);
                case "LIFE":
                    return new AIScriptToken(AIScriptTokenVariableType.LIFE);
                case "HAND_NUM":
                    return new AIScriptToken(AIScriptTokenVariableType.HAND_NUM);
                case "HAND_COUNT_E":
                    return new AIScriptToken(AIScriptTokenVariableType.HAND_COUNT_E);
                case "PLAYPTN_NUM":
                    return new AIScriptToken(AIScriptTokenVariableType.PLAYPTN_NUM);
                case "MEMBER_MAX_ATK":
                    return new AIScriptToken(AIScriptTokenVariableType.MEMBER_MAX_ATK);
                case "GRAVE_COUNT":
                    return new AIScriptToken(AIScriptTokenVariableType.GRAVE_COUNT);
                case "GRAVE_COUNT_E":
                    return new AIScriptToken(AIScriptTokenVariableType.GRAVE_COUNT_E);
                case "PLAYED_COUNT":
                    return new AIScriptToken(AIScriptTokenVariableType.PLAYED_COUNT);
                case "ALLY_MAX_PP":
                    return new AIScriptToken(AIScriptTokenVariableType.ALLY_MAX_PP);
                case "ENEMY_MAX_PP":
                    return new AIScriptToken(AIScriptTokenVariableType.ENEMY_MAX_PP);
                case "REST_PP":
                    return new AIScriptToken(AIScriptTokenVariableType.REST_PP);
                case "ALLY_EP":
                    return new AIScriptToken(AIScriptTokenVariableType.ALLY_EP);
                case "ENEMY_EP":
                    return new AIScriptToken(AIScriptTokenVariableType.ENEMY_EP);
                case "OWN_ATK":
                    return new AIScriptToken(AIScriptTokenVariableType.OWN_ATK);
                case "OWN_EVO_ATK":
                    return new AIScriptToken(AIScriptTokenVariableType.OWN_EVO_ATK);
                case "OWN_LIFE":
                    return new AIScriptToken(AIScriptTokenVariableType.OWN_LIFE);
                case "OWN_EVO_LIFE":
                    return new AIScriptToken(AIScriptTokenVariableType.OWN_EVO_LIFE);
                case "OWN_COST":
                    return new AIScriptToken(AIScriptTokenVariableType.OWN_COST);
                case "COUNTER_LOSS_MAX":
                    return new AIScriptToken(AIScriptTokenVariableType.COUNTER_LOSS_MAX);
                case "IS_EVO_TURN":
                    return new AIScriptToken(AIScriptTokenVariableType.IS_EVO_TURN);
                case "IS_EVO_UNIT":
                    return new AIScriptToken(AIScriptTokenVariableType.IS_EVO_UNIT);
                case "IS_F_ADV":
                    return new AIScriptToken(AIScriptTokenVariableType.IS_F_ADV);
                case "IS_F_DISADV":
                    return new AIScriptToken(AIScriptTokenVariableType.IS_F_DISADV);
                case "IS_AWAKE":
                    return new AIScriptToken(AIScriptTokenVariableType.IS_AWAKE);
                case "IS_BERSERK":
                    return new AIScriptToken(AIScriptTokenVariableType.IS_BERSERK);
                case "IS_TO_BE_BERSERK":
                    return new AIScriptToken(AIScriptTokenVariableType.IS_TO_BE_BERSERK);
                case "IS_ON_FIELD":
                    return new AIScriptToken(AIScriptTokenVariableType.IS_ON_FIELD);
                case "IS_IN_HAND":
                    return new AIScriptToken(AIScriptTokenVariableType.IS_IN_HAND);
                case "IS_OWNER_TURN":
                    return new AIScriptToken(AIScriptTokenVariableType.IS_OWNER_TURN);
                case "IS_ALLY":
                    return new AIScriptToken(AIScriptTokenVariableType.IS_ALLY);
                case "IS_ENEMY":
                    return new AIScriptToken(AIScriptTokenVariableType.IS_ENEMY);


                // Function words carry the argument count that _CalcIPolishExpr and
                // _FuncScriptToken read back from Value.
                case "MEMBER_NUM":
                    return new AIScriptToken(AIScriptTokenFuncType.MEMBER_NUM, 1);
                case "INPLAY_COUNT":
                    return new AIScriptToken(AIScriptTokenFuncType.INPLAY_COUNT, 1);
                case "INPLAY_COUNT_E":
                    return new AIScriptToken(AIScriptTokenFuncType.INPLAY_COUNT_E, 1);
                case "INPLAY_ATTACKABLE_COUNT":
                    return new AIScriptToken(AIScriptTokenFuncType.INPLAY_ATTACKABLE_COUNT, 1);
                case "HAND_COUNT":
                    return new AIScriptToken(AIScriptTokenFuncType.HAND_COUNT, 1);
                case "CLASS_DAMAGE":
                    return new AIScriptToken(AIScriptTokenFuncType.CLASS_DAMAGE, 1);
                case "EVAL_RANDOM_MULTI_DAMAGE":
                    return new AIScriptToken(AIScriptTokenFuncType.EVAL_RANDOM_MULTI_DAMAGE, 2);
                case "EVAL_DAMAGE":
                    return new AIScriptToken(AIScriptTokenFuncType.EVAL_DAMAGE, 1);
                case "FORCED_EXCHANGE":
                    return new AIScriptToken(AIScriptTokenFuncType.FORCED_EXCHANGE, 1);
                case "LIFE_M":
                    // The script word LIFE_M maps to the LIFE function type; the plain word LIFE
                    // above is a separate variable.
                    return new AIScriptToken(AIScriptTokenFuncType.LIFE, 1);
                case "FACTORIAL":
                    return new AIScriptToken(AIScriptTokenFuncType.FACTORIAL, 1);
                case "POW":
                    return new AIScriptToken(AIScriptTokenFuncType.POW, 2);

                // Argument words name kinds that the functions read back through Value.
                case "LEGION":
                    return new AIScriptToken(AIScriptTokenArgType.LEGION);
                case "LORD":
                    return new AIScriptToken(AIScriptTokenArgType.LORD);
                case "WHITE_RITUAL":
                    return new AIScriptToken(AIScriptTokenArgType.WHITE_RITUAL);
                case "ALL":
                    return new AIScriptToken(AIScriptTokenArgType.ALL);
                case "UNIT":
                    return new AIScriptToken(AIScriptTokenArgType.UNIT);
                case "SPELL":
                    return new AIScriptToken(AIScriptTokenArgType.SPELL);
                case "SC_CARD":
                    // The word SC_CARD maps to the SPELL_CHARGE_CARD kind.
                    return new AIScriptToken(AIScriptTokenArgType.SPELL_CHARGE_CARD);
                case "FIELD":
                    return new AIScriptToken(AIScriptTokenArgType.FIELD);
                case "CHANT_FIELD":
                    return new AIScriptToken(AIScriptTokenArgType.CHANT_FIELD);
                case "ALLY_CLASS":
                    return new AIScriptToken(AIScriptTokenArgType.ALLY_CLASS);
                case "ENEMY_CLASS":
                    return new AIScriptToken(AIScriptTokenArgType.ENEMY_CLASS);
                case "TAG_TARGET":
                    return new AIScriptToken(AIScriptTokenArgType.TAG_TARGET);
                case "KILLER":
                    return new AIScriptToken(AIScriptTokenArgType.KILLER);
            }
            // ID を取得する変換
            if(System.Text.RegularExpressions.Regex.IsMatch(word, @"^@.*"))
            {
                // A word starting with '@' whose remaining text parses as an integer becomes an ID
                // token, e.g. "@42"; "@" alone or "@ab" returns null and is dropped.
                string value = System.Text.RegularExpressions.Regex.Match(word, @"[^@].*").Value;
                int id = 0;
                if(int.TryParse( value, out id))
                {
                    // The token is built from the text after the '@', not from the parsed int; the
                    // count functions read the number back through Int_Value.
                    return new AIScriptToken(value);
                }
            }

            // Anything else is unreadable and yields null, which _SplitToToken drops.
            return null;
        }
        #endregion
    }
}
