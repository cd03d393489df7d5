/*
 * Holds a two-pick arena deck under construction: the chosen class, the picked card ids and
 * whether picking is complete, filled from JSON or left empty.
 */
namespace Wizard.Scripts.Network.Data.TableData.Arena.TwoPick
{
	using LitJson;

	public class Deck
	{
		public int entryId;
		public int classId;
		public int[] cardIds = new int[0];
		public bool isSelectCompleted;

		public Deck()
		{
		}

		public Deck(JsonData data)
		{
			if (data == null)
			{
				return;
			}
			this.entryId = data.ToIntOrDefault("entry_id", 0);
			this.classId = data.ToIntOrDefault("class_id", 0);
			if (data.ContainsKey("card_ids") && data["card_ids"] != null)
			{
				JsonData ids = data["card_ids"];
				this.cardIds = new int[ids.Count];
				for (int i = 0; i < ids.Count; i++)
				{
					this.cardIds[i] = ids[i].ToInt();
				}
			}
			this.isSelectCompleted = data.ContainsKey("is_select_completed") && data["is_select_completed"].ToBoolean();
		}
	}
}
