/*
 * Turns rows of the ai_deck_royal_Middle table into AiDeckRoyalMiddle records keyed by card_id and
 * serves them from an in-memory dictionary. It has two modes, chosen by the constructor. In
 * database mode, Get looks up one row at a time through a prepared query, caches each hit, and
 * records each miss in _notFounds so it is not queried again. Reading the dictionary property in
 * this mode first loads the whole table through a select-all query. In memory mode, the ArrayList
 * constructor parses every row up front and no query is ever made. Unload clears the caches only
 * in database mode, so later calls rebuild them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sqlite3Plugin;

namespace Wizard
{

    /// <summary>
    /// Table accessor whose constructors pick the mode: the MasterAiDatabase one works lazily
    /// against the database, the ArrayList one is fully loaded from the start.
    /// </summary>
    public class MasterAiDeckRoyalMiddle : AbstractMasterData
    {
        /// <summary>
        /// Public constant naming the backing table; the queries themselves come from
        /// MasterAiDatabase methods, not from this string.
        /// </summary>
        public const string TABLE_NAME = "ai_deck_royal_Middle";

        /// <summary>
        /// Stays null in memory mode, because only the database constructor assigns it; Get treats
        /// null as "no query possible" and returns null for any uncached key.
        /// </summary>
        private MasterAiDatabase _db = null;
        /// <summary>
        /// True only after the ArrayList constructor. It makes Unload do nothing and changes Get's
        /// message for a missing key from an error log to a plain log.
        /// </summary>
        private bool _loadFromMemory = false;
        /// <summary>
        /// True once _dictionary is meant to hold the whole table, either after the ArrayList
        /// constructor or after _ForcePreloadAllEntries; the dictionary getter uses it to decide
        /// whether to load everything.
        /// </summary>
        private bool _preloaded = false;

        // sets of not_found
        private HashSet<int> _notFounds = null;

        // cache
        private Dictionary<int, AiDeckRoyalMiddle> _dictionary;

        /// <summary>
        ///  constructor  
        /// </summary>
        public MasterAiDeckRoyalMiddle(MasterAiDatabase db) : base(db)
                {
                        // Starts empty in database mode; Get adds rows one by one and
                        // _ForcePreloadAllEntries fills in the rest.
                        _dictionary = new Dictionary<int, AiDeckRoyalMiddle>();
                        // Kept so Get, _SelectOne and _ForcePreloadAllEntries can ask the database
                        // for its prepared select-one and select-all queries.
                        _db = db;
                }

        // 外部配列から各行を作成する場合
        public MasterAiDeckRoyalMiddle(ArrayList list) : base(list)
        {
            // Sized to the row count up front, since every element of the list becomes exactly one
            // entry.
            _dictionary = new Dictionary<int, AiDeckRoyalMiddle>(list.Count);
            // Each element of list must itself be an ArrayList holding one row's column values as
            // strings, in the order the record constructor reads them.
            for(int i=0, l=list.Count; i<l; i++) {


                                // ArrayList.ToArray(typeof(string)) throws InvalidCastException if
                                // any cell is not a string, and the record constructor reads
                                // indexes 0 through 15, so each row needs at least 16 cells.
                                AiDeckRoyalMiddle p = new AiDeckRoyalMiddle(
                                (string[])((ArrayList)list[i]).ToArray(typeof(string)));


                        
                                    // The key comes from the parsed record, not from the raw cell,
                                    // so it is the value int.Parse produced from record[0],
                                    // converted back from ObscuredInt to int.
                                    int key0 = (int)p.card_id;
                                    

                                // Dictionary.Add throws ArgumentException on a repeated key, so
                                // two rows with the same card_id stop construction partway instead
                                // of one overwriting the other.
                                _dictionary.Add(key0, p);
            }
            
            // Marks the instance as memory-backed for the rest of its life; nothing in this class
            // sets the flag back to false.
            _loadFromMemory = true;
            // Set so the dictionary getter never tries a full preload, which would otherwise
            // dereference the null _db.
            _preloaded = true;

        }

        
        /// <summary>
        /// Returns every row. In database mode, the first access (or the first after Unload) runs a
        /// full select-all before returning.
        /// </summary>
        public Dictionary<int, AiDeckRoyalMiddle> dictionary { get {
            // implicit preloading
            if (!_preloaded)
                    {
                        // Logged because reading this property can turn a lazy cache into a full
                        // table load without the caller asking for it explicitly.
                        Debug.Log("implicit preload with use of cache dictionary.");
                        // In database mode this merges all table rows into whatever Get has
                        // already cached; in memory mode it is never reached because _preloaded
                        // starts true.
                        _ForcePreloadAllEntries();
                    }
            // This is the live cache itself, not a copy, so entries a caller adds or removes here
            // are what Get will later find or miss.
            return _dictionary;
        } }
        /// <summary>
        /// Returns the record for card_id, or null if it cannot be found. It checks the cache
        /// first, then the remembered misses, then the database; hits are cached and misses are
        /// remembered.
        /// </summary>
        public AiDeckRoyalMiddle Get(int card_id) { 
                                                    
            int key = card_id;
            
            AiDeckRoyalMiddle ret;
            // Fast path: any key cached by an earlier Get, the preload or the ArrayList
            // constructor returns here without touching the database.
            if (!_dictionary.TryGetValue(key, out ret)) {
                // Without a database there is nowhere else to look, so an uncached key simply
                // yields null.
                if (_db == null) {
                    ret = null;
                    // In memory mode the table is complete, so a missing key is only logged; a
                    // null _db outside memory mode means the database constructor was given null,
                    // which is reported as an error.
                    if (_loadFromMemory) {
                        Debug.Log(string.Format("key {0} not found in MasterAiDeckRoyalMiddle",  key));
                    } else {
                        Debug.LogError("database not initialized for MasterAiDeckRoyalMiddle");
                    }
                    return ret;
                }
                
                // Skips the query for a key that was already looked up and missed; the set lives
                // until Unload discards it.
                if (_notFounds != null && _notFounds.Contains(key)) {
                        return null;
                }
                
                // commence query
                ret = _SelectOne(card_id);
                // _SelectOne returns null when the row does not exist, but also when the query
                // cannot be obtained or the bind fails; all three cases are remembered as misses
                // alike.
                if (ret == null) {
                    // remember this key is not found
                    if (_notFounds == null) {
                        // Allocated only on the first miss, so a table whose keys are all found
                        // never creates the set.
                        _notFounds = new HashSet<int>();
                    }
                    // From here on, this key returns null from Get without querying again, until
                    // Unload resets _notFounds.
                    _notFounds.Add(key);
                    
                    Debug.Log(string.Format("key {0} not found in MasterAiDeckRoyalMiddle", key));
                    return ret;
                }

                // The key was absent at the TryGetValue check above, so Add does not collide with
                // an existing entry here; later Gets for this key take the fast path.
                _dictionary.Add(key, ret);
            }
            return ret;

                        }

        

        /// <summary>
        /// Runs the prepared select-one query for card_id and builds a record from the single row
        /// it returns, or returns null if there is no row or the query cannot be set up.
        /// </summary>
        private AiDeckRoyalMiddle _SelectOne(int card_id) {
            // The prepared query object is obtained from the database each call and is reused
            // across calls, which is why it is Reset at the end instead of disposed.
            PreparedQuery q = _db.GetSelectQuery_AiDeckRoyalMiddle();
            // A null query means the database could not provide a statement, so the lookup fails
            // as if the row were missing.
            if (q == null) {
                Debug.LogError("Fatal: failed to allocate prepared query for AiDeckRoyalMiddle");
                return null;
            }

                            // Binds card_id to the first parameter; SQLite parameter indexes start
                            // at 1, while the column indexes read below start at 0.
                            if (!q.BindInt(1,card_id))
            {
                // On a failed bind the method returns null before reaching Reset, and Get then
                // records the key as not found.
                return null;
            }

            
            AiDeckRoyalMiddle ret = null;
            // Step returns true only when a row is available; only the first row is read, so at
            // most one record comes from this query.
            if (q.Step()) {
                
                            string _card_name;                    bool _battleBonusIsNull;
                            int _card_num;                    bool _playBonusIsNull;
                            string _battleBonus;                    bool _priorityIsNull;
                            string _playBonus;                    bool _tag1_typeIsNull;
                            string _priority;                    bool _tag1_argIsNull;
                            string _tag1_type;                    bool _tag1_condIsNull;
                            string _tag1_arg;                    bool _tag2_typeIsNull;
                            string _tag1_cond;                    bool _tag2_argIsNull;
                            string _tag2_type;                    bool _tag2_condIsNull;
                            string _tag2_arg;                    bool _tag3_typeIsNull;
                            string _tag2_cond;                    bool _tag3_argIsNull;
                            string _tag3_type;                    bool _tag3_condIsNull;
                            string _tag3_arg;                    bool _noteIsNull;
                            string _tag3_cond;                    string _note;
                            
                            // In this query column 0 is card_name, because card_id is the bound
                            // parameter rather than a selected column, so every index here is one
                            // lower than in the select-all reader below.
                            _card_name = q.GetText(0); 
                            
                            // card_name and card_num have no null flag; every other text column is
                            // read as a pair of an IsNull check and a GetText value.
                            _card_num = q.GetInt(1); 
                            
                            // The null flag is read from the same column as the text that follows,
                            // so the record can tell a NULL column apart from whatever GetText
                            // returns for it.
                            _battleBonusIsNull = q.IsNull(2); 
                            _battleBonus = q.GetText(2); 
                            
                            _playBonusIsNull = q.IsNull(3); 
                            _playBonus = q.GetText(3); 
                            
                            _priorityIsNull = q.IsNull(4); 
                            _priority = q.GetText(4); 
                            
                            _tag1_typeIsNull = q.IsNull(5); 
                            _tag1_type = q.GetText(5); 
                            
                            _tag1_argIsNull = q.IsNull(6); 
                            _tag1_arg = q.GetText(6); 
                            
                            _tag1_condIsNull = q.IsNull(7); 
                            _tag1_cond = q.GetText(7); 
                            
                            _tag2_typeIsNull = q.IsNull(8); 
                            _tag2_type = q.GetText(8); 
                            
                            _tag2_argIsNull = q.IsNull(9); 
                            _tag2_arg = q.GetText(9); 
                            
                            _tag2_condIsNull = q.IsNull(10); 
                            _tag2_cond = q.GetText(10); 
                            
                            _tag3_typeIsNull = q.IsNull(11); 
                            _tag3_type = q.GetText(11); 
                            
                            _tag3_argIsNull = q.IsNull(12); 
                            _tag3_arg = q.GetText(12); 
                            
                            _tag3_condIsNull = q.IsNull(13); 
                            _tag3_cond = q.GetText(13); 
                            
                            _noteIsNull = q.IsNull(14); 
                            _note = q.GetText(14); 
                            
                            // The record's card_id is the value the caller asked for, not a value
                            // read back from the row.
                            ret = new AiDeckRoyalMiddle(
                                 card_id
                                                                    , _card_name
                                                                    , _card_num
                                                                    , _battleBonusIsNull
                                                                    , _battleBonus
                                                                    , _playBonusIsNull
                                                                    , _playBonus
                                                                    , _priorityIsNull
                                                                    , _priority
                                                                    , _tag1_typeIsNull
                                                                    , _tag1_type
                                                                    , _tag1_argIsNull
                                                                    , _tag1_arg
                                                                    , _tag1_condIsNull
                                                                    , _tag1_cond
                                                                    , _tag2_typeIsNull
                                                                    , _tag2_type
                                                                    , _tag2_argIsNull
                                                                    , _tag2_arg
                                                                    , _tag2_condIsNull
                                                                    , _tag2_cond
                                                                    , _tag3_typeIsNull
                                                                    , _tag3_type
                                                                    , _tag3_argIsNull
                                                                    , _tag3_arg
                                                                    , _tag3_condIsNull
                                                                    , _tag3_cond
                                                                    , _noteIsNull
                                                                    , _note
                                                            );
                            

            } else { 
                // Only a log; ret stays null, and Get then adds card_id to _notFounds.
                Debug.Log(string.Format("Item not found: {0}", card_id));
            }
            // Resets the shared prepared statement after stepping, so the next _SelectOne can bind
            // and step it again.
            q.Reset();
            
            
            return ret;
        }


        // Unloads database from memory
        public override void Unload()
        {
            // In memory mode there is no database to reload from, so the rows parsed at
            // construction are kept and nothing is cleared.
            if (!_loadFromMemory)
            {
                // Clearing the cache makes later Gets query again and makes the next dictionary
                // read run a full preload.
                _dictionary.Clear();
                // Set back to false so the dictionary getter loads the whole table again on its
                // next access.
                _preloaded = false;
                // Dropping the remembered misses lets keys that were absent before be queried
                // again, for example after the database contents change.
                _notFounds = null;
            }
        }


        /// <summary>
        /// Reads every row from the select-all query and adds any card_id not already cached, then
        /// marks the cache as complete.
        /// </summary>
        private void _ForcePreloadAllEntries()
        {

            // The select-all query is disposed when the using block ends, unlike the prepared
            // select-one query, which is kept and Reset for reuse.
            using (Query query = _db.GetSelectAllQuery_AiDeckRoyalMiddle())
            {
                // Steps through rows until Step returns false; an empty table leaves the
                // dictionary unchanged but still marks it preloaded.
                while (query.Step())
                {
                    
                                int _card_id;                    bool _tag1_condIsNull;
                                string _card_name;                    string _tag1_cond;
                                int _card_num;                    bool _tag2_typeIsNull;
                                bool _battleBonusIsNull;                    string _tag2_type;
                                string _battleBonus;                    bool _tag2_argIsNull;
                                bool _playBonusIsNull;                    string _tag2_arg;
                                string _playBonus;                    bool _tag2_condIsNull;
                                bool _priorityIsNull;                    string _tag2_cond;
                                string _priority;                    bool _tag3_typeIsNull;
                                bool _tag1_typeIsNull;                    string _tag3_type;
                                string _tag1_type;                    bool _tag3_argIsNull;
                                bool _tag1_argIsNull;                    string _tag3_arg;
                                string _tag1_arg;                    bool _tag3_condIsNull;
                                                                    string _tag3_cond;
                                                                    bool _noteIsNull;
                                                                    string _note;
                                

                                // Here column 0 is card_id, so every other column sits one index
                                // higher than in _SelectOne; for example, card_num is column 2
                                // here but column 1 there.
                                _card_id = query.GetInt(0);
                                _card_name = query.GetText(1);
                                _card_num = query.GetInt(2);
                                // Each nullable text column is read as an IsNull flag plus its
                                // text, in the same pairs that the record constructor expects.
                                _battleBonusIsNull = query.IsNull(3);
                                _battleBonus = query.GetText(3);
                                _playBonusIsNull = query.IsNull(4);
                                _playBonus = query.GetText(4);
                                _priorityIsNull = query.IsNull(5);
                                _priority = query.GetText(5);
                                _tag1_typeIsNull = query.IsNull(6);
                                _tag1_type = query.GetText(6);
                                _tag1_argIsNull = query.IsNull(7);
                                _tag1_arg = query.GetText(7);
                                _tag1_condIsNull = query.IsNull(8);
                                _tag1_cond = query.GetText(8);
                                _tag2_typeIsNull = query.IsNull(9);
                                _tag2_type = query.GetText(9);
                                _tag2_argIsNull = query.IsNull(10);
                                _tag2_arg = query.GetText(10);
                                _tag2_condIsNull = query.IsNull(11);
                                _tag2_cond = query.GetText(11);
                                _tag3_typeIsNull = query.IsNull(12);
                                _tag3_type = query.GetText(12);
                                _tag3_argIsNull = query.IsNull(13);
                                _tag3_arg = query.GetText(13);
                                _tag3_condIsNull = query.IsNull(14);
                                _tag3_cond = query.GetText(14);
                                _noteIsNull = query.IsNull(15);
                                _note = query.GetText(15);
                                
                    
                        // The dictionary key is the raw column value before it is stored in the
                        // record's ObscuredInt field.
                        int key0 = _card_id;
                        

                    // The record is built for every row, even one whose key is already cached, and
                    // is dropped by the check below if so.
                    AiDeckRoyalMiddle p = new AiDeckRoyalMiddle(
                        _card_id
                                                , _card_name
                                                , _card_num
                                                , _battleBonusIsNull
                                                , _battleBonus
                                                , _playBonusIsNull
                                                , _playBonus
                                                , _priorityIsNull
                                                , _priority
                                                , _tag1_typeIsNull
                                                , _tag1_type
                                                , _tag1_argIsNull
                                                , _tag1_arg
                                                , _tag1_condIsNull
                                                , _tag1_cond
                                                , _tag2_typeIsNull
                                                , _tag2_type
                                                , _tag2_argIsNull
                                                , _tag2_arg
                                                , _tag2_condIsNull
                                                , _tag2_cond
                                                , _tag3_typeIsNull
                                                , _tag3_type
                                                , _tag3_argIsNull
                                                , _tag3_arg
                                                , _tag3_condIsNull
                                                , _tag3_cond
                                                , _noteIsNull
                                                , _note
                                        );

                    // add if not exists
                    if (!_dictionary.ContainsKey(key0)) {
                                                
                        // Adding only when absent keeps records Get cached earlier, so references
                        // already handed out stay the same objects the dictionary holds; the first
                        // occurrence wins if the query returns a card_id twice.
                        _dictionary.Add(key0, p);
                    
                    }

                }
            }
            // Set after the loop finishes, so an exception thrown during the read leaves
            // _preloaded false and the next dictionary access tries the full load again.
            _preloaded = true;
        }
        
        /// <summary>
        /// One table row. Each value is held in an ObscuredInt or ObscuredString field from
        /// CodeStage.AntiCheat and exposed through a get-only property, and each optional text
        /// column is paired with an IsNull flag.
        /// </summary>
        public class AiDeckRoyalMiddle {
            
                                /// <summary>
                                /// The properties have getters only, so after construction a
                                /// record's values cannot be changed through its public API; only
                                /// subclasses can reach these protected fields.
                                /// </summary>
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id
                                {
                                        get { return _card_id; }
                                }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _card_name;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString card_name
                                {
                                        get { return _card_name; }
                                }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_num;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_num
                                {
                                        get { return _card_num; }
                                }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _battleBonus;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString battleBonus
                                {
                                        get { return _battleBonus; }
                                }
                                /// <summary>
                                /// Each IsNull flag has a private setter and is assigned only in
                                /// the two constructors, always next to the value it describes.
                                /// </summary>
                                public bool battleBonusIsNull { get; private set; }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _playBonus;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString playBonus
                                {
                                        get { return _playBonus; }
                                }
                                public bool playBonusIsNull { get; private set; }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _priority;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString priority
                                {
                                        get { return _priority; }
                                }
                                public bool priorityIsNull { get; private set; }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag1_type;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_type
                                {
                                        get { return _tag1_type; }
                                }
                                public bool tag1_typeIsNull { get; private set; }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag1_arg;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_arg
                                {
                                        get { return _tag1_arg; }
                                }
                                public bool tag1_argIsNull { get; private set; }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag1_cond;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_cond
                                {
                                        get { return _tag1_cond; }
                                }
                                public bool tag1_condIsNull { get; private set; }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag2_type;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_type
                                {
                                        get { return _tag2_type; }
                                }
                                public bool tag2_typeIsNull { get; private set; }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag2_arg;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_arg
                                {
                                        get { return _tag2_arg; }
                                }
                                public bool tag2_argIsNull { get; private set; }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag2_cond;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_cond
                                {
                                        get { return _tag2_cond; }
                                }
                                public bool tag2_condIsNull { get; private set; }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag3_type;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_type
                                {
                                        get { return _tag3_type; }
                                }
                                public bool tag3_typeIsNull { get; private set; }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag3_arg;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_arg
                                {
                                        get { return _tag3_arg; }
                                }
                                public bool tag3_argIsNull { get; private set; }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag3_cond;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_cond
                                {
                                        get { return _tag3_cond; }
                                }
                                public bool tag3_condIsNull { get; private set; }
                                protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _note;
                                public CodeStage.AntiCheat.ObscuredTypes.ObscuredString note
                                {
                                        get { return _note; }
                                }
                                public bool noteIsNull { get; private set; }
                        
                /// <summary>
                /// Builds a record from one row of strings in table column order, starting with
                /// card_id at index 0 and ending with note at index 15.
                /// </summary>
                public AiDeckRoyalMiddle(string[] record) {
                    
                                // int.Parse throws FormatException for non-numeric text, including
                                // an empty cell, so card_id and card_num must always be present in
                                // the row.
                                _card_id = int.Parse(record[0]);

                                // card_name has no null flag, so an empty cell is stored as an
                                // empty name with nothing to mark it missing.
                                _card_name = record[1];

                                _card_num = int.Parse(record[2]);

                                // In this constructor an empty string stands for NULL. For
                                // example, record[3] = "" gives battleBonusIsNull true and
                                // battleBonus "", while "5" gives false and "5".
                                battleBonusIsNull =(record[3] == string.Empty);
                                _battleBonus = record[3];

                                // The same empty-string rule applies to every remaining optional
                                // column, through note at index 15.
                                playBonusIsNull =(record[4] == string.Empty);
                                _playBonus = record[4];

                                priorityIsNull =(record[5] == string.Empty);
                                _priority = record[5];

                                tag1_typeIsNull =(record[6] == string.Empty);
                                _tag1_type = record[6];

                                tag1_argIsNull =(record[7] == string.Empty);
                                _tag1_arg = record[7];

                                tag1_condIsNull =(record[8] == string.Empty);
                                _tag1_cond = record[8];

                                tag2_typeIsNull =(record[9] == string.Empty);
                                _tag2_type = record[9];

                                tag2_argIsNull =(record[10] == string.Empty);
                                _tag2_arg = record[10];

                                tag2_condIsNull =(record[11] == string.Empty);
                                _tag2_cond = record[11];

                                tag3_typeIsNull =(record[12] == string.Empty);
                                _tag3_type = record[12];

                                tag3_argIsNull =(record[13] == string.Empty);
                                _tag3_arg = record[13];

                                tag3_condIsNull =(record[14] == string.Empty);
                                _tag3_cond = record[14];

                                noteIsNull =(record[15] == string.Empty);
                                // Every optional value is stored as given even when its flag is
                                // true, so callers should check the IsNull flag rather than the
                                // text.
                                _note = record[15];

                }

                /// <summary>
                /// Field-by-field constructor used by the query readers. With no arguments it gives
                /// card_id 0, an empty name, card_num 0, and every optional column flagged null
                /// with empty text.
                /// </summary>
                public AiDeckRoyalMiddle(
                        int card_id = 0
                                                , string card_name = ""
                                                , int card_num = 0
                                                , 
                                                bool battleBonusIsNull = true, string battleBonus = ""
                                                , 
                                                bool playBonusIsNull = true, string playBonus = ""
                                                , 
                                                bool priorityIsNull = true, string priority = ""
                                                , 
                                                bool tag1_typeIsNull = true, string tag1_type = ""
                                                , 
                                                bool tag1_argIsNull = true, string tag1_arg = ""
                                                , 
                                                bool tag1_condIsNull = true, string tag1_cond = ""
                                                , 
                                                bool tag2_typeIsNull = true, string tag2_type = ""
                                                , 
                                                bool tag2_argIsNull = true, string tag2_arg = ""
                                                , 
                                                bool tag2_condIsNull = true, string tag2_cond = ""
                                                , 
                                                bool tag3_typeIsNull = true, string tag3_type = ""
                                                , 
                                                bool tag3_argIsNull = true, string tag3_arg = ""
                                                , 
                                                bool tag3_condIsNull = true, string tag3_cond = ""
                                                , 
                                                bool noteIsNull = true, string note = ""
                                                ) {
                        
                                // The int argument is stored in an ObscuredInt field and read back
                                // through the card_id property.
                                _card_id = card_id;
                                

                                _card_name = card_name;
                                

                                _card_num = card_num;
                                

                                                                    // The flag and the value are taken as given and
                                                                    // stored separately; nothing checks them against
                                                                    // each other, so a caller may pass false together
                                                                    // with an empty string.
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
                                                                    

                                                                    // note is the last pair, matching index 15 of the
                                                                    // string-array constructor and the last column of
                                                                    // both queries.
                                                                    this.noteIsNull = noteIsNull;
                                                                    _note = note;
                                                                    
                }
                
        }

    } // end class MasterAiDeckRoyalMiddle

} // end namespace Wizard
