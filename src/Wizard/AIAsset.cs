/*
 * Keeps a registry of card data keyed by card ID, reads a policy row from a fixed column order,
 * and wraps script text as expressions that evaluate to numbers or yes/no answers. AIArgExpr
 * splits its text on ';' and AIConditionExpr splits on '&'. Each piece becomes an AIPolishExpr,
 * which converts its text once into a postfix list of AIScriptToken through AIScriptParser. Each
 * later evaluation hands that list to ParsePolish along with the owner card, play pattern, query
 * and optional target. A condition holds only when every piece evaluates above zero.
 */
using System.Collections;
using System.Collections.Generic;

namespace Wizard
{
	public class AIDeckData
	{
		/// <summary>
		/// Holds one entry per card ID; RegisterCardData refuses to add an ID that is already
		/// present.
		/// </summary>
		private Dictionary<int, AICardData> cardDic;

		public AIDeckData()
		{
			this.cardDic = new Dictionary<int, AICardData>();
		}
		public void Clear()
		{
			cardDic.Clear();
		}

		/// <summary>
		/// Returns the dictionary itself rather than a copy, so callers that add or remove entries
		/// change the registry directly.
		/// </summary>
		public Dictionary<int, AICardData> CardDic {
			get {
				return this.cardDic;
			}
		}

		/// <summary>
		/// If the ID is already present, this logs, keeps the existing entry and returns false;
		/// otherwise it wraps the asset in a new AICardData and returns true.
		/// </summary>
		public bool RegisterCardData(AICardDataAsset asset)
		{
			if (true == cardDic.ContainsKey(asset.CardID)) {
				Cute.Toolbox.DebugManager.Log("【AICommon】IDの多重登録", Cute.DebugManager.LOG_LEVEL.VERY_HIGH2);
				return false;
			}

			cardDic.Add(asset.CardID, new AICardData(asset));

			return true;
		}

		/**
		 * @brief カードデータの検索
		 * @param[in]	card_id	カードID
		 * @retval		カードデータ
		 */
		public AICardData SearchCardData(int card_id)
		{
			// Checking the key first means an unknown ID returns null instead of throwing
			// KeyNotFoundException.
			if (false == cardDic.ContainsKey(card_id))
				return null;

			return cardDic[card_id];
		}
	}

	public class AIPolicyDataAsset
	{
		/// <summary>
		/// Columns are read in the fixed order ID, Category, Priority, Type, Arg, Cond. Fewer than
		/// six columns throws IndexOutOfRangeException, and any extra columns are ignored.
		/// </summary>
		public AIPolicyDataAsset(string[] columns)
		{
			int item_index = 0;
			this.ID = AIScriptParser.ParseInt(columns[item_index++]);
			this.Category = columns[item_index++];
			this.Priority = AIScriptParser.ParseInt(columns[item_index++]);
			this.Type = columns[item_index++];
			this.Arg = columns[item_index++];
			this.Cond = columns[item_index++];
		}

		public int ID { get; private set; }
		public string Category { get; private set; }
		public int Priority { get; private set; }
		public string Type { get; private set; }
		public string Arg { get; private set; }
		public string Cond { get; private set; }
	}

	public class AIArgExpr
	{
		/// <summary>
		/// Stays null when the constructor gets an empty string; Count and both evaluators treat
		/// null as having no expressions.
		/// </summary>
		private List<AIPolishExpr> _exprList;

		/**
		 * @brief コンストラクタ
		 * @param[in]  text  式
		 */
		public AIArgExpr(string text)
		{
			// Only the empty string is caught here; any other text goes on to Split.
			if (text == string.Empty) {
				return;
			}
			// "a;b;c" gives three expressions, and index 0 refers to "a". An empty segment, as in
			// "a;;b", still becomes its own expression.
			var texts = text.Split(';');
			_exprList = new List<AIPolishExpr>();
			foreach (var t in texts) {
				var expr = new AIPolishExpr(t);
				_exprList.Add(expr);
			}
		}

		public int Count {
			get { return (_exprList == null) ? 0 : _exprList.Count; }
		}

		/// <summary>
		/// キーID値の評価
		/// </summary>
		public int EvalID(int index)
		{
			// An index at or past the end yields 0, so a missing argument reads the same as an
			// argument that evaluates to 0.
			if (_exprList == null || index >= _exprList.Count) {
				return 0;
			}
			return _exprList[index].EvalID();
		}

		/// <summary>
		/// 引数値の評価
		/// </summary>
		public float EvalArg(int index, BattleCardBase tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget)
		{
			if (_exprList == null || index >= _exprList.Count) {
				return 0;
			}
			return _exprList[index].EvalArg(tagOwner, playPtn, query, tagTarget);
		}
		/// <summary>
		/// Same as the overload above, but for an AIVirtualCard owner.
		/// </summary>
		public float EvalArg(int index, AIVirtualCard tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget)
		{
			if (_exprList == null || index >= _exprList.Count) {
				return 0;
			}
			return _exprList[index].EvalArg(tagOwner, playPtn, query, tagTarget);
		}
	}
	public class AIConditionExpr
	{
		private List<AIPolishExpr> _exprList;

		/**
		 * @brief コンストラクタ
		 * @param[in]  text  式
		 */
		public AIConditionExpr(string text)
		{
			if (text == string.Empty) {
				return;
			}
			// The pieces are joined by logical AND: "x&y" holds only if both x and y hold.
			var texts = text.Split('&');
			_exprList = new List<AIPolishExpr>();
			foreach (var t in texts) {
				var expr = new AIPolishExpr(t);
				_exprList.Add(expr);
			}
		}

		/**
		 * @brief 条件の評価取得
		 * @param[in]		tagOwner		評価するカード
		 * @param[in]		playPtn			プレイパターン
		 * @param[in]		query			パラメータ問い合わせ
		 * @param[in]		tagTarget		対象カード
		 * @retval			全ての式が成立すればtrue
		 */
		public bool CheckCondition(BattleCardBase tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget = null)
		{
			// No expressions means no restriction, so the condition counts as met.
			if (_exprList == null || _exprList.Count <= 0) {
				return true;
			}
			// Stops at the first piece that fails, so the pieces after it are not evaluated.
			foreach (var expr in _exprList) {
				if (expr.CheckCondition(tagOwner, playPtn, query, tagTarget) == false) {
					return false;
				}
			}
			return true;
		}
		public bool CheckCondition(AIVirtualCard tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget = null)
		{
			if (_exprList == null || _exprList.Count <= 0) {
				return true;
			}
			foreach (var expr in _exprList) {
				if (expr.CheckCondition(tagOwner, playPtn, query, tagTarget) == false) {
					return false;
				}
			}
			return true;
		}
	}
	public class AIPolishExpr
	{
		private List<AIScriptToken> _expr;
		
		/**
		 * @brief コンストラクタ
		 * @param[in]  text  式
		 */
		public AIPolishExpr(string text)
		{
			// Converting here, once, lets every later evaluation reuse the same token list.
			_expr = AIScriptParser.ConvertExprToPolish(text);
		}

		/// <summary>
		/// 単一トークンのキー値
		/// </summary>
		public int EvalID()
		{
			// Returns a value only when the expression is exactly one ID token. Anything else
			// returns 0, which cannot be told apart from an ID token whose value is 0.
			if (_expr == null || _expr.Count != 1) {
				return 0;
			}
			if (_expr[0].Type != AIScriptTokenType.ID) {
				return 0;
			}
			return _expr[0].Int_Value;
		}

		/// <summary>
		/// 式の評価
		/// </summary>
		public float EvalArg(BattleCardBase tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget = null)
		{
			// An empty token list evaluates to 0.
			if (_expr == null || _expr.Count <= 0) {
				return 0;
			}
			float eval = AIScriptParser.ParsePolish(_expr, tagOwner, playPtn, query, tagTarget);
			return eval;
		}
		public float EvalArg(AIVirtualCard tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget=null)
		{
			if (_expr == null || _expr.Count <= 0) {
				return 0;
			}
			float eval = AIScriptParser.ParsePolish(_expr, tagOwner, playPtn, query, tagTarget);
			return eval;
		}

		public bool CheckCondition(BattleCardBase tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget = null)
		{
			// An empty expression counts as true. Otherwise only a result strictly above zero is
			// true: 0.5 passes, while 0 and -1 fail.
			if (_expr == null || _expr.Count <= 0) {
				return true;
			}
			var eval = AIScriptParser.ParsePolish(_expr, tagOwner, playPtn, query, tagTarget);
			return (eval > 0);
		}
		public bool CheckCondition(AIVirtualCard tagOwner, IList<int> playPtn, AIParamQuery query, BattleCardBase tagTarget = null)
		{
			if (_expr == null || _expr.Count <= 0) {
				return true;
			}
			var eval = AIScriptParser.ParsePolish(_expr, tagOwner, playPtn, query, tagTarget);
			return (eval > 0);
		}

	}

	public class AIScriptToken
	{
		/// <summary>
		/// Int_Value is not assigned here, so it keeps the auto-property default of 0.
		/// </summary>
		public AIScriptToken(AIScriptTokenType type)
		{
			Type = type;
			Value = 0;
			FuncType = AIScriptTokenFuncType.NONE;
			VariableType = AIScriptTokenVariableType.NONE;
		}
		public AIScriptToken(float value)
		{
			Type = AIScriptTokenType.NUMERIC;
			Value = value;
			Int_Value = 0;
			FuncType = AIScriptTokenFuncType.NONE;
			VariableType = AIScriptTokenVariableType.NONE;
		}
		public AIScriptToken(AIScriptTokenArgType arg)
		{
			Type = AIScriptTokenType.ARG;
			// The enum value is stored as a number in the float Value field.
			Value = (int)arg;
			Int_Value = 0;
			FuncType = AIScriptTokenFuncType.NONE;
			VariableType = AIScriptTokenVariableType.NONE;
		}
		public AIScriptToken(AIScriptTokenFuncType funcType, int refNum)
		{
			Type = AIScriptTokenType.FUNC;
			// The reference number goes into Value as a float, and the function kind goes into
			// FuncType.
			Value = refNum;
			Int_Value = 0;
			FuncType = funcType;
			VariableType = AIScriptTokenVariableType.NONE;
		}
		public AIScriptToken(AIScriptTokenVariableType valType)
		{
			Type = AIScriptTokenType.VARIABLE;
			Value = 0;
			Int_Value = 0;
			FuncType = AIScriptTokenFuncType.NONE;
			VariableType = valType;
		}
		public AIScriptToken(string id)
		{
			Type = AIScriptTokenType.ID;
			Value = 0;
			// int.Parse throws FormatException when the text is not an integer.
			Int_Value = int.Parse(id);
			FuncType = AIScriptTokenFuncType.NONE;
			VariableType = AIScriptTokenVariableType.NONE;
		}

		public AIScriptTokenType Type { get; set; }
		public float Value { get; set; }
		public int Int_Value { get; set; }
		public AIScriptTokenFuncType FuncType { get; set; }
		public AIScriptTokenVariableType VariableType { get; set; }

		/// <summary>
		/// Ranking by value: FUNC 6, VARIABLE 5, MAX and MIN 3, MULTI 2, DIV 1, PLUS and MINUS 0,
		/// the comparisons -1 and OR -2. Any type not listed also gets 0, the same as PLUS.
		/// </summary>
		public int Priority {
			get {
				switch (Type) {
				case AIScriptTokenType.OR:         return -2;
				case AIScriptTokenType.PLUS:       return 0;
				case AIScriptTokenType.MINUS:      return 0;
				case AIScriptTokenType.MULTI:      return 2;
				case AIScriptTokenType.DIV:        return 1;
				case AIScriptTokenType.MORE_THAN:  return -1;
				case AIScriptTokenType.LESS_THAN:  return -1;
				case AIScriptTokenType.MORE_EQUAL: return -1;
				case AIScriptTokenType.LESS_EQUAL: return -1;
				case AIScriptTokenType.EQUAL:      return -1;
				case AIScriptTokenType.MAX:        return 3;
				case AIScriptTokenType.MIN:        return 3;
				case AIScriptTokenType.FUNC:       return 6;
				case AIScriptTokenType.VARIABLE:   return 5;
				default:                           return 0;
				}
			}
		}
	}
}
