/*
 * Keeps a table of rows keyed by card id, each holding a card name, a count, bonus and priority
 * strings, three tag type/arg/cond triples and a note, all stored as ObscuredInt or
 * ObscuredString. Rows come from one of two sources: an ArrayList of string records parsed up
 * front, or a database whose prepared queries run lazily, either one key at a time through Get or
 * all at once on first use of the dictionary property. Found rows are cached in one shared
 * dictionary, and keys the database lacks are remembered so they are not queried again. Unload
 * empties these caches only in database mode; rows parsed from memory stay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Wizard
{
    public class MasterAiDeckNecromanceWeak : AbstractMasterData
    {
        public const string TABLE_NAME = "ai_deck_necromance_Weak";

        #region schema
        /// <summary>
        /// One row of the table. Every string column except card_name has a matching IsNull flag;
        /// card_id, card_name and card_num have none, so they are always treated as present.
        /// </summary>
        public class AiDeckNecromanceWeak
        {
            /// <summary>
            /// ObscuredInt and ObscuredString from the Anti-Cheat Toolkit keep their values encoded
            /// in memory and convert implicitly to and from int and string, which is why plain
            /// values can be assigned to these fields directly.
            /// </summary>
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

            public ObscuredInt card_id { get { return this._card_id; } }
            public ObscuredString card_name { get { return this._card_name; } }
            public ObscuredInt card_num { get { return this._card_num; } }
            public ObscuredString battleBonus { get { return this._battleBonus; } }
            /// <summary>
            /// The IsNull flags have private setters and are set only by the two constructors, so a
            /// row's null state cannot change after it is built.
            /// </summary>
            public bool battleBonusIsNull { get; private set; }
            public ObscuredString playBonus { get { return this._playBonus; } }
            public bool playBonusIsNull { get; private set; }
            public ObscuredString priority { get { return this._priority; } }
            public bool priorityIsNull { get; private set; }
            public ObscuredString tag1_type { get { return this._tag1_type; } }
            public bool tag1_typeIsNull { get; private set; }
            public ObscuredString tag1_arg { get { return this._tag1_arg; } }
            public bool tag1_argIsNull { get; private set; }
            public ObscuredString tag1_cond { get { return this._tag1_cond; } }
            public bool tag1_condIsNull { get; private set; }
            public ObscuredString tag2_type { get { return this._tag2_type; } }
            public bool tag2_typeIsNull { get; private set; }
            public ObscuredString tag2_arg { get { return this._tag2_arg; } }
            public bool tag2_argIsNull { get; private set; }
            public ObscuredString tag2_cond { get { return this._tag2_cond; } }
            public bool tag2_condIsNull { get; private set; }
            public ObscuredString tag3_type { get { return this._tag3_type; } }
            public bool tag3_typeIsNull { get; private set; }
            public ObscuredString tag3_arg { get { return this._tag3_arg; } }
            public bool tag3_argIsNull { get; private set; }
            public ObscuredString tag3_cond { get { return this._tag3_cond; } }
            public bool tag3_condIsNull { get; private set; }
            public ObscuredString note { get { return this._note; } }
            public bool noteIsNull { get; private set; }

            /// <summary>
            /// Expects at least 16 strings in column order. Indices 0 and 2 go through Int32.Parse,
            /// so empty or non-numeric text there throws FormatException, and a shorter array
            /// throws IndexOutOfRangeException. Here a column counts as null exactly when its text
            /// is empty, so an empty value and a missing one cannot be told apart in this path.
            /// </summary>
            public AiDeckNecromanceWeak(string[] record)
            {
                _card_id = Int32.Parse(record[0]);
                _card_name = record[1];
                _card_num = Int32.Parse(record[2]);
                battleBonusIsNull = record[3] == String.Empty;
                _battleBonus = record[3];
                playBonusIsNull = record[4] == String.Empty;
                _playBonus = record[4];
                priorityIsNull = record[5] == String.Empty;
                _priority = record[5];
                tag1_typeIsNull = record[6] == String.Empty;
                _tag1_type = record[6];
                tag1_argIsNull = record[7] == String.Empty;
                _tag1_arg = record[7];
                tag1_condIsNull = record[8] == String.Empty;
                _tag1_cond = record[8];
                tag2_typeIsNull = record[9] == String.Empty;
                _tag2_type = record[9];
                tag2_argIsNull = record[10] == String.Empty;
                _tag2_arg = record[10];
                tag2_condIsNull = record[11] == String.Empty;
                _tag2_cond = record[11];
                tag3_typeIsNull = record[12] == String.Empty;
                _tag3_type = record[12];
                tag3_argIsNull = record[13] == String.Empty;
                _tag3_arg = record[13];
                tag3_condIsNull = record[14] == String.Empty;
                _tag3_cond = record[14];
                noteIsNull = record[15] == String.Empty;
                _note = record[15];
            }

            /// <summary>
            /// The defaults mark every optional column as null with empty text. The database paths
            /// pass flags from statement.IsNull, so rows read from the database can tell a NULL
            /// column from empty text, which rows built from string records cannot.
            /// </summary>
            public AiDeckNecromanceWeak(
                int card_id = 0
                , string card_name = ""
                , int card_num = 0
                , bool battleBonusIsNull = true
                , string battleBonus = ""
                , bool playBonusIsNull = true
                , string playBonus = ""
                , bool priorityIsNull = true
                , string priority = ""
                , bool tag1_typeIsNull = true
                , string tag1_type = ""
                , bool tag1_argIsNull = true
                , string tag1_arg = ""
                , bool tag1_condIsNull = true
                , string tag1_cond = ""
                , bool tag2_typeIsNull = true
                , string tag2_type = ""
                , bool tag2_argIsNull = true
                , string tag2_arg = ""
                , bool tag2_condIsNull = true
                , string tag2_cond = ""
                , bool tag3_typeIsNull = true
                , string tag3_type = ""
                , bool tag3_argIsNull = true
                , string tag3_arg = ""
                , bool tag3_condIsNull = true
                , string tag3_cond = ""
                , bool noteIsNull = true
                , string note = ""
            )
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
        }
        #endregion schema

        /// <summary>
        /// Stays null when the ArrayList constructor is used, and Get reads that null as "no
        /// database to fall back on".
        /// </summary>
        private MasterAiDatabase _db;
        /// <summary>
        /// Set only by the ArrayList constructor. It makes Unload keep the rows, because there
        /// would be no source to reload them from.
        /// </summary>
        private bool _loadFromMemory = false;
        /// <summary>
        /// True once the dictionary holds every row, so the dictionary property does not run the
        /// full query again.
        /// </summary>
        private bool _preloaded = false;

        /// <summary>
        /// Created on the first miss and dropped by Unload; it is null until then, so every use
        /// checks for null first.
        /// </summary>
        private HashSet<int> _notFounds;
        /// <summary>
        /// Cache keyed by card_id, filled by Get one row at a time or by the full preload.
        /// </summary>
        private Dictionary<int, AiDeckNecromanceWeak> _dictionary;

        public MasterAiDeckNecromanceWeak(MasterAiDatabase db)
        : base(db)
        {
            this._dictionary = new Dictionary<int, AiDeckNecromanceWeak>();
            this._db = db;
        }

        /// <summary>
        /// Each list element must itself be an ArrayList holding only strings;
        /// ToArray(typeof(string)) throws InvalidCastException otherwise. Dictionary.Add throws
        /// ArgumentException on a repeated card_id, whereas the database preload skips repeats.
        /// </summary>
        public MasterAiDeckNecromanceWeak(ArrayList list)
        : base(list)
        {
            this._dictionary = new Dictionary<int, AiDeckNecromanceWeak>(list.Count);
            int len = list.Count;
            for (int i = 0; i < len; i++)
            {
                var row = new AiDeckNecromanceWeak((string[])((ArrayList)list[i]).ToArray(typeof(string)));
                int key = (int)row.card_id;
                this._dictionary.Add(key, row);
            }
            this._loadFromMemory = true;
            this._preloaded = true;
        }

        /// <summary>
        /// In database mode the first access loads every row before returning. Callers get the live
        /// dictionary rather than a copy, so any change they make is also seen by Get.
        /// </summary>
        public Dictionary<int, AiDeckNecromanceWeak> dictionary
        {
            get
            {
                if (!_preloaded)
                {
                    UnityEngine.Debug.Log("implicit preload with use of cache dictionary.");
                    // Rows already cached by Get are kept, because the preload adds only keys not
                    // yet present.
                    this._ForcePreloadAllEntries();
                }
                return this._dictionary;
            }
        }

        /// <summary>
        /// Checks in this order: cache, then whether a database exists, then the set of known
        /// misses, then the query. For example, in database mode Get(5) with no row 5 queries once,
        /// adds 5 to _notFounds and returns null; a second Get(5) returns null at the miss check
        /// without querying or logging.
        /// </summary>
        public AiDeckNecromanceWeak Get(
            int card_id
        )
        {
            var key = card_id;
            AiDeckNecromanceWeak record;
            if (!this._dictionary.TryGetValue(key, out record))
            {
                // With no database the cache is the only source. A miss is logged as a plain
                // message when rows were parsed from memory, and as an error when a null database
                // was passed to the first constructor.
                if (this._db == null)
                {
                    record = null;
                    if (this._loadFromMemory)
                    {
                        UnityEngine.Debug.Log(String.Format("key {0} not found in MasterAiDeckNecromanceWeak", key));
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("database not initialized for MasterAiDeckNecromanceWeak");
                    }
                    return record;
                }
                if (_notFounds != null && _notFounds.Contains(key))
                {
                    return null;
                }
                record = this._SelectOne(card_id);
                if (record == null)
                {
                    if (this._notFounds == null)
                    {
                        this._notFounds = new System.Collections.Generic.HashSet<int>();
                    }
                    this._notFounds.Add(key);
                    UnityEngine.Debug.Log(String.Format("key {0} not found in MasterAiDeckNecromanceWeak", key));
                    return null;
                }
                // Caches the row so later calls for this id skip the query.
                this._dictionary.Add(key, record);
            }
            return record;
        }

        /// <summary>
        /// The prepared query takes card_id as parameter 1 and does not return it as a column:
        /// column 0 is card_name. Every index here is therefore one lower than in
        /// _ForcePreloadAllEntries, and the id passed in is stored on the row.
        /// </summary>
        private AiDeckNecromanceWeak _SelectOne(
            int card_id
        )
        {
            var statement = this._db.GetSelectQuery_AiDeckNecromanceWeak();
            if (statement == null)
            {
                UnityEngine.Debug.LogError("Fatal: failed to allocate prepared query for AiDeckNecromanceWeak");
                return null;
            }
            // A failed bind returns null, which Get then records as a missing key.
            if (!statement.BindInt(1, card_id)) return null;
            AiDeckNecromanceWeak result = null;
            // Only the first result row is read; any further rows for the same id are ignored.
            if (statement.Step())
            {
                string _card_name = statement.GetText(0);
                int _card_num = statement.GetInt(1);
                bool _battleBonusIsNull = statement.IsNull(2);
                string _battleBonus = statement.GetText(2);
                bool _playBonusIsNull = statement.IsNull(3);
                string _playBonus = statement.GetText(3);
                bool _priorityIsNull = statement.IsNull(4);
                string _priority = statement.GetText(4);
                bool _tag1_typeIsNull = statement.IsNull(5);
                string _tag1_type = statement.GetText(5);
                bool _tag1_argIsNull = statement.IsNull(6);
                string _tag1_arg = statement.GetText(6);
                bool _tag1_condIsNull = statement.IsNull(7);
                string _tag1_cond = statement.GetText(7);
                bool _tag2_typeIsNull = statement.IsNull(8);
                string _tag2_type = statement.GetText(8);
                bool _tag2_argIsNull = statement.IsNull(9);
                string _tag2_arg = statement.GetText(9);
                bool _tag2_condIsNull = statement.IsNull(10);
                string _tag2_cond = statement.GetText(10);
                bool _tag3_typeIsNull = statement.IsNull(11);
                string _tag3_type = statement.GetText(11);
                bool _tag3_argIsNull = statement.IsNull(12);
                string _tag3_arg = statement.GetText(12);
                bool _tag3_condIsNull = statement.IsNull(13);
                string _tag3_cond = statement.GetText(13);
                bool _noteIsNull = statement.IsNull(14);
                string _note = statement.GetText(14);
                result = new AiDeckNecromanceWeak(card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
            }
            else
            {
                UnityEngine.Debug.Log(String.Format("Item not found: {0}", card_id));
            }

            // The statement is reset rather than disposed, unlike the using block in the preload,
            // so the statement returned by the database can be bound again on the next call.
            statement.Reset();
            return result;
        }

        /// <summary>
        /// Does nothing for rows parsed from memory, since nothing could rebuild them.
        /// </summary>
        public override void Unload()
        {
            if (!this._loadFromMemory)
            {
                this._dictionary.Clear();
                this._preloaded = false;
                // Dropping the misses lets keys that were absent before be queried again after a
                // reload.
                this._notFounds = null;
            }
        }

        /// <summary>
        /// Reads every row with the select-all query, whose columns start with card_id at index 0.
        /// The statement is disposed by the using block when the loop ends.
        /// </summary>
        private void _ForcePreloadAllEntries()
        {
            using (var statement = this._db.GetSelectAllQuery_AiDeckNecromanceWeak())
            {
                while (statement.Step())
                {
                    int _card_id = statement.GetInt(0);
                    string _card_name = statement.GetText(1);
                    int _card_num = statement.GetInt(2);
                    bool _battleBonusIsNull = statement.IsNull(3);
                    string _battleBonus = statement.GetText(3);
                    bool _playBonusIsNull = statement.IsNull(4);
                    string _playBonus = statement.GetText(4);
                    bool _priorityIsNull = statement.IsNull(5);
                    string _priority = statement.GetText(5);
                    bool _tag1_typeIsNull = statement.IsNull(6);
                    string _tag1_type = statement.GetText(6);
                    bool _tag1_argIsNull = statement.IsNull(7);
                    string _tag1_arg = statement.GetText(7);
                    bool _tag1_condIsNull = statement.IsNull(8);
                    string _tag1_cond = statement.GetText(8);
                    bool _tag2_typeIsNull = statement.IsNull(9);
                    string _tag2_type = statement.GetText(9);
                    bool _tag2_argIsNull = statement.IsNull(10);
                    string _tag2_arg = statement.GetText(10);
                    bool _tag2_condIsNull = statement.IsNull(11);
                    string _tag2_cond = statement.GetText(11);
                    bool _tag3_typeIsNull = statement.IsNull(12);
                    string _tag3_type = statement.GetText(12);
                    bool _tag3_argIsNull = statement.IsNull(13);
                    string _tag3_arg = statement.GetText(13);
                    bool _tag3_condIsNull = statement.IsNull(14);
                    string _tag3_cond = statement.GetText(14);
                    bool _noteIsNull = statement.IsNull(15);
                    string _note = statement.GetText(15);
                    int key = _card_id;
                    var row = new AiDeckNecromanceWeak(_card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
                    // When a key repeats, or Get has already cached it, the first instance is
                    // kept, so row objects handed out earlier stay the same objects.
                    if (!this._dictionary.ContainsKey(key))
                    {
                        this._dictionary.Add(key, row);
                    }
                }
            }
            // Set only after the loop finishes, so if the query throws, the next dictionary access
            // tries the preload again.
            this._preloaded = true;
        }
    }
}
