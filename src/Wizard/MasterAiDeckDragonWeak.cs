/*
 * Caches rows of the "ai_deck_dragon_Weak" table as AiDeckDragonWeak entries in a dictionary keyed
 * by card_id. The dictionary is filled in one of two ways: all at once from an in-memory list of
 * string records, or lazily from a MasterAiDatabase. In database mode, Get fills it one key at a
 * time through a prepared single-row query and records keys that had no row in _notFounds, so
 * repeated misses do not query again. Reading the dictionary property instead loads every row
 * first. Unload clears the dictionary, the preloaded flag and the miss set in database mode only.
 */
namespace Wizard
{
    /// <summary>
    /// The constructor chosen decides the mode for the object's whole life: the database
    /// constructor leaves _loadFromMemory false, and the list constructor sets it true and never
    /// assigns _db.
    /// </summary>
    public class MasterAiDeckDragonWeak : AbstractMasterData
    {
        public const string TABLE_NAME = "ai_deck_dragon_Weak";

        /// <summary>
        /// Source for lazy queries; it stays null when built from a list, and Get checks it first
        /// to decide between querying and returning null at once.
        /// </summary>
        private MasterAiDatabase _db;
        /// <summary>
        /// True only after the list constructor; it makes Unload do nothing, and it makes a miss in
        /// Get log as an ordinary missing key rather than an uninitialized database.
        /// </summary>
        private bool _loadFromMemory;
        /// <summary>
        /// Set once every row is in _dictionary, either by the list constructor or by
        /// _ForcePreloadAllEntries; the dictionary property reads it to decide whether to load
        /// everything first, and Unload resets it.
        /// </summary>
        private bool _preloaded;
        /// <summary>
        /// Keys for which _SelectOne returned null; the set is created on the first such miss and
        /// dropped by Unload, so a key missing now is queried again after an unload.
        /// </summary>
        private System.Collections.Generic.HashSet<int> _notFounds;

        /// <summary>
        /// Shared cache written by the list constructor, Get and _ForcePreloadAllEntries; each
        /// card_id appears at most once.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, AiDeckDragonWeak> _dictionary;

        /// <summary>
        /// Database mode starts with an empty dictionary and _preloaded false, so entries arrive
        /// through Get or through a full preload on the first read of the dictionary property.
        /// </summary>
        public MasterAiDeckDragonWeak(MasterAiDatabase db)
            : base(db)
        {
            _dictionary = new System.Collections.Generic.Dictionary<int, AiDeckDragonWeak>();
            _db = db;
        }

        /// <summary>
        /// In list mode each element of list must itself be an ArrayList of strings in table column
        /// order with card_id first; every row is loaded here, and _db stays null.
        /// </summary>
        public MasterAiDeckDragonWeak(System.Collections.ArrayList list)
            : base(list)
        {
            _dictionary = new System.Collections.Generic.Dictionary<int, AiDeckDragonWeak>(list.Count);
            for (int i = 0, count = list.Count; i < count; i++)
            {
                // ToArray(typeof(string)) produces the string[] the record constructor expects; an
                // element that is not a string makes that conversion throw.
                AiDeckDragonWeak entry = new AiDeckDragonWeak((string[])((System.Collections.ArrayList)list[i]).ToArray(typeof(string)));
                // The key comes from the parsed entry, so it is the same card_id value that Get
                // and the select-all load use as keys.
                int key = (int)entry.card_id;
                // Add throws on a repeated card_id, so the list must hold unique keys, unlike
                // _ForcePreloadAllEntries, which skips duplicates.
                _dictionary.Add(key, entry);
            }
            // With both flags true, the dictionary property never tries a preload that would need
            // _db, and Unload keeps the data.
            _loadFromMemory = true;
            _preloaded = true;
        }

        // 内部辞書を返します。キー未存在状態の辞書かもしれないので、欲しい値が辞書にあることは保証しません。
        public System.Collections.Generic.Dictionary<int, AiDeckDragonWeak> dictionary
        {
            get
            {
                // In database mode the first read of this property loads the whole table, and
                // after an Unload it loads the table again.
                if (!_preloaded)
                {
                    UnityEngine.Debug.Log("implicit preload with use of cache dictionary.");
                    _ForcePreloadAllEntries();
                }
                return _dictionary;
            }
        }

        /// <summary>
        /// Returns the cached entry, or queries and caches one, or returns null. Example: the first
        /// Get(5) misses the dictionary, _SelectOne finds the row, and the row is added, so a
        /// second Get(5) is served from the dictionary. If no row existed, 5 goes into _notFounds,
        /// and later calls return null without a query until Unload.
        /// </summary>
        public AiDeckDragonWeak Get(int card_id)
        {
            AiDeckDragonWeak entry;
            int key = card_id;
            // When TryGetValue fails, entry is null here, and that null is what the early returns
            // below hand back.
            if (!_dictionary.TryGetValue(key, out entry))
            {
                // 見つからなかった
                if (_db == null)
                {
                    entry = null;
                    // In list mode every row was loaded up front, so a miss here simply means the
                    // key is absent.
                    if (_loadFromMemory)
                    {
                        UnityEngine.Debug.Log(string.Format("key {0} not found in MasterAiDeckDragonWeak", key));
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("database not initialized for MasterAiDeckDragonWeak");
                    }
                    return entry;
                }

                // A key already known to be missing returns null without touching the database,
                // and this path does not log again.
                if (_notFounds != null && _notFounds.Contains(key))
                {
                    // 見つからない既知のキーだった
                    return entry;
                }

                // Any null from _SelectOne takes the else branch and marks the key as missing,
                // whether no row matched or the query could not be prepared or bound.
                entry = _SelectOne(card_id);
                if (entry != null)
                {
                    // 見つけたら辞書に記録しておく
                    _dictionary.Add(key, entry);
                }
                else
                {
                    // 見つからなかったので、未知のキーリストに登録しておく
                    if (_notFounds == null)
                    {
                        _notFounds = new System.Collections.Generic.HashSet<int>();
                    }
                    _notFounds.Add(key);
                    UnityEngine.Debug.Log(string.Format("key {0} not found in MasterAiDeckDragonWeak", key));
                }
            }
            // 見つかった
            return entry;
        }

        // データベースを使ってエントリを取得します。見つからない場合は null を返します。
        private AiDeckDragonWeak _SelectOne(int card_id)
        {
            // The prepared statement comes from the database and is reset at the end rather than
            // disposed, unlike the select-all query in _ForcePreloadAllEntries.
            var query = _db.GetSelectQuery_AiDeckDragonWeak();
            if (query == null)
            {
                UnityEngine.Debug.LogError("Fatal: failed to allocate prepared query for AiDeckDragonWeak");
                return null;
            }

            // Parameter index 1 is the card_id placeholder; a failed bind returns null before Step
            // or Reset run.
            if (!query.BindInt(1, card_id))
            {
                return null;
            }

            AiDeckDragonWeak value = null;

            // Only the first row is read. card_id is the bound value, so the result columns start
            // at card_name in column 0, one lower than in the select-all query.
            if (query.Step())
            {
                string query_card_name = query.GetText(0);
                int query_card_num = query.GetInt(1);
                // For each nullable text column, IsNull is read alongside GetText so the entry can
                // tell a database NULL apart from the text it holds.
                bool query_battleBonusIsNull = query.IsNull(2);
                string query_battleBonus = query.GetText(2);
                bool query_playBonusIsNull = query.IsNull(3);
                string query_playBonus = query.GetText(3);
                bool query_priorityIsNull = query.IsNull(4);
                string query_priority = query.GetText(4);
                bool query_tag1_typeIsNull = query.IsNull(5);
                string query_tag1_type = query.GetText(5);
                bool query_tag1_argIsNull = query.IsNull(6);
                string query_tag1_arg = query.GetText(6);
                bool query_tag1_condIsNull = query.IsNull(7);
                string query_tag1_cond = query.GetText(7);
                bool query_tag2_typeIsNull = query.IsNull(8);
                string query_tag2_type = query.GetText(8);
                bool query_tag2_argIsNull = query.IsNull(9);
                string query_tag2_arg = query.GetText(9);
                bool query_tag2_condIsNull = query.IsNull(10);
                string query_tag2_cond = query.GetText(10);
                bool query_tag3_typeIsNull = query.IsNull(11);
                string query_tag3_type = query.GetText(11);
                bool query_tag3_argIsNull = query.IsNull(12);
                string query_tag3_arg = query.GetText(12);
                bool query_tag3_condIsNull = query.IsNull(13);
                string query_tag3_cond = query.GetText(13);
                bool query_noteIsNull = query.IsNull(14);
                string query_note = query.GetText(14);

                // The card_id argument, not a column, supplies the entry's key, so it always
                // matches the key Get stores it under.
                value = new AiDeckDragonWeak(
                    card_id,
                    query_card_name,
                    query_card_num,
                    query_battleBonusIsNull,
                    query_battleBonus,
                    query_playBonusIsNull,
                    query_playBonus,
                    query_priorityIsNull,
                    query_priority,
                    query_tag1_typeIsNull,
                    query_tag1_type,
                    query_tag1_argIsNull,
                    query_tag1_arg,
                    query_tag1_condIsNull,
                    query_tag1_cond,
                    query_tag2_typeIsNull,
                    query_tag2_type,
                    query_tag2_argIsNull,
                    query_tag2_arg,
                    query_tag2_condIsNull,
                    query_tag2_cond,
                    query_tag3_typeIsNull,
                    query_tag3_type,
                    query_tag3_argIsNull,
                    query_tag3_arg,
                    query_tag3_condIsNull,
                    query_tag3_cond,
                    query_noteIsNull,
                    query_note
                );
            }
            else
            {
                // Reached when the bound query returns no row; value stays null, and Get then
                // records the key in _notFounds.
                UnityEngine.Debug.Log("Item not found: " + card_id);
            }

            // Reset runs on both the found and the not-found path, once the bind has succeeded.
            query.Reset();

            // Returns null on every failure path, so callers cannot tell a missing row from a
            // query that failed to prepare or bind.
            return value;
        }

        // 記憶中辞書を空にします。 _loadFromMemory == true の場合は何もしません。
        public override void Unload()
        {
            // List-mode data has no database to reload from, so it is kept.
            if (!_loadFromMemory)
            {
                _dictionary.Clear();
                // With _preloaded false, the next read of the dictionary property triggers a full
                // reload.
                _preloaded = false;
                _notFounds = null;
            }
        }

        // すべてのデータを辞書上にすべてプリロードします
        private void _ForcePreloadAllEntries()
        {
            // The select-all query is disposed when the using block ends, including when a read
            // throws.
            using (var query = _db.GetSelectAllQuery_AiDeckDragonWeak())
            {
                while (query.Step())
                {
                    // Columns here are one higher than in _SelectOne because card_id comes first,
                    // at column 0.
                    int query_card_id = query.GetInt(0);
                    string query_card_name = query.GetText(1);
                    int query_card_num = query.GetInt(2);
                    bool query_battleBonusIsNull = query.IsNull(3);
                    string query_battleBonus = query.GetText(3);
                    bool query_playBonusIsNull = query.IsNull(4);
                    string query_playBonus = query.GetText(4);
                    bool query_priorityIsNull = query.IsNull(5);
                    string query_priority = query.GetText(5);
                    bool query_tag1_typeIsNull = query.IsNull(6);
                    string query_tag1_type = query.GetText(6);
                    bool query_tag1_argIsNull = query.IsNull(7);
                    string query_tag1_arg = query.GetText(7);
                    bool query_tag1_condIsNull = query.IsNull(8);
                    string query_tag1_cond = query.GetText(8);
                    bool query_tag2_typeIsNull = query.IsNull(9);
                    string query_tag2_type = query.GetText(9);
                    bool query_tag2_argIsNull = query.IsNull(10);
                    string query_tag2_arg = query.GetText(10);
                    bool query_tag2_condIsNull = query.IsNull(11);
                    string query_tag2_cond = query.GetText(11);
                    bool query_tag3_typeIsNull = query.IsNull(12);
                    string query_tag3_type = query.GetText(12);
                    bool query_tag3_argIsNull = query.IsNull(13);
                    string query_tag3_arg = query.GetText(13);
                    bool query_tag3_condIsNull = query.IsNull(14);
                    string query_tag3_cond = query.GetText(14);
                    bool query_noteIsNull = query.IsNull(15);
                    string query_note = query.GetText(15);
                    int key = query_card_id;
                    // Arguments are passed by position, so their order must match the 29-parameter
                    // constructor exactly.
                    var entry = new AiDeckDragonWeak(query_card_id, query_card_name, query_card_num, query_battleBonusIsNull, query_battleBonus, query_playBonusIsNull, query_playBonus, query_priorityIsNull, query_priority, query_tag1_typeIsNull, query_tag1_type, query_tag1_argIsNull, query_tag1_arg, query_tag1_condIsNull, query_tag1_cond, query_tag2_typeIsNull, query_tag2_type, query_tag2_argIsNull, query_tag2_arg, query_tag2_condIsNull, query_tag2_cond, query_tag3_typeIsNull, query_tag3_type, query_tag3_argIsNull, query_tag3_arg, query_tag3_condIsNull, query_tag3_cond, query_noteIsNull, query_note);

                    // Rows already cached by Get are kept as they are; if card_id repeats in the
                    // result, the first row wins.
                    if (!_dictionary.ContainsKey(key))
                    {
                        _dictionary.Add(key, entry);
                    }
                }
            }
            // The flag is set only after the loop finishes, so if a read throws it stays false and
            // the next dictionary access loads again.
            _preloaded = true;
        }

        // "ai_deck_dragon_Weak"テーブルのエントリを格納するためのイミュータブルクラスです。
        public class AiDeckDragonWeak
        {
            /// <summary>
            /// Values are held in the CodeStage.AntiCheat ObscuredInt and ObscuredString types,
            /// which the constructors fill by casting plain int and string values.
            /// </summary>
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
            /// Builds an entry from one text record of 16 fields in table order. int.Parse throws
            /// on a non-numeric card_id or card_num, and a shorter array throws when indexed.
            /// </summary>
            public AiDeckDragonWeak(string[] record)
            {
                this._card_id = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int.Parse(record[0]));
                this._card_name = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[1]);
                this._card_num = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int.Parse(record[2]));
                // In this form an empty field sets the matching IsNull flag to true, and the empty
                // text is still stored.
                this.battleBonusIsNull = (record[3] == string.Empty);
                this._battleBonus = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[3]);
                this.playBonusIsNull = (record[4] == string.Empty);
                this._playBonus = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[4]);
                this.priorityIsNull = (record[5] == string.Empty);
                this._priority = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[5]);
                this.tag1_typeIsNull = (record[6] == string.Empty);
                this._tag1_type = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[6]);
                this.tag1_argIsNull = (record[7] == string.Empty);
                this._tag1_arg = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[7]);
                this.tag1_condIsNull = (record[8] == string.Empty);
                this._tag1_cond = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[8]);
                this.tag2_typeIsNull = (record[9] == string.Empty);
                this._tag2_type = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[9]);
                this.tag2_argIsNull = (record[10] == string.Empty);
                this._tag2_arg = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[10]);
                this.tag2_condIsNull = (record[11] == string.Empty);
                this._tag2_cond = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[11]);
                this.tag3_typeIsNull = (record[12] == string.Empty);
                this._tag3_type = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[12]);
                this.tag3_argIsNull = (record[13] == string.Empty);
                this._tag3_arg = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[13]);
                this.tag3_condIsNull = (record[14] == string.Empty);
                this._tag3_cond = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[14]);
                this.noteIsNull = (record[15] == string.Empty);
                this._note = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)(record[15]);
            }

            /// <summary>
            /// Both database paths call this constructor with positional arguments; the defaults
            /// give zero ids, empty text, and every nullable column flagged as null.
            /// </summary>
            public AiDeckDragonWeak(int card_id = 0, string card_name = "", int card_num = 0, bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = "")
            {
                this._card_id = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id;
                this._card_name = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)card_name;
                this._card_num = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_num;
                this.battleBonusIsNull = battleBonusIsNull;
                this._battleBonus = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)battleBonus;
                this.playBonusIsNull = playBonusIsNull;
                this._playBonus = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)playBonus;
                this.priorityIsNull = priorityIsNull;
                this._priority = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)priority;
                this.tag1_typeIsNull = tag1_typeIsNull;
                this._tag1_type = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)tag1_type;
                this.tag1_argIsNull = tag1_argIsNull;
                this._tag1_arg = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)tag1_arg;
                this.tag1_condIsNull = tag1_condIsNull;
                this._tag1_cond = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)tag1_cond;
                this.tag2_typeIsNull = tag2_typeIsNull;
                this._tag2_type = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)tag2_type;
                this.tag2_argIsNull = tag2_argIsNull;
                this._tag2_arg = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)tag2_arg;
                this.tag2_condIsNull = tag2_condIsNull;
                this._tag2_cond = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)tag2_cond;
                this.tag3_typeIsNull = tag3_typeIsNull;
                this._tag3_type = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)tag3_type;
                this.tag3_argIsNull = tag3_argIsNull;
                this._tag3_arg = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)tag3_arg;
                this.tag3_condIsNull = tag3_condIsNull;
                this._tag3_cond = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)tag3_cond;
                this.noteIsNull = noteIsNull;
                this._note = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)note;
            }

            /// <summary>
            /// This is the dictionary key in every path that fills the cache.
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id
            {
                get { return _card_id; }
            }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString card_name
            {
                get { return _card_name; }
            }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_num
            {
                get { return _card_num; }
            }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString battleBonus
            {
                get { return _battleBonus; }
            }

            /// <summary>
            /// Paired flag for battleBonus; when it is true, battleBonus still holds whatever text
            /// was read, so the flag is what tells a NULL apart.
            /// </summary>
            public bool battleBonusIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString playBonus
            {
                get { return _playBonus; }
            }

            public bool playBonusIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString priority
            {
                get { return _priority; }
            }

            public bool priorityIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_type
            {
                get { return _tag1_type; }
            }

            public bool tag1_typeIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_arg
            {
                get { return _tag1_arg; }
            }

            public bool tag1_argIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_cond
            {
                get { return _tag1_cond; }
            }

            public bool tag1_condIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_type
            {
                get { return _tag2_type; }
            }

            public bool tag2_typeIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_arg
            {
                get { return _tag2_arg; }
            }

            public bool tag2_argIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_cond
            {
                get { return _tag2_cond; }
            }

            public bool tag2_condIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_type
            {
                get { return _tag3_type; }
            }

            public bool tag3_typeIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_arg
            {
                get { return _tag3_arg; }
            }

            public bool tag3_argIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_cond
            {
                get { return _tag3_cond; }
            }

            public bool tag3_condIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString note
            {
                get { return _note; }
            }

            /// <summary>
            /// Each IsNull property has only a private setter and is set once in a constructor,
            /// which, together with the getter-only value properties, keeps an entry unchanged
            /// after it is built.
            /// </summary>
            public bool noteIsNull { get; private set; }

        }
    }
}
