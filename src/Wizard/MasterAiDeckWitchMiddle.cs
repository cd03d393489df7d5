/*
 * Holds the AI deck table as rows keyed by card id, and fills them either from in-memory string
 * rows or from a database. The ArrayList constructor builds every row up front and marks the cache
 * complete, with no database behind it. The database constructor starts empty: Get queries one key
 * at a time, caches hits in _dictionary, and records misses in _notFounds so they are not queried
 * again. The first read of the dictionary property loads the whole table. Unload resets these
 * caches so later calls query again, but only when rows came from a database.
 */
namespace Wizard
{
    public class MasterAiDeckWitchMiddle : AbstractMasterData
    {
        public const string TABLE_NAME = "ai_deck_witch_Middle";

        /// <summary>
        /// One table row, with values held in CodeStage Anti-Cheat obscured types. Each optional
        /// text column is paired with an IsNull flag, so callers can tell an absent value from a
        /// present one without testing the text.
        /// </summary>
        public class AiDeckWitchMiddle
        {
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
            /// Reads a positional record that must have at least 16 entries, or indexing throws.
            /// Index 0 is card_id and index 2 is card_num, both parsed with int.Parse, so empty or
            /// non-numeric text there throws FormatException. For indexes 3 to 15, an empty string
            /// sets the matching IsNull flag to true, but the empty string is still stored as the
            /// value. For example, record[5] == "" gives priorityIsNull true and priority "".
            /// </summary>
            public AiDeckWitchMiddle(string[] record)
            {
                _card_id = int.Parse(record[0]);
                _card_name = record[1];
                _card_num = int.Parse(record[2]);
                battleBonusIsNull = (record[3] == string.Empty);
                _battleBonus = record[3];
                playBonusIsNull = (record[4] == string.Empty);
                _playBonus = record[4];
                priorityIsNull = (record[5] == string.Empty);
                _priority = record[5];
                tag1_typeIsNull = (record[6] == string.Empty);
                _tag1_type = record[6];
                tag1_argIsNull = (record[7] == string.Empty);
                _tag1_arg = record[7];
                tag1_condIsNull = (record[8] == string.Empty);
                _tag1_cond = record[8];
                tag2_typeIsNull = (record[9] == string.Empty);
                _tag2_type = record[9];
                tag2_argIsNull = (record[10] == string.Empty);
                _tag2_arg = record[10];
                tag2_condIsNull = (record[11] == string.Empty);
                _tag2_cond = record[11];
                tag3_typeIsNull = (record[12] == string.Empty);
                _tag3_type = record[12];
                tag3_argIsNull = (record[13] == string.Empty);
                _tag3_arg = record[13];
                tag3_condIsNull = (record[14] == string.Empty);
                _tag3_cond = record[14];
                noteIsNull = (record[15] == string.Empty);
                _note = record[15];
            }

            /// <summary>
            /// Used by both database readers, which pass IsNull flags taken from the query rather
            /// than from an empty-string test. The defaults describe a row whose optional columns
            /// are all null with empty text, and whose card_id and card_num are 0.
            /// </summary>
            public AiDeckWitchMiddle(int card_id = 0, string card_name = "", int card_num = 0, bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = "")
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

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id { get { return _card_id; } }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString card_name { get { return _card_name; } }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_num { get { return _card_num; } }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString battleBonus { get { return _battleBonus; } }
            public bool battleBonusIsNull { get; private set; }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString playBonus { get { return _playBonus; } }
            public bool playBonusIsNull { get; private set; }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString priority { get { return _priority; } }
            public bool priorityIsNull { get; private set; }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_type { get { return _tag1_type; } }
            public bool tag1_typeIsNull { get; private set; }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_arg { get { return _tag1_arg; } }
            public bool tag1_argIsNull { get; private set; }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_cond { get { return _tag1_cond; } }
            public bool tag1_condIsNull { get; private set; }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_type { get { return _tag2_type; } }
            public bool tag2_typeIsNull { get; private set; }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_arg { get { return _tag2_arg; } }
            public bool tag2_argIsNull { get; private set; }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_cond { get { return _tag2_cond; } }
            public bool tag2_condIsNull { get; private set; }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_type { get { return _tag3_type; } }
            public bool tag3_typeIsNull { get; private set; }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_arg { get { return _tag3_arg; } }
            public bool tag3_argIsNull { get; private set; }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_cond { get { return _tag3_cond; } }
            public bool tag3_condIsNull { get; private set; }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString note { get { return _note; } }
            public bool noteIsNull { get; private set; }
        }

        /// <summary>
        /// Null when rows came from an ArrayList; Get uses that to decide it cannot query for a
        /// missing key.
        /// </summary>
        private MasterAiDatabase _db;
        /// <summary>
        /// True only for the ArrayList constructor; it makes Unload do nothing and changes how Get
        /// logs a miss when there is no database.
        /// </summary>
        private bool _loadFromMemory;
        /// <summary>
        /// Set once every table row is known to be in _dictionary; the dictionary property checks
        /// it before returning.
        /// </summary>
        private bool _preloaded;
        /// <summary>
        /// Negative cache of card ids that returned no row; it is created on the first miss and
        /// dropped by Unload.
        /// </summary>
        private System.Collections.Generic.HashSet<int> _notFounds;

        private System.Collections.Generic.Dictionary<int, AiDeckWitchMiddle> _dictionary;

        public MasterAiDeckWitchMiddle(MasterAiDatabase db)
            : base(db)
        {
            _dictionary = new System.Collections.Generic.Dictionary<int, AiDeckWitchMiddle>();
            _db = db;
        }

        /// <summary>
        /// Each element of list must itself be an ArrayList of strings; ToArray(typeof(string))
        /// turns it into the string[] the row constructor reads. A duplicate card_id makes
        /// Dictionary.Add throw ArgumentException and ends the load. For example, three rows with
        /// ids 10, 11 and 12 give a three-entry dictionary that is already marked preloaded.
        /// </summary>
        public MasterAiDeckWitchMiddle(System.Collections.ArrayList list)
            : base(list)
        {
            _dictionary = new System.Collections.Generic.Dictionary<int, AiDeckWitchMiddle>(list.Count);
            for (int i = 0, max = list.Count; i < max; i++)
            {
                var row = new AiDeckWitchMiddle((string[])((System.Collections.ArrayList)list[i]).ToArray(typeof(string)));
                int key = row.card_id;
                _dictionary.Add(key, row);
            }
            _loadFromMemory = true;
            _preloaded = true;
        }

        /// <summary>
        /// On a database-backed instance, the first read runs a full table load, so the returned
        /// dictionary holds every row rather than only the keys fetched so far. Later reads return
        /// the same instance without querying.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, AiDeckWitchMiddle> dictionary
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
        /// Checks the cache first. On a miss with no database it returns null and logs at info
        /// level for memory-loaded data, or at error level otherwise. On a miss for a key already
        /// in _notFounds it returns null without querying, because TryGetValue has set data to
        /// null. Otherwise it queries once. For example, calling Get(5) twice for an absent id
        /// queries and logs on the first call, then returns null silently on the second.
        /// </summary>
        public new AiDeckWitchMiddle Get(int card_id)
        {
            int key = card_id;
            AiDeckWitchMiddle data;
            if (!_dictionary.TryGetValue(key, out data))
            {
                if (_db == null)
                {
                    data = null;
                    if (_loadFromMemory)
                    {
                        UnityEngine.Debug.Log(string.Format("key {0} not found in MasterAiDeckWitchMiddle", key));
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("database not initialized for MasterAiDeckWitchMiddle");
                    }
                }
                else if (_notFounds != null && _notFounds.Contains(key))
                {
                }
                else
                {
                    // Any null from _SelectOne puts the key in _notFounds until Unload. That
                    // includes a missing prepared query or a failed bind, not only an absent row.
                    data = _SelectOne(card_id);
                    if (data == null)
                    {
                        if (_notFounds == null) _notFounds = new System.Collections.Generic.HashSet<int>();
                        _notFounds.Add(key);
                        UnityEngine.Debug.Log(string.Format("key {0} not found in MasterAiDeckWitchMiddle", key));
                    }
                    else
                    {
                        // Caching the hit means later calls for this key skip the database, and a
                        // later full preload keeps this instance.
                        _dictionary.Add(key, data);
                    }
                }

            }
            return data;
        }

        /// <summary>
        /// Binds card_id to parameter 1 of a prepared single-row query and reads only the first
        /// result row. Column indexes here are one lower than in the select-all reader, because
        /// card_id is not a selected column: column 0 is card_name. The row's id is taken from the
        /// argument instead.
        /// </summary>
        private AiDeckWitchMiddle _SelectOne(int card_id)
        {
            var q = _db.GetSelectQuery_AiDeckWitchMiddle();
            if (q == null)
            {
                UnityEngine.Debug.LogError("Fatal: failed to allocate prepared query for AiDeckWitchMiddle");
                return null;
            }
            if (!q.BindInt(1, card_id))
            {
                return null;
            }
            AiDeckWitchMiddle ret = null;
            if (q.Step())
            {
                var _card_name = q.GetText(0);
                var _card_num = q.GetInt(1);
                // Each flag comes from q.IsNull on the same column as the text, not from comparing
                // the text to empty as the string[] constructor does.
                bool _battleBonusIsNull = q.IsNull(2);
                var _battleBonus = q.GetText(2);
                bool _playBonusIsNull = q.IsNull(3);
                var _playBonus = q.GetText(3);
                bool _priorityIsNull = q.IsNull(4);
                var _priority = q.GetText(4);
                bool _tag1_typeIsNull = q.IsNull(5);
                var _tag1_type = q.GetText(5);
                bool _tag1_argIsNull = q.IsNull(6);
                var _tag1_arg = q.GetText(6);
                bool _tag1_condIsNull = q.IsNull(7);
                var _tag1_cond = q.GetText(7);
                bool _tag2_typeIsNull = q.IsNull(8);
                var _tag2_type = q.GetText(8);
                bool _tag2_argIsNull = q.IsNull(9);
                var _tag2_arg = q.GetText(9);
                bool _tag2_condIsNull = q.IsNull(10);
                var _tag2_cond = q.GetText(10);
                bool _tag3_typeIsNull = q.IsNull(11);
                var _tag3_type = q.GetText(11);
                bool _tag3_argIsNull = q.IsNull(12);
                var _tag3_arg = q.GetText(12);
                bool _tag3_condIsNull = q.IsNull(13);
                var _tag3_cond = q.GetText(13);
                bool _noteIsNull = q.IsNull(14);
                var _note = q.GetText(14);
                ret = new AiDeckWitchMiddle(card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
            }
            else
            {
                UnityEngine.Debug.Log(string.Format("Item not found: {0}", card_id));
            }
            // Reset runs on both the found and not-found paths, so the prepared query is ready to
            // bind again on the next call.
            q.Reset();
            return ret;
        }

        /// <summary>
        /// Memory-loaded rows have no database to reload from, so they are kept. Otherwise the row
        /// cache, the preload flag and the negative cache are all reset, so every key is queried
        /// again on next use.
        /// </summary>
        public override void Unload()
        {
            if (_loadFromMemory) return;
            _dictionary.Clear();
            _preloaded = false;
            _notFounds = null;
        }


        /// <summary>
        /// The select-all query is disposed by the using block. Its column 0 is card_id, so the
        /// other indexes run one higher than in _SelectOne.
        /// </summary>
        private void _ForcePreloadAllEntries()
        {
            using (var q = _db.GetSelectAllQuery_AiDeckWitchMiddle())
            {
                while (q.Step())
                {
                    var _card_id = q.GetInt(0);
                    var _card_name = q.GetText(1);
                    var _card_num = q.GetInt(2);
                    bool _battleBonusIsNull = q.IsNull(3);
                    var _battleBonus = q.GetText(3);
                    bool _playBonusIsNull = q.IsNull(4);
                    var _playBonus = q.GetText(4);
                    bool _priorityIsNull = q.IsNull(5);
                    var _priority = q.GetText(5);
                    bool _tag1_typeIsNull = q.IsNull(6);
                    var _tag1_type = q.GetText(6);
                    bool _tag1_argIsNull = q.IsNull(7);
                    var _tag1_arg = q.GetText(7);
                    bool _tag1_condIsNull = q.IsNull(8);
                    var _tag1_cond = q.GetText(8);
                    bool _tag2_typeIsNull = q.IsNull(9);
                    var _tag2_type = q.GetText(9);
                    bool _tag2_argIsNull = q.IsNull(10);
                    var _tag2_arg = q.GetText(10);
                    bool _tag2_condIsNull = q.IsNull(11);
                    var _tag2_cond = q.GetText(11);
                    bool _tag3_typeIsNull = q.IsNull(12);
                    var _tag3_type = q.GetText(12);
                    bool _tag3_argIsNull = q.IsNull(13);
                    var _tag3_arg = q.GetText(13);
                    bool _tag3_condIsNull = q.IsNull(14);
                    var _tag3_cond = q.GetText(14);
                    bool _noteIsNull = q.IsNull(15);
                    var _note = q.GetText(15);
                    int key = _card_id;
                    AiDeckWitchMiddle data = new AiDeckWitchMiddle(_card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
                    // Keys already cached by Get keep their existing row object. A repeated id in
                    // the result keeps its first row instead of making Add throw.
                    if (!_dictionary.ContainsKey(key))
                    {
                        _dictionary.Add(key, data);
                    }
                }
            }
            // This is set only after the loop finishes, so an exception during the read leaves the
            // cache marked as not preloaded.
            _preloaded = true;
        }
    }
}
