/*
 * Caches rows of one AI deck table keyed by card id, filled either from an in-memory list of
 * string rows or from a database through prepared queries. In list mode every row is parsed up
 * front and there is no database to fall back on. In database mode Get fetches single rows on
 * demand and remembers ids the database lacked, while reading the dictionary property loads every
 * row once. Unload empties database-backed state so later reads query again, but leaves list-built
 * data untouched.
 */
namespace Wizard
{
	using CodeStage.AntiCheat.ObscuredTypes;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Holds the cache, the database handle and the flags that decide whether a miss may fall
	/// through to a query.
	/// </summary>
	public class MasterAiDeckDragonMostStrong : AbstractMasterData
	{
		public const string TABLE_NAME = "ai_deck_dragon_Most_Strong";
		/// <summary>
		/// Stays null for list-built instances, and Get treats null as meaning no query may be run.
		/// </summary>
		private MasterAiDatabase _db;
		/// <summary>
		/// Set only by the list constructor; it makes Unload a no-op and turns a missing-database
		/// miss into a plain log instead of an error.
		/// </summary>
		private bool _loadFromMemory;

		public MasterAiDeckDragonMostStrong(MasterAiDatabase db)
			: base(db)
		{
			// Starts empty; rows arrive through Get or a full preload.
			this._dictionary = new Dictionary<int, AiDeckDragonMostStrong>();
			_db = db;
		}

		public MasterAiDeckDragonMostStrong(ArrayList list)
			: base(list)
		{
			// Capacity is preset to the row count since every row is added immediately.
			this._dictionary = new Dictionary<int, AiDeckDragonMostStrong>(list.Count);
			for (int i = 0, count = list.Count; i < count; i++)
			{
				// Each list element must itself be an ArrayList whose items are strings, because
				// ToArray(typeof(string)) rejects other element types.
				var record = new AiDeckDragonMostStrong((string[])((ArrayList)list[i]).ToArray(typeof(string)));
				// The key is the decrypted id of the parsed record, and Add throws if two rows
				// share a card id.
				int key = record.card_id.GetDecrypted();
				this._dictionary.Add(key, record);
			}

			this._loadFromMemory = true;
			// Marking the cache preloaded stops the dictionary property from running a select-all
			// against the null database.
			this._preloaded = true;
		}

		private bool _preloaded;
		/// <summary>
		/// Ids the database returned no row for, created on the first such miss so repeated lookups
		/// skip the query.
		/// </summary>
		private HashSet<int> _notFounds;
		private Dictionary<int, AiDeckDragonMostStrong> _dictionary;

		public Dictionary<int, AiDeckDragonMostStrong> dictionary
		{
			get
			{
				// The first read loads every row; entries already fetched through Get are kept,
				// because the preload skips keys it already has.
				if (!this._preloaded)
				{
					Debug.Log("implicit preload with use of cache dictionary.");
					this._ForcePreloadAllEntries();
				}

				return this._dictionary;
			}
		}

		public AiDeckDragonMostStrong Get(int card_id)
		{
			var key = card_id;
			AiDeckDragonMostStrong record;
			// Lookup order is cache, then missing-database check, then the known-missing set, then
			// the single-row query.
			if (!this._dictionary.TryGetValue(key, out record))
			{
				// Without a database a cache miss is final and returns null; nothing is added to
				// the known-missing set.
				if (_db == null)
				{
					record = null;
					if (_loadFromMemory)
						Debug.Log(string.Format("key {0} not found in MasterAiDeckDragonMostStrong", key));
					else
						Debug.LogError("database not initialized for MasterAiDeckDragonMostStrong");

					return record;
				}

				// An id already known to be absent returns null without touching the database
				// again.
				if (_notFounds != null && _notFounds.Contains(key))
					return null;

				record = this._SelectOne(card_id);
				if (record != null)
				{
					// A found row is cached, so the next Get for this id is served from the
					// dictionary.
					this._dictionary.Add(key, record);
				}
				else
				{
					if (_notFounds == null)
						_notFounds = new HashSet<int>();
					_notFounds.Add(key);
					Debug.Log(string.Format("key {0} not found in MasterAiDeckDragonMostStrong", key));
				}
			}

			return record;
		}

		private AiDeckDragonMostStrong _SelectOne(int card_id)
		{
			// The select-one query is obtained from the database object and is not disposed here;
			// it is reset at the end so it can be bound again.
			var query = _db.GetSelectQuery_AiDeckDragonMostStrong();
			if (query == null)
			{
				Debug.LogError("Fatal: failed to allocate prepared query for AiDeckDragonMostStrong");
				return null;
			}

			// Binds card_id to parameter index 1; a failed bind returns null without caching the
			// id as missing.
			if (!query.BindInt(1, card_id))
				return null;

			AiDeckDragonMostStrong record = null;
			// Only the first result row is read; a false Step means no row matched.
			if (query.Step())
			{
				// Column indexes here are one lower than in the select-all pass because card_id is
				// not selected: the name is column 0 here but column 1 there, and the id comes
				// from the argument.
				var _card_name = query.GetText(0);

				var _card_num = query.GetInt(1);

				// Each nullable column reads its null flag and its text from the same index, and
				// both are handed to the record unchanged.
				var _battleBonusIsNull = query.IsNull(2);
				var _battleBonus = query.GetText(2);

				var _playBonusIsNull = query.IsNull(3);
				var _playBonus = query.GetText(3);

				var _priorityIsNull = query.IsNull(4);
				var _priority = query.GetText(4);

				var _tag1_typeIsNull = query.IsNull(5);
				var _tag1_type = query.GetText(5);

				var _tag1_argIsNull = query.IsNull(6);
				var _tag1_arg = query.GetText(6);

				var _tag1_condIsNull = query.IsNull(7);
				var _tag1_cond = query.GetText(7);

				var _tag2_typeIsNull = query.IsNull(8);
				var _tag2_type = query.GetText(8);

				var _tag2_argIsNull = query.IsNull(9);
				var _tag2_arg = query.GetText(9);

				var _tag2_condIsNull = query.IsNull(10);
				var _tag2_cond = query.GetText(10);

				var _tag3_typeIsNull = query.IsNull(11);
				var _tag3_type = query.GetText(11);

				var _tag3_argIsNull = query.IsNull(12);
				var _tag3_arg = query.GetText(12);

				var _tag3_condIsNull = query.IsNull(13);
				var _tag3_cond = query.GetText(13);

				var _noteIsNull = query.IsNull(14);
				var _note = query.GetText(14);

				record = new AiDeckDragonMostStrong(card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
			}
			else
			{
				Debug.Log(string.Format("Item not found: {0}", card_id));
			}

			// Reset runs whether or not a row was found, leaving the query ready for the next
			// call.
			query.Reset();

			return record;
		}

		public override void Unload()
		{
			// List-built data cannot be reloaded, so unloading it is skipped.
			if (_loadFromMemory)
				return;

			this._dictionary.Clear();
			this._preloaded = false;
			// Dropping the known-missing set lets ids that failed before be queried again after
			// the reload.
			this._notFounds = null;
		}

		private void _ForcePreloadAllEntries()
		{
			// The select-all query is disposed by the using block once every row has been stepped
			// through.
			using (var query = this._db.GetSelectAllQuery_AiDeckDragonMostStrong())
			{
				while (query.Step())
				{
					var card_id = query.GetInt(0);

					var card_name = query.GetText(1);

					var card_num = query.GetInt(2);

					var battleBonusIsNull = query.IsNull(3);
					var battleBonus = query.GetText(3);

					var playBonusIsNull = query.IsNull(4);
					var playBonus = query.GetText(4);

					var priorityIsNull = query.IsNull(5);
					var priority = query.GetText(5);

					var tag1_typeIsNull = query.IsNull(6);
					var tag1_type = query.GetText(6);

					var tag1_argIsNull = query.IsNull(7);
					var tag1_arg = query.GetText(7);

					var tag1_condIsNull = query.IsNull(8);
					var tag1_cond = query.GetText(8);

					var tag2_typeIsNull = query.IsNull(9);
					var tag2_type = query.GetText(9);

					var tag2_argIsNull = query.IsNull(10);
					var tag2_arg = query.GetText(10);

					var tag2_condIsNull = query.IsNull(11);
					var tag2_cond = query.GetText(11);

					var tag3_typeIsNull = query.IsNull(12);
					var tag3_type = query.GetText(12);

					var tag3_argIsNull = query.IsNull(13);
					var tag3_arg = query.GetText(13);

					var tag3_condIsNull = query.IsNull(14);
					var tag3_cond = query.GetText(14);

					var noteIsNull = query.IsNull(15);
					var note = query.GetText(15);

					// Here card_id is read from column 0, so the remaining fields sit one index
					// higher than in the select-one query.
					var key = card_id;
					var record = new AiDeckDragonMostStrong(card_id, card_name, card_num, battleBonusIsNull, battleBonus, playBonusIsNull, playBonus, priorityIsNull, priority, tag1_typeIsNull, tag1_type, tag1_argIsNull, tag1_arg, tag1_condIsNull, tag1_cond, tag2_typeIsNull, tag2_type, tag2_argIsNull, tag2_arg, tag2_condIsNull, tag2_cond, tag3_typeIsNull, tag3_type, tag3_argIsNull, tag3_arg, tag3_condIsNull, tag3_cond, noteIsNull, note);
					// When the key is already cached, the existing record stays and the new row is
					// dropped, so the first record seen for an id wins.
					if (!this._dictionary.ContainsKey(key))
					{
						this._dictionary.Add(key, record);
					}
				}
			}

			// Set only after the loop finishes, so an exception thrown during the loop leaves the
			// next dictionary read to try a full load again.
			this._preloaded = true;
		}

		/// <summary>
		/// One table row, with values held as ObscuredInt and ObscuredString and a separate IsNull
		/// flag for each nullable text field.
		/// </summary>
		public class AiDeckDragonMostStrong
		{
			/// <summary>cardID</summary>
			protected ObscuredInt _card_id;
			/// <summary>カード名</summary>
			protected ObscuredString _card_name;
			/// <summary>枚数</summary>
			protected ObscuredInt _card_num;
			/// <summary>戦闘時ボーナス・合成時ボーナス</summary>
			protected ObscuredString _battleBonus;
			/// <summary>ボーナス</summary>
			protected ObscuredString _playBonus;
			/// <summary>スコア</summary>
			protected ObscuredString _priority;
			/// <summary>
			/// Three tag groups follow, each made of a type, an argument and a condition string.
			/// </summary>
			protected ObscuredString _tag1_type;
			protected ObscuredString _tag1_arg;
			protected ObscuredString _tag1_cond;
			protected ObscuredString _tag2_type;
			protected ObscuredString _tag2_arg;
			protected ObscuredString _tag2_cond;
			protected ObscuredString _tag3_type;
			protected ObscuredString _tag3_arg;
			protected ObscuredString _tag3_cond;
			/// <summary>備考</summary>
			protected ObscuredString _note;

			/// <summary>
			/// Positional parse of sixteen strings: index 0 is the id and index 2 the count, both
			/// read with int.Parse, which throws on non-numeric text; indexes 3 to 15 are nullable
			/// text.
			/// </summary>
			public AiDeckDragonMostStrong(string[] record)
			{
				this._card_id = int.Parse(record[0]);
				this._card_name = record[1];
				this._card_num = int.Parse(record[2]);
				// Null is inferred from emptiness, so record[3] equal to string.Empty gives
				// battleBonusIsNull true while battleBonus still holds the empty string.
				this.battleBonusIsNull = (record[3] == string.Empty);
				this._battleBonus = record[3];
				this.playBonusIsNull = (record[4] == string.Empty);
				this._playBonus = record[4];
				this.priorityIsNull = (record[5] == string.Empty);
				this._priority = record[5];
				this.tag1_typeIsNull = (record[6] == string.Empty);
				this._tag1_type = record[6];
				this.tag1_argIsNull = (record[7] == string.Empty);
				this._tag1_arg = record[7];
				this.tag1_condIsNull = (record[8] == string.Empty);
				this._tag1_cond = record[8];
				this.tag2_typeIsNull = (record[9] == string.Empty);
				this._tag2_type = record[9];
				this.tag2_argIsNull = (record[10] == string.Empty);
				this._tag2_arg = record[10];
				this.tag2_condIsNull = (record[11] == string.Empty);
				this._tag2_cond = record[11];
				this.tag3_typeIsNull = (record[12] == string.Empty);
				this._tag3_type = record[12];
				this.tag3_argIsNull = (record[13] == string.Empty);
				this._tag3_arg = record[13];
				this.tag3_condIsNull = (record[14] == string.Empty);
				this._tag3_cond = record[14];
				this.noteIsNull = (record[15] == string.Empty);
				this._note = record[15];
			}

			/// <summary>
			/// With every argument left at its default, each nullable field is flagged null and
			/// holds an empty string, and the id and count are zero.
			/// </summary>
			public AiDeckDragonMostStrong(int card_id = 0, string card_name = "", int card_num = 0, bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = "")
			{
				// The id passed in becomes card_id, which is the key both loaders use in the
				// dictionary.
				this._card_id = card_id;
				this._card_name = card_name;
				this._card_num = card_num;
				this.battleBonusIsNull = battleBonusIsNull;
				this._battleBonus = battleBonus;
				this.playBonusIsNull = playBonusIsNull;
				this._playBonus = playBonus;
				this.priorityIsNull = priorityIsNull;
				this._priority = priority;
				this.tag1_typeIsNull = tag1_typeIsNull;
				this._tag1_type = tag1_type;
				this.tag1_argIsNull = tag1_argIsNull;
				this._tag1_arg = tag1_arg;
				this.tag1_condIsNull = tag1_condIsNull;
				this._tag1_cond = tag1_cond;
				this.tag2_typeIsNull = tag2_typeIsNull;
				this._tag2_type = tag2_type;
				this.tag2_argIsNull = tag2_argIsNull;
				this._tag2_arg = tag2_arg;
				this.tag2_condIsNull = tag2_condIsNull;
				this._tag2_cond = tag2_cond;
				this.tag3_typeIsNull = tag3_typeIsNull;
				this._tag3_type = tag3_type;
				this.tag3_argIsNull = tag3_argIsNull;
				this._tag3_arg = tag3_arg;
				this.tag3_condIsNull = tag3_condIsNull;
				this._tag3_cond = tag3_cond;
				this.noteIsNull = noteIsNull;
				this._note = note;
			}

			/// <summary>cardID</summary>
			public ObscuredInt card_id { get { return _card_id; } }
			/// <summary>カード名</summary>
			public ObscuredString card_name { get { return _card_name; } }
			/// <summary>枚数</summary>
			public ObscuredInt card_num { get { return _card_num; } }
			/// <summary>戦闘時ボーナス・合成時ボーナス</summary>
			public ObscuredString battleBonus { get { return _battleBonus; } }
			/// <summary>Return true if battleBonus is null, false otherwise.</summary>
			public bool battleBonusIsNull { get; private set; }
			/// <summary>ボーナス</summary>
			public ObscuredString playBonus { get { return _playBonus; } }
			/// <summary>Return true if playBonus is null, false otherwise.</summary>
			public bool playBonusIsNull { get; private set; }
			/// <summary>スコア</summary>
			public ObscuredString priority { get { return _priority; } }
			/// <summary>Return true if priority is null, false otherwise.</summary>
			public bool priorityIsNull { get; private set; }
			/// <summary>
			/// The tag properties expose the stored strings directly; check the matching IsNull
			/// flag to tell a null column from stored text.
			/// </summary>
			public ObscuredString tag1_type { get { return _tag1_type; } }
			/// <summary>Return true if tag1_type is null, false otherwise.</summary>
			public bool tag1_typeIsNull { get; private set; }
			public ObscuredString tag1_arg { get { return _tag1_arg; } }
			/// <summary>Return true if tag1_arg is null, false otherwise.</summary>
			public bool tag1_argIsNull { get; private set; }
			public ObscuredString tag1_cond { get { return _tag1_cond; } }
			/// <summary>Return true if tag1_cond is null, false otherwise.</summary>
			public bool tag1_condIsNull { get; private set; }
			public ObscuredString tag2_type { get { return _tag2_type; } }
			/// <summary>Return true if tag2_type is null, false otherwise.</summary>
			public bool tag2_typeIsNull { get; private set; }
			public ObscuredString tag2_arg { get { return _tag2_arg; } }
			/// <summary>Return true if tag2_arg is null, false otherwise.</summary>
			public bool tag2_argIsNull { get; private set; }
			public ObscuredString tag2_cond { get { return _tag2_cond; } }
			/// <summary>Return true if tag2_cond is null, false otherwise.</summary>
			public bool tag2_condIsNull { get; private set; }
			public ObscuredString tag3_type { get { return _tag3_type; } }
			/// <summary>Return true if tag3_type is null, false otherwise.</summary>
			public bool tag3_typeIsNull { get; private set; }
			public ObscuredString tag3_arg { get { return _tag3_arg; } }
			/// <summary>Return true if tag3_arg is null, false otherwise.</summary>
			public bool tag3_argIsNull { get; private set; }
			public ObscuredString tag3_cond { get { return _tag3_cond; } }
			/// <summary>Return true if tag3_cond is null, false otherwise.</summary>
			public bool tag3_condIsNull { get; private set; }
			/// <summary>備考</summary>
			public ObscuredString note { get { return _note; } }
			/// <summary>Return true if note is null, false otherwise.</summary>
			public bool noteIsNull { get; private set; }
		}
	}
}
