/*
 * Shared enums of the home page: the home menus (footer tabs and MyPage button groups) and the button
 * index inside each menu's group.
 */
public class Constant
{
	// Home menus in footer order; UIManager.UpdateFooterMenuTexture and GoTo2Pick/GoToRoomMatch use these indexes.
	public enum BattleType
	{
		Home = 0,
		Quest = 1,
		Free = 2,
		Arena = 3,
		Card = 4,
		Shop = 5,
		Setting = 6,
	}

	// Button index inside one menu's group: Free/Rank/Room (Free), Story/Practice (Quest), Deck/AllList (Card), Boosterpack (Shop).
	public enum BattleTypeDetail
	{
		Free = 0,
		Rank = 1,
		Room = 2,
		Story = 0,
		Practice = 1,
		Deck = 0,
		AllList = 1,
		Boosterpack = 0,
	}
}
