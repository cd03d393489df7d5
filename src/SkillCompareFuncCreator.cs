/*
 * Turns an operator string into a two-integer comparison, where a is the left side and b the
 * right.
 */
using System;
using static Cute.Toolbox;

public static class SkillCompareFuncCreator
{
	public static Func<int, int, bool> Create(string op)
	{
		string text = op;
		switch (text)
		{
		case "=":
			return (int a, int b) => a == b;
		case "!=":
			return (int a, int b) => a != b;
		case "<=":
			return (int a, int b) => a <= b;
		case ">=":
			return (int a, int b) => a >= b;
		case "<":
			return (int a, int b) => a < b;
		case ">":
			return (int a, int b) => a > b;
		}
		// Any other string, null included, lands here: an error is logged and the returned
		// comparison is always false, so the condition never holds.
		DebugManager.LogError("Operator \"" + op + "\" is not supported.");
		return (int a, int b) => false;
	}
}
