/*
 * Holds a two-pick arena entry's battle tally of maximum and current battles, wins and losses,
 * filled from JSON keys.
 */
namespace Wizard.Scripts.Network.Data.TableData.Arena.TwoPick
{
	using LitJson;

	public class EntryResult
	{
		public int maxBattleCount;
		public int currentBattleCount;
		public int win;
		public int lose;
		public int loseCheat;

		public EntryResult()
		{
		}

		public EntryResult(JsonData data)
		{
			// A null reply leaves every count at zero, so the constructor does not fail.
			if (data == null)
			{
				return;
			}
			this.maxBattleCount = data["max_battle_count"].ToInt();
			this.currentBattleCount = data["current_battle_count"].ToInt();
			this.win = data["win"].ToInt();
			this.lose = data["lose"].ToInt();
			this.loseCheat = data["lose_cheat"].ToInt();
		}
	}
}
