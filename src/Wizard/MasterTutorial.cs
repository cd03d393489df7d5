/*
 * Parses tutorial popup definitions from rows of string columns, and holds a tutorial master table
 * keyed by popup ID. The table is either filled once from string records or read from a
 * SQLite-backed database. In the database case, Get queries one row per miss, caches it and
 * remembers missing IDs, and the dictionary property loads the whole table on first use. For every
 * nullable text column, TutorialMaster carries a flag saying whether the value was absent. That
 * flag comes from a real SQL NULL when read from the database, or from an empty string when read
 * from records.
 */
#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 1591
	
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
	
namespace Wizard {
    #region Class Tutorial
    /// <summary>
    /// チュートリアルを保持するクラス
    /// </summary>
    public class Tutorial
    {
        /// <summary>
        /// Filled by casting a parsed integer, so any integer is accepted, including ones outside 0
        /// to 3, which match no named member.
        /// </summary>
        public enum POPUP_TYPE
        {
            TutorialPopupTypeA = 0,
            TutorialPopupTypeB = 1,
            TutorialPopupTypeC = 2,
            TutorialPopupTypeD = 3,
        }

        public int popup_id;                        //ポップアップID
        public int tutorial_id;                     //チュートリアルID
        public string popup_title;                  //ポップアップタイトル
        public POPUP_TYPE popup_type;               //ポップアップタイプ
        public List<string> effect_path = new List<string>(); //エフェクトPath
        public List<string> effect_position = new List<string>(); //エフェクト表示位置
        public string text1;                        //テキスト１
        public string text2;                        //テキスト2
        public string text3;                        //テキスト3
        /// <summary>
        /// Read cursor for the constructor; it starts at 0 and advances once per column, so the
        /// field order below must match the column order.
        /// </summary>
        private int index;

        //コンストラクタ
        public Tutorial(string[] columns)
        {
            // Consumes exactly nine columns in sequence; int.Parse throws if an ID or the type
            // column is not an integer.
            this.popup_id = int.Parse(columns[this.index++]);
            this.tutorial_id = int.Parse(columns[this.index++]);
            this.popup_title = columns[this.index++];
            this.popup_type = (POPUP_TYPE)( int.Parse(columns[this.index++]));
            // Comma-separated values become separate entries: "a,b" gives two items, and an empty
            // column gives one empty string.
            string[] effectPathes = columns[this.index++].Split(',');
            this.effect_path = effectPathes.ToList();
            string[] effectPositions = columns[this.index++].Split(',');
            this.effect_position = effectPositions.ToList();
            this.text1 = columns[this.index++];
            this.text2 = columns[this.index++];
            this.text3 = columns[this.index++];
        }
    }
		#endregion
	public class MasterTutorialMaster : AbstractMasterData {
		public const string TABLE_NAME = "tutorial_master";
		/// <summary>
		/// Null for instances built from a record list, which makes Get report a miss instead of
		/// querying.
		/// </summary>
		private MasterTutorialDatabase _db;
		/// <summary>
		/// Set only by the list constructor, and Unload then does nothing.
		/// </summary>
		private bool _loadFromMemory;
		private bool _preloaded = false;
		/// <summary>
		/// Popup IDs already found missing in the database, so repeated lookups return null without
		/// a query.
		/// </summary>
		private HashSet<int> _notFounds = null;

		private Dictionary<int, TutorialMaster> _dictionary = null;

		public MasterTutorialMaster(MasterTutorialDatabase db) : base(db) {
			_dictionary = new Dictionary<int, TutorialMaster>();
			_db = db;
		}

		/// <summary>
		/// Keys each record by its popup ID; a duplicate ID makes Dictionary.Add throw.
		/// </summary>
		public MasterTutorialMaster(ArrayList list) : base(list) {
			_dictionary = new Dictionary<int, TutorialMaster>(list.Count);
			for (int i = 0; i < list.Count; ++i) {
				TutorialMaster data = new TutorialMaster((string[])((ArrayList)list[i]).ToArray(typeof(string)));
				int key = data.popup_id;
				_dictionary.Add(key, data);
			}
			_loadFromMemory = true;
			_preloaded = true;
		}

		/// <summary>
		/// A database-backed instance loads every row on first access, so the returned dictionary
		/// is complete.
		/// </summary>
		public Dictionary<int, TutorialMaster> dictionary {
			get {
				if (!_preloaded) {
					Debug.Log("implicit preload with use of cache dictionary.");
					this._ForcePreloadAllEntries();
				}
				return _dictionary;
			}
		}
		
		/// <summary>
		/// Checks the cache first, then whether a database exists, then the missing-ID set, and
		/// only then queries; both a hit and a miss are remembered.
		/// </summary>
		public TutorialMaster Get(int popup_id) {
			int key = popup_id;
			TutorialMaster ret;
			if (!_dictionary.TryGetValue(key, out ret)) {
				if (_db == null) {
					ret = null;
					if (_loadFromMemory) {
						Debug.Log ("key " + key + " not found in MasterTutorialMaster");
					} else {
						Debug.LogError ("database not initialized for MasterTutorialMaster");
					}
				} else {
					if (_notFounds != null && _notFounds.Contains (key)) {
						return null;
					}
					ret = this._SelectOne(popup_id);
					if (ret == null) {
						if (_notFounds == null) {
							_notFounds = new HashSet<int>();
						}
						_notFounds.Add(key);
						Debug.Log ("key " + key + " not found in MasterTutorialMaster");
					} else {
						// Cached hits share the dictionary the property returns, so a later full
						// preload keeps these objects rather than replacing them.
						_dictionary.Add (key, ret);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Binds the popup ID into the shared prepared query and builds one TutorialMaster from the
		/// first matching row, or returns null.
		/// </summary>
		private TutorialMaster _SelectOne(int popup_id) {
			Sqlite3Plugin.PreparedQuery query = _db.GetSelectQuery_TutorialMaster();

			if (query == null) {
				Debug.LogError("Fatal: failed to allocate prepared query for TutorialMaster");
				return null;
			}

			if (!query.BindInt(1, popup_id)) {
				return null;
			}

			TutorialMaster ret = null;

			// Result columns begin with the tutorial ID because the popup ID is the bound
			// parameter, not a selected column.
			if (query.Step()) {
				int _tutorial_id = query.GetInt(0);
				// The NULL flag is read for each text column next to its value, so a NULL can be
				// told apart from a stored empty string.
				bool _popup_titleIsNull = query.IsNull (1);
				string _popup_title = query.GetText(1);
				bool _popup_typeIsNull = query.IsNull (2);
				string _popup_type = query.GetText(2);
				bool _effect_pathIsNull = query.IsNull (3);
				string _effect_path = query.GetText(3);
				bool _effect_positionIsNull = query.IsNull (4);
				string _effect_position = query.GetText(4);
				bool _text_1IsNull = query.IsNull (5);
				string _text_1 = query.GetText(5);
				bool _text_2IsNull = query.IsNull (6);
				string _text_2 = query.GetText(6);
				ret = new TutorialMaster(popup_id, _tutorial_id, _popup_titleIsNull, _popup_title, _popup_typeIsNull, _popup_type, _effect_pathIsNull, _effect_path, _effect_positionIsNull, _effect_position, _text_1IsNull, _text_1, _text_2IsNull, _text_2);
			} else {
				Debug.Log("Item not found: " + popup_id
				);
			}
			// Resets the prepared statement so the next Get can bind and step it again.
			query.Reset();
			return ret;
		}

		/// <summary>
		/// Only database-backed data is dropped, along with the preload flag and missing-ID set, so
		/// it can be fetched again.
		/// </summary>
		public override void Unload() {
			if (!_loadFromMemory) {
				_dictionary.Clear();
				_preloaded = false;
				_notFounds = null;
			}
		}

		//---------------------------------------------------------------
		// Private members
		//---------------------------------------------------------------

		private void _ForcePreloadAllEntries() {
			// This query returns the popup ID as column 0, so every other column index is one
			// higher than in _SelectOne.
			using (Sqlite3Plugin.Query query = _db.GetSelectAllQuery_TutorialMaster()) {
				while (query.Step()) {
					int popup_id = query.GetInt(0);
					int _tutorial_id = query.GetInt(1);
					bool _popup_titleIsNull = query.IsNull (2);
					string _popup_title = query.GetText(2);
					bool _popup_typeIsNull = query.IsNull (3);
					string _popup_type = query.GetText(3);
					bool _effect_pathIsNull = query.IsNull (4);
					string _effect_path = query.GetText(4);
					bool _effect_positionIsNull = query.IsNull (5);
					string _effect_position = query.GetText(5);
					bool _text_1IsNull = query.IsNull (6);
					string _text_1 = query.GetText(6);
					bool _text_2IsNull = query.IsNull (7);
					string _text_2 = query.GetText(7);
					int key = popup_id;
					TutorialMaster data = new TutorialMaster(popup_id,_tutorial_id,_popup_titleIsNull,_popup_title,_popup_typeIsNull,_popup_type,_effect_pathIsNull,_effect_path,_effect_positionIsNull,_effect_position,_text_1IsNull,_text_1,_text_2IsNull,_text_2);
					// Existing entries win, keeping rows already returned by Get as the stored
					// instances.
					if (!_dictionary.ContainsKey(key)) {
						_dictionary.Add(key, data);
					}
				}
			}
			// Set after the loop so later dictionary reads skip the reload until Unload clears it.
			_preloaded = true;
		}

		/// <summary>
		/// One tutorial row whose text columns are kept as raw strings, unlike Tutorial, which
		/// splits the effect columns into lists.
		/// </summary>
		public class TutorialMaster {

			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _popup_id;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _tutorial_id;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _popup_title;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _popup_type;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _effect_path;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _effect_position;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _text_1;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _text_2;
		
			/// <summary>
			/// Expects at least eight columns; an empty string sets the matching flag, so no empty
			/// value can be told apart from an absent one here.
			/// </summary>
			public TutorialMaster(string[] record) {
				_popup_id = int.Parse(record[0]);
				_tutorial_id = int.Parse(record[1]);
				this.popup_titleIsNull = (record[2]==string.Empty);
				_popup_title = record[2];
				this.popup_typeIsNull = (record[3]==string.Empty);
				_popup_type = record[3];
				this.effect_pathIsNull = (record[4]==string.Empty);
				_effect_path = record[4];
				this.effect_positionIsNull = (record[5]==string.Empty);
				_effect_position = record[5];
				this.text_1IsNull = (record[6]==string.Empty);
				_text_1 = record[6];
				this.text_2IsNull = (record[7]==string.Empty);
				_text_2 = record[7];
			}
		
			/// <summary>
			/// Every flag defaults to true, so an instance built with no arguments reports every
			/// text column as absent.
			/// </summary>
			public TutorialMaster (int popup_id = 0, int tutorial_id = 0, bool popup_titleIsNull = true, string popup_title = "", bool popup_typeIsNull = true, string popup_type = "", bool effect_pathIsNull = true, string effect_path = "", bool effect_positionIsNull = true, string effect_position = "", bool text_1IsNull = true, string text_1 = "", bool text_2IsNull = true, string text_2 = "")
			{
				this._popup_id = popup_id;
				this._tutorial_id = tutorial_id;
				this.popup_titleIsNull = popup_titleIsNull;
				this._popup_title = popup_title;
				this.popup_typeIsNull = popup_typeIsNull;
				this._popup_type = popup_type;
				this.effect_pathIsNull = effect_pathIsNull;
				this._effect_path = effect_path;
				this.effect_positionIsNull = effect_positionIsNull;
				this._effect_position = effect_position;
				this.text_1IsNull = text_1IsNull;
				this._text_1 = text_1;
				this.text_2IsNull = text_2IsNull;
				this._text_2 = text_2;
			}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt popup_id { get { return this._popup_id; } }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt tutorial_id { get { return this._tutorial_id; } }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString popup_title { get { return this._popup_title; } }
			/// <summary>
			/// True when the title was SQL NULL or, for record-built rows, an empty string.
			/// </summary>
			public bool popup_titleIsNull { get; private set; }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString popup_type { get { return this._popup_type; } }
			public bool popup_typeIsNull { get; private set; }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString effect_path { get { return this._effect_path; } }
			public bool effect_pathIsNull { get; private set; }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString effect_position { get { return this._effect_position; } }
			public bool effect_positionIsNull { get; private set; }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString text_1 { get { return this._text_1; } }
			public bool text_1IsNull { get; private set; }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString text_2 { get { return this._text_2; } }
			public bool text_2IsNull { get; private set; }
		}
	}
}
