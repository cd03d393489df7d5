/*
 * A ranking's aggregation period: its id, begin and end times and whether a past result exists,
 * parsed from JSON or zeroed.
 */
namespace Wizard.Scripts.Network.Data.TableData.MonthlyRanking
{
	using LitJson;
	using System;

	public class RankingPeriod
	{
		public int id;
		public DateTime beginTime;
		public DateTime endTime;
		public bool hasHistory;

		public RankingPeriod()
		{
		}

		public RankingPeriod(JsonData data)
		{
			this.id = data["id"].ToInt();
			this.beginTime = DateTime.Parse(data["begin_time"].ToString());
			this.endTime = DateTime.Parse(data["end_time"].ToString());
			this.hasHistory = data.ContainsKey("has_history") && data["has_history"].ToBoolean();
		}
	}
}
