// One row of the emblem master (emblem_data): id, special flag, name text key, texture path; plus the player's state.
using System.Collections.Generic;

namespace Wizard
{
	public class Emblem
	{
		public int emblem_id;
		public bool is_special;
		public string emblem_name;
		public string path;
		public bool is_acquired;
		public bool is_new;

		private int index;

		public Emblem(string[] columns)
		{
			emblem_id = int.Parse(columns[index++]);
			is_special = int.Parse(columns[index++]) == 1;
			emblem_name = ConvName(columns[index++].Trim());
			path = columns[index++];
			is_acquired = Data.Load.data.IsAcquiredEmblem(emblem_id);
		}

		public int _id { get { return emblem_id; } }
		public string _path { get { return path; } }

		/// <summary>Owned from now on; a first acquisition is shown as new.</summary>
		public void Acquired()
		{
			if (!is_acquired)
			{
				is_acquired = true;
				is_new = true;
			}
		}

		public void SetNew()
		{
			is_new = true;
		}

		public void UnsetNew()
		{
			is_new = false;
		}

		private string ConvName(string id)
		{
			IDictionary<string, string> dic = Data.Master.EmblemTextDic;
			return dic.ContainsKey(id) ? dic[id] : id;
		}
	}
}
