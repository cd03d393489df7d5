// One card's AI data, parsed from its AICardDataAsset row: copies in the deck, the battle/play bonus and priority expressions, and the play tags whose type is known.
using System.Collections.Generic;

namespace Wizard
{
	public class AICardData
	{
		public AICardData(AICardDataAsset asset)
		{
			CardID = asset.CardID;
			CardNum = asset.CardNum;
			BattleBonusExpr = new AIPolishExpr(asset.BattleBonus);
			PlayBonusExpr = new AIPolishExpr(asset.PlayBonus);
			PriorityExpr = new AIPolishExpr(asset.Priority);
			TagList = new List<AIPlayTag>();
			foreach (AIPlayTagAsset tagAsset in asset.TagList)
			{
				AIPlayTag tag = new AIPlayTag();
				if (tag.InitFromTextAsset(tagAsset))
				{
					TagList.Add(tag);
				}
				else
				{
					Cute.Toolbox.DebugManager?.Log("【AI】unknown tag type " + tagAsset.Type + " on card " + asset.CardID, Cute.DebugManager.LOG_LEVEL.HIGH);
				}
			}
		}

		public int CardID { get; private set; }
		public int CardNum { get; private set; }
		public AIPolishExpr BattleBonusExpr { get; private set; }
		public AIPolishExpr PlayBonusExpr { get; private set; }
		public AIPolishExpr PriorityExpr { get; private set; }
		public List<AIPlayTag> TagList { get; private set; }
	}
}
