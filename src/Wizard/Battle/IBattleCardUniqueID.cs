// Identifies one card in a battle: its index within its side, and the side.
namespace Wizard.Battle
{
	public interface IBattleCardUniqueID
	{
		int Index { get; }

		bool IsPlayer { get; }
	}
}
