/*
 * Holds the AI deck table's rows keyed by card_id, filled either all at once from in-memory string
 * rows or lazily from a SQLite database. With a database, Get looks in the dictionary first, then
 * in a set of ids already known to be missing, and only then runs a one-row prepared query,
 * caching the result. Reading the dictionary property instead loads every row on first use. All of
 * these share _dictionary, _notFounds and _preloaded. Unload empties those caches only for
 * database-backed instances, so later lookups hit the database again.
 */
namespace Wizard
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using CodeStage.AntiCheat.ObscuredTypes;

    public class MasterAiDeckCrericStrong : AbstractMasterData
    {
        /// <summary>
        /// Table name for this master data.
        /// </summary>
        public const string TABLE_NAME = "ai_deck_creric_Strong";

        /// <summary>
        /// Set only by the database constructor; it stays null for the in-memory constructor, and
        /// Get uses that null to pick its logging path instead of querying.
        /// </summary>
        private MasterAiDatabase _db;
        /// <summary>
        /// True only when built from an ArrayList; it keeps Unload from clearing data that has no
        /// database to reload from.
        /// </summary>
        private bool _loadFromMemory;

        /// <summary>
        /// Starts with an empty cache and _preloaded false, so rows come from the database on
        /// demand, through Get or the first read of the dictionary property.
        /// </summary>
        public MasterAiDeckCrericStrong(MasterAiDatabase db)
            : base(db)
        {
            _dictionary = new Dictionary<int, AiDeckCrericStrong>();
            _db = db;
        }

        /// <summary>
        /// Builds the full table at once from rows of strings; each list element must be an
        /// ArrayList of at least 16 strings, in the column order the row constructor reads.
        /// </summary>
        public MasterAiDeckCrericStrong(ArrayList list)
            : base(list)
        {
            _dictionary = new Dictionary<int, AiDeckCrericStrong>(list.Count);
            // A duplicate card_id makes Dictionary.Add throw, and a non-numeric id or count makes
            // int.Parse throw, so one bad row stops the whole load.
            for(int i = 0, max = list.Count; i < max; i++)
            {
                AiDeckCrericStrong record = new AiDeckCrericStrong((string[])((ArrayList)list[i]).ToArray(typeof(string)));
                int key = (int)record.card_id;
                _dictionary.Add(key, record);
            }
            _loadFromMemory = true;
            // Marking the data preloaded keeps the dictionary getter from calling
            // _ForcePreloadAllEntries, which would use the null _db.
            _preloaded = true;
        }

        /// <summary>
        /// One table row; each value is kept as a CodeStage ObscuredInt or ObscuredString, and
        /// every text column after card_num has a companion IsNull flag.
        /// </summary>
        public class AiDeckCrericStrong
        {
            /// <summary>
            /// Maps array positions 0 to 15 onto the columns in order; only card_id and card_num
            /// are parsed as integers.
            /// </summary>
            public AiDeckCrericStrong(string[] record)
            {
                this._card_id = (ObscuredInt)int.Parse(record[0]);
                this._card_name = (ObscuredString)record[1];
                this._card_num = (ObscuredInt)int.Parse(record[2]);
                // An empty string stands for a null column. The flag becomes true and the value is
                // still stored as the empty string, so callers should check the flag rather than
                // the text.
                this.battleBonusIsNull = string.Empty == record[3];
                this._battleBonus = (ObscuredString)record[3];
                this.playBonusIsNull = string.Empty == record[4];
                this._playBonus = (ObscuredString)record[4];
                this.priorityIsNull = string.Empty == record[5];
                this._priority = (ObscuredString)record[5];
                this.tag1_typeIsNull = string.Empty == record[6];
                this._tag1_type = (ObscuredString)record[6];
                this.tag1_argIsNull = string.Empty == record[7];
                this._tag1_arg = (ObscuredString)record[7];
                this.tag1_condIsNull = string.Empty == record[8];
                this._tag1_cond = (ObscuredString)record[8];
                this.tag2_typeIsNull = string.Empty == record[9];
                this._tag2_type = (ObscuredString)record[9];
                this.tag2_argIsNull = string.Empty == record[10];
                this._tag2_arg = (ObscuredString)record[10];
                this.tag2_condIsNull = string.Empty == record[11];
                this._tag2_cond = (ObscuredString)record[11];
                this.tag3_typeIsNull = string.Empty == record[12];
                this._tag3_type = (ObscuredString)record[12];
                this.tag3_argIsNull = string.Empty == record[13];
                this._tag3_arg = (ObscuredString)record[13];
                this.tag3_condIsNull = string.Empty == record[14];
                this._tag3_cond = (ObscuredString)record[14];
                this.noteIsNull = string.Empty == record[15];
                this._note = (ObscuredString)record[15];
            }

            /// <summary>
            /// Used by both database readers. Every IsNull parameter defaults to true and every
            /// string to empty, so a row built with only some arguments reports the rest as null.
            /// </summary>
            public AiDeckCrericStrong(int card_id = 0, string card_name = "", int card_num = 0, bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = "")
            {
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

            /// <summary>
            /// The dictionary key, taken from this property by both the in-memory constructor and
            /// the database loaders.
            /// </summary>
            protected ObscuredInt _card_id;
            public ObscuredInt card_id
            {
                get
                {
                    return _card_id;
                }
            }

            protected ObscuredString _card_name;
            public ObscuredString card_name
            {
                get
                {
                    return _card_name;
                }
            }

            protected ObscuredInt _card_num;
            public ObscuredInt card_num
            {
                get
                {
                    return _card_num;
                }
            }

            protected ObscuredString _battleBonus;
            public ObscuredString battleBonus
            {
                get
                {
                    return _battleBonus;
                }
            }

            /// <summary>
            /// Set from SQL NULL by the database paths and from an empty string by the string-array
            /// constructor; the other IsNull flags below follow the same rule.
            /// </summary>
            public bool battleBonusIsNull { get; private set; }
            protected ObscuredString _playBonus;
            public ObscuredString playBonus
            {
                get
                {
                    return _playBonus;
                }
            }

            public bool playBonusIsNull { get; private set; }
            protected ObscuredString _priority;
            public ObscuredString priority
            {
                get
                {
                    return _priority;
                }
            }

            public bool priorityIsNull { get; private set; }
            protected ObscuredString _tag1_type;
            public ObscuredString tag1_type
            {
                get
                {
                    return _tag1_type;
                }
            }

            public bool tag1_typeIsNull { get; private set; }
            protected ObscuredString _tag1_arg;
            public ObscuredString tag1_arg
            {
                get
                {
                    return _tag1_arg;
                }
            }

            public bool tag1_argIsNull { get; private set; }
            protected ObscuredString _tag1_cond;
            public ObscuredString tag1_cond
            {
                get
                {
                    return _tag1_cond;
                }
            }

            public bool tag1_condIsNull { get; private set; }
            protected ObscuredString _tag2_type;
            public ObscuredString tag2_type
            {
                get
                {
                    return _tag2_type;
                }
            }

            public bool tag2_typeIsNull { get; private set; }
            protected ObscuredString _tag2_arg;
            public ObscuredString tag2_arg
            {
                get
                {
                    return _tag2_arg;
                }
            }

            public bool tag2_argIsNull { get; private set; }
            protected ObscuredString _tag2_cond;
            public ObscuredString tag2_cond
            {
                get
                {
                    return _tag2_cond;
                }
            }

            public bool tag2_condIsNull { get; private set; }
            protected ObscuredString _tag3_type;
            public ObscuredString tag3_type
            {
                get
                {
                    return _tag3_type;
                }
            }

            public bool tag3_typeIsNull { get; private set; }
            protected ObscuredString _tag3_arg;
            public ObscuredString tag3_arg
            {
                get
                {
                    return _tag3_arg;
                }
            }

            public bool tag3_argIsNull { get; private set; }
            protected ObscuredString _tag3_cond;
            public ObscuredString tag3_cond
            {
                get
                {
                    return _tag3_cond;
                }
            }

            public bool tag3_condIsNull { get; private set; }
            protected ObscuredString _note;
            public ObscuredString note
            {
                get
                {
                    return _note;
                }
            }

            public bool noteIsNull { get; private set; }
        }

        /// <summary>
        /// Card ids for which the single-row query found nothing; created on the first miss, so Get
        /// does not query the same id again until Unload clears it.
        /// </summary>
        private HashSet<int> _notFounds;
        /// <summary>
        /// False until a full load has run; the dictionary getter checks it to decide whether to
        /// load every row.
        /// </summary>
        private bool _preloaded;
        private Dictionary<int, AiDeckCrericStrong> _dictionary;
        /// <summary>
        /// On first access from a database-backed instance, this loads every row before returning,
        /// so the result holds the whole table and not only ids fetched by Get.
        /// </summary>
        public Dictionary<int, AiDeckCrericStrong> dictionary
        {
            get
            {
                if (!_preloaded)
                {
                    UnityEngine.Debug.Log("implicit preload with use of cache dictionary.");
                    _ForcePreloadAllEntries();
                }
                return _dictionary;
            }
        }

        /// <summary>
        /// Returns the row for card_id, or null. For example, Get(7) on a database instance that
        /// has not cached 7 runs _SelectOne(7), adds the row to _dictionary, and later calls read
        /// from the dictionary. If id 7 has no row, it is added to _notFounds and the next Get(7)
        /// returns null without a query.
        /// </summary>
        public AiDeckCrericStrong Get(int card_id)
        {
            int key = card_id;
            AiDeckCrericStrong result;
            // On a miss, TryGetValue leaves result null, so each early return below hands back
            // null.
            if (!_dictionary.TryGetValue(key, out result))
            {
                // With no database there is nothing else to search. An instance built from memory
                // logs the missing key as ordinary information, while any other null-database case
                // is logged as an error.
                if (_db == null)
                {
                    result = null;
                    if (_loadFromMemory)
                    {
                        UnityEngine.Debug.Log(string.Format("key {0} not found in MasterAiDeckCrericStrong", key));
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("database not initialized for MasterAiDeckCrericStrong");
                    }
                }
                else
                {
                    // Stops a known-missing id from running the query again.
                    if (_notFounds != null && _notFounds.Contains(key))
                    {
                        return result;
                    }
                    result = _SelectOne(card_id);
                    if (result == null)
                    {
                        if (_notFounds == null)
                        {
                            _notFounds = new HashSet<int>();
                        }
                        _notFounds.Add(key);
                        UnityEngine.Debug.Log(string.Format("key {0} not found in MasterAiDeckCrericStrong", key));
                        return result;
                    }
                    // Caches the row so later calls skip the query. Lookups and a later full
                    // preload share this dictionary, which is why the preload checks ContainsKey
                    // before adding.
                    _dictionary.Add(key, result);
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the prepared select for one id and builds a row from the first result, or returns
        /// null if the query cannot be obtained, the bind fails or no row matches.
        /// </summary>
        private AiDeckCrericStrong _SelectOne(int card_id)
        {
            Sqlite3Plugin.PreparedQuery preparedQuery = _db.GetSelectQuery_AiDeckCrericStrong();
            if (preparedQuery == null)
            {
                UnityEngine.Debug.LogError("Fatal: failed to allocate prepared query for AiDeckCrericStrong");
                return null;
            }
            // SQLite parameter indexes start at 1, so this binds card_id to the statement's first
            // parameter.
            if (!preparedQuery.BindInt(1, card_id))
            {
                return null;
            }
            AiDeckCrericStrong result = null;
            if (preparedQuery.Step())
            {
                // The result columns start with card_name at index 0 and do not include card_id,
                // so each index here is one lower than in _ForcePreloadAllEntries; card_id is
                // taken from the argument.
                string card_name = preparedQuery.GetText(0);
                int card_num = preparedQuery.GetInt(1);
                // Each nullable column is read twice, once for its null flag and once for its
                // text, and the two are passed as a pair to the row constructor.
                bool battleBonusIsNull = preparedQuery.IsNull(2);
                string battleBonus = preparedQuery.GetText(2);
                bool playBonusIsNull = preparedQuery.IsNull(3);
                string playBonus = preparedQuery.GetText(3);
                bool priorityIsNull = preparedQuery.IsNull(4);
                string priority = preparedQuery.GetText(4);
                bool tag1_typeIsNull = preparedQuery.IsNull(5);
                string tag1_type = preparedQuery.GetText(5);
                bool tag1_argIsNull = preparedQuery.IsNull(6);
                string tag1_arg = preparedQuery.GetText(6);
                bool tag1_condIsNull = preparedQuery.IsNull(7);
                string tag1_cond = preparedQuery.GetText(7);
                bool tag2_typeIsNull = preparedQuery.IsNull(8);
                string tag2_type = preparedQuery.GetText(8);
                bool tag2_argIsNull = preparedQuery.IsNull(9);
                string tag2_arg = preparedQuery.GetText(9);
                bool tag2_condIsNull = preparedQuery.IsNull(10);
                string tag2_cond = preparedQuery.GetText(10);
                bool tag3_typeIsNull = preparedQuery.IsNull(11);
                string tag3_type = preparedQuery.GetText(11);
                bool tag3_argIsNull = preparedQuery.IsNull(12);
                string tag3_arg = preparedQuery.GetText(12);
                bool tag3_condIsNull = preparedQuery.IsNull(13);
                string tag3_cond = preparedQuery.GetText(13);
                bool noteIsNull = preparedQuery.IsNull(14);
                string note = preparedQuery.GetText(14);
                result = new AiDeckCrericStrong(card_id, card_name, card_num, battleBonusIsNull, battleBonus, playBonusIsNull, playBonus, priorityIsNull, priority, tag1_typeIsNull, tag1_type, tag1_argIsNull, tag1_arg, tag1_condIsNull, tag1_cond, tag2_typeIsNull, tag2_type, tag2_argIsNull, tag2_arg, tag2_condIsNull, tag2_cond, tag3_typeIsNull, tag3_type, tag3_argIsNull, tag3_arg, tag3_condIsNull, tag3_cond, noteIsNull, note);
            }
            else
            {
                UnityEngine.Debug.Log(string.Format("Item not found: {0}", card_id));
            }
            // Resets the statement after the step so the same prepared query can be bound and
            // stepped on the next call.
            preparedQuery.Reset();
            return result;
        }

        /// <summary>
        /// Clears the cached rows, the preload flag and the missing-id set, so later use refetches
        /// from the database. Instances built from memory are left untouched because they have no
        /// _db to reload from.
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

        /// <summary>
        /// Reads every row from the select-all query, in which card_id is column 0 and the other
        /// columns follow in the row constructor's order. The using block disposes the query when
        /// the loop ends.
        /// </summary>
        private void _ForcePreloadAllEntries()
        {
            using (Sqlite3Plugin.Query query = _db.GetSelectAllQuery_AiDeckCrericStrong())
            {
                while (query.Step())
                {
                    int card_id = query.GetInt(0);
                    string card_name = query.GetText(1);
                    int card_num = query.GetInt(2);
                    bool battleBonusIsNull = query.IsNull(3);
                    string battleBonus = query.GetText(3);
                    bool playBonusIsNull = query.IsNull(4);
                    string playBonus = query.GetText(4);
                    bool priorityIsNull = query.IsNull(5);
                    string priority = query.GetText(5);
                    bool tag1_typeIsNull = query.IsNull(6);
                    string tag1_type = query.GetText(6);
                    bool tag1_argIsNull = query.IsNull(7);
                    string tag1_arg = query.GetText(7);
                    bool tag1_condIsNull = query.IsNull(8);
                    string tag1_cond = query.GetText(8);
                    bool tag2_typeIsNull = query.IsNull(9);
                    string tag2_type = query.GetText(9);
                    bool tag2_argIsNull = query.IsNull(10);
                    string tag2_arg = query.GetText(10);
                    bool tag2_condIsNull = query.IsNull(11);
                    string tag2_cond = query.GetText(11);
                    bool tag3_typeIsNull = query.IsNull(12);
                    string tag3_type = query.GetText(12);
                    bool tag3_argIsNull = query.IsNull(13);
                    string tag3_arg = query.GetText(13);
                    bool tag3_condIsNull = query.IsNull(14);
                    string tag3_cond = query.GetText(14);
                    bool noteIsNull = query.IsNull(15);
                    string note = query.GetText(15);
                    AiDeckCrericStrong value = new AiDeckCrericStrong(card_id, card_name, card_num, battleBonusIsNull, battleBonus, playBonusIsNull, playBonus, priorityIsNull, priority, tag1_typeIsNull, tag1_type, tag1_argIsNull, tag1_arg, tag1_condIsNull, tag1_cond, tag2_typeIsNull, tag2_type, tag2_argIsNull, tag2_arg, tag2_condIsNull, tag2_cond, tag3_typeIsNull, tag3_type, tag3_argIsNull, tag3_arg, tag3_condIsNull, tag3_cond, noteIsNull, note);
                    // Rows that Get has already cached keep their existing object, and a repeated
                    // card_id in the result is skipped rather than throwing.
                    if (!_dictionary.ContainsKey(card_id))
                    {
                        _dictionary.Add(card_id, value);
                    }
                }
            }
            // Set only after the loop finishes, so an exception during the read leaves the flag
            // false and the next dictionary access tries the full load again.
            _preloaded = true;
        }

    }
}
