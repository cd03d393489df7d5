// An item: a reward's kind (Id, the server's reward_type), its name, detail id and thumbnail; rows of the item master.
using System.Collections.Generic;

namespace Wizard
{
	public class Item
	{
		public enum Id
		{
			RedEther = 1,
			CrystalFree = 3,
			Ticket = 4,
			Sleeve = 5,
			Card = 6,
			Emblem = 7,
			Degree = 8,
			Rupy = 9,
		}

		public Id id;
		public int detail_id;
		public string name = string.Empty;
		public string thumbnail = string.Empty;

		private int index;

		public Item()
		{
		}

		/// <summary>Item master row: kind, detail id, name text key, thumbnail.</summary>
		public Item(string[] columns)
		{
			id = (Id)int.Parse(columns[index++]);
			detail_id = int.Parse(columns[index++]);
			name = ConvName(columns[index++]);
			thumbnail = columns[index++];
		}

		private string ConvName(string key)
		{
			IDictionary<string, string> dic = Data.Master.ItemTextDic;
			return dic.ContainsKey(key) ? dic[key] : key;
		}
	}
}
