// What the ranking screen needs to know about one kind of ranking: its list layout, menu title and score unit
// text ids, whether it runs by season, the task that fetches it and where that task stores the answer.
namespace Wizard.UI.Ranking.Info
{
	public abstract class Base
	{
		public enum DisplayFormat
		{
			Normal,     // one list
			Class,      // one list per class, chosen by class buttons
		}

		protected abstract DisplayFormat Format { get; }

		public bool IsDisplayFormat(DisplayFormat format)
		{
			return this.Format == format;
		}

		public abstract string GetTitleTextId_Main1();

		/// <summary>Second title line of the menu item; null for a one-line title.</summary>
		public virtual string GetTitleTextId_Main2()
		{
			return null;
		}

		public abstract string GetUnitTextId();

		/// <summary>Monthly rankings show their aggregation term and can switch to the previous season.</summary>
		public virtual bool IsExistSeason()
		{
			return false;
		}

		public virtual bool IsExistPrevSeasonRanking()
		{
			return this.IsExistSeason();
		}

		/// <summary>classType is 1-based (the class id); rankings without classes ignore it.</summary>
		public abstract BaseTask GetBaseTask_Latest(int classType);

		public virtual BaseTask GetBaseTask_PrevSeason(int classType)
		{
			return this.GetBaseTask_Latest(classType);
		}

		/// <summary>The answer of the last task run (null after a failed call).</summary>
		public abstract Wizard.Scripts.Network.Data.TaskData.Ranking.Ranking GetRankingData();
	}
}
