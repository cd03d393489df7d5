/*
 * The ranking periods the server offers (current and past), in the order of "period_list".
 */
namespace Wizard.Scripts.Network.Data.TableData.Ranking
{
	using System.Collections.Generic;
	using LitJson;
	using Wizard.Scripts.Network.Data.TableData.MonthlyRanking;

	public class RankingPeriodList
	{
		public List<RankingPeriod> periodList = new List<RankingPeriod>();

		public RankingPeriodList()
		{
		}

		public RankingPeriodList(JsonData data)
		{
			JsonData list = data["period_list"];
			for (int i = 0; i < list.Count; i++)
			{
				this.periodList.Add(new RankingPeriod(list[i]));
			}
		}
	}
}
