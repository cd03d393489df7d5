/*
 * Builds a sleeve from string columns, taking its name from Data.Master.SleeveTextDic when a key
 * matches, with acquired and new flags that can only be set to true.
 */
using System.Collections.Generic;
namespace Wizard
{
	public class Sleeve
	{
		public int	sleeve_id;
		public string	sleeve_name;
		public string 	sleeve_path;
		public int	series_id;
		public bool	is_acquired;
		public bool	is_new;
		
		/// <summary>
		/// Column cursor starting at 0, left at 4 after the constructor.
		/// </summary>
		private int index;
		
		public Sleeve( string[] columns )
		{
			sleeve_id 			= int.Parse( columns[index++] );
			sleeve_name 		= ConvSleeveName(columns[index++]);
			sleeve_path			= columns[index++];
			series_id			= int.Parse( columns[index++] );
		}
		
		public void Acquired() { is_acquired = true; }
		public void SetNew() { is_new = true; }
		
		private string ConvSleeveName(string id)
		{
			IDictionary<string, string> dic = Data.Master.SleeveTextDic;
			return dic.ContainsKey(id) ? dic[id] : id;
		}
	}
}
