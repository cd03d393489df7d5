/*
 * Caches the rows of one SQLite master table of AI deck card entries, keyed by card id, and wraps
 * each row in a read-only record. The constructor picks one of two modes. In database mode, backed
 * by MasterAiDatabase, Get loads rows one at a time on demand and the dictionary property pulls in
 * the whole table on first use. In list mode, built from an in-memory ArrayList of string rows,
 * every row is loaded up front and no database is touched. Ids the database has no row for are
 * remembered so they are not queried again, and Unload drops all cached state in database mode
 * only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wizard
{
    public class MasterAiDeckElfNexus : AbstractMasterData
    {
        public const string TABLE_NAME = "ai_deck_elf_Nexus";

        /// <summary>
        /// Null in list mode; Get uses this to tell the two modes apart before it tries a query.
        /// </summary>
        private MasterAiDatabase _db;
        /// <summary>
        /// Set only by the list constructor. It stops Unload from clearing data that could not be
        /// reloaded, and it picks which message Get logs on a miss.
        /// </summary>
        private bool _loadFromMemory;
        /// <summary>
        /// True once every row is in _dictionary, either from the list constructor or after
        /// _ForcePreloadAllEntries; the dictionary getter checks it.
        /// </summary>
        private bool _preloaded = false;

        /// <summary>
        /// Card ids the database returned no row for. It is created on the first miss, so a run
        /// with no misses never allocates it, and Get skips the query for any id it holds.
        /// </summary>
        private HashSet<int> _notFounds;
        /// <summary>
        /// Loaded records by card id, filled one at a time by Get or all at once by the preload or
        /// the list constructor.
        /// </summary>
        private Dictionary<int, AiDeckElfNexus> _dictionary; 

        /// <summary>
        /// Database mode starts with an empty cache and _preloaded false, so rows arrive through
        /// Get or on the first read of dictionary.
        /// </summary>
        public MasterAiDeckElfNexus(MasterAiDatabase db):base(db) {
            _dictionary = new Dictionary<int, AiDeckElfNexus>();
            _db = db;
        }

        /// <summary>
        /// Each element must itself be an ArrayList of strings in the column order the string[]
        /// record constructor reads. ToArray throws InvalidCastException on a non-string element,
        /// and Add throws on a duplicate card id.
        /// </summary>
        public MasterAiDeckElfNexus(ArrayList list):base(list) {
            _dictionary = new Dictionary<int, AiDeckElfNexus>(list.Count);
            for (var i = 0; i < list.Count; i++) {
                var rec = new AiDeckElfNexus((string[])((ArrayList)list[i]).ToArray(typeof(string)));
                // card_id is stored in an ObscuredInt, so it is cast back to int to serve as the
                // dictionary key.
                var key = (int)rec.card_id;
                _dictionary.Add(key, rec);
            }
            _loadFromMemory = true;
            _preloaded = true;
        }

        /// <summary>
        /// Returns the whole cache. In database mode the first read runs a full-table preload, so a
        /// caller that iterates it sees every row and not just those already fetched by Get.
        /// </summary>
        public Dictionary<int, AiDeckElfNexus> dictionary {
            get {
                if (_preloaded == false) {
                    Debug.Log("implicit preload with use of cache dictionary.");
                    _ForcePreloadAllEntries();
                }
                return _dictionary;
            }
        }

        /// <summary>
        /// Checks the cache first, then in database mode runs a single-row query and caches the
        /// result; returns null on a miss. For example, Get(100) with no such row queries once,
        /// logs, and adds 100 to _notFounds; a second Get(100) then returns null at once with
        /// neither query nor log.
        /// </summary>
        public AiDeckElfNexus Get(int card_id) {
            int key = card_id;
            AiDeckElfNexus record;
            if (_dictionary.TryGetValue(key, out record) == false) {
                // With no database, a miss is either a plain absent key in list mode, logged as
                // info, or a database-mode cache constructed with a null database, logged as an
                // error.
                if (_db == null) {
                    record = null;
                    if (_loadFromMemory) {
                        Debug.Log(string.Format("key {0} not found in MasterAiDeckElfNexus", key));
                    } else {
                        Debug.LogError("database not initialized for MasterAiDeckElfNexus");
                    }
                } else {
                    // If the key is already in _notFounds, record keeps the null that TryGetValue
                    // left in it and is returned without touching the database.
                    if (_notFounds == null || _notFounds.Contains(key) == false) {
                        record = _SelectOne(card_id);
                        if (record == null) {
                            if (_notFounds == null) {
                                _notFounds = new HashSet<int>();
                            }
                            _notFounds.Add(key);
                            Debug.Log(string.Format("key {0} not found in MasterAiDeckElfNexus", key));
                            return record;
                        }
                        // Only rows that were found are cached; misses go to _notFounds instead,
                        // so the dictionary holds real records only.
                        _dictionary.Add(key, record);
                    }
                }
            }
            return record;
        }

        /// <summary>
        /// Binds card_id to parameter 1 of the shared prepared query. Its result columns start at
        /// card_name, so each index is one lower than in the select-all query, which returns
        /// card_id at column 0. Returns null if the query cannot be obtained, binding fails, or no
        /// row matches.
        /// </summary>
        private AiDeckElfNexus _SelectOne(int card_id) {
            Sqlite3Plugin.PreparedQuery pq = _db.GetSelectQuery_AiDeckElfNexus();
            if (pq == null) {
                Debug.LogError("Fatal: failed to allocate prepared query for AiDeckElfNexus");
                return null;
            }
            if (!pq.BindInt(1, card_id)) {
                return null;
            }
            AiDeckElfNexus record = null;
            if (pq.Step()) {
                string _card_name = pq.GetText(0);
                int _card_num = pq.GetInt(1);
                // Each optional column is read twice: IsNull keeps the SQL NULL distinction in a
                // flag, and GetText reads the text stored beside it.
                bool battleBonusIsNull = pq.IsNull(2);
                string _battleBonus = pq.GetText(2);
                bool playBonusIsNull = pq.IsNull(3);
                string _playBonus = pq.GetText(3);
                bool priorityIsNull = pq.IsNull(4);
                string _priority = pq.GetText(4);
                bool tag1_typeIsNull = pq.IsNull(5);
                string _tag1_type = pq.GetText(5);
                bool tag1_argIsNull = pq.IsNull(6);
                string _tag1_arg = pq.GetText(6);
                bool tag1_condIsNull = pq.IsNull(7);
                string _tag1_cond = pq.GetText(7);
                bool tag2_typeIsNull = pq.IsNull(8);
                string _tag2_type = pq.GetText(8);
                bool tag2_argIsNull = pq.IsNull(9);
                string _tag2_arg = pq.GetText(9);
                bool tag2_condIsNull = pq.IsNull(10);
                string _tag2_cond = pq.GetText(10);
                bool tag3_typeIsNull = pq.IsNull(11);
                string _tag3_type = pq.GetText(11);
                bool tag3_argIsNull = pq.IsNull(12);
                string _tag3_arg = pq.GetText(12);
                bool tag3_condIsNull = pq.IsNull(13);
                string _tag3_cond = pq.GetText(13);
                bool noteIsNull = pq.IsNull(14);
                string _note = pq.GetText(14);
                // card_id comes from the argument rather than the row, because this query does not
                // return that column.
                record = new AiDeckElfNexus(
                    card_id,
                    _card_name,
                    _card_num,
                    battleBonusIsNull,
                    _battleBonus,
                    playBonusIsNull,
                    _playBonus,
                    priorityIsNull,
                    _priority,
                    tag1_typeIsNull,
                    _tag1_type,
                    tag1_argIsNull,
                    _tag1_arg,
                    tag1_condIsNull,
                    _tag1_cond,
                    tag2_typeIsNull,
                    _tag2_type,
                    tag2_argIsNull,
                    _tag2_arg,
                    tag2_condIsNull,
                    _tag2_cond,
                    tag3_typeIsNull,
                    _tag3_type,
                    tag3_argIsNull,
                    _tag3_arg,
                    tag3_condIsNull,
                    _tag3_cond,
                    noteIsNull,
                    _note
                );
            } else {
                Debug.Log(string.Format("Item not found: {0}", card_id));
            }
            // Reset puts the shared prepared statement back at its start, so the next _SelectOne
            // can bind and step it again.
            pq.Reset();
            return record;
        }

        /// <summary>
        /// In database mode this clears the cache, the preload flag and the not-found set, so later
        /// reads go back to the database. In list mode nothing is cleared, since there is no
        /// database to reload from.
        /// </summary>
        public override void Unload () {
            if (_loadFromMemory == false) {
                _dictionary.Clear();
                _preloaded = false;
                _notFounds = null;
            }
        }

        /// <summary>
        /// Steps through every row of the table with a disposable query and adds each one not
        /// already cached, then marks the cache as preloaded.
        /// </summary>
        private void _ForcePreloadAllEntries () {
            using (Sqlite3Plugin.Query q = _db.GetSelectAllQuery_AiDeckElfNexus()) {
                while (q.Step()) {
                    int key = q.GetInt(0);
                    string _card_name = q.GetText(1);
                    int _card_num = q.GetInt(2);
                    bool battleBonusIsNull = q.IsNull(3);
                    string _battleBonus = q.GetText(3);
                    bool playBonusIsNull = q.IsNull(4);
                    string _playBonus = q.GetText(4);
                    bool priorityIsNull = q.IsNull(5);
                    string _priority = q.GetText(5);
                    bool tag1_typeIsNull = q.IsNull(6);
                    string _tag1_type = q.GetText(6);
                    bool tag1_argIsNull = q.IsNull(7);
                    string _tag1_arg = q.GetText(7);
                    bool tag1_condIsNull = q.IsNull(8);
                    string _tag1_cond = q.GetText(8);
                    bool tag2_typeIsNull = q.IsNull(9);
                    string _tag2_type = q.GetText(9);
                    bool tag2_argIsNull = q.IsNull(10);
                    string _tag2_arg = q.GetText(10);
                    bool tag2_condIsNull = q.IsNull(11);
                    string _tag2_cond = q.GetText(11);
                    bool tag3_typeIsNull = q.IsNull(12);
                    string _tag3_type = q.GetText(12);
                    bool tag3_argIsNull = q.IsNull(13);
                    string _tag3_arg = q.GetText(13);
                    bool tag3_condIsNull = q.IsNull(14);
                    string _tag3_cond = q.GetText(14);
                    bool noteIsNull = q.IsNull(15);
                    string _note = q.GetText(15);
                    int _key = key;
                    var record = new AiDeckElfNexus(
                        key,
                        _card_name,
                        _card_num,
                        battleBonusIsNull,
                        _battleBonus,
                        playBonusIsNull,
                        _playBonus,
                        priorityIsNull,
                        _priority,
                        tag1_typeIsNull,
                        _tag1_type,
                        tag1_argIsNull,
                        _tag1_arg,
                        tag1_condIsNull,
                        _tag1_cond,
                        tag2_typeIsNull,
                        _tag2_type,
                        tag2_argIsNull,
                        _tag2_arg,
                        tag2_condIsNull,
                        _tag2_cond,
                        tag3_typeIsNull,
                        _tag3_type,
                        tag3_argIsNull,
                        _tag3_arg,
                        tag3_condIsNull,
                        _tag3_cond,
                        noteIsNull,
                        _note
                    );
                    // Records already fetched by Get stay in place. The check also stops Add from
                    // throwing if the query returns the same card id twice.
                    if (_dictionary.ContainsKey(_key) == false) {
                        _dictionary.Add(_key, record);
                    }
                }
            }
            // Set only after the loop finishes. If a step throws part way, the flag stays false,
            // the getter runs the preload again, and the ContainsKey check skips the rows already
            // added.
            _preloaded = true;
        }

    /// <summary>
    /// One table row as a record whose values cannot change after construction. Values sit in
    /// ObscuredInt and ObscuredString fields from the CodeStage AntiCheat library, and each
    /// optional text column has a matching IsNull flag with a private setter.
    /// </summary>
    public class AiDeckElfNexus {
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
    	/// Builds a record from a row of 16 strings in table column order. card_id and card_num go
    	/// through int.Parse, which throws FormatException on non-numeric text. An empty string
    	/// marks an optional column as null and is still stored as its value.
    	/// </summary>
    	public AiDeckElfNexus(string[] record)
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
    	/// Builds a record from values already read, as both database paths do. With the defaults,
    	/// every optional column is flagged null and holds an empty string, and the id and count
    	/// are 0.
    	/// </summary>
    	public AiDeckElfNexus(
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
    		string note = ""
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

    	/// <summary>
    	/// The getters return the stored wrappers; no member here changes a record after
    	/// construction.
    	/// </summary>
    	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id { get { return _card_id; } }
    	public CodeStage.AntiCheat.ObscuredTypes.ObscuredString card_name { get { return _card_name; } }
    	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_num { get { return _card_num; } }
    	public CodeStage.AntiCheat.ObscuredTypes.ObscuredString battleBonus { get { return _battleBonus; } }
    		/// <summary>
    		/// Read this flag, not the value, to tell whether the column was NULL or empty at load
    		/// time, because the value property returns text in either case.
    		/// </summary>
    		public bool battleBonusIsNull { get; private set; }
    	public CodeStage.AntiCheat.ObscuredTypes.ObscuredString playBonus { get { return _playBonus; } }
    		public bool playBonusIsNull { get; private set; }
    	public CodeStage.AntiCheat.ObscuredTypes.ObscuredString priority { get { return _priority; } }
    		public bool priorityIsNull { get; private set; }
    	/// <summary>
    	/// The three tag groups share one shape of type, argument and condition, and each part has
    	/// its own null flag.
    	/// </summary>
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
    }
}
