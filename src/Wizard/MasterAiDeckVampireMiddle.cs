/*
 * Caches the rows of an AI deck table keyed by card id. The cache is filled either all at once
 * from in-memory string rows or lazily from a database through prepared queries. Get checks the
 * dictionary first, then runs a single-row select, caching hits and remembering misses so the same
 * query is not repeated. Reading the dictionary property triggers a full select-all load the first
 * time, unless the data came from memory. Unload empties database-backed caches but keeps
 * memory-loaded data.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wizard 
{
    using CodeStage.AntiCheat.ObscuredTypes;
	using UnityEngine;
	
	public class MasterAiDeckVampireMiddle : AbstractMasterData {
		
		public const string TABLE_NAME = "ai_deck_vampire_Middle";
		
		/// <summary>
		/// Null when the instance was built from a list; Get uses it to choose between querying and
		/// only logging a miss.
		/// </summary>
		private MasterAiDatabase _db = null;
		/// <summary>
		/// True only for the list constructor; it turns Unload into a no-op and picks the log
		/// message Get writes on a miss.
		/// </summary>
		private bool _loadFromMemory = false;
		/// <summary>
		/// Set once the dictionary holds every row, either from the list or from
		/// _ForcePreloadAllEntries; the dictionary property reads it to decide whether to load.
		/// </summary>
		private bool _preloaded = false;
		/// <summary>
		/// Card ids whose single-row query found nothing, created on the first miss; Unload drops
		/// it back to null.
		/// </summary>
		private System.Collections.Generic.HashSet<int> _notFounds;
		
		/// <summary>
		/// Cache keyed by card_id, shared by Get, the dictionary property and the preload.
		/// </summary>
		private Dictionary<int, AiDeckVampireMiddle> _dictionary;

		/// <summary>
		/// Starts with an empty cache; entries arrive one at a time through Get or all together
		/// through the dictionary property.
		/// </summary>
		public MasterAiDeckVampireMiddle(MasterAiDatabase db)
			: base(db)
		{
			_dictionary = new Dictionary<int, AiDeckVampireMiddle>();
			_db = db;
		}		

		/// <summary>
		/// Each element of list must itself be an ArrayList of strings in column order.
		/// Dictionary.Add throws ArgumentException on a repeated card_id here, whereas the preload
		/// path keeps the first row and skips the rest.
		/// </summary>
		public MasterAiDeckVampireMiddle(ArrayList list) 
			: base(list) 
		{
			_dictionary = new Dictionary<int, AiDeckVampireMiddle>(list.Count);
			// build _dictionary
			for (int i = 0, max = list.Count; i < max; i++) {
				var entry = new AiDeckVampireMiddle((string[])((ArrayList)list[i]).ToArray(typeof(string)));

				// The ObscuredInt card id is converted back to a plain int to serve as the key.
				int key = (int)entry.card_id;
				_dictionary.Add(key, entry);
			}
			// Setting both flags keeps the dictionary property from ever calling the preload,
			// which needs _db and would fail here because _db is null.
			_loadFromMemory = true;
			_preloaded = true;
		}
		
		/// <summary>
		/// For a database-backed instance, the first read loads every row. Entries Get has already
		/// cached stay in place, because the preload skips existing keys.
		/// </summary>
		public Dictionary<int, AiDeckVampireMiddle> dictionary 
		{
			get {
				if (!_preloaded) {
					UnityEngine.Debug.Log("implicit preload with use of cache dictionary.");
					_ForcePreloadAllEntries();
				}
				return _dictionary;
 			}
		}
		
		/// <summary>
		/// Returns the cached row, or queries for it and caches it, or returns null. TryGetValue
		/// leaves result null on a miss, so every branch that does not assign it still returns
		/// null.
		/// </summary>
		public AiDeckVampireMiddle Get(int card_id) 
		{
			int key = card_id;
			AiDeckVampireMiddle result;
			
			if (!_dictionary.TryGetValue(key, out result)) {
				if (_db != null) {
					// Skips the query for keys already known to be absent. For example, the first
					// Get(5) with no row 5 runs the query, logs, and adds 5 to the set. A second
					// Get(5) returns null with no query and no log.
					if (_notFounds == null || !_notFounds.Contains(key)) {
						result = _SelectOne(card_id);

						if (result == null) {
							if (_notFounds == null) {
								_notFounds = new HashSet<int>();
							}
							_notFounds.Add(key);
							
							UnityEngine.Debug.Log("key " + key + " not found in MasterAiDeckVampireMiddle");
						} else {
							// A hit is cached so later calls for the same id skip the database.
							_dictionary.Add(key, result);
						}
					}
				} else {
					result = null;
					// A miss in list-loaded data only logs. An instance with no database and no
					// list data logs an error instead.
					if (_loadFromMemory) {
						UnityEngine.Debug.Log("key " + key + " not found in MasterAiDeckVampireMiddle");
					} else {
						UnityEngine.Debug.LogError("database not initialized for MasterAiDeckVampireMiddle");
					}
				}
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Binds card_id as parameter 1 and builds a row from the first result. Column indexes here
		/// start at card_name, because card_id is the bound parameter rather than a selected
		/// column. The preload query selects card_id first, so every index there is one higher. A
		/// failed bind returns null, which Get records as a missing key.
		/// </summary>
		private AiDeckVampireMiddle _SelectOne(int card_id) {
			var query = _db.GetSelectQuery_AiDeckVampireMiddle();
			// Allocation failure is logged and treated like a missing row.
			if (query == null) {
				UnityEngine.Debug.LogError("Fatal: failed to allocate prepared query for AiDeckVampireMiddle");
				return null;
			}
			if (!query.BindInt(1, card_id))
				return null;
			
			AiDeckVampireMiddle result = null;

			if (query.Step()) 
			{
				// Each nullable column is read twice: IsNull gives the flag and GetText gives the
				// text, even when the column is null.
				string _card_name = query.GetText(0);
				int _card_num = query.GetInt(1);
				bool _battleBonusIsNull = query.IsNull(2);
				string _battleBonus = query.GetText(2);
				bool _playBonusIsNull = query.IsNull(3);
				string _playBonus = query.GetText(3);
				bool _priorityIsNull = query.IsNull(4);
				string _priority = query.GetText(4);
				bool _tag1_typeIsNull = query.IsNull(5);
				string _tag1_type = query.GetText(5);
				bool _tag1_argIsNull = query.IsNull(6);
				string _tag1_arg = query.GetText(6);
				bool _tag1_condIsNull = query.IsNull(7);
				string _tag1_cond = query.GetText(7);
				bool _tag2_typeIsNull = query.IsNull(8);
				string _tag2_type = query.GetText(8);
				bool _tag2_argIsNull = query.IsNull(9);
				string _tag2_arg = query.GetText(9);
				bool _tag2_condIsNull = query.IsNull(10);
				string _tag2_cond = query.GetText(10);
				bool _tag3_typeIsNull = query.IsNull(11);
				string _tag3_type = query.GetText(11);
				bool _tag3_argIsNull = query.IsNull(12);
				string _tag3_arg = query.GetText(12);
				bool _tag3_condIsNull = query.IsNull(13);
				string _tag3_cond = query.GetText(13);
				bool _noteIsNull = query.IsNull(14);
				string _note = query.GetText(14);

				// card_id comes from the argument, not from the result row.
				result = new AiDeckVampireMiddle(
					card_id: card_id,
					card_name: _card_name,
					card_num: _card_num,
					battleBonusIsNull: _battleBonusIsNull,
					battleBonus: _battleBonus,
					playBonusIsNull: _playBonusIsNull,
					playBonus: _playBonus,
					priorityIsNull: _priorityIsNull,
					priority: _priority,
					tag1_typeIsNull: _tag1_typeIsNull,
					tag1_type: _tag1_type,
					tag1_argIsNull: _tag1_argIsNull,
					tag1_arg: _tag1_arg,
					tag1_condIsNull: _tag1_condIsNull,
					tag1_cond: _tag1_cond,
					tag2_typeIsNull: _tag2_typeIsNull,
					tag2_type: _tag2_type,
					tag2_argIsNull: _tag2_argIsNull,
					tag2_arg: _tag2_arg,
					tag2_condIsNull: _tag2_condIsNull,
					tag2_cond: _tag2_cond,
					tag3_typeIsNull: _tag3_typeIsNull,
					tag3_type: _tag3_type,
					tag3_argIsNull: _tag3_argIsNull,
					tag3_arg: _tag3_arg,
					tag3_condIsNull: _tag3_condIsNull,
					tag3_cond: _tag3_cond,
					noteIsNull: _noteIsNull,
					note: _note
				);
			} else {
				// No matching row: result stays null, and Get adds the key to its not-found set.
				UnityEngine.Debug.Log("Item not found: " + card_id.ToString());
			}

			// Returns the prepared statement to its start so the next call can bind and step it
			// again. It is not disposed here, unlike the select-all query in the preload.
			query.Reset();
			return result;
		}
		
		/// <summary>
		/// Only database-backed caches are cleared. Resetting _preloaded and _notFounds makes the
		/// next dictionary read reload everything, and lets Get query again for ids that were
		/// missing.
		/// </summary>
		public override void Unload() {
			if (!_loadFromMemory) {
				_dictionary.Clear();
				_preloaded = false;
				_notFounds = null;
			}
		}
		
		
		/// <summary>
		/// Steps through every row of the select-all query, and the using block disposes the query
		/// afterward. The method is reached only from the dictionary property while _preloaded is
		/// false, so _db must be set at that point.
		/// </summary>
		private void _ForcePreloadAllEntries() {
			using (var query = _db.GetSelectAllQuery_AiDeckVampireMiddle()) {
				while (query.Step()) {
					int _card_id = query.GetInt(0);
					string _card_name = query.GetText(1);
					int _card_num = query.GetInt(2);
					bool _battleBonusIsNull = query.IsNull(3);
					string _battleBonus = query.GetText(3);
					bool _playBonusIsNull = query.IsNull(4);
					string _playBonus = query.GetText(4);
					bool _priorityIsNull = query.IsNull(5);
					string _priority = query.GetText(5);
					bool _tag1_typeIsNull = query.IsNull(6);
					string _tag1_type = query.GetText(6);
					bool _tag1_argIsNull = query.IsNull(7);
					string _tag1_arg = query.GetText(7);
					bool _tag1_condIsNull = query.IsNull(8);
					string _tag1_cond = query.GetText(8);
					bool _tag2_typeIsNull = query.IsNull(9);
					string _tag2_type = query.GetText(9);
					bool _tag2_argIsNull = query.IsNull(10);
					string _tag2_arg = query.GetText(10);
					bool _tag2_condIsNull = query.IsNull(11);
					string _tag2_cond = query.GetText(11);
					bool _tag3_typeIsNull = query.IsNull(12);
					string _tag3_type = query.GetText(12);
					bool _tag3_argIsNull = query.IsNull(13);
					string _tag3_arg = query.GetText(13);
					bool _tag3_condIsNull = query.IsNull(14);
					string _tag3_cond = query.GetText(14);
					bool _noteIsNull = query.IsNull(15);
					string _note = query.GetText(15);

					int key = _card_id;
					var entry = new AiDeckVampireMiddle(
						card_id: _card_id,
						card_name: _card_name,
						card_num: _card_num,
						battleBonusIsNull: _battleBonusIsNull,
						battleBonus: _battleBonus,
						playBonusIsNull: _playBonusIsNull,
						playBonus: _playBonus,
						priorityIsNull: _priorityIsNull,
						priority: _priority,
						tag1_typeIsNull: _tag1_typeIsNull,
						tag1_type: _tag1_type,
						tag1_argIsNull: _tag1_argIsNull,
						tag1_arg: _tag1_arg,
						tag1_condIsNull: _tag1_condIsNull,
						tag1_cond: _tag1_cond,
						tag2_typeIsNull: _tag2_typeIsNull,
						tag2_type: _tag2_type,
						tag2_argIsNull: _tag2_argIsNull,
						tag2_arg: _tag2_arg,
						tag2_condIsNull: _tag2_condIsNull,
						tag2_cond: _tag2_cond,
						tag3_typeIsNull: _tag3_typeIsNull,
						tag3_type: _tag3_type,
						tag3_argIsNull: _tag3_argIsNull,
						tag3_arg: _tag3_arg,
						tag3_condIsNull: _tag3_condIsNull,
						tag3_cond: _tag3_cond,
						noteIsNull: _noteIsNull,
						note: _note
					);
					// Rows already cached by Get are kept rather than replaced, so objects callers
					// already hold stay the ones in the dictionary. A repeated card_id in the
					// result keeps its first row.
					if (!_dictionary.ContainsKey(key)) {
						_dictionary.Add(key, entry);
					}
				}
			}
			
			// Set only after every row is read, so an exception mid-load leaves the flag false and
			// the next dictionary read tries the load again.
			_preloaded = true;
		}
		
		/// <summary>
		/// One table row. Values are stored in ObscuredInt and ObscuredString fields, which take
		/// plain int and string values by implicit conversion.
		/// </summary>
		public class AiDeckVampireMiddle {
			/// <summary>
			/// カードマスターID
			/// </summary>
			protected ObscuredInt _card_id;
			/// <summary>
			/// カード名
			/// </summary>
			protected ObscuredString _card_name;
			/// <summary>
			/// カード数
			/// </summary>
			protected ObscuredInt _card_num;
			/// <summary>
			/// バトボナ
			/// </summary>
			protected ObscuredString _battleBonus;
			/// <summary>
			/// 召喚時ボナス
			/// </summary>
			protected ObscuredString _playBonus;
			/// <summary>
			/// 優先度
			/// </summary>
			protected ObscuredString _priority;
			/// <summary>
			/// タグ１タイプ
			/// </summary>
			protected ObscuredString _tag1_type;
			/// <summary>
			/// タグ１パラメータ
			/// </summary>
			protected ObscuredString _tag1_arg;
			/// <summary>
			/// タグ１条件
			/// </summary>
			protected ObscuredString _tag1_cond;
			/// <summary>
			/// タグ２タイプ
			/// </summary>
			protected ObscuredString _tag2_type;
			/// <summary>
			/// タグ２パラメータ
			/// </summary>
			protected ObscuredString _tag2_arg;
			/// <summary>
			/// タグ２条件
			/// </summary>
			protected ObscuredString _tag2_cond;
			/// <summary>
			/// タグ３タイプ
			/// </summary>
			protected ObscuredString _tag3_type;
			/// <summary>
			/// タグ３パラメータ
			/// </summary>
			protected ObscuredString _tag3_arg;
			/// <summary>
			/// タグ３条件
			/// </summary>
			protected ObscuredString _tag3_cond;
			/// <summary>
			/// Free-text note, column 15 of the select-all query.
			/// </summary>
			protected ObscuredString _note;
			
			/// <summary>
			/// Expects at least 16 strings in select-all column order. int.Parse throws
			/// FormatException on a non-numeric card id or count. For text columns, an empty string
			/// is what marks the value as null.
			/// </summary>
			public AiDeckVampireMiddle(string[] record)
			{					
				_card_id = int.Parse(record[0]);
				_card_name = record[1];
				_card_num = int.Parse(record[2]);
				this.battleBonusIsNull = record[3] == string.Empty;
				_battleBonus = record[3];
				this.playBonusIsNull = record[4] == string.Empty;
				_playBonus = record[4];
				this.priorityIsNull = record[5] == string.Empty;
				_priority = record[5];
				this.tag1_typeIsNull = record[6] == string.Empty;
				_tag1_type = record[6];
				this.tag1_argIsNull = record[7] == string.Empty;
				_tag1_arg = record[7];
				this.tag1_condIsNull = record[8] == string.Empty;
				_tag1_cond = record[8];
				this.tag2_typeIsNull = record[9] == string.Empty;
				_tag2_type = record[9];
				this.tag2_argIsNull = record[10] == string.Empty;
				_tag2_arg = record[10];
				this.tag2_condIsNull = record[11] == string.Empty;
				_tag2_cond = record[11];
				this.tag3_typeIsNull = record[12] == string.Empty;
				_tag3_type = record[12];
				this.tag3_argIsNull = record[13] == string.Empty;
				_tag3_arg = record[13];
				this.tag3_condIsNull = record[14] == string.Empty;
				_tag3_cond = record[14];
				this.noteIsNull = record[15] == string.Empty;
				_note = record[15];
			}

			/// <summary>
			/// Used by both query paths with named arguments. With no arguments it describes card
			/// id 0 with every nullable column flagged null and set to an empty string.
			/// </summary>
			public AiDeckVampireMiddle(int card_id = 0, string card_name = "", int card_num = 0, bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = "")
			{					
				_card_id = card_id;
				_card_name = card_name;
				_card_num = card_num;
				this.battleBonusIsNull = battleBonusIsNull;
				_battleBonus = battleBonus;
				this.playBonusIsNull = playBonusIsNull;
				_playBonus = playBonus;
				this.priorityIsNull = priorityIsNull;
				_priority = priority;
				this.tag1_typeIsNull = tag1_typeIsNull;
				_tag1_type = tag1_type;
				this.tag1_argIsNull = tag1_argIsNull;
				_tag1_arg = tag1_arg;
				this.tag1_condIsNull = tag1_condIsNull;
				_tag1_cond = tag1_cond;
				this.tag2_typeIsNull = tag2_typeIsNull;
				_tag2_type = tag2_type;
				this.tag2_argIsNull = tag2_argIsNull;
				_tag2_arg = tag2_arg;
				this.tag2_condIsNull = tag2_condIsNull;
				_tag2_cond = tag2_cond;
				this.tag3_typeIsNull = tag3_typeIsNull;
				_tag3_type = tag3_type;
				this.tag3_argIsNull = tag3_argIsNull;
				_tag3_arg = tag3_arg;
				this.tag3_condIsNull = tag3_condIsNull;
				_tag3_cond = tag3_cond;
				this.noteIsNull = noteIsNull;
				_note = note;
			}
			
			public ObscuredInt card_id {
				get { 
					return _card_id;
				}
			}
			public ObscuredString card_name {
				get { 
					return _card_name;
				}
			}
			public ObscuredInt card_num {
				get { 
					return _card_num;
				}
			}
			public ObscuredString battleBonus {
				get { 
					return _battleBonus;
				}
			}
			/// <summary>
			/// The IsNull flags are plain bools, set only by the constructors and kept apart from
			/// the text. A null column and an empty text can therefore look the same in the value,
			/// and only the flag tells them apart.
			/// </summary>
			public bool battleBonusIsNull { get; private set; }
			
			public ObscuredString playBonus {
				get { 
					return _playBonus;
				}
			}
			public bool playBonusIsNull { get; private set; }
			
			public ObscuredString priority {
				get { 
					return _priority;
				}
			}
			public bool priorityIsNull { get; private set; }
			
			public ObscuredString tag1_type {
				get { 
					return _tag1_type;
				}
			}
			public bool tag1_typeIsNull { get; private set; }
			
			public ObscuredString tag1_arg {
				get { 
					return _tag1_arg;
				}
			}
			public bool tag1_argIsNull { get; private set; }
			
			public ObscuredString tag1_cond {
				get { 
					return _tag1_cond;
				}
			}
			public bool tag1_condIsNull { get; private set; }
			
			public ObscuredString tag2_type {
				get { 
					return _tag2_type;
				}
			}
			public bool tag2_typeIsNull { get; private set; }
			
			public ObscuredString tag2_arg {
				get { 
					return _tag2_arg;
				}
			}
			public bool tag2_argIsNull { get; private set; }
			
			public ObscuredString tag2_cond {
				get { 
					return _tag2_cond;
				}
			}
			public bool tag2_condIsNull { get; private set; }
			
			public ObscuredString tag3_type {
				get { 
					return _tag3_type;
				}
			}
			public bool tag3_typeIsNull { get; private set; }
			
			public ObscuredString tag3_arg {
				get { 
					return _tag3_arg;
				}
			}
			public bool tag3_argIsNull { get; private set; }
			
			public ObscuredString tag3_cond {
				get { 
					return _tag3_cond;
				}
			}
			public bool tag3_condIsNull { get; private set; }
			
			public ObscuredString note {
				get { 
					return _note;
				}
			}
			/// <summary>
			/// Covers the note column at index 15, following the same null rule as the other text
			/// columns.
			/// </summary>
			public bool noteIsNull { get; private set; }
		}
		
	}
}
