/*
 * Serves read-only rows of the ai_common table, keyed by card id and cached in a dictionary. Built
 * from a database, it loads lazily: Get tries the cache, then a set of ids known to be absent,
 * then a single-row query, and caches both hits and misses. Reading the dictionary property loads
 * the whole table once instead. Built from an in-memory row list, it fills the cache up front, has
 * no database, and Unload leaves it intact.
 */
using Wizard;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Sqlite3Plugin;
using UnityEngine;

namespace Wizard {
	public class MasterAiCommon : AbstractMasterData
	{
		public const string TABLE_NAME = "ai_common";
		private MasterAiDatabase _db;
		/// <summary>
		/// _loadFromMemory marks list-built mode, where the cache is the only copy of the data;
		/// _preloaded means the cache holds the whole table.
		/// </summary>
		private bool _loadFromMemory = false;
		private bool _preloaded = false;
		/// <summary>
		/// Ids the database was asked for that returned no row; the set is created on the first
		/// miss and dropped by Unload, so afterwards Get asks again.
		/// </summary>
		private HashSet<int> _notFounds = null;
		private Dictionary<int, AiCommon> _dictionary;
		
		public MasterAiCommon(MasterAiDatabase db) : base(db)
		{
			_dictionary = new Dictionary<int, AiCommon>();
			_db = db;
		}
		
		/// <summary>
		/// Each element is an ArrayList of 16 string columns in table order; Dictionary.Add throws
		/// ArgumentException if two rows share a card_id. _db stays null, so Get never falls back
		/// to a query in this mode.
		/// </summary>
		public MasterAiCommon(ArrayList list) : base(list)
		{
			_dictionary = new Dictionary<int, AiCommon>(list.Count);
			for (int i = 0, count = list.Count; i < count; ++i) {
				var param = new AiCommon(((ArrayList)list[i]).ToArray(typeof(string)) as string[]);
				int key = (int)param.card_id;
				_dictionary.Add(key, param);
			}
			_loadFromMemory = true;
			_preloaded = true;
		}
		
		/// <summary>
		/// In database mode, the first read loads the full table, after which every id in the table
		/// is served from the cache.
		/// </summary>
		public Dictionary<int, AiCommon> dictionary {
			get {
				if (!_preloaded) {
					Debug.Log("implicit preload with use of cache dictionary.");
					_ForcePreloadAllEntries();
				}
				return _dictionary;
			}
		}
		
		public AiCommon Get(int card_id)
		{
			int key = card_id;
			// Check cache
			AiCommon val;
			if (!_dictionary.TryGetValue(key, out val)) {
				// Cache miss
				if (_db == null) {
					// DBへのアクセス手段が存在しないので失敗を返します
            		val = null;
					// Without a database a miss returns null: in list mode that only means the id
					// is absent, otherwise there is nothing to query, so an error is logged.
					if(_loadFromMemory) {
						Debug.Log(string.Format("key {0} not found in MasterAiCommon", key));
					}
					else {
						Debug.LogError("database not initialized for MasterAiCommon");
					}
				}
				else {
					// An id already recorded as absent returns null, since TryGetValue left val
					// null, without querying again.
					if (_notFounds != null && _notFounds.Contains(key)) {
						// この項目はDBにありません
					}
					else {
						// Hits are cached and misses recorded, so each id reaches the database at
						// most once until Unload.
						val = _SelectOne(card_id);
						if (val == null) {
							if (_notFounds == null) {
								_notFounds = new HashSet<int>();
							}
							_notFounds.Add(key);
							Debug.Log(string.Format("key {0} not found in MasterAiCommon", key));
						}
						else {
							_dictionary.Add(key, val);
						}
					}
				}
			}
			return val;
		}

		private AiCommon _SelectOne(int card_id)
		{
			var _q = _db.GetSelectQuery_AiCommon();
			if (_q == null) {
				Debug.LogError("Fatal: failed to allocate prepared query for AiCommon");
				return null;
			}
			// SQLite parameters count from 1; a failed bind returns null, which Get then records
			// as not found.
			if (!_q.BindInt(1, card_id)) {
				return null;
			}
			AiCommon val = null;
			if (_q.Step()) {
				// Columns start at card_name because this query binds card_id rather than
				// selecting it; the full-table query reads card_id at 0, shifting every other
				// column by one. Each nullable column is read twice, for its NULL flag and as
				// text.
				string _card_name = _q.GetText(0);
				int _card_num = _q.GetInt(1);
				bool battleBonusIsNull = _q.IsNull(2);
				string _battleBonus = _q.GetText(2);
				bool playBonusIsNull = _q.IsNull(3);
				string _playBonus = _q.GetText(3);
				bool priorityIsNull = _q.IsNull(4);
				string _priority = _q.GetText(4);
				bool tag1_typeIsNull = _q.IsNull(5);
				string _tag1_type = _q.GetText(5);
				bool tag1_argIsNull = _q.IsNull(6);
				string _tag1_arg = _q.GetText(6);
				bool tag1_condIsNull = _q.IsNull(7);
				string _tag1_cond = _q.GetText(7);
				bool tag2_typeIsNull = _q.IsNull(8);
				string _tag2_type = _q.GetText(8);
				bool tag2_argIsNull = _q.IsNull(9);
				string _tag2_arg = _q.GetText(9);
				bool tag2_condIsNull = _q.IsNull(10);
				string _tag2_cond = _q.GetText(10);
				bool tag3_typeIsNull = _q.IsNull(11);
				string _tag3_type = _q.GetText(11);
				bool tag3_argIsNull = _q.IsNull(12);
				string _tag3_arg = _q.GetText(12);
				bool tag3_condIsNull = _q.IsNull(13);
				string _tag3_cond = _q.GetText(13);
				bool noteIsNull = _q.IsNull(14);
				string _note = _q.GetText(14);

				val = new AiCommon(card_id, _card_name, _card_num, battleBonusIsNull, _battleBonus, playBonusIsNull, _playBonus, priorityIsNull, _priority, tag1_typeIsNull, _tag1_type, tag1_argIsNull, _tag1_arg, tag1_condIsNull, _tag1_cond, tag2_typeIsNull, _tag2_type, tag2_argIsNull, _tag2_arg, tag2_condIsNull, _tag2_cond, tag3_typeIsNull, _tag3_type, tag3_argIsNull, _tag3_arg, tag3_condIsNull, _tag3_cond, noteIsNull, _note);
			} else {
				Debug.Log(string.Format("Item not found: {0}", card_id));
        	}
			// Resets the statement after reading so it can be stepped again with a new binding.
			_q.Reset();
			return val;
		}
		
		public override void Unload()
		{
			// Only database mode clears its caches, since list mode has no source to reload from;
			// clearing _preloaded makes the next dictionary read load the full table again.
			if (!_loadFromMemory) {
				_dictionary.Clear();
				_preloaded = false;
				_notFounds = null;
			}
		}
		
		private void _ForcePreloadAllEntries() {
			// The using block disposes the full-table query after the loop. Rows already cached by
			// Get are kept rather than replaced, so objects handed out earlier remain the cached
			// ones.
			using (var _q = _db.GetSelectAllQuery_AiCommon()) {
				while (_q.Step()) {
					int _card_id = _q.GetInt(0);
					string _card_name = _q.GetText(1);
					int _card_num = _q.GetInt(2);
					bool battleBonusIsNull = _q.IsNull(3);
					string _battleBonus = _q.GetText(3);
					bool playBonusIsNull = _q.IsNull(4);
					string _playBonus = _q.GetText(4);
					bool priorityIsNull = _q.IsNull(5);
					string _priority = _q.GetText(5);
					bool tag1_typeIsNull = _q.IsNull(6);
					string _tag1_type = _q.GetText(6);
					bool tag1_argIsNull = _q.IsNull(7);
					string _tag1_arg = _q.GetText(7);
					bool tag1_condIsNull = _q.IsNull(8);
					string _tag1_cond = _q.GetText(8);
					bool tag2_typeIsNull = _q.IsNull(9);
					string _tag2_type = _q.GetText(9);
					bool tag2_argIsNull = _q.IsNull(10);
					string _tag2_arg = _q.GetText(10);
					bool tag2_condIsNull = _q.IsNull(11);
					string _tag2_cond = _q.GetText(11);
					bool tag3_typeIsNull = _q.IsNull(12);
					string _tag3_type = _q.GetText(12);
					bool tag3_argIsNull = _q.IsNull(13);
					string _tag3_arg = _q.GetText(13);
					bool tag3_condIsNull = _q.IsNull(14);
					string _tag3_cond = _q.GetText(14);
					bool noteIsNull = _q.IsNull(15);
					string _note = _q.GetText(15);

					int _key = _card_id;
					var val = new AiCommon(_card_id, _card_name, _card_num, battleBonusIsNull, _battleBonus, playBonusIsNull, _playBonus, priorityIsNull, _priority, tag1_typeIsNull, _tag1_type, tag1_argIsNull, _tag1_arg, tag1_condIsNull, _tag1_cond, tag2_typeIsNull, _tag2_type, tag2_argIsNull, _tag2_arg, tag2_condIsNull, _tag2_cond, tag3_typeIsNull, _tag3_type, tag3_argIsNull, _tag3_arg, tag3_condIsNull, _tag3_cond, noteIsNull, _note);
					if (!_dictionary.ContainsKey(_key)) {
						_dictionary.Add(_key, val);
					}
				}

			}
			_preloaded = true;
		}

		/// <summary>
		/// One ai_common row. Values are kept in the anti-cheat library's Obscured types and
		/// returned as such; callers convert them, as the list constructor does with (int)card_id.
		/// </summary>
		public class AiCommon {
			protected ObscuredInt _card_id;
			protected ObscuredString _card_name;
			protected ObscuredInt _card_num;
			protected ObscuredString _battleBonus;
			protected ObscuredString _playBonus;
			protected ObscuredString _priority;
			protected ObscuredString _tag1_type;
			protected ObscuredString _tag1_arg;
			protected ObscuredString _tag1_cond;
			protected ObscuredString _tag2_type;
			protected ObscuredString _tag2_arg;
			protected ObscuredString _tag2_cond;
			protected ObscuredString _tag3_type;
			protected ObscuredString _tag3_arg;
			protected ObscuredString _tag3_cond;
			protected ObscuredString _note;
			/// <summary>
			/// Takes 16 strings in table order, card_id first. Row lists cannot carry SQL NULL, so
			/// an empty string sets the matching IsNull flag while the empty text is still stored.
			/// Int32.Parse throws FormatException on empty or non-numeric card_id or card_num.
			/// </summary>
			public AiCommon(string[] record) {
				this._card_id = (ObscuredInt)System.Int32.Parse(record[0]);
				this._card_name = (ObscuredString)record[1];
				this._card_num = (ObscuredInt)System.Int32.Parse(record[2]);
				this.battleBonusIsNull = (record[3] == string.Empty);
				this._battleBonus = (ObscuredString)record[3];
				this.playBonusIsNull = (record[4] == string.Empty);
				this._playBonus = (ObscuredString)record[4];
				this.priorityIsNull = (record[5] == string.Empty);
				this._priority = (ObscuredString)record[5];
				this.tag1_typeIsNull = (record[6] == string.Empty);
				this._tag1_type = (ObscuredString)record[6];
				this.tag1_argIsNull = (record[7] == string.Empty);
				this._tag1_arg = (ObscuredString)record[7];
				this.tag1_condIsNull = (record[8] == string.Empty);
				this._tag1_cond = (ObscuredString)record[8];
				this.tag2_typeIsNull = (record[9] == string.Empty);
				this._tag2_type = (ObscuredString)record[9];
				this.tag2_argIsNull = (record[10] == string.Empty);
				this._tag2_arg = (ObscuredString)record[10];
				this.tag2_condIsNull = (record[11] == string.Empty);
				this._tag2_cond = (ObscuredString)record[11];
				this.tag3_typeIsNull = (record[12] == string.Empty);
				this._tag3_type = (ObscuredString)record[12];
				this.tag3_argIsNull = (record[13] == string.Empty);
				this._tag3_arg = (ObscuredString)record[13];
				this.tag3_condIsNull = (record[14] == string.Empty);
				this._tag3_cond = (ObscuredString)record[14];
				this.noteIsNull = (record[15] == string.Empty);
				this._note = (ObscuredString)record[15];
			}

			/// <summary>
			/// Every argument is optional: a bare AiCommon() has id 0, card_num 0, empty texts and
			/// every IsNull flag true.
			/// </summary>
			public AiCommon(int card_id = 0 , string card_name = "", int card_num = 0 , bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = "") {
				this._card_id = (ObscuredInt)card_id;
				this._card_name = (ObscuredString)card_name;
				this._card_num = (ObscuredInt)card_num;
				this.battleBonusIsNull = battleBonusIsNull;
				this._battleBonus = (ObscuredString)battleBonus;
				this.playBonusIsNull = playBonusIsNull;
				this._playBonus = (ObscuredString)playBonus;
				this.priorityIsNull = priorityIsNull;
				this._priority = (ObscuredString)priority;
				this.tag1_typeIsNull = tag1_typeIsNull;
				this._tag1_type = (ObscuredString)tag1_type;
				this.tag1_argIsNull = tag1_argIsNull;
				this._tag1_arg = (ObscuredString)tag1_arg;
				this.tag1_condIsNull = tag1_condIsNull;
				this._tag1_cond = (ObscuredString)tag1_cond;
				this.tag2_typeIsNull = tag2_typeIsNull;
				this._tag2_type = (ObscuredString)tag2_type;
				this.tag2_argIsNull = tag2_argIsNull;
				this._tag2_arg = (ObscuredString)tag2_arg;
				this.tag2_condIsNull = tag2_condIsNull;
				this._tag2_cond = (ObscuredString)tag2_cond;
				this.tag3_typeIsNull = tag3_typeIsNull;
				this._tag3_type = (ObscuredString)tag3_type;
				this.tag3_argIsNull = tag3_argIsNull;
				this._tag3_arg = (ObscuredString)tag3_arg;
				this.tag3_condIsNull = tag3_condIsNull;
				this._tag3_cond = (ObscuredString)tag3_cond;
				this.noteIsNull = noteIsNull;
				this._note = (ObscuredString)note;
			}

			public ObscuredInt card_id {
				get { return _card_id; }
			}
			public ObscuredString card_name {
				get { return _card_name; }
			}
			public ObscuredInt card_num {
				get { return _card_num; }
			}
			public ObscuredString battleBonus {
				get { return _battleBonus; }
			}
			/// <summary>
			/// Each IsNull flag is set only by the constructors; check it before the paired text,
			/// since in list-built rows an empty value and a NULL look the same as text.
			/// </summary>
			public bool battleBonusIsNull { get; private set; }
			public ObscuredString playBonus {
				get { return _playBonus; }
			}
			public bool playBonusIsNull { get; private set; }
			public ObscuredString priority {
				get { return _priority; }
			}
			public bool priorityIsNull { get; private set; }
			public ObscuredString tag1_type {
				get { return _tag1_type; }
			}
			public bool tag1_typeIsNull { get; private set; }
			public ObscuredString tag1_arg {
				get { return _tag1_arg; }
			}
			public bool tag1_argIsNull { get; private set; }
			public ObscuredString tag1_cond {
				get { return _tag1_cond; }
			}
			public bool tag1_condIsNull { get; private set; }
			public ObscuredString tag2_type {
				get { return _tag2_type; }
			}
			public bool tag2_typeIsNull { get; private set; }
			public ObscuredString tag2_arg {
				get { return _tag2_arg; }
			}
			public bool tag2_argIsNull { get; private set; }
			public ObscuredString tag2_cond {
				get { return _tag2_cond; }
			}
			public bool tag2_condIsNull { get; private set; }
			public ObscuredString tag3_type {
				get { return _tag3_type; }
			}
			public bool tag3_typeIsNull { get; private set; }
			public ObscuredString tag3_arg {
				get { return _tag3_arg; }
			}
			public bool tag3_argIsNull { get; private set; }
			public ObscuredString tag3_cond {
				get { return _tag3_cond; }
			}
			public bool tag3_condIsNull { get; private set; }
			public ObscuredString note {
				get { return _note; }
			}
			public bool noteIsNull { get; private set; }
		}
	}
}
