// Auto-test battle driver: holds the card descriptor that operation commands (skill targets, summons) are written with.
namespace Wizard.AutoTest
{
	public class AutoTestBattleMgr
	{
		/// <summary>
		/// A card named by its text (card id or name), a side/place number and an index (-1 = not fixed).
		/// </summary>
		public class CardInfo
		{
			public string CardText { get; private set; }
			public int Number { get; private set; }
			public int Index { get; private set; }
			public string Name { get { return CardText; } }
			public bool IsPlayer { get { return Number == 0; } }

			public CardInfo(string cardText, int number, int index)
			{
				CardText = cardText.Trim();
				Number = number;
				Index = index;
			}
		}
	}
}
