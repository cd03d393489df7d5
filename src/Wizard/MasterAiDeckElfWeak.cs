/*
 * Serves the rows of the "ai_deck_elf_Weak" master table as read-only AiDeckElfWeak records keyed
 * by card id, in one of two modes. Built from an ArrayList of string rows, it loads every row into
 * _dictionary at construction and never touches a database. Built from a MasterAiDatabase, it
 * starts empty: Get fetches single rows on demand and caches both hits and misses, while the
 * dictionary property pulls in every row on first use. Unload drops the database-mode cache so
 * that the next access reloads it, and keeps the in-memory rows.
 */
using UnityEngine;
namespace Wizard
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class MasterAiDeckElfWeak : AbstractMasterData
    {
        /// <summary>
        /// One table row: card_id, card_name and card_num, followed by thirteen optional text
        /// columns. Each optional column is paired with an ...IsNull flag so callers can tell a
        /// missing value apart from its text.
        /// </summary>
        public class AiDeckElfWeak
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
            /// The record must hold at least 16 cells in column order. int.Parse throws
            /// FormatException if cell 0 or 2 is not an integer, and a shorter array throws
            /// IndexOutOfRangeException. Extra cells are ignored.
            /// </summary>
            public AiDeckElfWeak(string[] record)
            {
                this._card_id = int.Parse(record[0]);
                this._card_name = record[1];
                this._card_num = int.Parse(record[2]);

                // An empty cell counts as null here, but the empty string is still stored, so the
                // getter returns "" and not null. On the database paths the flag comes from the
                // column's NULL state instead, so an empty non-NULL text reports IsNull false.
                this.battleBonusIsNull = record[3] == string.Empty;
                this._battleBonus =  record[3];

                this.playBonusIsNull = record[4] == string.Empty;
                this._playBonus =  record[4];

                this.priorityIsNull = record[5] == string.Empty;
                this._priority =  record[5];

                this.tag1_typeIsNull = record[6] == string.Empty;
                this._tag1_type =  record[6];

                this.tag1_argIsNull = record[7] == string.Empty;
                this._tag1_arg =  record[7];

                this.tag1_condIsNull = record[8] == string.Empty;
                this._tag1_cond =  record[8];

                this.tag2_typeIsNull = record[9] == string.Empty;
                this._tag2_type =  record[9];

                this.tag2_argIsNull = record[10] == string.Empty;
                this._tag2_arg =  record[10];

                this.tag2_condIsNull = record[11] == string.Empty;
                this._tag2_cond =  record[11];

                this.tag3_typeIsNull = record[12] == string.Empty;
                this._tag3_type =  record[12];

                this.tag3_argIsNull = record[13] == string.Empty;
                this._tag3_arg =  record[13];

                this.tag3_condIsNull = record[14] == string.Empty;
                this._tag3_cond =  record[14];

                this.noteIsNull = record[15] == string.Empty;
                this._note =  record[15];
            }
            
            /// <summary>
            /// With the defaults, every optional column is flagged null and the numbers are zero.
            /// _SelectOne and _ForcePreloadAllEntries pass every argument explicitly, taking each
            /// flag from query.IsNull.
            /// </summary>
            public AiDeckElfWeak(int card_id = 0, string card_name = "", int card_num = 0, bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = "")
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
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id {
                get { return this._card_id; }
            }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString card_name {
                get { return this._card_name; }
            }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_num {
                get { return this._card_num; }
            }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString battleBonus {
                get { return this._battleBonus; }
            }
            /// <summary>
            /// The private setter means only the constructors assign the flags, so a record cannot
            /// change after it is built.
            /// </summary>
            public bool battleBonusIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString playBonus {
                get { return this._playBonus; }
            }
            public bool playBonusIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString priority {
                get { return this._priority; }
            }
            public bool priorityIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_type {
                get { return this._tag1_type; }
            }
            public bool tag1_typeIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_arg {
                get { return this._tag1_arg; }
            }
            public bool tag1_argIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_cond {
                get { return this._tag1_cond; }
            }
            public bool tag1_condIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_type {
                get { return this._tag2_type; }
            }
            public bool tag2_typeIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_arg {
                get { return this._tag2_arg; }
            }
            public bool tag2_argIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_cond {
                get { return this._tag2_cond; }
            }
            public bool tag2_condIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_type {
                get { return this._tag3_type; }
            }
            public bool tag3_typeIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_arg {
                get { return this._tag3_arg; }
            }
            public bool tag3_argIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_cond {
                get { return this._tag3_cond; }
            }
            public bool tag3_condIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString note {
                get { return this._note; }
            }
            public bool noteIsNull { get; private set; }
        }
        
        public const string TABLE_NAME = "ai_deck_elf_Weak";

        /// <summary>
        /// Null in list mode. Get checks this to decide whether a missing key can still be looked
        /// up with a query.
        /// </summary>
        private MasterAiDatabase _db;
        /// <summary>
        /// True only after the list constructor. It makes Unload keep the rows, since there is no
        /// database to reload them from, and it decides which message Get logs on a miss.
        /// </summary>
        private bool _loadFromMemory;

        /// <summary>
        /// Tells the dictionary property whether a full load has already run. Unload resets it so
        /// the next access reloads every row.
        /// </summary>
        private bool _preloaded;
        /// <summary>
        /// Negative cache of keys that a query failed to find, created on the first miss. It stops
        /// Get from querying again for the same absent id.
        /// </summary>
        private HashSet<int> _notFounds;
        /// <summary>
        /// Cache of rows by card_id, filled either all at once or one key at a time by Get.
        /// </summary>
        private Dictionary<int, AiDeckElfWeak> _dictionary;
        
        public MasterAiDeckElfWeak(MasterAiDatabase db) : base(db)
        {
            // Database mode starts with no rows, which arrive later through Get or through the
            // full load.
            this._dictionary = new Dictionary<int, AiDeckElfWeak>();

            this._db = db;
        }

        public MasterAiDeckElfWeak(ArrayList list) : base(list)
        {
            // The capacity equals the row count, so the loop below fills the dictionary without
            // resizing.
            this._dictionary = new Dictionary<int, AiDeckElfWeak>(list.Count);

            for (int i = 0, max = list.Count; i < max; ++i )
            {
                // Each list element must itself be an ArrayList whose items are all strings.
                // ToArray(typeof(string)) throws InvalidCastException if any item is of another
                // type.
                var p = new AiDeckElfWeak(((ArrayList)list[i]).ToArray(typeof(string)) as string[]);

                // The ObscuredInt id is converted to a plain int, which is the dictionary's key
                // type.
                var key = (int)p.card_id;
                // Add throws ArgumentException on a repeated card_id, so the list must not contain
                // duplicate ids.
                this._dictionary.Add(key, p);
            }

            // Both flags are set together, so the dictionary property never tries a database load,
            // which would fail with _db null, and Unload leaves these rows in place.
            this._loadFromMemory = true;
            this._preloaded = true;
        }

        public Dictionary<int, AiDeckElfWeak> dictionary 
        { 
            get 
            { 
                // In database mode, the first read of this property replaces any partial cache
                // from Get with a full table load, keeping the rows that are already cached.
                if(this._preloaded == false)
                {
                    Debug.Log("implicit preload with use of cache dictionary.");

                    this._ForcePreloadAllEntries();
                }

                return this._dictionary; 
            } 
        }

        /// <summary>
        /// Lookup order is cache, then negative cache, then a single-row query. For example, if id
        /// 100 is absent from the table, the first Get(100) runs the query, adds 100 to _notFounds
        /// and logs, and a second Get(100) returns null with no query. A found row is cached, so
        /// later calls skip the query. A null return means "no such row", whatever the cause.
        /// </summary>
        public AiDeckElfWeak Get(int card_id)
        {
            AiDeckElfWeak value;
            int key = card_id;
            
            if (this._dictionary.TryGetValue(key, out value) == false)
            {
                // Without a database, a cache miss is final and Get returns null.
                if(this._db == null)
                {
                    value = null;

                    // A miss in list mode is an ordinary absent key, while a null database outside
                    // list mode means the object was built without a usable source, so that case
                    // is logged as an error.
                    if(this._loadFromMemory)
                    {
                        Debug.Log(string.Format("key {0} not found in {1}", key, "MasterAiDeckElfWeak"));
                    }
                    else
                    {
                        Debug.LogError(string.Format("database not initialized for {0}", "MasterAiDeckElfWeak"));
                    }
                }
                else
                {
                    // Skip the query if this key already failed once since the last Unload.
                    if (this._notFounds == null || this._notFounds.Contains(key) == false)
                    {
                        // _SelectOne also returns null when the query cannot be obtained or bound.
                        // In those cases the key is added to _notFounds as well, so it is not
                        // retried until Unload.
                        value = this._SelectOne(card_id);
                    
                        if (value == null) 
                        {
                            if (this._notFounds == null) 
                            {
                                this._notFounds = new HashSet<int> ();
                            }
                            
                            this._notFounds.Add (key);
                            Debug.Log(string.Format("key {0} not found in {1}", key, "MasterAiDeckElfWeak"));
                        }
                        else
                        {
                            // Add is safe here because TryGetValue has just reported that the key
                            // is absent.
                            this._dictionary.Add (key, value);
                        }
                    }
                    else
                    {
                        value = null;
                    }
                }
            }
            
            return value;
        }

        /// <summary>
        /// The single-row query's results start with card_name at index 0, because card_id is the
        /// bound parameter and is passed straight into the record. The select-all query reads
        /// card_id at index 0, so every other column index is one higher there; keep the two
        /// methods' column order in step when changing the table.
        /// </summary>
        private AiDeckElfWeak _SelectOne(int card_id)
        {
            var query = this._db.GetSelectQuery_AiDeckElfWeak();
            if(query == null)
            {
                Debug.LogError("Fatal: failed to allocate prepared query for AiDeckElfWeak");
                
                return null;
            }
            
            // The id is bound to parameter index 1. If binding fails, the method returns null
            // without stepping the query.
            if(query.BindInt(1, card_id) == false)
            {
                return null;
            }
            
            AiDeckElfWeak value = null;
            // Only the first result row is read. Step returning false means the id has no row in
            // the table.
            if(query.Step())
            {
                var _card_name = query.GetText(0);
var _card_num = query.GetInt(1);
var _battleBonusIsNull = query.IsNull(2); var _battleBonus = query.GetText(2);
var _playBonusIsNull = query.IsNull(3); var _playBonus = query.GetText(3);
var _priorityIsNull = query.IsNull(4); var _priority = query.GetText(4);
var _tag1_typeIsNull = query.IsNull(5); var _tag1_type = query.GetText(5);
var _tag1_argIsNull = query.IsNull(6); var _tag1_arg = query.GetText(6);
var _tag1_condIsNull = query.IsNull(7); var _tag1_cond = query.GetText(7);
var _tag2_typeIsNull = query.IsNull(8); var _tag2_type = query.GetText(8);
var _tag2_argIsNull = query.IsNull(9); var _tag2_arg = query.GetText(9);
var _tag2_condIsNull = query.IsNull(10); var _tag2_cond = query.GetText(10);
var _tag3_typeIsNull = query.IsNull(11); var _tag3_type = query.GetText(11);
var _tag3_argIsNull = query.IsNull(12); var _tag3_arg = query.GetText(12);
var _tag3_condIsNull = query.IsNull(13); var _tag3_cond = query.GetText(13);
var _noteIsNull = query.IsNull(14); var _note = query.GetText(14);
				
                value = new AiDeckElfWeak(card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
            }
            else
            {
                Debug.Log(string.Format("Item not found: {0}", card_id));
            }
            
            // Resetting puts the prepared query back at its start, so the next _SelectOne call can
            // bind and step it again.
            query.Reset();
            
            return value;
        }

        /// <summary>
        /// Only database mode is cleared. Dropping _notFounds lets ids that were missing before be
        /// looked up again, and clearing _preloaded makes the next dictionary access run a full
        /// load.
        /// </summary>
        public override void Unload()
        {
            if (this._loadFromMemory == false)
            {
                this._dictionary.Clear();
                this._preloaded = false;
                this._notFounds = null;
            }
        }

        /// <summary>
        /// Reads every row of the table into _dictionary. The using block disposes the select-all
        /// query even if reading a row throws.
        /// </summary>
        private void _ForcePreloadAllEntries()
        {
            using (var query = this._db.GetSelectAllQuery_AiDeckElfWeak())
            {
                while (query.Step())
                {
                    var _card_id = query.GetInt(0);
var _card_name = query.GetText(1); 
var _card_num = query.GetInt(2);
var _battleBonusIsNull = query.IsNull(3); var _battleBonus = query.GetText(3);
var _playBonusIsNull = query.IsNull(4); var _playBonus = query.GetText(4);
var _priorityIsNull = query.IsNull(5); var _priority = query.GetText(5);
var _tag1_typeIsNull = query.IsNull(6); var _tag1_type = query.GetText(6);
var _tag1_argIsNull = query.IsNull(7); var _tag1_arg = query.GetText(7);
var _tag1_condIsNull = query.IsNull(8); var _tag1_cond = query.GetText(8);
var _tag2_typeIsNull = query.IsNull(9); var _tag2_type = query.GetText(9);
var _tag2_argIsNull = query.IsNull(10); var _tag2_arg = query.GetText(10);
var _tag2_condIsNull = query.IsNull(11); var _tag2_cond = query.GetText(11);
var _tag3_typeIsNull = query.IsNull(12); var _tag3_type = query.GetText(12);
var _tag3_argIsNull = query.IsNull(13); var _tag3_arg = query.GetText(13);
var _tag3_condIsNull = query.IsNull(14); var _tag3_cond = query.GetText(14);
var _noteIsNull = query.IsNull(15); var _note = query.GetText(15);
					
                    var key = _card_id;
                    
                    var value = new AiDeckElfWeak(_card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
                    
                    // Existing entries are kept, so a record that Get cached earlier stays the
                    // same instance. A repeated id in the results is skipped rather than making
                    // Add throw.
                    if (this._dictionary.ContainsKey(key) == false)
                    {
                        this._dictionary.Add(key, value);
                    }
                }
            }
            // The flag is set only after the loop has finished, so if reading throws, it stays
            // false and the next dictionary access retries the load.
            this._preloaded = true;
        }
    }
}
