/*
 * One line of a ranking list: the player (viewer id, name, country, rank, emblem, degree), the place
 * and the score, filled from JSON.
 */
namespace Wizard.Scripts.Network.Data.TableData.MonthlyRanking
{
	using LitJson;

	public class RankingUser
	{
		public int viewerId;
		public string name;
		public string countryCode;
		public int rank;
		public int emblemId;
		public int degreeId;
		public int rankingRank;
		public int score;

		public RankingUser()
		{
		}

		public RankingUser(JsonData data)
		{
			this.viewerId = data["viewer_id"].ToInt();
			this.name = data["name"] != null ? data["name"].ToString() : string.Empty;
			this.countryCode = data["country_code"] != null ? data["country_code"].ToString() : string.Empty;
			this.rank = data["rank"].ToInt();
			this.emblemId = data["emblem_id"].ToInt();
			this.degreeId = data["degree_id"].ToInt();
			this.rankingRank = data["ranking_rank"].ToInt();
			this.score = data["score"].ToInt();
		}
	}
}
