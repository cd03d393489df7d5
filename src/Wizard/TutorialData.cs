/*
 * Builds deck, leader skin series and tutorial popup records from rows of string columns. Each
 * constructor reads columns in a fixed order through a private cursor and parses numbers with
 * int.Parse, which throws on text that is not an integer. Series names and introductions pass
 * through master text dictionaries. A Tutorial master row can be converted to TutorialData by
 * rebuilding its columns.
 */
using System;
using System.Collections.Generic;
using static Wizard.Data;
using System.Linq;

namespace Wizard{
	public class BuildDeckCard{

		public int _id;

		public int _cardId;

		public int _number;

		/// <summary>
		/// Cursor advanced after each read, so columns must come as id, card id, number.
		/// </summary>
		private int _index;

		public BuildDeckCard(string[] columns){
			_id = int.Parse(columns[_index++]);
			_cardId = int.Parse(columns[_index++]);
			_number = int.Parse(columns[_index++]);
		}
	}
	
	public class BuildDeckSeries{
		
		public int _id;

		public string _name;
		
		public string _introduction;

		public string _titlePath;

		public string _drumrollPath;

		private int _index;

		public BuildDeckSeries(string[] columns){
			_id = int.Parse(columns[_index++]);
			_name =  ConvSeriesText(columns[_index++]);
			_introduction =  ConvSeriesText(columns[_index++]);
			_titlePath = columns[_index++];
			_drumrollPath = columns[_index++];
		}

		/// <summary>
		/// Returns the master text for the cell, or the cell itself when the dictionary has no such
		/// key.
		/// </summary>
		string ConvSeriesText(string id)
		{
			var dic = Data.Master.BuildDeckSeriesTextDic;
			return dic.ContainsKey(id) ? dic[id] : id;
		}
	}
	
	public class LeaderSkinSeries{
		
		public int id;

		public string name;
		
		public string set_name;

		public string introduction;
		
		public string path;

		private int index;


		public LeaderSkinSeries(string[] columns){
			id = int.Parse(columns[index++]);
			name = ConvSeriesText(columns[index++]);
			set_name = ConvSeriesText(columns[index++]);
			introduction =  ConvSeriesText(columns[index++]);
			path = columns[index++];
		}

		string ConvSeriesText(string id)
		{
			var dic = Data.Master.LeaderSkinSeriesTextDic;
			return dic.ContainsKey(id) ? dic[id] : id;
		}
	}

    public class TutorialData{
        public enum POPUP_TYPE
        {
            TutorialPopupTypeA,
            TutorialPopupTypeB,
            TutorialPopupTypeC,
            TutorialPopupTypeD,
        }
		
		public int popup_id;

		public int tutorial_id;

        public string popup_title;

        public POPUP_TYPE popup_type;

        public List<string> effect_path = new List<string>();

        public List<string> effect_position = new List<string>();

        public string text1;

        public string text2;

        public string text3;

		private int index;

		public TutorialData(string[] columns){
			popup_id = int.Parse(columns[index++]);
			tutorial_id = int.Parse(columns[index++]);
			popup_title = columns[index++];
			// The cast does not check range, so a value outside 0 to 3 gives an unnamed
			// POPUP_TYPE.
			popup_type = (POPUP_TYPE)int.Parse(columns[index++]);

			// 演出エフェクト
			var path = columns[index++].Split(","[0]);
			// Splitting on ',' keeps empty parts: an empty cell gives a list holding one empty
			// string, and "a,b" gives two entries.
			effect_path = path.ToList();

			var position = columns[index++].Split(","[0]);
			effect_position = position.ToList();

			// タイトルやテキスト
			text1 = columns[index++];
			text2 = columns[index++];
			text3 = columns[index++];
		}

		// The tutorial master keeps its rows as Tutorial; this gives the same row as TutorialData.
		public static implicit operator TutorialData(Tutorial row)
		{
			// Rebuilds the columns in the constructor's order, joining both lists with commas so
			// its split restores them; a null row converts to null.
			return row == null ? null : new TutorialData(new string[] { row.popup_id.ToString(), row.tutorial_id.ToString(), row.popup_title, ((int)row.popup_type).ToString(),
				string.Join(",", row.effect_path.ToArray()), string.Join(",", row.effect_position.ToArray()), row.text1, row.text2, row.text3 });
		}
	}
}
