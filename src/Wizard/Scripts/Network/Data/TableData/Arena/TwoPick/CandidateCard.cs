/*
 * Holds one two-pick arena card offer: its id (sent back when chosen) and the two card ids it
 * gives, filled from JSON or left at zero.
 */
namespace Wizard.Scripts.Network.Data.TableData.Arena.TwoPick
{
	using LitJson;

	public class CandidateCard
	{
		public int id;
		public int cardId1;
		public int cardId2;

		public CandidateCard()
		{
		}

		public CandidateCard(JsonData data)
		{
			this.id = data["id"].ToInt();
			this.cardId1 = data["card_id_1"].ToInt();
			this.cardId2 = data["card_id_2"].ToInt();
		}
	}
}
