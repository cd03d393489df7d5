// Master point ranking: one list per month, with the previous month's list.
using Wizard.Scripts.Network.Task.Ranking;

namespace Wizard.UI.Ranking.Info
{
	public class Master : Base
	{
		protected override DisplayFormat Format { get { return DisplayFormat.Normal; } }

		public override string GetTitleTextId_Main1()
		{
			return "Common_0048";
		}

		public override string GetUnitTextId()
		{
			return "OtherRanking_0012";
		}

		/// <summary>
		/// This also turns on IsExistPrevSeasonRanking, whose Base default returns this value, so
		/// the screen may ask for the previous-month task below.
		/// </summary>
		public override bool IsExistSeason()
		{
			return true;
		}

		public override BaseTask GetBaseTask_Latest(int classType)
		{
			var task = new MasterPointInfoTask();
			task.SetParameter();
			return task;
		}

		/// <summary>
		/// The previous month uses its own task type instead of a parameter; classType is ignored
		/// as in the latest call, since this list has no classes.
		/// </summary>
		public override BaseTask GetBaseTask_PrevSeason(int classType)
		{
			var task = new MasterPointPreviousInfoTask();
			task.SetParameter();
			return task;
		}

		public override Wizard.Scripts.Network.Data.TaskData.Ranking.Ranking GetRankingData()
		{
			return Data.MasterPointInfo;
		}
	}
}
