// Rank match wins by class: one monthly list per class, with the previous month's lists.
using Wizard.Scripts.Network.Task.Ranking;

namespace Wizard.UI.Ranking.Info
{
	public class RankMatchClass : Base
	{
		/// <summary>
		/// Class format means one list per class, so unlike the one-list infos, both task getters
		/// here pass classType on to their task.
		/// </summary>
		protected override DisplayFormat Format { get { return DisplayFormat.Class; } }

		public override string GetTitleTextId_Main1()
		{
			return "OtherRanking_0003";
		}

		/// <summary>
		/// Overriding the null Base default makes this menu title two lines long.
		/// </summary>
		public override string GetTitleTextId_Main2()
		{
			return "OtherRanking_0004";
		}

		public override string GetUnitTextId()
		{
			return "OtherRanking_0013";
		}

		public override bool IsExistSeason()
		{
			return true;
		}

		/// <summary>
		/// classType reaches the task unchecked, so the caller must give the 1-based class id Base
		/// asks for.
		/// </summary>
		public override BaseTask GetBaseTask_Latest(int classType)
		{
			var task = new RankMatchClassWinInfoTask();
			task.SetParameter(classType);
			return task;
		}

		public override BaseTask GetBaseTask_PrevSeason(int classType)
		{
			var task = new RankMatchClassWinPreviousInfoTask();
			task.SetParameter(classType);
			return task;
		}

		public override Wizard.Scripts.Network.Data.TaskData.Ranking.Ranking GetRankingData()
		{
			return Data.RankMatchClassWinInfo;
		}
	}
}
