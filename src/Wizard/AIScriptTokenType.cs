// Kinds of token in an AI script expression (AIScriptParser); NUMERIC is the same kind as NUM (the number constructor of AIScriptToken uses it).
namespace Wizard
{
	public enum AIScriptTokenType
	{
		NUM,
		NUMERIC = NUM,
		ARG,
		ID,
		VARIABLE,
		FUNC,
		PLUS,
		MINUS,
		MULTI,
		DIV,
		LEFT_BLACKET,
		RIGHT_BLACKET,
		COMMA,
		MORE_THAN,
		MORE_EQUAL,
		LESS_THAN,
		LESS_EQUAL,
		EQUAL,
		MAX,
		MIN,
		OR,
	}
}
