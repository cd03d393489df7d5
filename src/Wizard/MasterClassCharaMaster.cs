/*
 * Loads character-class records either from a prebuilt list of string rows or on demand from a
 * database, and keeps them in a dictionary keyed by id. Get looks in that dictionary first, then
 * runs a prepared single-row query, and remembers ids that returned no row so they are not queried
 * again. Reading the dictionary property before a full load runs a select-all query that adds
 * every row not yet cached. Unload empties the cache only in database mode, because a list-built
 * instance has no database to refill it from. Each record keeps its fields as obscured values,
 * with separate flags marking which text columns were null.
 */
#define USE_DBGSYS

using System;
using System.Collections;
using System.Collections.Generic;
using Sqlite3Plugin;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Wizard
{
    public class MasterClassCharaMaster : AbstractMasterData
    {
        public const string TABLE_NAME = "class_chara_master";

        private MasterCharaDatabase _db;
        /// <summary>
        /// True only for the list-built instance. Get uses it to log a missing key as an ordinary
        /// miss rather than as an uninitialized database.
        /// </summary>
        private bool _loadFromMemory;
        /// <summary>
        /// Set once every row is in _dictionary. The dictionary property uses it to decide whether
        /// a full select is needed, and Unload clears it.
        /// </summary>
        private bool _preloaded;
        /// <summary>
        /// Ids the database has already answered with no row. It is created on the first miss, so
        /// Get can return null for these ids without querying again.
        /// </summary>
        private HashSet<int> _notFounds;

        public MasterClassCharaMaster(MasterCharaDatabase db)
            : base(db)
        {
            _dictionary = new Dictionary<int, ClassCharaMaster>();
            _db = db;
        }
        /// <summary>
        /// Each list element is itself an ArrayList of strings in column order, parsed by the
        /// string[] record constructor. Dictionary.Add throws on a repeated id, so every row's id
        /// must be unique.
        /// </summary>
        public MasterClassCharaMaster(ArrayList list)
            : base(list)
        {
            this._dictionary = new Dictionary<int, ClassCharaMaster>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                var info = new ClassCharaMaster((string[])((ArrayList)list[i]).ToArray(typeof(string)));
                var key = (int)info.class_chara_id;
                this._dictionary.Add(key, info);
            }

            // Both flags are set because the list is the whole table: the dictionary property
            // never triggers a database load, and Unload keeps the entries.
            this._loadFromMemory = true;
            this._preloaded = true;
        }

        private Dictionary<int, ClassCharaMaster> _dictionary;
        /// <summary>
        /// In database mode the first read loads every row, so callers get the full table rather
        /// than only the ids fetched so far through Get.
        /// </summary>
        public Dictionary<int, ClassCharaMaster> dictionary
        {
            get
            {
                if (!_preloaded)
                {
                    Debug.Log(@"implicit preload with use of cache dictionary.");
                    _ForcePreloadAllEntries();
                }
                return _dictionary;
            }
        }

        /// <summary>
        /// Returns null for any miss. For example, the first Get(7) with no matching row queries
        /// the database and adds 7 to _notFounds; a second Get(7) returns null without querying or
        /// logging.
        /// </summary>
        public ClassCharaMaster Get(int class_chara_id)
        {
            ClassCharaMaster record;
            var key = class_chara_id;
            if (!_dictionary.TryGetValue(key, out record))
            {
                // With no database the dictionary is the only source, so a miss here is final.
                if (_db == null)
                {
                    record = null;
                    if (_loadFromMemory)
                    {
                        Debug.Log(string.Format(@"key {0} not found in MasterClassCharaMaster", key));
                    }
                    else
                    {
                        Debug.LogError(string.Format(@"database not initialized for MasterClassCharaMaster"));
                    }
                }
                else if (_notFounds == null || !_notFounds.Contains(key))
                {
                    record = _SelectOne(class_chara_id);
                    if (record == null)
                    {
                        if (_notFounds == null)
                        {
                            _notFounds = new HashSet<int>();
                        }
                        _notFounds.Add(key);
                        Debug.Log(string.Format(@"key {0} not found in MasterClassCharaMaster", key));
                    }
                    else
                    {
                        // Caching the hit means later calls for this id are served from the
                        // dictionary.
                        _dictionary.Add(key, record);
                    }
                }
            }
            return record;
        }
        /// <summary>
        /// The id is bound as parameter 1, so result columns 0 to 6 are the remaining fields in
        /// order. Returns null when the query cannot be obtained, binding fails, or no row matches.
        /// </summary>
        private ClassCharaMaster _SelectOne(int class_chara_id)
        {
            var query = _db.GetSelectQuery_ClassCharaMaster();
            if (query == null)
            {
                Debug.LogError("Fatal: failed to allocate prepared query for ClassCharaMaster");
                return null;
            }

            if (!query.BindInt(1, class_chara_id))
            {
                return null;
            }

            ClassCharaMaster record = null;
            // Only the first result row is read. Any further rows for the same id are ignored.
            if (query.Step())
            {
                var class_chara_nameIsNull = query.IsNull(0);
                var class_chara_name = query.GetText(0);
                var descriptionIsNull = query.IsNull(1);
                var description = query.GetText(1);
                var pathIsNull = query.IsNull(2);
                var path = query.GetText(2);
                var clan = query.GetInt(3);
                var clan_nameIsNull = query.IsNull(4);
                var clan_name = query.GetText(4);
                var char_type = query.GetInt(5);
                // The record is usable only when the column is exactly 1. Any other value, such as
                // 2, reads as false.
                var is_usable = (query.GetInt(6) == 1);
                record = new ClassCharaMaster(class_chara_id, class_chara_nameIsNull, class_chara_name, descriptionIsNull, description, pathIsNull, path, clan, clan_nameIsNull, clan_name, char_type, is_usable);
            }
            else
            {
                Debug.Log(string.Format("Item not found: {0}", class_chara_id));
            }
            // Resetting returns the prepared query to a state where the next call can bind and
            // step it again.
            query.Reset();
            return record;
        }

        public override void Unload()
        {
            if (!this._loadFromMemory)
            {
                _dictionary.Clear();
                _preloaded = false;
                _notFounds = null;
            }
        }

        /// <summary>
        /// Column indices are one higher than in _SelectOne because this query returns the id
        /// first.
        /// </summary>
        private void _ForcePreloadAllEntries()
        {
            using (var q = _db.GetSelectAllQuery_ClassCharaMaster())
            {
                while (q.Step())
                {
                    var class_chara_id = q.GetInt(0);
                    var class_chara_nameIsNull = q.IsNull(1);
                    var class_chara_name = q.GetText(1);
                    var descriptionIsNull = q.IsNull(2);
                    var description = q.GetText(2);
                    var pathIsNull = q.IsNull(3);
                    var path = q.GetText(3);
                    var clan = q.GetInt(4);
                    var clan_nameIsNull = q.IsNull(5);
                    var clan_name = q.GetText(5);
                    var char_type = q.GetInt(6);
                    var is_usable = (q.GetInt(7) == 1);
                    var key = class_chara_id;
                    var record = new ClassCharaMaster(class_chara_id, class_chara_nameIsNull, class_chara_name, descriptionIsNull, description, pathIsNull, path, clan, clan_nameIsNull, clan_name, char_type, is_usable);
                    // Entries already cached by Get are kept, so records handed out earlier stay
                    // the same objects.
                    if (!_dictionary.ContainsKey(key))
                    {
                        _dictionary.Add(key, record);
                    }
                }
            }
            // Set only after the whole loop, so the dictionary property will not load again until
            // Unload clears the flag.
            _preloaded = true;
        }


        public class ClassCharaMaster
        {
            protected ObscuredInt _class_chara_id;
            protected ObscuredString _class_chara_name;
            protected ObscuredString _description;
            protected ObscuredString _path;
            protected ObscuredInt _clan;
            protected ObscuredString _clan_name;
            protected ObscuredInt _char_type;
            protected ObscuredBool _is_usable;

            /// <summary>
            /// An empty string in a text column is treated as null. The numeric columns use
            /// int.Parse, which throws on empty or non-numeric text.
            /// </summary>
            public ClassCharaMaster(string[] record)
            {
                _class_chara_id = ((int.Parse(record[0])));
                class_chara_nameIsNull = (record[1] == string.Empty);
                _class_chara_name = (record[1]);
                descriptionIsNull = (record[2] == string.Empty);
                _description = (record[2]);
                pathIsNull = (record[3] == string.Empty);
                _path = (record[3]);
                _clan = ((int.Parse(record[4])));
                clan_nameIsNull = (record[5] == string.Empty);
                _clan_name = (record[5]);
                _char_type = ((int.Parse(record[6])));
                // Only the text "1" gives true. "0" or any other number gives false.
                _is_usable = ((int.Parse(record[7])) == 1);
            }

            /// <summary>
            /// With no arguments this builds an empty record: id 0, all text flagged null, and not
            /// usable.
            /// </summary>
            public ClassCharaMaster(int class_chara_id = 0, bool class_chara_nameIsNull = true, string class_chara_name = "", bool descriptionIsNull = true, string description = "", bool pathIsNull = true, string path = "", int clan = 0, bool clan_nameIsNull = true, string clan_name = "", int char_type = 0, bool is_usable = false)
            {
                _class_chara_id = (class_chara_id);
                this.class_chara_nameIsNull = (class_chara_nameIsNull);
                _class_chara_name = (class_chara_name);
                this.descriptionIsNull = (descriptionIsNull);
                _description = (description);
                this.pathIsNull = (pathIsNull);
                _path = (path);
                _clan = (clan);
                this.clan_nameIsNull = (clan_nameIsNull);
                _clan_name = (clan_name);
                _char_type = (char_type);
                _is_usable = (is_usable);
            }

            public ObscuredInt class_chara_id
            {
                get { return _class_chara_id; }
            }
            public ObscuredString class_chara_name
            {
                get { return _class_chara_name; }
            }
            /// <summary>
            /// Tells a null column apart from stored text. In list mode a null shows up in
            /// class_chara_name as an empty string, so callers should check this flag first.
            /// </summary>
            public bool class_chara_nameIsNull { get; private set; }
            public ObscuredString description
            {
                get { return _description; }
            }
            public bool descriptionIsNull { get; private set; }
            public ObscuredString path
            {
                get { return _path; }
            }
            public bool pathIsNull { get; private set; }
            public ObscuredInt clan
            {
                get { return _clan; }
            }
            public ObscuredString clan_name
            {
                get { return _clan_name; }
            }
            public bool clan_nameIsNull { get; private set; }
            public ObscuredInt char_type
            {
                get { return _char_type; }
            }
            public ObscuredBool is_usable
            {
                get { return _is_usable; }
            }
        }
    }
}
