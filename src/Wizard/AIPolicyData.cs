// One AI style (policy) row, parsed: the opponent class it applies to, its priority, what it adjusts (Type: unitBonus, unitRate, breakRate or evoPenalty), the value expression and the condition.
using System;

namespace Wizard
{
	public class AIPolicyData
	{
		public AIPolicyData(AIPolicyDataAsset asset)
		{
			ID = asset.ID;
			Category = ConvertStringToCategory(asset.Category);
			Priority = asset.Priority;
			Type = asset.Type;
			ArgExpr = new AIArgExpr(asset.Arg);
			CondExpr = new AIConditionExpr(asset.Cond);
		}

		public int ID { get; private set; }
		public AICategory Category { get; private set; }
		public int Priority { get; private set; }
		public string Type { get; private set; }
		public AIArgExpr ArgExpr { get; private set; }
		public AIConditionExpr CondExpr { get; private set; }

		/// <summary>
		/// An empty category means every class; otherwise the enum name (any case) or the class id; anything else gives NONE.
		/// </summary>
		public static AICategory ConvertStringToCategory(string category)
		{
			if (string.IsNullOrEmpty(category))
			{
				return AICategory.COMMON;
			}
			AICategory result;
			if (Enum.TryParse(category.Trim(), true, out result) && Enum.IsDefined(typeof(AICategory), result))
			{
				return result;
			}
			return AICategory.NONE;
		}

		/// <summary>
		/// The category of a class id (1 elf ... 7 bishop); other ids give COMMON.
		/// </summary>
		public static AICategory ConvertClassIdToCategory(int classId)
		{
			if (classId >= (int)AICategory.ELF && classId <= (int)AICategory.BISHOP)
			{
				return (AICategory)classId;
			}
			return AICategory.COMMON;
		}

		public bool IsApplicable(AICategory opponentCategory)
		{
			return Category == AICategory.COMMON || Category == opponentCategory;
		}
	}
}
