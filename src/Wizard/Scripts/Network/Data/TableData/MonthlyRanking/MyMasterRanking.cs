/*
 * The player's master point result for one ranking season: the season id and term, the points,
 * the place (0 when unranked) and whether the season has been totalled yet.
 */
namespace Wizard.Scripts.Network.Data.TableData.MonthlyRanking
{
	using LitJson;
	using System;

	public class MyMasterRanking
	{
		public int periodId;
		public DateTime beginTime;
		public DateTime endTime;
		public int score;
		public int rank;
		public bool isCalculated;

		public MyMasterRanking()
		{
		}

		public MyMasterRanking(JsonData data)
		{
			this.periodId = data["period_id"].ToInt();
			this.beginTime = DateTime.Parse(data["begin_time"].ToString());
			this.endTime = DateTime.Parse(data["end_time"].ToString());
			this.score = data["score"].ToInt();
			this.rank = data["rank"].ToInt();
			this.isCalculated = data["is_calculated"].ToBoolean();
		}
	}
}
