/*
 * Turns a cost filter into a short condition code for network messages, and tests whether a skill
 * picks its targets at random.
 */
using System.Collections.Generic;

public class RegisterTool
{
	// 制約数値変換テーブル
	static Dictionary<string, int>		kParamaterTable = new Dictionary<string, int>()
	{
	};

	/// <summary>
	/// A parameter containing chant_count becomes eq plus the owner card's ChantCount, for example
	/// eq2. One containing min or max becomes that word alone. Otherwise =, &lt;= and &gt;= map to
	/// eq, le and ge, and the parameter text is appended, so &lt;= with 3 gives le3.
	/// </summary>
	public static string MakeCostText( SkillBase skill, SkillParameterCostFilter costFilter )
	{
		string		cost_text		= costFilter.GetParameterOptionText();
		string		cost_param		= costFilter.GetParameterText();
		string		cost_value		= string.Empty;

		if (cost_param.Contains("chant_count") == true)
		{
			cost_value = "eq" + skill.SkillPrm.ownerCard.ChantCount;
		}
		else
		{
			if( cost_param.Contains( "min" ) == true )
			{
				cost_value = "min";
			}
			else if (cost_param.Contains("max") == true)
			{
				cost_value = "max";
			}
			else
			{
				switch (cost_text)
				{
				case "=":
					cost_value = "eq";
					break;
				case "<=":
					cost_value = "le";
					break;
				case ">=":
					cost_value = "ge";
					break;
				}
				cost_value		+=	cost_param;
			}
		}
		return cost_value;
	}


	public static bool IsSkillRandom(SkillBase skill)
	{
		// True when the select filter is any one of the three random filter types.
		if (!(skill.ApplySelectFilter is SkillRandomSelectFilter) && !(skill.ApplySelectFilter is SkillIdNoDuplicationRandomSelectFilter) && !(skill.ApplySelectFilter is SkillCostNoDuplicationRandomSelectFilter))
		{
			return false;

		}
		return true;
	}
}
