// The attack and life of one card, in the card list (DataMgr keeps one per card master row) and on a battle card.
// In namespace Wizard: the friend screens' own Friend.PlayerData is reached through global using-aliases.
namespace Wizard
{
	public class PlayerData : CardBaseData
	{
	}
}
