// One row of the degree master (degree_data): id, special flag, name text key, texture path; plus the player's state.
using System.Collections.Generic;

namespace Wizard
{
	public class Degree
	{
		public int degree_id;
		public bool is_special;
		public string degree_name;
		public string path;
		public bool is_acquired;
		public bool is_new;

		private int index;

		public Degree(string[] columns)
		{
			degree_id = int.Parse(columns[index++]);
			is_special = int.Parse(columns[index++]) == 1;
			degree_name = ConvName(columns[index++].Trim());
			path = columns[index++];
			is_acquired = Data.Load.data.IsAcquiredDegree(degree_id);
		}

		public int _id { get { return degree_id; } }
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
			IDictionary<string, string> dic = Data.Master.DegreeTextDic;
			return dic.ContainsKey(id) ? dic[id] : id;
		}
	}
}
