// The rules the battle rests on that run without a battle on screen: the AI script's expressions (tokens are space-separated).
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public class BattleRulesTests
	{
		static float Eval(string expr)
		{
			return Wizard.AIScriptParser.ParsePolish(Wizard.AIScriptParser.ConvertExprToPolish(expr), (BattleCardBase)null, new List<int>(), null);
		}

		[Fact]
		public void AIScriptParserEvaluatesInfixWithPrecedenceAndBrackets()
		{
			Assert.Equal(7f, Eval("1 + 2 * 3"));
			Assert.Equal(9f, Eval("( 1 + 2 ) * 3"));
			Assert.Equal(9f, Eval("2 * ( 3 + 4 ) - 5"));
			Assert.Equal(1f, Eval("2 * 3 > 5"));
			Assert.Equal(0f, Eval("1 + 1 == 3"));
			Assert.Equal(5f, Eval("5"));
			Assert.Null(Wizard.AIScriptParser.ConvertExprToPolish(""));
		}
	}
}
