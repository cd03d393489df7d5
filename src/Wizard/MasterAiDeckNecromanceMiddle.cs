/*
 * Provides lookup by card id over the rows of the ai_deck_necromance_Middle table, with each row
 * held as a read-only AiDeckNecromanceMiddle object. There are two modes. The database mode takes
 * a MasterAiDatabase: Get queries one row on demand, caches hits in a dictionary and caches misses
 * in a not-found set, while reading the dictionary property loads every row at once. The memory
 * mode takes an ArrayList of string records, fills the dictionary up front and never touches a
 * database. Unload clears the caches only in the database mode. For every optional text column a
 * row keeps a separate IsNull flag, and that flag, not the string, tells whether the column was
 * absent.
 */
using UnityEngine;

namespace Wizard
{
    public class MasterAiDeckNecromanceMiddle : AbstractMasterData
    {
        /// <summary>
        /// One table row. Values are set only by the two constructors and read through get-only
        /// properties. Card id, name and number have no null flag, while each of the other thirteen
        /// columns does.
        /// </summary>
        public class AiDeckNecromanceMiddle
        {
            /// <summary>
            /// The card id is the dictionary key in every loading path, so two rows with the same
            /// id cannot both be cached.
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
            /// Builds a row from one in-memory record that must hold at least 16 strings in column
            /// order, with the card id at index 0. int.Parse throws on a non-numeric id or count,
            /// and a shorter array throws when an index is missing.
            /// </summary>
            public AiDeckNecromanceMiddle(string[] record)
            {
                _card_id = int.Parse(record[0]);
                _card_name = record[1];
                _card_num = int.Parse(record[2]);
                // An empty string marks the column as null, but the empty string is still stored.
                // For example, record[3] == "" gives battleBonusIsNull true and battleBonus "". A
                // null entry is not equal to string.Empty, so it leaves the flag false.
                battleBonusIsNull = (record[3]==string.Empty);
                _battleBonus = record[3];
                playBonusIsNull = (record[4]==string.Empty);
                _playBonus = record[4];
                priorityIsNull = (record[5]==string.Empty);
                _priority = record[5];
                tag1_typeIsNull = (record[6]==string.Empty);
                _tag1_type = record[6];
                tag1_argIsNull = (record[7]==string.Empty);
                _tag1_arg = record[7];
                tag1_condIsNull = (record[8]==string.Empty);
                _tag1_cond = record[8];
                tag2_typeIsNull = (record[9]==string.Empty);
                _tag2_type = record[9];
                tag2_argIsNull = (record[10]==string.Empty);
                _tag2_arg = record[10];
                tag2_condIsNull = (record[11]==string.Empty);
                _tag2_cond = record[11];
                tag3_typeIsNull = (record[12]==string.Empty);
                _tag3_type = record[12];
                tag3_argIsNull = (record[13]==string.Empty);
                _tag3_arg = record[13];
                tag3_condIsNull = (record[14]==string.Empty);
                _tag3_cond = record[14];
                noteIsNull = (record[15]==string.Empty);
                _note = record[15];
            }

            /// <summary>
            /// Used by both database readers with values read from a query row. With every argument
            /// left at its default, the result is card id 0, empty strings and every IsNull flag
            /// true.
            /// </summary>
            public AiDeckNecromanceMiddle(int card_id = 0, string card_name = "", int card_num = 0, bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = "")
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
            /// Each IsNull property has a private setter, so it is assigned only in the
            /// constructors and stays fixed for the row's lifetime.
            /// </summary>
            public bool battleBonusIsNull
            {
                get;
                private set;
            }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString playBonus
            {
                get { return _playBonus; }
            }

            public bool playBonusIsNull
            {
                get;
                private set;
            }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString priority
            {
                get { return _priority; }
            }

            public bool priorityIsNull
            {
                get;
                private set;
            }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_type
            {
                get { return _tag1_type; }
            }

            public bool tag1_typeIsNull
            {
                get;
                private set;
            }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_arg
            {
                get { return _tag1_arg; }
            }

            public bool tag1_argIsNull
            {
                get;
                private set;
            }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_cond
            {
                get { return _tag1_cond; }
            }

            public bool tag1_condIsNull
            {
                get;
                private set;
            }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_type
            {
                get { return _tag2_type; }
            }

            public bool tag2_typeIsNull
            {
                get;
                private set;
            }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_arg
            {
                get { return _tag2_arg; }
            }

            public bool tag2_argIsNull
            {
                get;
                private set;
            }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_cond
            {
                get { return _tag2_cond; }
            }

            public bool tag2_condIsNull
            {
                get;
                private set;
            }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_type
            {
                get { return _tag3_type; }
            }

            public bool tag3_typeIsNull
            {
                get;
                private set;
            }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_arg
            {
                get { return _tag3_arg; }
            }

            public bool tag3_argIsNull
            {
                get;
                private set;
            }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_cond
            {
                get { return _tag3_cond; }
            }

            public bool tag3_condIsNull
            {
                get;
                private set;
            }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString note
            {
                get { return _note; }
            }

            public bool noteIsNull
            {
                get;
                private set;
            }
            
        }
        
        /// <summary>
        /// Stays null when the object is built from an ArrayList. Get uses a null here to tell the
        /// memory mode from a missing database.
        /// </summary>
        private MasterAiDatabase _db;
        public const string TABLE_NAME = "ai_deck_necromance_Middle";

        /// <summary>
        /// True only after the ArrayList constructor. It picks the log level for misses in Get and
        /// makes Unload leave the data in place.
        /// </summary>
        private bool _loadFromMemory;
        /// <summary>
        /// Once true, the dictionary property no longer runs the full select. Unload sets it back
        /// to false in the database mode.
        /// </summary>
        private bool _preloaded;
        /// <summary>
        /// Holds ids that a single-row query failed to find, so repeated misses do not query again.
        /// It stays null until the first miss and is dropped by Unload.
        /// </summary>
        private System.Collections.Generic.HashSet<int> _notFounds;
        private System.Collections.Generic.Dictionary<int, AiDeckNecromanceMiddle> _dictionary;
        /// <summary>
        /// The first read in the database mode loads every row. In the memory mode the flag is
        /// already set, so no query runs. The caller gets the live cache itself, so any change made
        /// to it is seen by later Get calls.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, AiDeckNecromanceMiddle> dictionary
        {
            get
            {
                if(!_preloaded)
                {
                    Debug.Log("implicit preload with use of cache dictionary.");
                    _ForcePreloadAllEntries();
                }
                return _dictionary;
            }
        }
        
        /// <summary>
        /// Starts with an empty, not-preloaded cache. Rows arrive later through Get or the
        /// dictionary property.
        /// </summary>
        public MasterAiDeckNecromanceMiddle(MasterAiDatabase db) : base(db)
        {
            _dictionary = new System.Collections.Generic.Dictionary<int, AiDeckNecromanceMiddle>();
            _db = db;
        }
        /// <summary>
        /// Each list element must itself be an ArrayList of strings, which is converted to a
        /// string[] record. Dictionary.Add throws on a repeated card id here, whereas the preload
        /// path keeps the first row and skips the rest.
        /// </summary>
        public MasterAiDeckNecromanceMiddle(System.Collections.ArrayList list) : base(list)
        {
            _dictionary = new System.Collections.Generic.Dictionary<int, AiDeckNecromanceMiddle>(list.Count);
            
            for (int i = 0; i < list.Count; i++)
            {
                var item = new AiDeckNecromanceMiddle((string[]) ((System.Collections.ArrayList) list[i]).ToArray(typeof(string)));
                
                var key = item.card_id;
                _dictionary.Add(key, item);                    
            }
            
            // Both flags are set together, so Unload keeps these rows and the dictionary property
            // never tries to reach the null database.
            _loadFromMemory = true;
            _preloaded = true;
        }
        
        /// <summary>
        /// Checks in a fixed order: the cache first, then whether a database exists, then the
        /// not-found set, and only then a single-row query. For example, if id 5 is absent from the
        /// table, the first Get(5) queries, adds 5 to the not-found set, logs and returns null. A
        /// second Get(5) returns null without querying, until Unload clears the set.
        /// </summary>
        public AiDeckNecromanceMiddle Get(int card_id)
        {
            var key = card_id;
            
            AiDeckNecromanceMiddle item;
            if (_dictionary.TryGetValue(key, out item)) return item;
                         
            if(_db==null)
            {                
                // TryGetValue has already set item to null on a miss. This keeps the method
                // returning null when there is no database, rather than throwing.
                item = null; //do not change this part fail-safe!
                
                if(_loadFromMemory)
                {
                    // In the memory mode a miss is only a missing key, because all records were
                    // loaded up front, so a plain log is enough.
                    Debug.Log("key "+key+" not found in MasterAiDeckNecromanceMiddle");
                }
                else
                {
                    // With no database and no in-memory load, the object was built from a null
                    // database, so every miss is logged as an error.
                    Debug.LogError("database not initialized for MasterAiDeckNecromanceMiddle");             
                }
            }
            else
            if(_notFounds != null && _notFounds.Contains(key))
            {
                //do nothing. cached as "not found" in the past.
            }
            else
            {
                // Runs only when the database exists and the id has not missed before. A failed
                // bind also returns null here, so that id is cached as not found as well.
                item = _SelectOne(card_id);
                if(item==null)
                {
                    if(_notFounds == null) 
                    {
                        _notFounds = new System.Collections.Generic.HashSet<int>(); //lazy-creation, because rarely used.
                    }
                    _notFounds.Add(key); //cache null instance.
                    Debug.Log("key "+key+" not found in MasterAiDeckNecromanceMiddle");
                }
                else
                {
                    // The Add cannot collide, because TryGetValue missed for this key at the top
                    // of the method.
                    _dictionary.Add(key, item); //cache only non-null instance.
                }
            }
            
            return item;
        }
        
        #region protected method
        /// <summary>
        /// Reads one row through a prepared query taken from the database on each call, with
        /// card_id bound to parameter 1. The selected columns do not include the id, so index 0 is
        /// the card name and every column sits one lower than in the select-all reader. The
        /// returned row's id comes from the argument.
        /// </summary>
        private AiDeckNecromanceMiddle _SelectOne(int card_id)
        {
            var query = _db.GetSelectQuery_AiDeckNecromanceMiddle();
            if(query == null) 
            {
                Debug.LogError("Fatal: failed to allocate prepared query for AiDeckNecromanceMiddle");
                return null;
            }
            
            // A false return from the bind ends the lookup with null and no log of its own.
            if(!query.BindInt(1, card_id))
            {
                return null;
            }
            
            AiDeckNecromanceMiddle item = null;
            // Only the first result row is read. Any further rows with the same id are ignored.
            if(query.Step())
            {
                var t_card_name = query.GetText(0);
                var t_card_num = query.GetInt(1);
                var t_battleBonusIsNull = query.IsNull(2);
                var t_battleBonus = query.GetText(2);
                var t_playBonusIsNull = query.IsNull(3);
                var t_playBonus = query.GetText(3);
                var t_priorityIsNull = query.IsNull(4);
                var t_priority = query.GetText(4);
                var t_tag1_typeIsNull = query.IsNull(5);
                var t_tag1_type = query.GetText(5);
                var t_tag1_argIsNull = query.IsNull(6);
                var t_tag1_arg = query.GetText(6);
                var t_tag1_condIsNull = query.IsNull(7);
                var t_tag1_cond = query.GetText(7);
                var t_tag2_typeIsNull = query.IsNull(8);
                var t_tag2_type = query.GetText(8);
                var t_tag2_argIsNull = query.IsNull(9);
                var t_tag2_arg = query.GetText(9);
                var t_tag2_condIsNull = query.IsNull(10);
                var t_tag2_cond = query.GetText(10);
                var t_tag3_typeIsNull = query.IsNull(11);
                var t_tag3_type = query.GetText(11);
                var t_tag3_argIsNull = query.IsNull(12);
                var t_tag3_arg = query.GetText(12);
                var t_tag3_condIsNull = query.IsNull(13);
                var t_tag3_cond = query.GetText(13);
                var t_noteIsNull = query.IsNull(14);
                var t_note = query.GetText(14);
                
                item = new AiDeckNecromanceMiddle(card_id, t_card_name, t_card_num, t_battleBonusIsNull, t_battleBonus, t_playBonusIsNull, t_playBonus, t_priorityIsNull, t_priority, t_tag1_typeIsNull, t_tag1_type, t_tag1_argIsNull, t_tag1_arg, t_tag1_condIsNull, t_tag1_cond, t_tag2_typeIsNull, t_tag2_type, t_tag2_argIsNull, t_tag2_arg, t_tag2_condIsNull, t_tag2_cond, t_tag3_typeIsNull, t_tag3_type, t_tag3_argIsNull, t_tag3_arg, t_tag3_condIsNull, t_tag3_cond, t_noteIsNull, t_note);
            }
            else
            {
                // Get logs the miss again with its own message after adding the id to the
                // not-found set.
                Debug.Log(string.Format("Item not found: {0}", card_id));
            }
                    
            // Resets the shared prepared query so the next call can bind a new id and step again
            // from the start.
            query.Reset();
            
            return item;
        }
        #endregion
        
        #region AbstractMasterData
        /// <summary>
        /// In the memory mode this does nothing, because there is no database to reload the rows
        /// from. In the database mode it empties the cache, clears the preload flag and drops the
        /// not-found set, so the next Get or dictionary read queries again.
        /// </summary>
        public override void Unload()
        {
            if(!_loadFromMemory)
            {
                _dictionary.Clear();
                _preloaded = false;
                _notFounds = null;
            }
        }
        
        /// <summary>
        /// Steps through the select-all query, which reads the card id at index 0 and the other
        /// columns after it. The using block disposes the query when the loop ends or throws.
        /// </summary>
        private void _ForcePreloadAllEntries()
        {
            using(var query = _db.GetSelectAllQuery_AiDeckNecromanceMiddle())
            {
                while(query.Step())
                {
                    var t_card_id = query.GetInt(0);
                    var t_card_name = query.GetText(1);
                    var t_card_num = query.GetInt(2);
                    var t_battleBonusIsNull = query.IsNull(3);
                    var t_battleBonus = query.GetText(3);
                    var t_playBonusIsNull = query.IsNull(4);
                    var t_playBonus = query.GetText(4);
                    var t_priorityIsNull = query.IsNull(5);
                    var t_priority = query.GetText(5);
                    var t_tag1_typeIsNull = query.IsNull(6);
                    var t_tag1_type = query.GetText(6);
                    var t_tag1_argIsNull = query.IsNull(7);
                    var t_tag1_arg = query.GetText(7);
                    var t_tag1_condIsNull = query.IsNull(8);
                    var t_tag1_cond = query.GetText(8);
                    var t_tag2_typeIsNull = query.IsNull(9);
                    var t_tag2_type = query.GetText(9);
                    var t_tag2_argIsNull = query.IsNull(10);
                    var t_tag2_arg = query.GetText(10);
                    var t_tag2_condIsNull = query.IsNull(11);
                    var t_tag2_cond = query.GetText(11);
                    var t_tag3_typeIsNull = query.IsNull(12);
                    var t_tag3_type = query.GetText(12);
                    var t_tag3_argIsNull = query.IsNull(13);
                    var t_tag3_arg = query.GetText(13);
                    var t_tag3_condIsNull = query.IsNull(14);
                    var t_tag3_cond = query.GetText(14);
                    var t_noteIsNull = query.IsNull(15);
                    var t_note = query.GetText(15);
                    
                    var key = t_card_id;
                    var item = new AiDeckNecromanceMiddle(t_card_id, t_card_name, t_card_num, t_battleBonusIsNull, t_battleBonus, t_playBonusIsNull, t_playBonus, t_priorityIsNull, t_priority, t_tag1_typeIsNull, t_tag1_type, t_tag1_argIsNull, t_tag1_arg, t_tag1_condIsNull, t_tag1_cond, t_tag2_typeIsNull, t_tag2_type, t_tag2_argIsNull, t_tag2_arg, t_tag2_condIsNull, t_tag2_cond, t_tag3_typeIsNull, t_tag3_type, t_tag3_argIsNull, t_tag3_arg, t_tag3_condIsNull, t_tag3_cond, t_noteIsNull, t_note);
                    // Rows already cached by Get keep their existing objects. If the query returns
                    // a repeated id, the first row wins instead of throwing.
                    if(!_dictionary.ContainsKey(key))
                    {
                        _dictionary.Add(key, item);
                    }                    
                }
            }
                    
            // Set only after the loop finishes. If the query throws, the flag stays false and the
            // next dictionary read tries the full load again.
            _preloaded = true;
        }
        #endregion
    }    
}
