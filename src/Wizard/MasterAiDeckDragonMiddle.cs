/*
 * Caches rows of the ai_deck_dragon_Middle table keyed by card_id, filled either all at once from
 * an in-memory list of string rows or on demand from a database. Get looks in the dictionary
 * first, then in a set of keys already known to be missing, and only then runs a prepared
 * single-row query, caching any hit. The dictionary property runs a full table scan on first use
 * when nothing has been preloaded. Unload empties the cache only for database-backed instances.
 * Each row becomes an AiDeckDragonMiddle holding ObscuredInt and ObscuredString values, with a
 * separate flag for each nullable text column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sqlite3Plugin;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Wizard
{
	public class MasterAiDeckDragonMiddle : AbstractMasterData
	{
		public const string TABLE_NAME = "ai_deck_dragon_Middle";

		/// <summary>
		/// Null when built from a list; Get uses this to choose between logging a plain miss and
		/// logging that the database is not initialized.
		/// </summary>
		private MasterAiDatabase _db = null;
		/// <summary>
		/// True only after the list constructor, so that Unload keeps data that has no database to
		/// be reloaded from.
		/// </summary>
		private bool _loadFromMemory = false;
		/// <summary>
		/// Set once the dictionary holds the whole table, either from the list or from a full scan;
		/// the dictionary getter checks it.
		/// </summary>
		private bool _preloaded = false;
		/// <summary>
		/// Negative cache, created on the first miss; keys in it make later Get calls return null
		/// without querying, until Unload clears it.
		/// </summary>
		private HashSet<int> _notFounds = null;
		private Dictionary<int, AiDeckDragonMiddle> _dictionary = null;

		/// <summary>
		/// Database-backed instance: starts with an empty cache and loads rows lazily through Get
		/// or the dictionary property.
		/// </summary>
		public MasterAiDeckDragonMiddle (MasterAiDatabase db)
			:base(db)
		{
			_dictionary = new Dictionary<int, AiDeckDragonMiddle> ();
			_db = db;
		}

		/// <summary>
		/// Each list element is an ArrayList of strings turned into a string[] row; Dictionary.Add
		/// throws on a repeated card_id here, whereas the full scan keeps the first row.
		/// </summary>
		public MasterAiDeckDragonMiddle (System.Collections.ArrayList list)
			: base (list)
		{
			_dictionary = new Dictionary<int, AiDeckDragonMiddle> (list.Count);
			for (int i = 0, max = list.Count; i < max; ++i) {
				// Column order of the row must match the string[] constructor of
				// AiDeckDragonMiddle, with card_id at index 0.
				AiDeckDragonMiddle record = new AiDeckDragonMiddle ((string[])((ArrayList)list [i]).ToArray (typeof(string)));
				int key = (int)record.card_id;
				_dictionary.Add (key, record);
			}
			_loadFromMemory = true;
			_preloaded = true;
		}

		/// <summary>
		/// On a database-backed instance that is not yet preloaded, reading this runs a full scan
		/// first, so callers always get the complete table; rows already cached by Get stay in
		/// place.
		/// </summary>
		public Dictionary<int, AiDeckDragonMiddle> dictionary {
			get {
				if (_preloaded == false) {
					Debug.Log ("implicit preload with use of cache dictionary.");
					_ForcePreloadAllEntries ();
				}

				return _dictionary;
			}
		}

		/// <summary>
		/// Returns the cached row, or else queries one row and caches it. Example: Get(5) on a
		/// database-backed instance with 5 uncached runs _SelectOne; if no row comes back, 5 goes
		/// into _notFounds and null is returned. A second Get(5) then returns null with no query
		/// and no log.
		/// </summary>
		public AiDeckDragonMiddle Get (int card_id)
		{
			int key = card_id;

			AiDeckDragonMiddle record = null;
			if (_dictionary.TryGetValue (key, out record) == false) {
				// Without a database a cache miss is final, as there is nothing to query.
				if (_db == null) {
					record = null;
					if (_loadFromMemory == true) {
						Debug.Log (string.Format ("key {0} not found in MasterAiDeckDragonMiddle", key));
					} else {
						Debug.LogError ("database not initialized for MasterAiDeckDragonMiddle");
					}
				} else if (_notFounds != null && _notFounds.Contains(key)) {
					// nop.
				} else {
					// Reached only for keys never tried before, or tried before an Unload.
					record = _SelectOne (card_id);
					if (record == null) {
						if (_notFounds == null) {
							_notFounds = new HashSet<int>();
						}
						_notFounds.Add(key);
						Debug.Log (string.Format ("key {0} not found in MasterAiDeckDragonMiddle", key));
					} else {
						_dictionary.Add (key, record);
					}
				}
			}
			return record;
		}

		/// <summary>
		/// Binds card_id to parameter 1 of the prepared statement and reads at most one row.
		/// Returns null if no statement is obtained, the bind fails or no row matches. The selected
		/// columns start at card_name, so indices here are one lower than in the full scan, and
		/// card_id comes from the argument.
		/// </summary>
		private AiDeckDragonMiddle _SelectOne (int card_id)
		{
			Sqlite3Plugin.PreparedQuery query = _db.GetSelectQuery_AiDeckDragonMiddle ();
			if (query == null) {
				Debug.LogError ("Fatal: failed to allocate prepared query for AiDeckDragonMiddle");
				return null;
			}

			if (query.BindInt (1, card_id) == false) {
				return null;
			}

			AiDeckDragonMiddle item = null;

			if (query.Step ()) {
				string _card_name = query.GetText (0);
				int _card_num = query.GetInt (1);
				// Each nullable column is read twice, once for its null flag and once for its
				// text, and the record keeps both.
				bool _battleBonusIsNull = query.IsNull (2);
				string _battleBonus = query.GetText (2);
				bool _playBonusIsNull = query.IsNull (3);
				string _playBonus = query.GetText (3);
				bool _priorityIsNull = query.IsNull (4);
				string _priority = query.GetText (4);
				bool _tag1_typeIsNull = query.IsNull (5);
				string _tag1_type = query.GetText (5);
				bool _tag1_argIsNull = query.IsNull (6);
				string _tag1_arg = query.GetText (6);
				bool _tag1_condIsNull = query.IsNull (7);
				string _tag1_cond = query.GetText (7);
				bool _tag2_typeIsNull = query.IsNull (8);
				string _tag2_type = query.GetText (8);
				bool _tag2_argIsNull = query.IsNull (9);
				string _tag2_arg = query.GetText (9);
				bool _tag2_condIsNull = query.IsNull (10);
				string _tag2_cond = query.GetText (10);
				bool _tag3_typeIsNull = query.IsNull (11);
				string _tag3_type = query.GetText (11);
				bool _tag3_argIsNull = query.IsNull (12);
				string _tag3_arg = query.GetText (12);
				bool _tag3_condIsNull = query.IsNull (13);
				string _tag3_cond = query.GetText (13);
				bool _noteIsNull = query.IsNull (14);
				string _note = query.GetText (14);

				item = new AiDeckDragonMiddle (card_id, _card_name, _card_num
					, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note
				);
			} else {
				Debug.Log (string.Format ("Item not found: {0}", card_id));
			}
			// Runs after both the found and not-found paths so the same prepared statement can be
			// bound again on the next call.
			query.Reset ();

			return item;
		}

		/// <summary>
		/// List-backed data is kept because it could not be rebuilt. For database-backed data,
		/// clearing _notFounds as well lets keys that were missing be queried again after a reload.
		/// </summary>
		public override void Unload ()
		{
			if (_loadFromMemory == false) {
				_dictionary.Clear ();
				_preloaded = false;
				_notFounds = null;
			}
		}

		/// <summary>
		/// Reads every row, with card_id at column 0 and the other fields at columns 1 to 15. The
		/// using block disposes the query when the loop ends.
		/// </summary>
		private void _ForcePreloadAllEntries ()
		{
			using (Sqlite3Plugin.Query query = _db.GetSelectAllQuery_AiDeckDragonMiddle ())
			{
				while (query.Step ()) {
					int _card_id = query.GetInt (0);
					string _card_name = query.GetText (1);
					int _card_num = query.GetInt (2);
					bool _battleBonusIsNull = query.IsNull (3);
					string _battleBonus = query.GetText (3);
					bool _playBonusIsNull = query.IsNull (4);
					string _playBonus = query.GetText (4);
					bool _priorityIsNull = query.IsNull (5);
					string _priority = query.GetText (5);
					bool _tag1_typeIsNull = query.IsNull (6);
					string _tag1_type = query.GetText (6);
					bool _tag1_argIsNull = query.IsNull (7);
					string _tag1_arg = query.GetText (7);
					bool _tag1_condIsNull = query.IsNull (8);
					string _tag1_cond = query.GetText (8);
					bool _tag2_typeIsNull = query.IsNull (9);
					string _tag2_type = query.GetText (9);
					bool _tag2_argIsNull = query.IsNull (10);
					string _tag2_arg = query.GetText (10);
					bool _tag2_condIsNull = query.IsNull (11);
					string _tag2_cond = query.GetText (11);
					bool _tag3_typeIsNull = query.IsNull (12);
					string _tag3_type = query.GetText (12);
					bool _tag3_argIsNull = query.IsNull (13);
					string _tag3_arg = query.GetText (13);
					bool _tag3_condIsNull = query.IsNull (14);
					string _tag3_cond = query.GetText (14);
					bool _noteIsNull = query.IsNull (15);
					string _note = query.GetText (15);

					int key = _card_id;
					AiDeckDragonMiddle record = new AiDeckDragonMiddle (_card_id, _card_name, _card_num
						, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note
					);
					// Skips keys already present, so rows cached earlier by Get win, and of
					// duplicate card_ids within the scan the first one is kept.
					if (_dictionary.ContainsKey (key) == false) {
						_dictionary.Add (key, record);
					}
				}
			}
			// Set only after the loop completes, so the dictionary getter will not scan again.
			_preloaded = true;
		}

		/// <summary>
		/// One table row. Values are held in ObscuredInt and ObscuredString fields behind read-only
		/// properties, and each nullable text column has a matching IsNull flag set only by the
		/// constructors.
		/// </summary>
		public class AiDeckDragonMiddle
		{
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
			/// Expects at least 16 entries in column order. int.Parse throws on a non-numeric
			/// card_id or card_num. For the nullable columns an empty string counts as null, but
			/// the empty string is still stored as the value.
			/// </summary>
			public AiDeckDragonMiddle (string[] record)
			{
				this._card_id = (ObscuredInt) int.Parse(record[0]);
				this._card_name = (ObscuredString) record[1];
				this._card_num = (ObscuredInt) int.Parse(record[2]);
				this.battleBonusIsNull = record[3] == string.Empty;
				this._battleBonus = (ObscuredString) record[3];
				this.playBonusIsNull = record[4] == string.Empty;
				this._playBonus = (ObscuredString) record[4];
				this.priorityIsNull = record[5] == string.Empty;
				this._priority = (ObscuredString) record[5];
				this.tag1_typeIsNull = record[6] == string.Empty;
				this._tag1_type = (ObscuredString) record[6];
				this.tag1_argIsNull = record[7] == string.Empty;
				this._tag1_arg = (ObscuredString) record[7];
				this.tag1_condIsNull = record[8] == string.Empty;
				this._tag1_cond = (ObscuredString) record[8];
				this.tag2_typeIsNull = record[9] == string.Empty;
				this._tag2_type = (ObscuredString) record[9];
				this.tag2_argIsNull = record[10] == string.Empty;
				this._tag2_arg = (ObscuredString) record[10];
				this.tag2_condIsNull = record[11] == string.Empty;
				this._tag2_cond = (ObscuredString) record[11];
				this.tag3_typeIsNull = record[12] == string.Empty;
				this._tag3_type = (ObscuredString) record[12];
				this.tag3_argIsNull = record[13] == string.Empty;
				this._tag3_arg = (ObscuredString) record[13];
				this.tag3_condIsNull = record[14] == string.Empty;
				this._tag3_cond = (ObscuredString) record[14];
				this.noteIsNull = record[15] == string.Empty;
				this._note = (ObscuredString) record[15];
			}

			/// <summary>
			/// Every IsNull flag defaults to true and every text to empty, so calling this with no
			/// arguments gives a record with card_id 0 and all nullable columns marked null.
			/// </summary>
			public AiDeckDragonMiddle (int card_id = 0, string card_name = "", int card_num = 0
				, bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = "")
			{
				this._card_id = (ObscuredInt) card_id;
				this._card_name = (ObscuredString) card_name;
				this._card_num = (ObscuredInt) card_num;
				this.battleBonusIsNull = battleBonusIsNull;
				this._battleBonus = (ObscuredString) battleBonus;
				this.playBonusIsNull = playBonusIsNull;
				this._playBonus = (ObscuredString) playBonus;
				this.priorityIsNull = priorityIsNull;
				this._priority = (ObscuredString) priority;
				this.tag1_typeIsNull = tag1_typeIsNull;
				this._tag1_type = (ObscuredString) tag1_type;
				this.tag1_argIsNull = tag1_argIsNull;
				this._tag1_arg = (ObscuredString) tag1_arg;
				this.tag1_condIsNull = tag1_condIsNull;
				this._tag1_cond = (ObscuredString) tag1_cond;
				this.tag2_typeIsNull = tag2_typeIsNull;
				this._tag2_type = (ObscuredString) tag2_type;
				this.tag2_argIsNull = tag2_argIsNull;
				this._tag2_arg = (ObscuredString) tag2_arg;
				this.tag2_condIsNull = tag2_condIsNull;
				this._tag2_cond = (ObscuredString) tag2_cond;
				this.tag3_typeIsNull = tag3_typeIsNull;
				this._tag3_type = (ObscuredString) tag3_type;
				this.tag3_argIsNull = tag3_argIsNull;
				this._tag3_arg = (ObscuredString) tag3_arg;
				this.tag3_condIsNull = tag3_condIsNull;
				this._tag3_cond = (ObscuredString) tag3_cond;
				this.noteIsNull = noteIsNull;
				this._note = (ObscuredString) note;
			}

			// property accessors
			public ObscuredInt card_id {
				get {
					return this._card_id;
				}
			}

			public ObscuredString card_name {
				get {
					return this._card_name;
				}
			}

			public ObscuredInt card_num {
				get {
					return this._card_num;
				}
			}

			public ObscuredString battleBonus {
				get {
					return this._battleBonus;
				}
			}

			/// <summary>
			/// Callers should test this flag rather than the text itself, since a null column from
			/// the list constructor still carries an empty string as its value.
			/// </summary>
			public bool battleBonusIsNull { get; private set; }

			public ObscuredString playBonus {
				get {
					return this._playBonus;
				}
			}

			public bool playBonusIsNull { get; private set; }

			public ObscuredString priority {
				get {
					return this._priority;
				}
			}

			public bool priorityIsNull { get; private set; }

			public ObscuredString tag1_type {
				get {
					return this._tag1_type;
				}
			}

			public bool tag1_typeIsNull { get; private set; }

			public ObscuredString tag1_arg {
				get {
					return this._tag1_arg;
				}
			}

			public bool tag1_argIsNull { get; private set; }

			public ObscuredString tag1_cond {
				get {
					return this._tag1_cond;
				}
			}

			public bool tag1_condIsNull { get; private set; }

			public ObscuredString tag2_type {
				get {
					return this._tag2_type;
				}
			}

			public bool tag2_typeIsNull { get; private set; }

			public ObscuredString tag2_arg {
				get {
					return this._tag2_arg;
				}
			}

			public bool tag2_argIsNull { get; private set; }

			public ObscuredString tag2_cond {
				get {
					return this._tag2_cond;
				}
			}

			public bool tag2_condIsNull { get; private set; }

			public ObscuredString tag3_type {
				get {
					return this._tag3_type;
				}
			}

			public bool tag3_typeIsNull { get; private set; }

			public ObscuredString tag3_arg {
				get {
					return this._tag3_arg;
				}
			}

			public bool tag3_argIsNull { get; private set; }

			public ObscuredString tag3_cond {
				get {
					return this._tag3_cond;
				}
			}

			public bool tag3_condIsNull { get; private set; }

			public ObscuredString note {
				get {
					return this._note;
				}
			}

			/// <summary>
			/// Like the other IsNull flags, this is fixed at construction because its setter is
			/// private.
			/// </summary>
			public bool noteIsNull { get; private set; }
		}
	}
}
