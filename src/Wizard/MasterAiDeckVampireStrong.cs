/*
 * Holds rows of an AI deck table keyed by card id, each row being a card entry with a count, bonus
 * and priority strings, and three groups of tag type, argument and condition strings, all kept in
 * anti-cheat obscured types. The constructor picks one of two modes. In database mode, Get reads
 * single rows lazily through a prepared SQLite query and caches them. In list mode, every row is
 * filled at once from an in-memory list of string rows. The dictionary property forces a full load
 * when the cache is not yet marked complete, merging with rows Get already cached. Misses are
 * remembered in a negative set so a missing key is queried only once until Unload clears the
 * caches.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Wizard
{
    public class MasterAiDeckVampireStrong : AbstractMasterData
    {
        /// <summary>
        /// Table name constant for this master data; the queries themselves are obtained from the
        /// database object rather than built from this name.
        /// </summary>
        public const string TABLE_NAME = "ai_deck_vampire_Strong";

        /// <summary>
        /// One immutable row. Every value sits in an obscured field and is exposed only through
        /// read-only getters, with a separate flag per optional column telling whether the source
        /// held no value.
        /// </summary>
        public class AiDeckVampireStrong
        {
            protected ObscuredInt     _card_id;
            protected ObscuredString  _card_name;
            protected ObscuredInt     _card_num;
            protected ObscuredString  _battleBonus;
            /// <summary>
            /// True when the column was an empty string in a string record, or SQL NULL in a query
            /// result. The paired string is still stored, and is then empty or whatever GetText
            /// returned, so callers should test the flag rather than the string.
            /// </summary>
            public bool         battleBonusIsNull { get; private set; }
            protected ObscuredString  _playBonus;
            public bool         playBonusIsNull { get; private set; }
            protected ObscuredString  _priority;
            public bool         priorityIsNull { get; private set; }
            protected ObscuredString  _tag1_type;
            public bool         tag1_typeIsNull { get; private set; }
            protected ObscuredString  _tag1_arg;
            public bool         tag1_argIsNull { get; private set; }
            protected ObscuredString  _tag1_cond;
            public bool         tag1_condIsNull { get; private set; }
            protected ObscuredString  _tag2_type;
            public bool         tag2_typeIsNull { get; private set; }
            protected ObscuredString  _tag2_arg;
            public bool         tag2_argIsNull { get; private set; }
            protected ObscuredString  _tag2_cond;
            public bool         tag2_condIsNull { get; private set; }
            protected ObscuredString  _tag3_type;
            public bool         tag3_typeIsNull { get; private set; }
            protected ObscuredString  _tag3_arg;
            public bool         tag3_argIsNull { get; private set; }
            protected ObscuredString  _tag3_cond;
            public bool         tag3_condIsNull { get; private set; }
            protected ObscuredString  _note;
            public bool         noteIsNull { get; private set; }

            /// <summary>
            /// Builds a row from one record of 16 strings in column order: id, name, count, then
            /// the optional columns. A record shorter than 16 throws IndexOutOfRangeException, and
            /// non-numeric id or count text makes int.Parse throw FormatException. Here an empty
            /// string is what counts as null, so an optional column loaded this way can never be
            /// both present and empty.
            /// </summary>
            public AiDeckVampireStrong( string[] record )
            {
                // Columns 0 and 2 are the only numeric ones; they are parsed with int.Parse under
                // the current culture's rules.
                _card_id                 = (ObscuredInt)int.Parse( record[ 0 ] );
                _card_name               = (ObscuredString)record[ 1 ];
                _card_num                = (ObscuredInt)int.Parse( record[ 2 ] );
                    battleBonusIsNull                 = ( record[ 3 ] == string.Empty );
                _battleBonus             = (ObscuredString)record[ 3 ];
                    playBonusIsNull                 = ( record[ 4 ] == string.Empty );
                _playBonus               = (ObscuredString)record[ 4 ];
                    priorityIsNull                 = ( record[ 5 ] == string.Empty );
                _priority                = (ObscuredString)record[ 5 ];
                    tag1_typeIsNull                 = ( record[ 6 ] == string.Empty );
                _tag1_type               = (ObscuredString)record[ 6 ];
                    tag1_argIsNull                 = ( record[ 7 ] == string.Empty );
                _tag1_arg                = (ObscuredString)record[ 7 ];
                    tag1_condIsNull                 = ( record[ 8 ] == string.Empty );
                _tag1_cond               = (ObscuredString)record[ 8 ];
                    tag2_typeIsNull                 = ( record[ 9 ] == string.Empty );
                _tag2_type               = (ObscuredString)record[ 9 ];
                    tag2_argIsNull                 = ( record[ 10 ] == string.Empty );
                _tag2_arg                = (ObscuredString)record[ 10 ];
                    tag2_condIsNull                 = ( record[ 11 ] == string.Empty );
                _tag2_cond               = (ObscuredString)record[ 11 ];
                    tag3_typeIsNull                 = ( record[ 12 ] == string.Empty );
                _tag3_type               = (ObscuredString)record[ 12 ];
                    tag3_argIsNull                 = ( record[ 13 ] == string.Empty );
                _tag3_arg                = (ObscuredString)record[ 13 ];
                    tag3_condIsNull                 = ( record[ 14 ] == string.Empty );
                _tag3_cond               = (ObscuredString)record[ 14 ];
                    noteIsNull                 = ( record[ 15 ] == string.Empty );
                _note                    = (ObscuredString)record[ 15 ];
            }

            /// <summary>
            /// Builds a row from values already read, as both SQLite paths do. Every default marks
            /// its optional column as null with an empty string, so new AiDeckVampireStrong()
            /// yields id 0, count 0 and all optional columns null. The flags are taken as given and
            /// are not checked against the strings.
            /// </summary>
            public AiDeckVampireStrong(
                int          card_id = 0
                , string     card_name = ""
                , int        card_num = 0
                , bool       battleBonusIsNull = true
                , string     battleBonus = ""
                , bool       playBonusIsNull = true
                , string     playBonus = ""
                , bool       priorityIsNull = true
                , string     priority = ""
                , bool       tag1_typeIsNull = true
                , string     tag1_type = ""
                , bool       tag1_argIsNull = true
                , string     tag1_arg = ""
                , bool       tag1_condIsNull = true
                , string     tag1_cond = ""
                , bool       tag2_typeIsNull = true
                , string     tag2_type = ""
                , bool       tag2_argIsNull = true
                , string     tag2_arg = ""
                , bool       tag2_condIsNull = true
                , string     tag2_cond = ""
                , bool       tag3_typeIsNull = true
                , string     tag3_type = ""
                , bool       tag3_argIsNull = true
                , string     tag3_arg = ""
                , bool       tag3_condIsNull = true
                , string     tag3_cond = ""
                , bool       noteIsNull = true
                , string     note = ""
                )
            {
                _card_id                 = (ObscuredInt)card_id;
                _card_name               = (ObscuredString)card_name;
                _card_num                = (ObscuredInt)card_num;
                this.battleBonusIsNull   = battleBonusIsNull;
                _battleBonus             = (ObscuredString)battleBonus;
                this.playBonusIsNull     = playBonusIsNull;
                _playBonus               = (ObscuredString)playBonus;
                this.priorityIsNull      = priorityIsNull;
                _priority                = (ObscuredString)priority;
                this.tag1_typeIsNull      = tag1_typeIsNull;
                _tag1_type                = (ObscuredString)tag1_type;
                this.tag1_argIsNull      = tag1_argIsNull;
                _tag1_arg                = (ObscuredString)tag1_arg;
                this.tag1_condIsNull     = tag1_condIsNull;
                _tag1_cond               = (ObscuredString)tag1_cond;
                this.tag2_typeIsNull      = tag2_typeIsNull;
                _tag2_type                = (ObscuredString)tag2_type;
                this.tag2_argIsNull      = tag2_argIsNull;
                _tag2_arg                = (ObscuredString)tag2_arg;
                this.tag2_condIsNull     = tag2_condIsNull;
                _tag2_cond               = (ObscuredString)tag2_cond;
                this.tag3_typeIsNull      = tag3_typeIsNull;
                _tag3_type                = (ObscuredString)tag3_type;
                this.tag3_argIsNull      = tag3_argIsNull;
                _tag3_arg                = (ObscuredString)tag3_arg;
                this.tag3_condIsNull     = tag3_condIsNull;
                _tag3_cond               = (ObscuredString)tag3_cond;
                this.noteIsNull          = noteIsNull;
                _note                    = (ObscuredString)note;
            }

            /// <summary>
            /// The getters return the obscured wrappers, not plain values; assigning one to int or
            /// string decrypts it through the library's implicit conversion, as the key lines in
            /// this class do.
            /// </summary>
            public ObscuredInt     card_id { get { return _card_id; } }
            public ObscuredString  card_name { get { return _card_name; } }
            public ObscuredInt     card_num { get { return _card_num; } }
            public ObscuredString  battleBonus { get { return _battleBonus; } }
            public ObscuredString  playBonus { get { return _playBonus; } }
            public ObscuredString  priority { get { return _priority; } }
            public ObscuredString  tag1_type { get { return _tag1_type; } }
            public ObscuredString  tag1_arg { get { return _tag1_arg; } }
            public ObscuredString  tag1_cond { get { return _tag1_cond; } }
            public ObscuredString  tag2_type { get { return _tag2_type; } }
            public ObscuredString  tag2_arg { get { return _tag2_arg; } }
            public ObscuredString  tag2_cond { get { return _tag2_cond; } }
            public ObscuredString  tag3_type { get { return _tag3_type; } }
            public ObscuredString  tag3_arg { get { return _tag3_arg; } }
            public ObscuredString  tag3_cond { get { return _tag3_cond; } }
            public ObscuredString  note { get { return _note; } }
        }

        /// <summary>
        /// Source for lazy lookups; it is null in list mode, which Get treats as having no database
        /// to fall back on.
        /// </summary>
        private MasterAiDatabase _db;
        /// <summary>
        /// Set only by the list constructor. It keeps Unload from discarding data that cannot be
        /// re-read, and it picks the log level for misses in Get.
        /// </summary>
        private bool _loadFromMemory;
        /// <summary>
        /// True once the dictionary holds every row, so the dictionary property can skip the full
        /// load.
        /// </summary>
        private bool _preloaded;
        /// <summary>
        /// Keys a database query already failed to find; the set is created on the first miss and
        /// dropped by Unload.
        /// </summary>
        private HashSet<int> _notFounds;
        /// <summary>
        /// Cache of rows by card id, filled either all at once or one key at a time by Get.
        /// </summary>
        private Dictionary<int, AiDeckVampireStrong> _dictionary;

        /// <summary>
        /// Database mode starts with an empty cache and nothing marked loaded; rows arrive through
        /// Get or the dictionary property.
        /// </summary>
        public MasterAiDeckVampireStrong( MasterAiDatabase db )
            : base( db )
        {
            _dictionary = new Dictionary<int, AiDeckVampireStrong> ();
            _db = db;
        }

        /// <summary>
        /// List mode: each element of list must itself be an ArrayList of strings, and ToArray with
        /// typeof(string) throws InvalidCastException if any element is not a string. Rows are
        /// keyed by their parsed card id, and Add throws ArgumentException on a repeated id, so the
        /// list must hold unique ids. With no database the contents are final and are marked fully
        /// loaded.
        /// </summary>
        public MasterAiDeckVampireStrong( System.Collections.ArrayList list )
            : base( list )
        {
            _dictionary = new Dictionary<int, AiDeckVampireStrong> ( list.Count );
            for ( int i = 0, max = list.Count; i < max; i++ ) {
                AiDeckVampireStrong item = new AiDeckVampireStrong ( (string[])( (System.Collections.ArrayList)( list[ i ] ) ).ToArray ( typeof( string ) ) );
                int key = item.card_id;
                _dictionary.Add ( key, item );
            }
            _loadFromMemory = true;
            _preloaded = true;
        }

        /// <summary>
        /// Returns the whole cache, first loading every row from the database when the cache is not
        /// complete. The first access in database mode therefore runs a full-table query. Later
        /// accesses return the same dictionary instance, so changes a caller makes to it are also
        /// seen by Get.
        /// </summary>
        public Dictionary<int, AiDeckVampireStrong> dictionary {
            get {
                if ( !_preloaded ) {
                    Debug.Log ( "implicit preload with use of cache dictionary." );
                    _ForcePreloadAllEntries ();
                }
                return _dictionary;
            }
        }

        /// <summary>
        /// Looks up one row by card id, returning null when none exists. Example in database mode:
        /// Get(5) misses the cache, runs _SelectOne(5) and stores the row, so a second Get(5) is a
        /// plain dictionary hit. If the row is absent, the first call queries and records 5 in the
        /// negative set; a second call finds 5 there and returns null without querying or logging.
        /// </summary>
        public AiDeckVampireStrong Get( int card_id )
        {
            int key = card_id;
            AiDeckVampireStrong result;
            // TryGetValue sets result to null on a miss, which is what the branch for an
            // already-recorded miss ends up returning.
            if ( !_dictionary.TryGetValue ( key, out result ) ) {
                // Without a database a miss is final. In list mode it is an ordinary missing key;
                // otherwise the database constructor was given null, and the error log reports
                // that.
                if ( _db == null ) {
                    result = null;
                    if ( _loadFromMemory ) {
                        Debug.Log ( string.Format ( "key {0} not found in MasterAiDeckVampireStrong", key ) );
                    } else {
                        Debug.LogError ( "database not initialized for MasterAiDeckVampireStrong" );
                    }
                } else if ( _notFounds == null || !_notFounds.Contains ( key ) ) {
                    // A null prepared query, a failed bind and an absent row all come back as null
                    // here, so each is recorded as a miss and not retried.
                    result = _SelectOne ( card_id );
                    if ( result == null ) {
                        // The negative set is created lazily, so it stays null until the first
                        // database miss.
                        if ( _notFounds == null ) {
                            _notFounds = new HashSet<int> ();
                        }
                        _notFounds.Add ( key );
                        Debug.Log ( string.Format ( "key {0} not found in MasterAiDeckVampireStrong", key ) );
                    } else {
                        // Only found rows are cached; a later full preload skips this key and
                        // keeps this same object.
                        _dictionary.Add ( key, result );
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one row via the database's prepared single-row query, binding card_id to parameter
        /// 1. That query's columns start at the name, so each column sits one index lower than in
        /// the full-table query, and the id comes from the argument instead. Returns null when the
        /// query cannot be obtained, the bind fails or no row matches; only the first matching row
        /// is read.
        /// </summary>
        private AiDeckVampireStrong _SelectOne( int card_id )
        {
            Sqlite3Plugin.PreparedQuery select = _db.GetSelectQuery_AiDeckVampireStrong ();
            if ( select == null ) {
                Debug.LogError ( "Fatal: failed to allocate prepared query for AiDeckVampireStrong" );
                return null;
            }
            if ( !select.BindInt( 1, card_id ) ) {
                return null;
            }
            AiDeckVampireStrong entry = null;
            // A false Step means no matching row, so entry stays null and only a log line marks
            // the miss before Get records the key as not found.
            if ( select.Step () ) {
                string  _card_name = select.GetText( 0 );
                int     _card_num = select.GetInt( 1 );
                bool    _battleBonusIsNull = select.IsNull( 2 );
                string  _battleBonus = select.GetText( 2 );
                bool    _playBonusIsNull = select.IsNull( 3 );
                string  _playBonus = select.GetText( 3 );
                bool    _priorityIsNull = select.IsNull( 4 );
                string  _priority = select.GetText( 4 );
                bool    _tag1_typeIsNull = select.IsNull( 5 );
                string  _tag1_type = select.GetText( 5 );
                bool    _tag1_argIsNull = select.IsNull( 6 );
                string  _tag1_arg = select.GetText( 6 );
                bool    _tag1_condIsNull = select.IsNull( 7 );
                string  _tag1_cond = select.GetText( 7 );
                bool    _tag2_typeIsNull = select.IsNull( 8 );
                string  _tag2_type = select.GetText( 8 );
                bool    _tag2_argIsNull = select.IsNull( 9 );
                string  _tag2_arg = select.GetText( 9 );
                bool    _tag2_condIsNull = select.IsNull( 10 );
                string  _tag2_cond = select.GetText( 10 );
                bool    _tag3_typeIsNull = select.IsNull( 11 );
                string  _tag3_type = select.GetText( 11 );
                bool    _tag3_argIsNull = select.IsNull( 12 );
                string  _tag3_arg = select.GetText( 12 );
                bool    _tag3_condIsNull = select.IsNull( 13 );
                string  _tag3_cond = select.GetText( 13 );
                bool    _noteIsNull = select.IsNull( 14 );
                string  _note = select.GetText( 14 );
                entry = new AiDeckVampireStrong(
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
                Debug.Log ( string.Format ( "Item not found: {0}", card_id ) );
            }
            // Reset returns the prepared statement to its start so it can be stepped again on the
            // next lookup.
            select.Reset ();
            return entry;
        }

        /// <summary>
        /// unload internal original datasource if can.
        /// </summary>
        public override void Unload()
        {
            // Only database mode can re-read its rows, so only then are the cache, the loaded flag
            // and the negative set cleared; the next Get or dictionary access reloads from the
            // database. In list mode this does nothing.
            if ( !_loadFromMemory ) {
                _dictionary.Clear ();
                _preloaded = false;
                _notFounds = null;
            }
        }

        /// <summary>
        /// apply to all query result as entries in internal dictionary.
        /// </summary>
        private void _ForcePreloadAllEntries()
        {
            // Full-table query in table column order with the id first; the using block disposes
            // it even if reading throws.
            using ( Sqlite3Plugin.Query query = _db.GetSelectAllQuery_AiDeckVampireStrong () ) {
                while ( query.Step () ) {
                    int     _card_id = query.GetInt( 0 );
                    string  _card_name = query.GetText( 1 );
                    int     _card_num = query.GetInt( 2 );
                    bool    _battleBonusIsNull = query.IsNull( 3 );
                    string  _battleBonus = query.GetText( 3 );
                    bool    _playBonusIsNull = query.IsNull( 4 );
                    string  _playBonus = query.GetText( 4 );
                    bool    _priorityIsNull = query.IsNull( 5 );
                    string  _priority = query.GetText( 5 );
                    bool    _tag1_typeIsNull = query.IsNull( 6 );
                    string  _tag1_type = query.GetText( 6 );
                    bool    _tag1_argIsNull = query.IsNull( 7 );
                    string  _tag1_arg = query.GetText( 7 );
                    bool    _tag1_condIsNull = query.IsNull( 8 );
                    string  _tag1_cond = query.GetText( 8 );
                    bool    _tag2_typeIsNull = query.IsNull( 9 );
                    string  _tag2_type = query.GetText( 9 );
                    bool    _tag2_argIsNull = query.IsNull( 10 );
                    string  _tag2_arg = query.GetText( 10 );
                    bool    _tag2_condIsNull = query.IsNull( 11 );
                    string  _tag2_cond = query.GetText( 11 );
                    bool    _tag3_typeIsNull = query.IsNull( 12 );
                    string  _tag3_type = query.GetText( 12 );
                    bool    _tag3_argIsNull = query.IsNull( 13 );
                    string  _tag3_arg = query.GetText( 13 );
                    bool    _tag3_condIsNull = query.IsNull( 14 );
                    string  _tag3_cond = query.GetText( 14 );
                    bool    _noteIsNull = query.IsNull( 15 );
                    string  _note = query.GetText( 15 );
                    AiDeckVampireStrong entry = new AiDeckVampireStrong(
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
                    int key = _card_id;
                    // Keys already cached by Get keep their existing object, so rows that callers
                    // hold stay the ones in the dictionary; when an id repeats in the results, the
                    // first row is kept.
                    if ( !_dictionary.ContainsKey ( key ) ) {
                        _dictionary.Add ( key, entry );
                    }
                }
            }
            // Set only after the loop completes. If a read throws, the flag stays false and the
            // next dictionary access runs the full load again, skipping rows already added.
            _preloaded = true;
        }
    }
}
