/*
 * Maps a table of per-card AI deck rows, keyed by card_id, into typed objects and serves lookups
 * from a dictionary cache. Rows enter that cache in three ways: the list constructor parses every
 * string record up front, Get fetches single rows on demand through a prepared SQLite query, and
 * reading the dictionary property pulls the whole table through a select-all query. A negative set
 * remembers keys the database did not have, so repeated misses skip the query. Unload empties the
 * database-backed caches so later calls reload them, while list-loaded data stays because there is
 * no database to reload from.
 */
namespace Wizard
{
    /// <summary>
    /// Each instance keeps its own cache and negative set, so two instances over the same database
    /// share neither rows nor remembered misses.
    /// </summary>
    public class MasterAiDeckCrericWeak : AbstractMasterData
    {
        /// <summary>
        /// データ型
        /// </summary>
        public class AiDeckCrericWeak
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public AiDeckCrericWeak (string[] record)
            {
                // Fields are read by fixed position, 0 through 15, so record must hold at least 16
                // entries in the table's column order; int.Parse throws on a non-numeric card_id
                // or card_num rather than defaulting.
                _card_id = int.Parse (record [0]);
                _card_name = record [1];
                _card_num = int.Parse (record [2]);
                // In this string path an empty cell stands for NULL, so a NULL column and an empty
                // text value cannot be told apart; for example record[3] == "" yields
                // battleBonusIsNull true and battleBonus "". The text itself is still stored, so
                // readers should check the IsNull flag first.
                battleBonusIsNull = record [3] == string.Empty;
                _battleBonus = record [3];
                playBonusIsNull = record [4] == string.Empty;
                _playBonus = record [4];
                priorityIsNull = record [5] == string.Empty;
                _priority = record [5];
                tag1_typeIsNull = record [6] == string.Empty;
                _tag1_type = record [6];
                tag1_argIsNull = record [7] == string.Empty;
                _tag1_arg = record [7];
                tag1_condIsNull = record [8] == string.Empty;
                _tag1_cond = record [8];
                tag2_typeIsNull = record [9] == string.Empty;
                _tag2_type = record [9];
                tag2_argIsNull = record [10] == string.Empty;
                _tag2_arg = record [10];
                tag2_condIsNull = record [11] == string.Empty;
                _tag2_cond = record [11];
                tag3_typeIsNull = record [12] == string.Empty;
                _tag3_type = record [12];
                tag3_argIsNull = record [13] == string.Empty;
                _tag3_arg = record [13];
                tag3_condIsNull = record [14] == string.Empty;
                _tag3_cond = record [14];
                noteIsNull = record [15] == string.Empty;
                _note = record [15];
            }
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="card_id">元になったモンスター　カードIDを登録NPC用に×100の値。別のカードIDも格納されうるので注意。</param>
            /// <param name="battleBonusIsNull">NULLを許容する場合、True=NULL、False=NULLでない、引数としてNULLを設定できないため追加した引数</param>
            /// <param name="playBonusIsNull">NULLを許容する場合、True=NULL、False=NULLでない、引数としてNULLを設定できないため追加した引数</param>
            /// <param name="priorityIsNull">NULLを許容する場合、True=NULL、False=NULLでない、引数としてNULLを設定できないため追加した引数</param>
            /// <param name="tag1_typeIsNull">NULLを許容する場合、True=NULL、False=NULLでない、引数としてNULLを設定できないため追加した引数</param>
            /// <param name="tag1_argIsNull">NULLを許容する場合、True=NULL、False=NULLでない、引数としてNULLを設定できないため追加した引数</param>
            /// <param name="tag1_condIsNull">NULLを許容する場合、True=NULL、False=NULLでない、引数としてNULLを設定できないため追加した引数</param>
            /// <param name="tag2_typeIsNull">NULLを許容する場合、True=NULL、False=NULLでない、引数としてNULLを設定できないため追加した引数</param>
            /// <param name="tag2_argIsNull">NULLを許容する場合、True=NULL、False=NULLでない、引数としてNULLを設定できないため追加した引数</param>
            /// <param name="tag2_condIsNull">NULLを許容する場合、True=NULL、False=NULLでない、引数としてNULLを設定できないため追加した引数</param>
            /// <param name="tag3_typeIsNull">NULLを許容する場合、True=NULL、False=NULLでない、引数としてNULLを設定できないため追加した引数</param>
            /// <param name="tag3_argIsNull">NULLを許容する場合、True=NULL、False=NULLでない、引数としてNULLを設定できないため追加した引数</param>
            /// <param name="tag3_condIsNull">NULLを許容する場合、True=NULL、False=NULLでない、引数としてNULLを設定できないため追加した引数</param>
            /// <param name="noteIsNull">NULLを許容する場合、True=NULL、False=NULLでない、引数としてNULLを設定できないため追加した引数</param>
            public AiDeckCrericWeak (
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
                // The database paths use this constructor and pass SQL NULL state separately
                // through each IsNull argument; with no arguments, every nullable column reports
                // NULL and holds an empty string.
                _card_id = card_id;
                _card_name = card_name;
                _card_num = card_num;
                // this. is needed because the parameter has the same name as the auto-property;
                // without it the parameter would be assigned to itself and the flag would stay
                // false.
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
            /// 元になったモンスター　カードIDを登録NPC用に×100の値。別のカードIDも格納されうるので注意。
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id { get { return _card_id; } }

            /// <summary>
            /// Like the other value properties, this returns the obscured field; callers that
            /// assign it to a string or int rely on the library type's implicit conversion, as the
            /// list constructor does when it reads card_id into an int key.
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString card_name { get { return _card_name; } }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_num { get { return _card_num; } }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString battleBonus { get { return _battleBonus; } }

            /// <summary>
            /// NULLを許容するカラムの場合、Trueはフィールドの値がNULLであることを示す 
            /// </summary>
            public bool battleBonusIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString playBonus { get { return _playBonus; } }

            /// <summary>
            /// NULLを許容するカラムの場合、Trueはフィールドの値がNULLであることを示す 
            /// </summary>
            public bool playBonusIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString priority { get { return _priority; } }

            /// <summary>
            /// NULLを許容するカラムの場合、Trueはフィールドの値がNULLであることを示す 
            /// </summary>
            public bool priorityIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_type { get { return _tag1_type; } }

            /// <summary>
            /// NULLを許容するカラムの場合、Trueはフィールドの値がNULLであることを示す 
            /// </summary>
            public bool tag1_typeIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_arg { get { return _tag1_arg; } }

            /// <summary>
            /// NULLを許容するカラムの場合、Trueはフィールドの値がNULLであることを示す 
            /// </summary>
            public bool tag1_argIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_cond { get { return _tag1_cond; } }

            /// <summary>
            /// NULLを許容するカラムの場合、Trueはフィールドの値がNULLであることを示す 
            /// </summary>
            public bool tag1_condIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_type { get { return _tag2_type; } }

            /// <summary>
            /// NULLを許容するカラムの場合、Trueはフィールドの値がNULLであることを示す 
            /// </summary>
            public bool tag2_typeIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_arg { get { return _tag2_arg; } }

            /// <summary>
            /// NULLを許容するカラムの場合、Trueはフィールドの値がNULLであることを示す 
            /// </summary>
            public bool tag2_argIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_cond { get { return _tag2_cond; } }

            /// <summary>
            /// NULLを許容するカラムの場合、Trueはフィールドの値がNULLであることを示す 
            /// </summary>
            public bool tag2_condIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_type { get { return _tag3_type; } }

            /// <summary>
            /// NULLを許容するカラムの場合、Trueはフィールドの値がNULLであることを示す 
            /// </summary>
            public bool tag3_typeIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_arg { get { return _tag3_arg; } }

            /// <summary>
            /// NULLを許容するカラムの場合、Trueはフィールドの値がNULLであることを示す 
            /// </summary>
            public bool tag3_argIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_cond { get { return _tag3_cond; } }

            /// <summary>
            /// NULLを許容するカラムの場合、Trueはフィールドの値がNULLであることを示す 
            /// </summary>
            public bool tag3_condIsNull { get; private set; }

            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString note { get { return _note; } }

            /// <summary>
            /// NULLを許容するカラムの場合、Trueはフィールドの値がNULLであることを示す 
            /// </summary>
            public bool noteIsNull { get; private set; }

            /// <summary>
            /// 元になったモンスター　カードIDを登録NPC用に×100の値。別のカードIDも格納されうるので注意。
            /// </summary>
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id;
            /// <summary>
            /// The backing fields are set only in the constructors, so a row's values are fixed
            /// once built; card_id also serves as the cache key in the outer class.
            /// </summary>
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
        }

        /// <summary>
        /// DB登録しているテーブル名
        /// </summary>
        public const string TABLE_NAME = "ai_deck_creric_Weak";
        /// <summary>
        /// マスタDB
        /// </summary>
        private MasterAiDatabase _db;
        /// <summary>
        /// メモリ上にあるかどうか
        /// </summary>
        private bool _loadFromMemory;
        /// <summary>
        /// 全部のデータを先読みしているかどうか
        /// </summary>
        private bool _preloaded;
        /// <summary>
        /// １度探してもなかったキー
        /// </summary>
        private System.Collections.Generic.HashSet<int> _notFounds;
        /// <summary>
        /// 0番目のキー
        /// </summary>
        private System.Collections.Generic.Dictionary<int, AiDeckCrericWeak> _dictionary;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MasterAiDeckCrericWeak (MasterAiDatabase db) : base (db)
        {
            // The cache starts empty and unpreloaded; rows arrive only through Get or the first
            // read of dictionary, and both of those need db to be non-null.
            _dictionary = new System.Collections.Generic.Dictionary<int, AiDeckCrericWeak> ();
            _db = db;
        }

        /// <summary>
        /// コンストラクタ（メモリ上のデータから全件読み込む）
        /// </summary>
        public MasterAiDeckCrericWeak (System.Collections.ArrayList list) : base (list)
        {
            // The dictionary is sized to the record count so filling it needs no rehash; _db stays
            // null here, which later tells Get not to query.
            _dictionary = new System.Collections.Generic.Dictionary<int, AiDeckCrericWeak> (list.Count);
            for (int i = 0, count = list.Count; i < count; i++) {
                // Each list entry is itself an ArrayList of strings; ToArray(typeof(string)) turns
                // it into the string[] that the row constructor indexes, and it throws if any
                // element cannot be cast to string.
                AiDeckCrericWeak value = new AiDeckCrericWeak ((string[])((System.Collections.ArrayList)list [i]).ToArray (typeof (string)));
                int key = value.card_id;
                // Dictionary.Add throws on a repeated card_id, so a list with duplicate keys fails
                // construction, whereas the preload path keeps the first row it sees.
                _dictionary.Add (key, value);
            }
            // Both flags are set last: _preloaded stops the dictionary property from querying the
            // null _db, and _loadFromMemory makes Unload keep these rows and makes Get log a plain
            // miss instead of an error.
            _loadFromMemory = true;
            _preloaded = true;
        }

        /// <summary>
        /// もし、検索時キャッシュに情報が無かったらDB全先読みする
        /// </summary>
        public System.Collections.Generic.Dictionary<int, AiDeckCrericWeak> dictionary { get {
                // The first read after construction or after Unload loads every table row; rows
                // already fetched by Get stay as they are.
                if (!_preloaded) {
                    UnityEngine.Debug.Log ("implicit preload with use of cache dictionary.");
                    _ForcePreloadAllEntries ();
                }
                // The live cache is returned, not a copy, so changes a caller makes to it are seen
                // by later Get calls.
                return _dictionary;
            }
        }

        /// <summary>
        /// 検索
        /// </summary>
        /// <param name="card_id">元になったモンスター　カードIDを登録NPC用に×100の値。別のカードIDも格納されうるので注意。</param>
        public AiDeckCrericWeak Get (int card_id)
        {
            // For example, Get(500) first checks the cache; on a miss with a database it runs one
            // query, then either caches the row or records 500 as missing, so a second Get(500)
            // returns null without querying.
            int key = card_id;
            AiDeckCrericWeak result;
            // TryGetValue sets result to null on a miss, and the negative-cache branch below
            // relies on that to return null without assigning result.
            if (!_dictionary.TryGetValue (key, out result)) {
                // No database means either the list constructor built this instance or no database
                // was supplied; in both cases nothing more can be loaded.
                if (_db == null) {
                    result = null;
                    // A miss on list-loaded data is an ordinary absent key, while a miss with
                    // neither source is logged as an error.
                    if (_loadFromMemory) {
                        UnityEngine.Debug.Log (string.Format ("key {0} not found in MasterAiDeckCrericWeak", key));
                    } else {
                        UnityEngine.Debug.LogError ("database not initialized for MasterAiDeckCrericWeak");
                    }
                } else {
                    // Keys already known to be absent skip the query; result is still null from
                    // TryGetValue.
                    if ((_notFounds != null) && _notFounds.Contains (key)) {
                        // 検索済みだけど見つからなかったキー
                    } else {
                        // The single-row query does not return card_id, so the key passed here
                        // becomes the row's card_id in the built object.
                        result = _SelectOne (card_id);
                        if (result == null) {
                            if (_notFounds == null) {
                                _notFounds = new System.Collections.Generic.HashSet<int> ();
                            }
                            // The set is created only on the first miss and is dropped by Unload,
                            // so after an unload, keys that were missing are queried again.
                            _notFounds.Add (key);
                            UnityEngine.Debug.Log (string.Format ("key {0} not found in MasterAiDeckCrericWeak", key));
                        } else {
                            // Only found rows enter the cache, so a later preload finds this key
                            // present and leaves this object in place.
                            _dictionary.Add (key, result);
                        }
                    }
                }
            }
            // Null means the row is absent; callers must check before using it.
            return result;
        }

        /// <summary>
        /// One行を検索する処理
        /// </summary>
        /// <param name="card_id">元になったモンスター　カードIDを登録NPC用に×100の値。別のカードIDも格納されうるので注意。</param>
        private AiDeckCrericWeak _SelectOne (int card_id)
        {
            // The prepared statement comes from the database object and is reused across calls,
            // which is why it is reset before this method returns a row.
            Sqlite3Plugin.PreparedQuery pq = _db.GetSelectQuery_AiDeckCrericWeak ();
            if (pq == null) {
                UnityEngine.Debug.LogError ("Fatal: failed to allocate prepared query for AiDeckCrericWeak");
                return null;
            }
            // SQLite parameter indices start at 1, so 1 is the query's placeholder for card_id; a
            // failed bind returns null, and Get then records the key as missing.
            if (!pq.BindInt (1, card_id)) {
                return null;
            }
            AiDeckCrericWeak result = null;
            // Step returns true when a row is available; only the first row is read, so if several
            // rows matched, only one would be used.
            if (pq.Step ()) {
                // Result columns start at card_name, so every index here is one less than in the
                // select-all loop, where column 0 is card_id.
                string _card_name = pq.GetText (0);
                int _card_num = pq.GetInt (1);
                // IsNull and GetText read the same column: IsNull records the SQL NULL state,
                // which the text alone cannot show.
                bool _battleBonusIsNull = pq.IsNull (2);
                string _battleBonus = pq.GetText (2);
                bool _playBonusIsNull = pq.IsNull (3);
                string _playBonus = pq.GetText (3);
                bool _priorityIsNull = pq.IsNull (4);
                string _priority = pq.GetText (4);
                bool _tag1_typeIsNull = pq.IsNull (5);
                string _tag1_type = pq.GetText (5);
                bool _tag1_argIsNull = pq.IsNull (6);
                string _tag1_arg = pq.GetText (6);
                bool _tag1_condIsNull = pq.IsNull (7);
                string _tag1_cond = pq.GetText (7);
                bool _tag2_typeIsNull = pq.IsNull (8);
                string _tag2_type = pq.GetText (8);
                bool _tag2_argIsNull = pq.IsNull (9);
                string _tag2_arg = pq.GetText (9);
                bool _tag2_condIsNull = pq.IsNull (10);
                string _tag2_cond = pq.GetText (10);
                bool _tag3_typeIsNull = pq.IsNull (11);
                string _tag3_type = pq.GetText (11);
                bool _tag3_argIsNull = pq.IsNull (12);
                string _tag3_arg = pq.GetText (12);
                bool _tag3_condIsNull = pq.IsNull (13);
                string _tag3_cond = pq.GetText (13);
                bool _noteIsNull = pq.IsNull (14);
                string _note = pq.GetText (14);
                // card_id comes from the key argument rather than from a result column.
                result = new AiDeckCrericWeak (card_id,
                    _card_name,
                    _card_num,
                    _battleBonusIsNull,
                    _battleBonus,
                    _playBonusIsNull,
                    _playBonus,
                    _priorityIsNull,
                    _priority,
                    _tag1_typeIsNull,
                    _tag1_type,
                    _tag1_argIsNull,
                    _tag1_arg,
                    _tag1_condIsNull,
                    _tag1_cond,
                    _tag2_typeIsNull,
                    _tag2_type,
                    _tag2_argIsNull,
                    _tag2_arg,
                    _tag2_condIsNull,
                    _tag2_cond,
                    _tag3_typeIsNull,
                    _tag3_type,
                    _tag3_argIsNull,
                    _tag3_arg,
                    _tag3_condIsNull,
                    _tag3_cond,
                    _noteIsNull,
                    _note);
            } else {
                // A miss is logged here and again by Get, which also records the key as absent.
                UnityEngine.Debug.Log (string.Format ("Item not found: {0}", card_id));
            }
            // Reset returns the reused statement to its start so the next call can bind and step
            // it again.
            pq.Reset ();
            return result;
        }

        /// <summary>
        /// マスタメモリ解放処理
        /// </summary>
        public override void Unload ()
        {
            // Data built from a list has no database to reload from, so it is kept; only
            // database-backed state is discarded.
            if (!_loadFromMemory) {
                // After clearing, the next Get queries again and the next dictionary read reloads
                // the whole table.
                _dictionary.Clear ();
                _preloaded = false;
                // Dropping the negative set makes keys that were missing before get queried again
                // on their next lookup.
                _notFounds = null;
            }
        }

        /// <summary>
        /// 配列をメモリに全部保存する処理（データ操作が速くなる代わりに初回アクセス時にちょっと時間がかかる）
        /// </summary>
        private void _ForcePreloadAllEntries ()
        {
            // The using block disposes the query when the loop ends or throws; if it throws,
            // _preloaded stays false and the next dictionary read tries again.
            using (Sqlite3Plugin.Query q = _db.GetSelectAllQuery_AiDeckCrericWeak ()) {
                while (q.Step ()) {
                    // Unlike _SelectOne, this query returns card_id in column 0, so each other
                    // column sits one index higher.
                    int _card_id = q.GetInt (0);
                    string _card_name = q.GetText (1);
                    int _card_num = q.GetInt (2);
                    bool _battleBonusIsNull = q.IsNull (3);
                    string _battleBonus = q.GetText (3);
                    bool _playBonusIsNull = q.IsNull (4);
                    string _playBonus = q.GetText (4);
                    bool _priorityIsNull = q.IsNull (5);
                    string _priority = q.GetText (5);
                    bool _tag1_typeIsNull = q.IsNull (6);
                    string _tag1_type = q.GetText (6);
                    bool _tag1_argIsNull = q.IsNull (7);
                    string _tag1_arg = q.GetText (7);
                    bool _tag1_condIsNull = q.IsNull (8);
                    string _tag1_cond = q.GetText (8);
                    bool _tag2_typeIsNull = q.IsNull (9);
                    string _tag2_type = q.GetText (9);
                    bool _tag2_argIsNull = q.IsNull (10);
                    string _tag2_arg = q.GetText (10);
                    bool _tag2_condIsNull = q.IsNull (11);
                    string _tag2_cond = q.GetText (11);
                    bool _tag3_typeIsNull = q.IsNull (12);
                    string _tag3_type = q.GetText (12);
                    bool _tag3_argIsNull = q.IsNull (13);
                    string _tag3_arg = q.GetText (13);
                    bool _tag3_condIsNull = q.IsNull (14);
                    string _tag3_cond = q.GetText (14);
                    bool _noteIsNull = q.IsNull (15);
                    string _note = q.GetText (15);

                    // The row's own card_id is the key, matching how Get and the list constructor
                    // key the cache.
                    int key = _card_id;
                    AiDeckCrericWeak value = new AiDeckCrericWeak (_card_id,
                        _card_name,
                        _card_num,
                        _battleBonusIsNull,
                        _battleBonus,
                        _playBonusIsNull,
                        _playBonus,
                        _priorityIsNull,
                        _priority,
                        _tag1_typeIsNull,
                        _tag1_type,
                        _tag1_argIsNull,
                        _tag1_arg,
                        _tag1_condIsNull,
                        _tag1_cond,
                        _tag2_typeIsNull,
                        _tag2_type,
                        _tag2_argIsNull,
                        _tag2_arg,
                        _tag2_condIsNull,
                        _tag2_cond,
                        _tag3_typeIsNull,
                        _tag3_type,
                        _tag3_argIsNull,
                        _tag3_arg,
                        _tag3_condIsNull,
                        _tag3_cond,
                        _noteIsNull,
                        _note);

                    // A key already cached by Get, or repeated in the query results, keeps its
                    // first object, so references that callers already hold remain the ones in the
                    // cache.
                    if (!_dictionary.ContainsKey(key)) {
                    // 同じキーは上書きしない
                    _dictionary.Add (key, value);
                    }
                }
            }
            // The flag is set only after every row is read, so the dictionary property loads the
            // table once until Unload resets it.
            _preloaded = true;
        }
    }
}
