// Battle point ranking: one list, no seasons.
using Wizard.Scripts.Network.Task.Ranking;

namespace Wizard.UI.Ranking.Info
{
	public class BattlePoint : Base
	{
		protected override DisplayFormat Format { get { return DisplayFormat.Normal; } }

		public override string GetTitleTextId_Main1()
		{
			return "Common_0047";
		}

		public override string GetUnitTextId()
		{
			return "OtherRanking_0011";
		}

		/// <summary>
		/// classType is ignored because this list has no classes; IsExistSeason keeps its false
		/// default, so IsExistPrevSeasonRanking is false and an inherited GetBaseTask_PrevSeason
		/// call would also land here.
		/// </summary>
		public override BaseTask GetBaseTask_Latest(int classType)
		{
			var task = new BattlePointInfoTask();
			task.SetParameter();
			return task;
		}

		public override Wizard.Scripts.Network.Data.TaskData.Ranking.Ranking GetRankingData()
		{
			return Data.BattlePointInfo;
		}
	}
}
