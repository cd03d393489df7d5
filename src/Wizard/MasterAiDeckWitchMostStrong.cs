/*
 * Caches rows of the ai_deck_witch_Most_Strong table, keyed by card_id, as nested
 * AiDeckWitchMostStrong records. The cache is filled in one of two ways. The list constructor
 * parses every row up front from in-memory string arrays. The database constructor fetches rows
 * lazily from a MasterAiDatabase. Get checks the dictionary first, then queries through
 * _SelectOne; it caches hits and records misses in _notFounds, so a missing key is queried only
 * once until Unload. Reading the dictionary property on a database-backed instance loads every row
 * through _ForcePreloadAllEntries, and Unload empties the caches only for database-backed
 * instances.
 */
using UnityEngine;
namespace Wizard
{
    public class MasterAiDeckWitchMostStrong : AbstractMasterData
    {
        public const string TABLE_NAME = "ai_deck_witch_Most_Strong";

        // database which this table is a part of
        private MasterAiDatabase _db = null;

        // true if entries have been pre-loaded onto memory
        private bool _loadFromMemory;

        /// <summary>
        /// true if all entries have been loaded onto the dictionary cache
        /// </summary>
        private bool _preloaded;
        /// <summary>
        /// Keys for which a database lookup returned no record. The set is created on the first
        /// miss and dropped by Unload, so Get does not repeat a query for these keys until then.
        /// </summary>
        private System.Collections.Generic.HashSet<int> _notFounds = null;

        /// <summary>
        /// Records keyed by card_id. It is filled in bulk by the list constructor or the preload,
        /// and one entry at a time by Get.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, AiDeckWitchMostStrong> _dictionary = null;

        // Construct from a live database connection
        public MasterAiDeckWitchMostStrong(MasterAiDatabase db) : base(db)
        {
            // The cache starts empty, and _preloaded and _loadFromMemory stay false, so records
            // are fetched from _db on demand.
            _dictionary = new System.Collections.Generic.Dictionary<int, AiDeckWitchMostStrong>();
            _db = db;
        }

        // construct by preloading all entries in advance
        public MasterAiDeckWitchMostStrong(System.Collections.ArrayList list) : base(list)
        {
            _dictionary = new System.Collections.Generic.Dictionary<int, AiDeckWitchMostStrong>(list.Count);

            // Each element of list is itself an ArrayList of strings, turned into a string[] row
            // with card_id at index 0. Dictionary.Add throws on a repeated card_id, so the rows
            // must have unique ids.
            for (int i = 0, n = list.Count; i < n; ++i)
            {
                AiDeckWitchMostStrong entry = new AiDeckWitchMostStrong((string[])((System.Collections.ArrayList)list[i]).ToArray(typeof(string)));
                // card_id is an ObscuredInt, converted implicitly to the int key.
                int key = entry.card_id;
                _dictionary.Add(key, entry);
            }

            // With both flags set, the dictionary property never triggers a query and Unload keeps
            // the entries. _db stays null, so Get can only report misses.
            _loadFromMemory = true;
            _preloaded = true;
        }

        public System.Collections.Generic.Dictionary<int, AiDeckWitchMostStrong> dictionary
        {
            get
            {
                // Only reached on a database-backed instance that has not loaded everything yet.
                // The list constructor has already set _preloaded.
                if (!_preloaded)
                {
                    Debug.Log("implicit preload with use of cache dictionary.");
                    // Entries cached earlier by Get survive this load, because the loader skips
                    // keys that are already present.
                    _ForcePreloadAllEntries();
                }
                return _dictionary;
            }
        }

        // Retrieve an element from the database by contents of IDs.
        public AiDeckWitchMostStrong Get(int card_id)
        {
            var k = card_id;
            AiDeckWitchMostStrong o;
            // On a cache miss, TryGetValue leaves o null. That null is what Get returns when the
            // key is already listed in _notFounds and no query is made.
            if (!_dictionary.TryGetValue(k, out o))
            {
                // _db is null for a list-built instance, or when a null database was passed to the
                // other constructor.
                if (_db == null)
                {
                    // database not initialized, so we can only find entries precached in memory
			        o = null;	// do not write to cache, because this is transient data
			        // Separates a genuine miss among in-memory entries from an instance that never
			        // had a data source.
			        if (_loadFromMemory)
			        {
			            Debug.Log(string.Format("key {0} not found in MasterAiDeckWitchMostStrong", k));
			        }
			        else
			        {
			            Debug.LogError("database not initialized for MasterAiDeckWitchMostStrong");
			        }
			    }
			    else if (_notFounds==null || !_notFounds.Contains(k))
			    {
			        o = _SelectOne(card_id);
			        // A null from _SelectOne also covers a failed statement allocation or bind.
			        // Those keys are recorded as missing as well, until Unload clears _notFounds.
			        if (o==null) {
                        if (_notFounds == null) _notFounds = new System.Collections.Generic.HashSet<int>();
			            _notFounds.Add(k);
			            Debug.Log(string.Format("key {0} not found in MasterAiDeckWitchMostStrong", k));
			        }
			        else {
                        _dictionary.Add(k, o);
                    }
			    }
			}
			return o;
		}

        private AiDeckWitchMostStrong _SelectOne(int card_id)
		{
			// The prepared single-row query takes card_id as parameter 1. Its result columns start
			// at card_name, index 0, so every index here is one lower than in the all-rows query
			// used by _ForcePreloadAllEntries.
			var s = _db.GetSelectQuery_AiDeckWitchMostStrong();
			if (s == null) {
				Debug.LogError("Fatal: failed to allocate prepared query for AiDeckWitchMostStrong");
				return null;	// this is not cached
			}

			// A failed bind returns null, which Get treats as a missing key.
			if (!s.BindInt(1, card_id)) return null;

			AiDeckWitchMostStrong o = null;
			// Only the first result row is read.
			if (s.Step()) {
				string _card_name = s.GetText(0);
				int _card_num = s.GetInt(1);
				// Each optional column records its NULL flag next to its text, so callers can tell
				// a database NULL from an empty string. The text is read either way.
				bool _battleBonusIsNull = s.IsNull(2); string _battleBonus = s.GetText(2);
				bool _playBonusIsNull = s.IsNull(3); string _playBonus = s.GetText(3);
				bool _priorityIsNull = s.IsNull(4); string _priority = s.GetText(4);
				bool _tag1_typeIsNull = s.IsNull(5); string _tag1_type = s.GetText(5);
				bool _tag1_argIsNull = s.IsNull(6); string _tag1_arg = s.GetText(6);
				bool _tag1_condIsNull = s.IsNull(7); string _tag1_cond = s.GetText(7);
				bool _tag2_typeIsNull = s.IsNull(8); string _tag2_type = s.GetText(8);
				bool _tag2_argIsNull = s.IsNull(9); string _tag2_arg = s.GetText(9);
				bool _tag2_condIsNull = s.IsNull(10); string _tag2_cond = s.GetText(10);
				bool _tag3_typeIsNull = s.IsNull(11); string _tag3_type = s.GetText(11);
				bool _tag3_argIsNull = s.IsNull(12); string _tag3_arg = s.GetText(12);
				bool _tag3_condIsNull = s.IsNull(13); string _tag3_cond = s.GetText(13);
				bool _noteIsNull = s.IsNull(14); string _note = s.GetText(14);

				o = new AiDeckWitchMostStrong(card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
			} else {
				Debug.Log(string.Format("Item not found: {0}", card_id));
			}
			// Prepares the statement for reuse by the next call. This step runs whether or not a
			// row was found, but the early returns above skip it.
			s.Reset();
			return o;
		}

        /// <summary>
        /// List-built instances are left untouched. For database-backed ones, the next dictionary
        /// access reloads every row, and the next Get queries again, including keys that were
        /// missing before, since _notFounds is dropped.
        /// </summary>
        public override void Unload()
        {
            if (!_loadFromMemory)
            {
                _dictionary.Clear();
                _preloaded = false;
                _notFounds = null;
            }
        }

        private void _ForcePreloadAllEntries()
		{
			// The all-rows query is disposed by the using block once the loop ends. In it, card_id
			// is column 0 and the remaining columns follow from 1 to 15.
			using (var q = _db.GetSelectAllQuery_AiDeckWitchMostStrong()) {
			    while(q.Step()) {
				    int _card_id = q.GetInt(0);
					string _card_name = q.GetText(1);
					int _card_num = q.GetInt(2);
				bool _battleBonusIsNull = q.IsNull(3); string _battleBonus = q.GetText(3);
				bool _playBonusIsNull = q.IsNull(4); string _playBonus = q.GetText(4);
				bool _priorityIsNull = q.IsNull(5); string _priority = q.GetText(5);
				bool _tag1_typeIsNull = q.IsNull(6); string _tag1_type = q.GetText(6);
				bool _tag1_argIsNull = q.IsNull(7); string _tag1_arg = q.GetText(7);
				bool _tag1_condIsNull = q.IsNull(8); string _tag1_cond = q.GetText(8);
				bool _tag2_typeIsNull = q.IsNull(9); string _tag2_type = q.GetText(9);
				bool _tag2_argIsNull = q.IsNull(10); string _tag2_arg = q.GetText(10);
				bool _tag2_condIsNull = q.IsNull(11); string _tag2_cond = q.GetText(11);
				bool _tag3_typeIsNull = q.IsNull(12); string _tag3_type = q.GetText(12);
				bool _tag3_argIsNull = q.IsNull(13); string _tag3_arg = q.GetText(13);
				bool _tag3_condIsNull = q.IsNull(14); string _tag3_cond = q.GetText(14);
				bool _noteIsNull = q.IsNull(15); string _note = q.GetText(15);

					int k = _card_id;
					AiDeckWitchMostStrong o = new AiDeckWitchMostStrong(_card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
					// The first record seen for a key wins. This keeps entries already cached by
					// Get and avoids Add throwing on a repeated id.
					if (!_dictionary.ContainsKey(k)) {
						_dictionary.Add(k, o);
					}
				}
			}
			// Set only after the whole loop completes. If reading throws partway through, the flag
			// stays false and the next dictionary access loads again, keeping the rows already
			// added.
			_preloaded = true;
            return;
		}
        /// <summary>
        /// Holds one table row. Values are stored in ObscuredInt and ObscuredString fields and
        /// exposed through read-only properties of the same types. Every text column after
        /// card_name has a matching IsNull flag.
        /// </summary>
        public class AiDeckWitchMostStrong {
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _card_name;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_num;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _battleBonus;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _playBonus;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _priority;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag1_type;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag1_arg;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag1_cond;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag2_type;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag2_arg;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag2_cond;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag3_type;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag3_arg;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag3_cond;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _note;
        

			/// <summary>
			/// Parses a 16-column row in table order. int.Parse on record[0] and record[2] throws
			/// FormatException on non-numeric text. An empty string here counts as NULL: for
			/// example, record[3] == "" gives battleBonusIsNull true and battleBonus "". So on this
			/// path an empty value and a NULL end up identical.
			/// </summary>
			public AiDeckWitchMostStrong(string[] record)
			{
				this._card_id= int.Parse(record[0]);
				this._card_name= record[1];
				this._card_num= int.Parse(record[2]);
				this.battleBonusIsNull = record[3]==string.Empty;
				this._battleBonus= record[3];
				this.playBonusIsNull = record[4]==string.Empty;
				this._playBonus= record[4];
				this.priorityIsNull = record[5]==string.Empty;
				this._priority= record[5];
				this.tag1_typeIsNull = record[6]==string.Empty;
				this._tag1_type= record[6];
				this.tag1_argIsNull = record[7]==string.Empty;
				this._tag1_arg= record[7];
				this.tag1_condIsNull = record[8]==string.Empty;
				this._tag1_cond= record[8];
				this.tag2_typeIsNull = record[9]==string.Empty;
				this._tag2_type= record[9];
				this.tag2_argIsNull = record[10]==string.Empty;
				this._tag2_arg= record[10];
				this.tag2_condIsNull = record[11]==string.Empty;
				this._tag2_cond= record[11];
				this.tag3_typeIsNull = record[12]==string.Empty;
				this._tag3_type= record[12];
				this.tag3_argIsNull = record[13]==string.Empty;
				this._tag3_arg= record[13];
				this.tag3_condIsNull = record[14]==string.Empty;
				this._tag3_cond= record[14];
				this.noteIsNull = record[15]==string.Empty;
				this._note= record[15];
			}

			/// <summary>
			/// With only defaults, every optional column is NULL with empty text and both ints are
			/// 0. The database loaders pass each flag and value explicitly.
			/// </summary>
			public AiDeckWitchMostStrong(int card_id=default(int), string card_name="", int card_num=default(int), bool battleBonusIsNull=true, string battleBonus="", bool playBonusIsNull=true, string playBonus="", bool priorityIsNull=true, string priority="", bool tag1_typeIsNull=true, string tag1_type="", bool tag1_argIsNull=true, string tag1_arg="", bool tag1_condIsNull=true, string tag1_cond="", bool tag2_typeIsNull=true, string tag2_type="", bool tag2_argIsNull=true, string tag2_arg="", bool tag2_condIsNull=true, string tag2_cond="", bool tag3_typeIsNull=true, string tag3_type="", bool tag3_argIsNull=true, string tag3_arg="", bool tag3_condIsNull=true, string tag3_cond="", bool noteIsNull=true, string note="")
			{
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

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id
			{
				get { return this._card_id; }
			}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString card_name
			{
				get { return this._card_name; }
			}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_num
			{
				get { return this._card_num; }
			}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString battleBonus
			{
				get { return this._battleBonus; }
			}

			/// <summary>
			/// The IsNull flags have private setters and are written only by the two constructors,
			/// so a record does not change after it is built.
			/// </summary>
			public bool battleBonusIsNull {get;private set;}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString playBonus
			{
				get { return this._playBonus; }
			}

			public bool playBonusIsNull {get;private set;}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString priority
			{
				get { return this._priority; }
			}

			public bool priorityIsNull {get;private set;}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_type
			{
				get { return this._tag1_type; }
			}

			public bool tag1_typeIsNull {get;private set;}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_arg
			{
				get { return this._tag1_arg; }
			}

			public bool tag1_argIsNull {get;private set;}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_cond
			{
				get { return this._tag1_cond; }
			}

			public bool tag1_condIsNull {get;private set;}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_type
			{
				get { return this._tag2_type; }
			}

			public bool tag2_typeIsNull {get;private set;}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_arg
			{
				get { return this._tag2_arg; }
			}

			public bool tag2_argIsNull {get;private set;}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_cond
			{
				get { return this._tag2_cond; }
			}

			public bool tag2_condIsNull {get;private set;}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_type
			{
				get { return this._tag3_type; }
			}

			public bool tag3_typeIsNull {get;private set;}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_arg
			{
				get { return this._tag3_arg; }
			}

			public bool tag3_argIsNull {get;private set;}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_cond
			{
				get { return this._tag3_cond; }
			}

			public bool tag3_condIsNull {get;private set;}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString note
			{
				get { return this._note; }
			}

			public bool noteIsNull {get;private set;}

        }
    }
}
