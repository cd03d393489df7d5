// Reward kinds as the server numbers them in reward_type (the same numbers as Item.Id); item rewards also carry an item_type.
namespace Wizard
{
	public static class RewardType
	{
		public static class Type
		{
			public const int ITEM = (int)Item.Id.Ticket;
		}
	}
}
