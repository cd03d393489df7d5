/*
 * Caches rows of the ai_deck_royal_Strong table keyed by card id, filled either at once from an
 * in-memory ArrayList of string rows or on demand from the SQLite-backed MasterAiDatabase. Each
 * row object keeps its columns in anti-cheat obscured types, with an IsNull flag beside every text
 * column after the first three. Get looks in the dictionary first, then queries the database once
 * per unknown key and remembers misses in a set so they are not queried again. Reading the
 * dictionary property on a database-backed instance loads the whole table the first time. Unload
 * empties the caches only on that database path.
 */
using UnityEngine;
namespace Wizard
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Sqlite3Plugin;
    using CodeStage.AntiCheat.ObscuredTypes;

    /// <summary>
    /// Master data database for AiDeckRoyalStrong
    /// </summary>
    public class MasterAiDeckRoyalStrong : AbstractMasterData
    {
        /// <summary>
        /// Container class for AiDeckRoyalStrong
        /// </summary>
        public class AiDeckRoyalStrong
        {
            /// <summary>
            /// Constructor with the records
            /// </summary>
            public AiDeckRoyalStrong(string[] record)
            {
                // Expects at least 16 fields in table column order; int.Parse throws
                // FormatException if the id or count field is not a number, and a shorter array
                // throws IndexOutOfRangeException. An empty field sets its flag and still stores
                // the empty string, so record[3] == "" gives battleBonusIsNull true and
                // battleBonus "".
                _card_id = int.Parse(record[0]);
                _card_name = record[1];
                _card_num = int.Parse(record[2]);
                battleBonusIsNull = record[3] == string.Empty;
                _battleBonus = record[3];
                playBonusIsNull = record[4] == string.Empty;
                _playBonus = record[4];
                priorityIsNull = record[5] == string.Empty;
                _priority = record[5];
                tag1_typeIsNull = record[6] == string.Empty;
                _tag1_type = record[6];
                tag1_argIsNull = record[7] == string.Empty;
                _tag1_arg = record[7];
                tag1_condIsNull = record[8] == string.Empty;
                _tag1_cond = record[8];
                tag2_typeIsNull = record[9] == string.Empty;
                _tag2_type = record[9];
                tag2_argIsNull = record[10] == string.Empty;
                _tag2_arg = record[10];
                tag2_condIsNull = record[11] == string.Empty;
                _tag2_cond = record[11];
                tag3_typeIsNull = record[12] == string.Empty;
                _tag3_type = record[12];
                tag3_argIsNull = record[13] == string.Empty;
                _tag3_arg = record[13];
                tag3_condIsNull = record[14] == string.Empty;
                _tag3_cond = record[14];
                noteIsNull = record[15] == string.Empty;
                _note = record[15];
            }

            /// <summary>
            /// Constructor with the column values
            /// </summary>
            public AiDeckRoyalStrong(
                int card_id = 0,
                string card_name = "",
                int card_num = 0,
                bool battleBonusIsNull = true,
                string battleBonus = "",
                bool playBonusIsNull = true,
                string playBonus = "",
                bool priorityIsNull = true,
                string priority = "",
                bool tag1_typeIsNull = true,
                string tag1_type = "",
                bool tag1_argIsNull = true,
                string tag1_arg = "",
                bool tag1_condIsNull = true,
                string tag1_cond = "",
                bool tag2_typeIsNull = true,
                string tag2_type = "",
                bool tag2_argIsNull = true,
                string tag2_arg = "",
                bool tag2_condIsNull = true,
                string tag2_cond = "",
                bool tag3_typeIsNull = true,
                string tag3_type = "",
                bool tag3_argIsNull = true,
                string tag3_arg = "",
                bool tag3_condIsNull = true,
                string tag3_cond = "",
                bool noteIsNull = true,
                string note = "")
            {
                // The defaults mark every nullable column as null with empty text, so a call with
                // no arguments gives id 0, count 0 and all IsNull flags true.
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

            /// <summary>
            /// Plain int and string values go into the obscured fields by implicit conversion, and
            /// the getters hand back the obscured wrapper rather than a plain value.
            /// </summary>
            protected ObscuredInt _card_id;
            public ObscuredInt card_id
            {
                get { return _card_id; }
            }

            protected ObscuredString _card_name;
            public ObscuredString card_name
            {
                get { return _card_name; }
            }

            protected ObscuredInt _card_num;
            public ObscuredInt card_num
            {
                get { return _card_num; }
            }

            protected ObscuredString _battleBonus;
            public ObscuredString battleBonus
            {
                get { return _battleBonus; }
            }
            /// <summary>
            /// Set only by the constructors. In the database paths it reflects a SQL NULL. In the
            /// string-record path it reflects an empty field, so there an empty value and a null
            /// cannot be told apart.
            /// </summary>
            public bool battleBonusIsNull { get; private set; }

            protected ObscuredString _playBonus;
            public ObscuredString playBonus
            {
                get { return _playBonus; }
            }
            public bool playBonusIsNull { get; private set; }

            protected ObscuredString _priority;
            public ObscuredString priority
            {
                get { return _priority; }
            }
            public bool priorityIsNull { get; private set; }

            protected ObscuredString _tag1_type;
            public ObscuredString tag1_type
            {
                get { return _tag1_type; }
            }
            public bool tag1_typeIsNull { get; private set; }

            protected ObscuredString _tag1_arg;
            public ObscuredString tag1_arg
            {
                get { return _tag1_arg; }
            }
            public bool tag1_argIsNull { get; private set; }

            protected ObscuredString _tag1_cond;
            public ObscuredString tag1_cond
            {
                get { return _tag1_cond; }
            }
            public bool tag1_condIsNull { get; private set; }

            protected ObscuredString _tag2_type;
            public ObscuredString tag2_type
            {
                get { return _tag2_type; }
            }
            public bool tag2_typeIsNull { get; private set; }

            protected ObscuredString _tag2_arg;
            public ObscuredString tag2_arg
            {
                get { return _tag2_arg; }
            }
            public bool tag2_argIsNull { get; private set; }

            protected ObscuredString _tag2_cond;
            public ObscuredString tag2_cond
            {
                get { return _tag2_cond; }
            }
            public bool tag2_condIsNull { get; private set; }

            protected ObscuredString _tag3_type;
            public ObscuredString tag3_type
            {
                get { return _tag3_type; }
            }
            public bool tag3_typeIsNull { get; private set; }

            protected ObscuredString _tag3_arg;
            public ObscuredString tag3_arg
            {
                get { return _tag3_arg; }
            }
            public bool tag3_argIsNull { get; private set; }

            protected ObscuredString _tag3_cond;
            public ObscuredString tag3_cond
            {
                get { return _tag3_cond; }
            }
            public bool tag3_condIsNull { get; private set; }

            protected ObscuredString _note;
            public ObscuredString note
            {
                get { return _note; }
            }
            public bool noteIsNull { get; private set; }
        }

        /// <summary>
        /// The name of this table.
        /// </summary>
        public const string TABLE_NAME = "ai_deck_royal_Strong";

        /// <summary>
        /// The master that owns this master.
        /// </summary>
        private MasterAiDatabase _db;

        /// <summary>
        /// Whether load data from memory
        /// </summary>
        private bool _loadFromMemory;

        /// <summary>
        /// Whether pre-loading is complete
        /// </summary>
        private bool _preloaded;

        /// <summary>
        /// The cache of unknown keys
        /// </summary>
        private HashSet<int> _notFounds;

        /// <summary>
        /// The structure that will hold all information in cache.
        /// </summary>
        private Dictionary<int, AiDeckRoyalStrong> _dictionary;

        /// <summary>
        /// Constructor for initializing the internal dictionary 
        /// </summary>
        public MasterAiDeckRoyalStrong(MasterAiDatabase db) : base(db)
        {
            // Starts with an empty cache and leaves _loadFromMemory and _preloaded false, so rows
            // arrive through Get one at a time or through a full table load.
            _dictionary = new Dictionary<int, AiDeckRoyalStrong>();
            _db = db;
        }

        /// <summary>
        /// Constructor that preloads all information from the given data.
        /// </summary>
        public MasterAiDeckRoyalStrong(ArrayList list) : base(list)
        {
            // Each list element must itself be an ArrayList of strings; ToArray(typeof(string))
            // throws if any entry is not a string.
            _dictionary = new Dictionary<int, AiDeckRoyalStrong>(list.Count);

            for (int i = 0, len = list.Count; i < len; ++i)
            {
                var row = new AiDeckRoyalStrong((string[])((ArrayList)list[i]).ToArray(typeof(string)));
                // The obscured id converts implicitly to int to serve as the key.
                int key = row.card_id;
                // Dictionary.Add throws ArgumentException if two records share a card id, so the
                // list must have unique ids.
                _dictionary.Add(key, row);
            }

            // Because _db stays null here, Get never queries for a missing key on this instance,
            // and _loadFromMemory keeps Unload from clearing data that could not be loaded again.
            _loadFromMemory = true;
            _preloaded = true;
        }

        /// <summary>
        /// Read-only access to the cache of informations
        /// </summary>
        public Dictionary<int, AiDeckRoyalStrong> dictionary
        {
            get
            {
                // Only a database-backed instance that has not yet done a full load reaches this
                // branch; later reads return the same dictionary without querying.
                if (!_preloaded)
                {
                    Debug.Log("implicit preload with use of cache dictionary.");
                    this._ForcePreloadAllEntries();
                }

                return _dictionary;
            }
        }

        /// <summary>
        /// Get the datas corresponded to the given keys
        /// </summary>
        public AiDeckRoyalStrong Get(int card_id)
        {
            // A cached row is returned at once. Otherwise the outcome depends on whether a
            // database is attached and whether the key has missed before.
            int _key_card_id = card_id;

            AiDeckRoyalStrong result;
            if (!_dictionary.TryGetValue(_key_card_id, out result))
            {
                // With no database there is nothing to query, so the result is null. The log
                // differs: on a memory-built instance a missing key is logged as a plain lookup
                // miss, otherwise as an error that no data source was set up.
                if (_db == null)
                {
                    result = null;
                    if (_loadFromMemory)
                    {
                        // There must have been a data fetch mistake.
                        // There is no reason to access the table.
                        Debug.Log(string.Format("key {0} not found in MasterAiDeckRoyalStrong", _key_card_id));
                    }
                    else
                    {
                        // Expected data has not been loaded.
                        // Load data from Database or Download Data.
                        Debug.LogError("database not initialized for MasterAiDeckRoyalStrong");
                    }
                }
                else if (_notFounds == null || !_notFounds.Contains(_key_card_id))
                {
                    // Reached only for keys not yet recorded as missing; a key already in
                    // _notFounds skips the query and returns the null that TryGetValue left in
                    // result, so repeated misses cost no database access.
                    result = _SelectOne(card_id);
                    if (result == null)
                    {
                        if (_notFounds == null)
                        {
                            // The miss set is created on the first miss only.
                            _notFounds = new HashSet<int>();
                        }

                        // Any null from _SelectOne, including a failed bind, puts the key here, so
                        // it stays unqueried until Unload clears the set.
                        _notFounds.Add(_key_card_id);
                        Debug.Log(string.Format("key {0} not found in MasterAiDeckRoyalStrong", _key_card_id));
                    }
                    else
                    {
                        // Caching the hit makes the next Get for this id a dictionary lookup.
                        // _preloaded stays false, so a later read of the dictionary property still
                        // loads the full table.
                        _dictionary.Add(_key_card_id, result);
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Returns the data corresponding to the key.
        /// </summary>
        private AiDeckRoyalStrong _SelectOne(int card_id)
        {
            // The prepared statement comes from the database and is reused between calls. Its
            // result columns start at card_name, so indexes here are one lower than in the full
            // load; card_id is the bound parameter, not a returned column.
            var query = _db.GetSelectQuery_AiDeckRoyalStrong();

            if (query == null)
            {
                Debug.LogError("Fatal: failed to allocate prepared query for AiDeckRoyalStrong");
                return null;
            }

            // SQLite parameter indexes start at 1, so 1 binds the single card id placeholder. A
            // failed bind returns null.
            if (!query.BindInt(1, card_id))
            {
                return null;
            }

            AiDeckRoyalStrong result = null;
            // Only the first result row is read; a second row with the same id would be ignored.
            if (query.Step())
            {
                string _card_name = query.GetText(0);
                int _card_num = query.GetInt(1);

                // For each nullable column the null check comes before the text read, and both are
                // kept, so the row holds whatever GetText returns alongside the flag.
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

                // The card_id argument, not a query column, supplies the row's id.
                result = new AiDeckRoyalStrong(card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
            }
            else
            {
                Debug.Log(string.Format("Item not found: {0}", card_id));
            }

            // Resetting after each lookup leaves the prepared statement ready for the next
            // _SelectOne call.
            query.Reset();

            return result;
        }

        /// <summary>
        /// Unload the preloaded table data from memory. It can be restored with
        /// reloading.
        /// </summary>
        public override void Unload()
        {
            // Memory-built instances keep their rows, because with no database attached they could
            // not be restored.
            if (!_loadFromMemory)
            {
                // After clearing, the next dictionary read loads the full table again and Get
                // queries per key as before.
                _dictionary.Clear();
                _preloaded = false;
                // Dropping the miss set lets keys that were missing before be queried again, for
                // example after the database contents change.
                _notFounds = null;
            }
        }

        /// <summary>
        /// Forcibly load all items in database table and merge with memory cache.
        /// </summary>
        private void _ForcePreloadAllEntries()
        {
            // The select-all query is disposed when the block ends, including when an exception is
            // thrown inside the loop.
            using (var query = _db.GetSelectAllQuery_AiDeckRoyalStrong())
            {
                while (query.Step())
                {
                    // Here card_id is column 0, so every later index is one higher than in
                    // _SelectOne and matches the field order the string-record constructor uses.
                    int _card_id = query.GetInt(0);
                    string _card_name = query.GetText(1);
                    int _card_num = query.GetInt(2);

                    // As in _SelectOne, each nullable column keeps both its null flag and its text
                    // value.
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

                    int key_card_id = _card_id;
                    var row = new AiDeckRoyalStrong(_card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
                    // Rows that Get has already cached are kept, not replaced, so references
                    // callers already hold stay current. If the table held two rows with the same
                    // id, only the first would be stored.
                    if (!_dictionary.ContainsKey(key_card_id))
                    {
                        _dictionary.Add(key_card_id, row);
                    }
                }
            }

            // Keys still in _notFounds are not cleared by this load, but Get checks the dictionary
            // first, so any of them now present is returned from the cache.
            _preloaded = true;
        }
    }
}
