/*
 * Builds a sleeve series from id, name and path columns, taking the name from
 * Data.Master.SleeveSeriesTextDic and keeping the raw value when there is no entry.
 */
using System.Collections.Generic;
namespace Wizard
{
	public class SleeveSeries
	{
		/// <summary>
		/// 他から参照されているテクスチャアセット名‗プレフィックス
		/// </summary>
		private const string TEXTURE_NAME_PRE_SLEEVE_LOGO 			= "card_sleeve_logo_{0}";
		public int		id;
		public string	name;
		public string 	path;

		private int index;
		
		public SleeveSeries( string[] columns )
		{
			id 		= 	int.Parse( columns[index++] );
			name 	= 	ConvName(columns[index++]);
			path	=	columns[index++];
		}
		
		
		/// <summary>
		/// Puts path into the {0} slot of the logo template.
		/// </summary>
		public string logoImageName{ get{ return string.Format( TEXTURE_NAME_PRE_SLEEVE_LOGO , path ); } }
		
		private string ConvName(string id)
		{
			IDictionary<string, string> dic = Data.Master.SleeveSeriesTextDic;
			return dic.ContainsKey(id) ? dic[id] : id;
		}
	}
}
