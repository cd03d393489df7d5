// Arena modes as the screens pass them to the arena top, entry and retire tasks.
namespace Wizard
{
	public static class ArenaHelper
	{
		public enum BattleMode
		{
			None = 0,
			_2Pick = 1,
		}
	}
}
