/*
 * Holds one AI deck table keyed by card id, with each row's columns kept in ObscuredInt or
 * ObscuredString fields. An instance is filled either all at once from an in-memory ArrayList of
 * string rows, or lazily from a SQLite-backed MasterAiDatabase. Get looks in the dictionary first,
 * then runs a one-row prepared query and caches the hit. The dictionary property loads every row
 * on first use. Misses against the database are remembered in a set, so each key is queried at
 * most once until Unload, which empties the caches only for database-backed instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wizard
{
    public class MasterAiDeckElfMiddle : AbstractMasterData
    {
        #region Constans
        public const string TABLE_NAME = "ai_deck_elf_Middle";
        #endregion

        #region Variables
        /// <summary>
        /// Null when built from an ArrayList, since only the database constructor assigns it; Get
        /// uses that null to choose between logging a plain miss and logging an uninitialized
        /// database.
        /// </summary>
        MasterAiDatabase _db;

        /// <summary>
        /// Set only by the ArrayList constructor; it keeps Unload from clearing rows that could not
        /// be read back, and makes a miss in Get a plain log line rather than an error.
        /// </summary>
        bool _loadFromMemory = false;
        /// <summary>
        /// True once every row is in _dictionary; the dictionary getter reads it to decide whether
        /// a full load is still needed, and Unload resets it.
        /// </summary>
        bool _preloaded = false;

        /// <summary>
        /// Keys the database has already answered with no row. The set is created on the first
        /// miss, so lookups that always hit never allocate it; Unload clears it.
        /// </summary>
        HashSet<int> _notFounds = null;

        /// <summary>
        /// Cache from card id to row, filled whole by the ArrayList constructor or
        /// _ForcePreloadAllEntries, or one row at a time by Get.
        /// </summary>
        Dictionary<int, AiDeckElfMiddle> _dictionary;

        #endregion

        #region Subclasses
        /// <summary>
        /// One row of the table. Each text column after card_num has a matching IsNull flag next to
        /// its value, so callers check the flag rather than the string to learn whether a value was
        /// given.
        /// </summary>
        public class AiDeckElfMiddle
        {
            #region Variables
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

            #endregion

            #region Constructor
            /// <summary>
            /// Builds a row from the string columns of an ArrayList record, in table order; the
            /// record needs at least 16 entries or indexing throws, and int.Parse throws on a
            /// non-numeric card_id or card_num. Here an empty string is what marks a column as
            /// null, so a record with "" at index 3 gives battleBonusIsNull true and battleBonus
            /// "".
            /// </summary>
            public AiDeckElfMiddle(string[] record)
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
            /// Builds a row from already read values; every default means an absent column, with id
            /// and count 0, empty strings and every IsNull flag true. Both database readers pass
            /// all arguments in this exact positional order.
            /// </summary>
            public AiDeckElfMiddle(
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
            #endregion

            #region Getter
            /// <summary>
            /// The obscured types convert implicitly to and from int and string, which is how the
            /// constructors assign plain values and how the readers below take card_id as an int
            /// key.
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id { get { return _card_id; } }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString card_name { get { return _card_name; } }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_num { get { return _card_num; } }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString battleBonus { get { return _battleBonus; } }
            /// <summary>
            /// Set only by the constructors; true when the column was empty in a record or NULL in
            /// the database.
            /// </summary>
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
            #endregion

        }
        #endregion
        #region Constructor
        /// <summary>
        /// Database-backed instance: starts empty, and rows arrive through Get or the dictionary
        /// property.
        /// </summary>
        public MasterAiDeckElfMiddle(MasterAiDatabase db)
            : base(db)
        {

            _dictionary = new Dictionary<int, AiDeckElfMiddle>();

            _db = db;
        }

        /// <summary>
        /// Memory-backed instance: each list item is itself an ArrayList of strings, copied to a
        /// string[] for the record constructor. The dictionary is sized to the list count up front.
        /// Dictionary.Add throws ArgumentException if two records share a card_id.
        /// </summary>
        public MasterAiDeckElfMiddle(ArrayList list)
            : base(list)
        {
            _dictionary = new Dictionary<int, AiDeckElfMiddle>(list.Count);

            for (int i = 0, l = list.Count; i < l; i++)
            {
                AiDeckElfMiddle entry = new AiDeckElfMiddle((string[])((ArrayList)list[i]).ToArray(typeof(string)));
                int key = entry.card_id;
                _dictionary.Add(key, entry);
            }

            // _db stays null on this path, so Get never queries, and Unload leaves these rows in
            // place.
            _loadFromMemory = true;
            _preloaded = true; // all entries are already loaded
        }
        #endregion

        #region Getter
        /// <summary>
        /// Full table access. On a database-backed instance the first read loads every row; later
        /// reads return the same dictionary without querying again until Unload.
        /// </summary>
        public Dictionary<int, AiDeckElfMiddle> dictionary
        {
            get
            {
                if (!_preloaded)
                {
                    Debug.Log("implicit preload with use of cache dictionary.");

                    _ForcePreloadAllEntries();
                }

                return _dictionary;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Looks up one row by card id, or returns null. Order: cached dictionary, then for an
        /// instance without a database a logged miss, then for a database-backed instance a single
        /// query unless the key is already known missing. Example: Get(5) with no matching row logs
        /// once and adds 5 to _notFounds; a second Get(5) returns null silently without touching
        /// the database.
        /// </summary>
        public AiDeckElfMiddle Get(int card_id)
        {
            int key = (card_id);

            AiDeckElfMiddle result;
            if (!_dictionary.TryGetValue(key, out result))
            {
                // No database: either this is a memory-backed instance and the key is absent, or
                // the instance was built with a null database, which is logged as an error.
                if (_db == null)
                {
                    result = null;

                    if (_loadFromMemory)
                    {
                        Debug.Log(string.Format("key " + "{0}" + " not found in MasterAiDeckElfMiddle", key));
                    }
                    else
                    {
                        Debug.LogError("database not initialized for MasterAiDeckElfMiddle");
                    }
                }
                else if ((_notFounds == null) || (!_notFounds.Contains(key)))
                {
                    result = _SelectOne(card_id);

                    // A null here also covers a missing statement or a failed bind in _SelectOne,
                    // so those keys are remembered as misses too.
                    if (result == null)
                    {
                        if (_notFounds == null)
                        {
                            _notFounds = new HashSet<int>();
                        }

                        _notFounds.Add(key);
                        Debug.Log(string.Format("key " + "{0}" + " not found in MasterAiDeckElfMiddle", key));
                    }
                    else
                    {
                        // Cache the hit so later calls and the dictionary property see it;
                        // _ForcePreloadAllEntries later skips this key rather than adding it
                        // twice.
                        _dictionary.Add(key, result);
                    }
                }
            }

            return result;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Reads one row with a prepared statement taken from the database, binding card_id to
        /// parameter 1. The select returns only the columns after card_id, so column 0 here is
        /// card_name, one lower than in _ForcePreloadAllEntries, and the id passed in is reused for
        /// the row. Returns null when the statement is missing, binding fails or no row matches.
        /// </summary>
        AiDeckElfMiddle _SelectOne(int card_id)
        {
            Sqlite3Plugin.PreparedQuery query = _db.GetSelectQuery_AiDeckElfMiddle();
            if (query == null)
            {
                Debug.LogError("Fatal: failed to allocate prepared query for AiDeckElfMiddle");

                return null;
            }

            if (!query.BindInt(1, card_id)) { return null; }

            AiDeckElfMiddle result = null;
            // Only the first matching row is read; Step returning false means no match.
            if (query.Step())
            {
                string _card_name = query.GetText(0);
                int _card_num = query.GetInt(1);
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

                result = new AiDeckElfMiddle(card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
            }
            else
            {
                Debug.Log(string.Format("Item not found: {0}", card_id));
            }

            // Resets the prepared statement so the next call can bind and step it again.
            query.Reset();

            return result;
        }

        /// <summary>
        /// Drops cached rows, the complete-load flag and the known misses, so the next access reads
        /// from the database again. Memory-backed instances keep everything, since their rows have
        /// no other source.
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
        /// Reads every row with a select-all query disposed by the using block, here with card_id
        /// at column 0. Keys already in the dictionary, whether cached earlier by Get or repeated
        /// in the result, keep their first entry instead of throwing on Add. The table is marked
        /// fully loaded only after the loop ends.
        /// </summary>
        void _ForcePreloadAllEntries()
        {
            using (Sqlite3Plugin.Query query = _db.GetSelectAllQuery_AiDeckElfMiddle())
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

                    int key = (card_id);
                    AiDeckElfMiddle entry = new AiDeckElfMiddle(card_id, card_name, card_num, battleBonusIsNull, battleBonus, playBonusIsNull, playBonus, priorityIsNull, priority, tag1_typeIsNull, tag1_type, tag1_argIsNull, tag1_arg, tag1_condIsNull, tag1_cond, tag2_typeIsNull, tag2_type, tag2_argIsNull, tag2_arg, tag2_condIsNull, tag2_cond, tag3_typeIsNull, tag3_type, tag3_argIsNull, tag3_arg, tag3_condIsNull, tag3_cond, noteIsNull, note);
                    if (!_dictionary.ContainsKey(key))
                    {
                        _dictionary.Add(key, entry);
                    }
                } // while
            } // using

            _preloaded = true;

        }

        #endregion
    } // class MasterAiDeckElfMiddle
} // namespace Wizard
