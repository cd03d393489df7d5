/*
 * Holds one master table of card rows, keyed by card id, and serves them either from an in-memory
 * list or from a database handle. Each row becomes an AiDeckVampireMostStrong whose values are
 * kept in the anti-cheat obscured types, with an IsNull flag beside every optional text column. In
 * database mode, Get fetches single rows on demand through a prepared query and caches both hits
 * and misses, while the dictionary property loads every row on first use. In memory mode every row
 * is parsed up front, nothing is queried, and Unload leaves the data in place. The one dictionary
 * is the cache that Get, the preload and Unload all read and change.
 */
using Mst;
using System.Collections.Generic;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Wizard
{
public class MasterAiDeckVampireMostStrong : AbstractMasterData
{
    /// <summary>
    /// One row of the table. card_name has no IsNull flag, while each text column after card_num
    /// carries one, set by whichever constructor builds the row.
    /// </summary>
    public  class  AiDeckVampireMostStrong
    {
        protected ObscuredInt _card_id; //カードID
        public ObscuredInt card_id { get { return _card_id; }}

        protected ObscuredString _card_name; //カード名（不要だが編集のしやすさの為に置いている）
        public ObscuredString card_name { get { return _card_name; }}

        protected ObscuredInt _card_num;
        public ObscuredInt card_num { get { return _card_num; }}

        protected ObscuredString _battleBonus; //バトル開始時効果
        public ObscuredString battleBonus { get { return _battleBonus; }}
        /// <summary>
        /// True when the source had no value for battleBonus. The same pattern repeats for every
        /// later text column, so callers can tell an absent value apart from the text itself.
        /// </summary>
        public bool battleBonusIsNull { get; private set; } 

        protected ObscuredString _playBonus; //強化値
        public ObscuredString playBonus { get { return _playBonus; }}
        public bool playBonusIsNull { get; private set; } 

        protected ObscuredString _priority; //値の指定
        public ObscuredString priority { get { return _priority; }}
        public bool priorityIsNull { get; private set; } 

        protected ObscuredString _tag1_type; //値の指定
        public ObscuredString tag1_type { get { return _tag1_type; }}
        public bool tag1_typeIsNull { get; private set; } 

        protected ObscuredString _tag1_arg; //値の指定
        public ObscuredString tag1_arg { get { return _tag1_arg; }}
        public bool tag1_argIsNull { get; private set; } 

        protected ObscuredString _tag1_cond; //値の指定
        public ObscuredString tag1_cond { get { return _tag1_cond; }}
        public bool tag1_condIsNull { get; private set; } 

        protected ObscuredString _tag2_type; //値の指定
        public ObscuredString tag2_type { get { return _tag2_type; }}
        public bool tag2_typeIsNull { get; private set; } 

        protected ObscuredString _tag2_arg; //値の指定
        public ObscuredString tag2_arg { get { return _tag2_arg; }}
        public bool tag2_argIsNull { get; private set; } 

        protected ObscuredString _tag2_cond; //値の指定
        public ObscuredString tag2_cond { get { return _tag2_cond; }}
        public bool tag2_condIsNull { get; private set; } 

        protected ObscuredString _tag3_type; //値の指定
        public ObscuredString tag3_type { get { return _tag3_type; }}
        public bool tag3_typeIsNull { get; private set; } 

        protected ObscuredString _tag3_arg; //値の指定
        public ObscuredString tag3_arg { get { return _tag3_arg; }}
        public bool tag3_argIsNull { get; private set; } 

        protected ObscuredString _tag3_cond; //値の指定
        public ObscuredString tag3_cond { get { return _tag3_cond; }}
        public bool tag3_condIsNull { get; private set; } 

        protected ObscuredString _note; //備考情報（不要だが編集のしやすさの為に置いている）
        public ObscuredString note { get { return _note; }}
        public bool noteIsNull { get; private set; } 

        /// <summary>
        /// Builds a row from a text record in column order: id, name, count, then the thirteen
        /// optional columns. The record needs at least sixteen entries, and the id and count must
        /// parse as integers or int.Parse throws. An empty string marks a column as null, so a
        /// record starting "5","x","2","","a" yields battleBonusIsNull true, and playBonus "a" with
        /// playBonusIsNull false.
        /// </summary>
        public AiDeckVampireMostStrong(string[] record)
        {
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
        /// Used by both database readers. The defaults describe an empty row with all optional
        /// columns flagged null, and the flags are taken as given rather than derived from the
        /// strings.
        /// </summary>
        public AiDeckVampireMostStrong(int card_id = 0, string card_name = "", int card_num = 0, bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = "")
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


    public const string TABLE_NAME = "ai_deck_vampire_Most_Strong";



    /// <summary>
    /// Null in memory mode, since only the database constructor assigns it. Get uses that to decide
    /// whether a lookup can fall back to a query.
    /// </summary>
    MasterAiDatabase _db;
    /// <summary>
    /// Set only by the list constructor. It keeps Unload from discarding rows that could not be
    /// read back.
    /// </summary>
    bool _loadFromMemory;
    /// <summary>
    /// True once every row is in _dictionary, which tells the dictionary property it need not load
    /// the whole table.
    /// </summary>
    bool _preloaded;

    /// <summary>
    /// Keys already queried without a result. It is created on the first miss, so repeated lookups
    /// of a missing id skip the database.
    /// </summary>
    HashSet<int> _notFounds;
    Dictionary<int, AiDeckVampireMostStrong> _dictionary;
    /// <summary>
    /// Returns the live cache, first loading every row from the database if that has not happened
    /// yet. Memory mode is always preloaded, so it never reaches the query there.
    /// </summary>
    public Dictionary<int, AiDeckVampireMostStrong> dictionary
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
    /// Database mode starts with an empty cache and loads rows only as Get or the dictionary
    /// property asks for them.
    /// </summary>
    public MasterAiDeckVampireMostStrong(MasterAiDatabase db) : base(db)
    {
        _dictionary = new Dictionary<int, AiDeckVampireMostStrong>();
        _db = db;
    }

    /// <summary>
    /// Memory mode: each item of list must itself be an ArrayList of strings in the column order of
    /// the row's string constructor. Dictionary.Add throws on a repeated card id, so the list must
    /// hold each id once.
    /// </summary>
    public MasterAiDeckVampireMostStrong(ArrayList list) : base(list)
    {
        _dictionary = new Dictionary<int, AiDeckVampireMostStrong>(list.Count);
        for (int i = 0, count = list.Count; i < count; ++i)
        {
            var record = new AiDeckVampireMostStrong(((ArrayList)list[i]).ToArray(typeof(string)) as string[]);
            var key = record.card_id;
            _dictionary.Add(key, record);
        }
        // Both flags are set so that the dictionary property never tries a preload and Unload
        // keeps the data.
        _loadFromMemory = true;
        _preloaded = true;
    }

    /// <summary>
    /// Looks up a row by card id, trying the cache, then the recorded misses, then a single-row
    /// query, and returns null when none finds it. For example, the first Get(100) for a missing id
    /// runs the query, adds 100 to _notFounds and logs. A second Get(100) returns null without a
    /// query until Unload clears the misses.
    /// </summary>
    public AiDeckVampireMostStrong Get(int card_id)
    {
        var key = card_id;

        AiDeckVampireMostStrong value;
        // On a miss, TryGetValue leaves value null, and that null is returned if no branch below
        // sets it.
        if (!this._dictionary.TryGetValue(key, out value))
        {
            // Without a database handle, memory mode logs only an ordinary message because its
            // list was complete. Otherwise it is logged as an error, since no query is possible.
            if (_db == null)
            {
                value = null;
                if (_loadFromMemory)
                {
                    UnityEngine.Debug.Log("key " + key + " not found in MasterAiDeckVampireMostStrong");
                }
                else
                {
                    UnityEngine.Debug.LogError("database not initialized for MasterAiDeckVampireMostStrong");
                }
            }
            else
            {
                if (_notFounds == null || !_notFounds.Contains(key))
                {
                    value = _SelectOne(card_id);
                    if (value == null)
                    {
                        if (_notFounds == null)
                        {
                            _notFounds = new HashSet<int>();
                        }
                        _notFounds.Add(key);
                        UnityEngine.Debug.Log("key " + key + " not found in MasterAiDeckVampireMostStrong");
                    }
                    else
                    {
                        // Found rows are cached, so the next Get for this id returns the same
                        // object without a query.
                        this._dictionary.Add(key, value);
                    }
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Runs the shared prepared single-row query for one card id. The id is bound to parameter 1
    /// and is not among the result columns, so column 0 here is card_name and each later column
    /// sits one index lower than in the select-all query. Returns null when the query cannot be
    /// obtained, the bind fails or no row matches.
    /// </summary>
    AiDeckVampireMostStrong _SelectOne(int card_id)
    {
        var q = _db.GetSelectQuery_AiDeckVampireMostStrong();
        if (q == null)
        {
            UnityEngine.Debug.LogError("Fatal: failed to allocate prepared query for AiDeckVampireMostStrong");
            return null;
        }

        if (!q.BindInt(1, card_id))
        {
            return null;
        }

        AiDeckVampireMostStrong record = null;
        // Only the first matching row is read.
        if (q.Step())
        {
            string _card_name = q.GetText(0);
            ObscuredInt _card_num = q.GetInt(1);
            bool _battleBonusIsNull = q.IsNull(2);
            string _battleBonus = q.GetText(2);
            bool _playBonusIsNull = q.IsNull(3);
            string _playBonus = q.GetText(3);
            bool _priorityIsNull = q.IsNull(4);
            string _priority = q.GetText(4);
            bool _tag1_typeIsNull = q.IsNull(5);
            string _tag1_type = q.GetText(5);
            bool _tag1_argIsNull = q.IsNull(6);
            string _tag1_arg = q.GetText(6);
            bool _tag1_condIsNull = q.IsNull(7);
            string _tag1_cond = q.GetText(7);
            bool _tag2_typeIsNull = q.IsNull(8);
            string _tag2_type = q.GetText(8);
            bool _tag2_argIsNull = q.IsNull(9);
            string _tag2_arg = q.GetText(9);
            bool _tag2_condIsNull = q.IsNull(10);
            string _tag2_cond = q.GetText(10);
            bool _tag3_typeIsNull = q.IsNull(11);
            string _tag3_type = q.GetText(11);
            bool _tag3_argIsNull = q.IsNull(12);
            string _tag3_arg = q.GetText(12);
            bool _tag3_condIsNull = q.IsNull(13);
            string _tag3_cond = q.GetText(13);
            bool _noteIsNull = q.IsNull(14);
            string _note = q.GetText(14);
            record = new AiDeckVampireMostStrong(card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
        }
        else
        {
            UnityEngine.Debug.Log("Item not found: " + card_id);
        }
        // Resets the shared statement rather than disposing it, so the next call can bind and step
        // it again.
        q.Reset();
        return record;
    }

    /// <summary>
    /// Only database mode drops its cache. Clearing _notFounds and _preloaded makes later Get calls
    /// and the dictionary property query again. Memory mode has no database to reload from, so its
    /// rows stay.
    /// </summary>
    public override void Unload()
    {
        if (!_loadFromMemory) {
            _dictionary.Clear(); 
            _preloaded = false;
            _notFounds = null;
        }
    }

    /// <summary>
    /// Reads every row with the select-all query, whose columns run card_id first, then the others
    /// in the order of the row's string constructor. The query object is disposed when the loop
    /// ends.
    /// </summary>
    void _ForcePreloadAllEntries()
    {
        using (var q = _db.GetSelectAllQuery_AiDeckVampireMostStrong())
        {
            while (q.Step())
            {
                int _card_id = q.GetInt(0);
                string _card_name = q.GetText(1);
                ObscuredInt _card_num = q.GetInt(2);
                bool _battleBonusIsNull = q.IsNull(3);
                string _battleBonus = q.GetText(3);
                bool _playBonusIsNull = q.IsNull(4);
                string _playBonus = q.GetText(4);
                bool _priorityIsNull = q.IsNull(5);
                string _priority = q.GetText(5);
                bool _tag1_typeIsNull = q.IsNull(6);
                string _tag1_type = q.GetText(6);
                bool _tag1_argIsNull = q.IsNull(7);
                string _tag1_arg = q.GetText(7);
                bool _tag1_condIsNull = q.IsNull(8);
                string _tag1_cond = q.GetText(8);
                bool _tag2_typeIsNull = q.IsNull(9);
                string _tag2_type = q.GetText(9);
                bool _tag2_argIsNull = q.IsNull(10);
                string _tag2_arg = q.GetText(10);
                bool _tag2_condIsNull = q.IsNull(11);
                string _tag2_cond = q.GetText(11);
                bool _tag3_typeIsNull = q.IsNull(12);
                string _tag3_type = q.GetText(12);
                bool _tag3_argIsNull = q.IsNull(13);
                string _tag3_arg = q.GetText(13);
                bool _tag3_condIsNull = q.IsNull(14);
                string _tag3_cond = q.GetText(14);
                bool _noteIsNull = q.IsNull(15);
                string _note = q.GetText(15);
                var key = _card_id;
                var record = new AiDeckVampireMostStrong(_card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
                // Rows already cached by Get are kept as they are, so objects returned earlier
                // stay the ones in the dictionary. A repeated id in the result keeps its first
                // row.
                if (!_dictionary.ContainsKey(key))
                {
                    this._dictionary.Add(key, record);
                }
            }
        }
        // Set only after the loop finishes, so an exception while reading leaves the object not
        // preloaded, and the next dictionary access tries again.
        _preloaded = true;
    }

}
}
