// One row of an AI card table (ai_common, ai_deck_*): the card, its copies in the deck, bonus and priority expressions, up to three play tags.
using System.Collections.Generic;

namespace Wizard
{
	public class AICardDataAsset
	{
		private const int TAG_NUM = 3;

		/// <summary>
		/// Columns: card_id, card_name, card_num, battleBonus, playBonus, priority, then type, arg and cond of tag 1 to 3, and a note.
		/// A tag with an empty type is left out.
		/// </summary>
		public AICardDataAsset(string[] columns)
		{
			int index = 0;
			CardID = int.Parse(columns[index++]);
			CardName = columns[index++];
			CardNum = int.Parse(columns[index++]);
			BattleBonus = columns[index++];
			PlayBonus = columns[index++];
			Priority = columns[index++];
			TagList = new List<AIPlayTagAsset>();
			for (int i = 0; i < TAG_NUM; i++)
			{
				AIPlayTagAsset tag = new AIPlayTagAsset();
				tag.Type = columns[index++];
				tag.Arg = columns[index++];
				tag.Condition = columns[index++];
				if (tag.Type != string.Empty)
				{
					TagList.Add(tag);
				}
			}
			Note = columns[index];
		}

		public int CardID { get; private set; }
		public string CardName { get; private set; }
		public int CardNum { get; private set; }
		public string BattleBonus { get; private set; }
		public string PlayBonus { get; private set; }
		public string Priority { get; private set; }
		public List<AIPlayTagAsset> TagList { get; private set; }
		public string Note { get; private set; }
	}
}
