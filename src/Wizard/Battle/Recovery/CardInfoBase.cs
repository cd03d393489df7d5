// A card entry read from a recovery JSON file: the fields that identify the card, shared by hand, deck and cemetery entries.
namespace Wizard.Battle.Recovery
{
	using LitJson;

	public abstract class CardInfoBase
	{
		public int? CardId { get; private set; }
		public int? Index { get; private set; }

		protected CardInfoBase(JsonData jsonData)
		{
			CardId = jsonData.ToIntOrNull("card_id");
			Index = jsonData.ToIntOrNull("idx");
		}
	}
}
