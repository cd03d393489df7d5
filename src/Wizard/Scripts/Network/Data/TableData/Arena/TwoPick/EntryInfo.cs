/*
 * Progress of a two-pick arena entry: battles allowed and played, wins, losses and whether the
 * player retired, filled from JSON or left at zero.
 */
namespace Wizard.Scripts.Network.Data.TableData.Arena.TwoPick
{
	using LitJson;

	public class EntryInfo
	{
		public int maxBattleCount;
		public int currentBattleCount;
		public int win;
		public int lose;
		public bool isRetire;

		public EntryInfo()
		{
		}

		public EntryInfo(JsonData data)
		{
			if (data == null)
			{
				return;
			}
			this.maxBattleCount = data.ToIntOrDefault("max_battle_count", 0);
			this.currentBattleCount = data.ToIntOrDefault("current_battle_count", 0);
			this.win = data.ToIntOrDefault("win", 0);
			this.lose = data.ToIntOrDefault("lose", 0);
			this.isRetire = data.ContainsKey("is_retire") && data["is_retire"].ToBoolean();
		}
	}
}
