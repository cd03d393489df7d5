/*
 * Adds a ranking period to Ranking. Both constructors first set an empty period, and the JSON
 * constructor replaces it from the period key only when data has at least one entry, so period is
 * never null.
 */
using LitJson;
using System;
using Wizard.Scripts.Network.Data.TableData.MonthlyRanking;

namespace Wizard.Scripts.Network.Data.TaskData.Ranking
{
	public class MonthlyRanking : Ranking
	{
		#region public.

		public RankingPeriod period;
		#endregion

		public MonthlyRanking() : base()
		{
			Initialize();
		}

		public MonthlyRanking(JsonData data) : base(data)
		{
			Initialize();

			if (data.Count < 1) return;

			period = new RankingPeriod(data["period"]);
		}

		#region private.

		public void Initialize()
		{
			period = new RankingPeriod();
		}
		#endregion
	}
}
