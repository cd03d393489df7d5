/*
 * Caches emote master rows keyed by class character id. The cache is filled either all at once
 * from an in-memory list of string rows or lazily from an SQLite database. Get checks the
 * dictionary first, then a set of keys already known to be missing, then runs a one-row query,
 * caching a hit or recording a miss. The first read of the dictionary property loads every
 * database row and keeps any records Get already cached. Unload empties both caches only for
 * database-backed instances. Each row is an Emotemaster holding an id plus an emote name, a text
 * id and a vo id for each of eight emotes.
 */
using UnityEngine;
namespace Wizard {
    using CodeStage.AntiCheat.ObscuredTypes;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class MasterEmotemaster : AbstractMasterData
    {
        public const string TABLE_NAME = "emotemaster";

        /// <summary>
        /// Stays null for instances built from a list, and Get takes that null to mean it can only
        /// answer from the dictionary.
        /// </summary>
        private MasterCharaDatabase _db;

        /// <summary>
        /// Set only by the list constructor. It stops Unload from discarding data that has no
        /// database to reload from, and it chooses between the plain not-found log and the error
        /// log in Get.
        /// </summary>
        private bool _loadFromMemory;

        /// <summary>
        /// preload <see cref="_dictionary"/> のすべての要素が書き込まれているかどうか
        /// </summary>
        private bool _preloaded;

        /// <summary>
        /// 検索に失敗したキーの集合。<see cref="_dictionary"/> s のキーと被らない。
        /// </summary>
        private HashSet<int> _notFounds;

        /// <summary>
        /// Holds every record read so far: Get adds one key at a time and _ForcePreloadAllEntries
        /// adds the rest, so after a preload it holds every row the select-all query returned.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, Emotemaster> _dictionary;
        public Dictionary<int, Emotemaster> dictionary
        {
            get
            {
                // The first read on a database-backed instance, and the first read after Unload,
                // scans the whole table before returning, so this property can cost a full read
                // where Get costs one row query.
                if (!_preloaded)
                {
                    Debug.Log("implicit preload with use of cache dictionary.");
                    _ForcePreloadAllEntries();
                }

                return this._dictionary;
            }
        }

        public MasterEmotemaster(MasterCharaDatabase db) : base(db)
        {
            // Starts empty with _preloaded false, so nothing is read from the database until Get
            // or the dictionary property asks for it.
            _dictionary = new Dictionary<int, Emotemaster>();
            _db = db;
        }

        public MasterEmotemaster(ArrayList list) : base(list)
        {
            _dictionary = new Dictionary<int, Emotemaster>(list.Count);
            // Each list element is itself an ArrayList of column strings converted to string[];
            // ToArray throws if any element is not a string.
            for (int i = 0, size = list.Count; i < size; ++i)
            {
                Emotemaster perseParam = new Emotemaster((string[])((ArrayList)list[i]).ToArray(typeof(string)));
                var key = perseParam.class_chara_id;
                // Dictionary.Add throws on a repeated id, so the list must hold each
                // class_chara_id once; the ObscuredInt key is converted to int to match the
                // dictionary's key type.
                _dictionary.Add(key, perseParam);
            }

            // Both flags go true because the list is the whole data set: the dictionary property
            // never scans, and Unload leaves these entries in place.
            _loadFromMemory = true;
            _preloaded = true;
        }

        // nullable
        /// <summary>
        /// 指定した class_chara_id からパラメータを取得する。
        /// 必要になるまで読み込まず、載っていないデータの検索に失敗した時に読み込み直さない。
        /// それぞれの性質から、メモリ内のキャッシュとの差分があるなら、
        /// 起動時に DB と同期すべきで、定数に該当するパラメータを置くべきではない。
        /// </summary>
        /// <param name="class_chara_id"> 取得するデータのプライマリキー </param>
        /// <returns> 指定した class_chara_id に該当するパラメータを含むデータクラス、存在しないなら null </returns>
        public Emotemaster Get(int class_chara_id)
        {
            Emotemaster record;
            int key = class_chara_id;

            // Example on a database-backed instance: Get(100) misses the dictionary, _SelectOne
            // finds no row, and 100 goes into _notFounds. A second Get(100) returns null at the
            // _notFounds check without querying. When the row exists it is cached, and every later
            // call returns that same object.
            if (!_dictionary.TryGetValue(key, out record))
            {
                // With no database the dictionary is all there is. A miss on a list-backed
                // instance is an ordinary absent key, while a miss with neither list data nor a
                // database is logged as an error.
                if (_db == null)
                {
                    record = null;

                    if (_loadFromMemory)
                    {
                        Debug.Log(String.Format("key {0} not found in MasterEmotemaster", key));
                    }
                    else
                    {
                        Debug.LogError("database not initialized for MasterEmotemaster");
                    }

                    return record;
                }

                // Known misses return null at once (record is still null from the failed
                // TryGetValue), so an absent key is not queried again until Unload clears the set.
                if (_notFounds != null && _notFounds.Contains(key))
                {
                    return record;
                }

                // _SelectOne returns null for a missing row and also when the query cannot be
                // obtained or the id cannot be bound, so all three end up recorded in _notFounds.
                record = _SelectOne(class_chara_id);
                if (record == null)
                {
                    if (_notFounds == null)
                    {
                        // instantiate under nesting for performance on most of the cases
                        _notFounds = new HashSet<int>();
                    }
                    _notFounds.Add(key);

                    Debug.Log(String.Format("key {0} not found in MasterEmotemaster", key));

                    return record;
                }

                // _notFounds must not contain key
                _dictionary.Add(key, record);
            }

            // Returns the cached or freshly selected record; the same instance is handed out for
            // this key until Unload clears the dictionary.
            return record;
        }

        /// <summary>
        /// Reads at most one row for the bound id. The id is not read back from the result, so the
        /// greet emote name sits at column 0, one position earlier than in _ForcePreloadAllEntries,
        /// and the id passed in is reused for the record.
        /// </summary>
        private Emotemaster _SelectOne(int class_chara_id)
        {
            var query = _db.GetSelectQuery_Emotemaster();
            // A null query is logged as fatal and reported to Get as a missing row.
            if (query == null)
            {
                Debug.LogError("Fatal: failed to allocate prepared query for Emotemaster");
                return null;
            }

            // Parameter positions in SQLite binding start at 1, so this binds the first
            // placeholder; a failed bind returns null without stepping.
            if (!query.BindInt(1, class_chara_id))
            {
                return null;
            }

            Emotemaster record = null;

            // Only one Step is taken, so if the query matched several rows only the first would be
            // used.
            if (query.Step())
            {
                // Each field reads its IsNull flag and its text separately. An SQL NULL and an
                // empty string therefore stay distinct in the record, whereas the string[]
                // constructor derives both from an empty field.
                var _emote_name_greetIsNull = query.IsNull(0);
                var _emote_name_greet = query.GetText(0);
                var _text_id_greetIsNull = query.IsNull(1);
                var _text_id_greet = query.GetText(1);
                var _vo_id_greetIsNull = query.IsNull(2);
                var _vo_id_greet = query.GetText(2);
                var _emote_name_thankIsNull = query.IsNull(3);
                var _emote_name_thank = query.GetText(3);
                var _text_id_thankIsNull = query.IsNull(4);
                var _text_id_thank = query.GetText(4);
                var _vo_id_thankIsNull = query.IsNull(5);
                var _vo_id_thank = query.GetText(5);
                var _emote_name_apologyIsNull = query.IsNull(6);
                var _emote_name_apology = query.GetText(6);
                var _text_id_apologyIsNull = query.IsNull(7);
                var _text_id_apology = query.GetText(7);
                var _vo_id_apologyIsNull = query.IsNull(8);
                var _vo_id_apology = query.GetText(8);
                var _emote_name_praiseIsNull = query.IsNull(9);
                var _emote_name_praise = query.GetText(9);
                var _text_id_praiseIsNull = query.IsNull(10);
                var _text_id_praise = query.GetText(10);
                var _vo_id_praiseIsNull = query.IsNull(11);
                var _vo_id_praise = query.GetText(11);
                var _emote_name_surpriseIsNull = query.IsNull(12);
                var _emote_name_surprise = query.GetText(12);
                var _text_id_surpriseIsNull = query.IsNull(13);
                var _text_id_surprise = query.GetText(13);
                var _vo_id_surpriseIsNull = query.IsNull(14);
                var _vo_id_surprise = query.GetText(14);
                var _emote_name_confuseIsNull = query.IsNull(15);
                var _emote_name_confuse = query.GetText(15);
                var _text_id_confuseIsNull = query.IsNull(16);
                var _text_id_confuse = query.GetText(16);
                var _vo_id_confuseIsNull = query.IsNull(17);
                var _vo_id_confuse = query.GetText(17);
                var _emote_name_worryIsNull = query.IsNull(18);
                var _emote_name_worry = query.GetText(18);
                var _text_id_worryIsNull = query.IsNull(19);
                var _text_id_worry = query.GetText(19);
                var _vo_id_worryIsNull = query.IsNull(20);
                var _vo_id_worry = query.GetText(20);
                var _emote_name_provocationIsNull = query.IsNull(21);
                var _emote_name_provocation = query.GetText(21);
                var _text_id_provocationIsNull = query.IsNull(22);
                var _text_id_provocation = query.GetText(22);
                var _vo_id_provocationIsNull = query.IsNull(23);
                var _vo_id_provocation = query.GetText(23);
                // The record takes the id argument rather than a column value, followed by flag
                // and text pairs in the same order as the named constructor's parameters.
                record = new Emotemaster(
                    class_chara_id,
                    _emote_name_greetIsNull,
                    _emote_name_greet,
                    _text_id_greetIsNull,
                    _text_id_greet,
                    _vo_id_greetIsNull,
                    _vo_id_greet,
                    _emote_name_thankIsNull,
                    _emote_name_thank,
                    _text_id_thankIsNull,
                    _text_id_thank,
                    _vo_id_thankIsNull,
                    _vo_id_thank,
                    _emote_name_apologyIsNull,
                    _emote_name_apology,
                    _text_id_apologyIsNull,
                    _text_id_apology,
                    _vo_id_apologyIsNull,
                    _vo_id_apology,
                    _emote_name_praiseIsNull,
                    _emote_name_praise,
                    _text_id_praiseIsNull,
                    _text_id_praise,
                    _vo_id_praiseIsNull,
                    _vo_id_praise,
                    _emote_name_surpriseIsNull,
                    _emote_name_surprise,
                    _text_id_surpriseIsNull,
                    _text_id_surprise,
                    _vo_id_surpriseIsNull,
                    _vo_id_surprise,
                    _emote_name_confuseIsNull,
                    _emote_name_confuse,
                    _text_id_confuseIsNull,
                    _text_id_confuse,
                    _vo_id_confuseIsNull,
                    _vo_id_confuse,
                    _emote_name_worryIsNull,
                    _emote_name_worry,
                    _text_id_worryIsNull,
                    _text_id_worry,
                    _vo_id_worryIsNull,
                    _vo_id_worry,
                    _emote_name_provocationIsNull,
                    _emote_name_provocation,
                    _text_id_provocationIsNull,
                    _text_id_provocation,
                    _vo_id_provocationIsNull,
                    _vo_id_provocation
                );
            }
            else
            {
                // An empty result is logged here, and Get logs again when it records the miss.
                Debug.Log(String.Format("Item not found: {0}", class_chara_id));
            }

            // Reset lets the same prepared query be bound and stepped again on the next call;
            // unlike the select-all query, it is not disposed here.
            query.Reset();

            return record;
        }

        /// <summary>
        /// Clearing _notFounds along with the dictionary means a key that was missing earlier is
        /// queried afresh instead of staying null. List-backed instances skip all of this because
        /// their data cannot be reloaded.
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

        private void _ForcePreloadAllEntries()
        {
            // The using block disposes the select-all query after the scan. In each row, column 0
            // is the id and the 24 emote columns follow at 1 to 24.
            using (Sqlite3Plugin.Query query = _db.GetSelectAllQuery_Emotemaster())
            {
                while (query.Step())
                {
                    var _class_chara_id = query.GetInt(0);
                    var _emote_name_greetIsNull = query.IsNull(1);
                    var _emote_name_greet = query.GetText(1);
                    var _text_id_greetIsNull = query.IsNull(2);
                    var _text_id_greet = query.GetText(2);
                    var _vo_id_greetIsNull = query.IsNull(3);
                    var _vo_id_greet = query.GetText(3);
                    var _emote_name_thankIsNull = query.IsNull(4);
                    var _emote_name_thank = query.GetText(4);
                    var _text_id_thankIsNull = query.IsNull(5);
                    var _text_id_thank = query.GetText(5);
                    var _vo_id_thankIsNull = query.IsNull(6);
                    var _vo_id_thank = query.GetText(6);
                    var _emote_name_apologyIsNull = query.IsNull(7);
                    var _emote_name_apology = query.GetText(7);
                    var _text_id_apologyIsNull = query.IsNull(8);
                    var _text_id_apology = query.GetText(8);
                    var _vo_id_apologyIsNull = query.IsNull(9);
                    var _vo_id_apology = query.GetText(9);
                    var _emote_name_praiseIsNull = query.IsNull(10);
                    var _emote_name_praise = query.GetText(10);
                    var _text_id_praiseIsNull = query.IsNull(11);
                    var _text_id_praise = query.GetText(11);
                    var _vo_id_praiseIsNull = query.IsNull(12);
                    var _vo_id_praise = query.GetText(12);
                    var _emote_name_surpriseIsNull = query.IsNull(13);
                    var _emote_name_surprise = query.GetText(13);
                    var _text_id_surpriseIsNull = query.IsNull(14);
                    var _text_id_surprise = query.GetText(14);
                    var _vo_id_surpriseIsNull = query.IsNull(15);
                    var _vo_id_surprise = query.GetText(15);
                    var _emote_name_confuseIsNull = query.IsNull(16);
                    var _emote_name_confuse = query.GetText(16);
                    var _text_id_confuseIsNull = query.IsNull(17);
                    var _text_id_confuse = query.GetText(17);
                    var _vo_id_confuseIsNull = query.IsNull(18);
                    var _vo_id_confuse = query.GetText(18);
                    var _emote_name_worryIsNull = query.IsNull(19);
                    var _emote_name_worry = query.GetText(19);
                    var _text_id_worryIsNull = query.IsNull(20);
                    var _text_id_worry = query.GetText(20);
                    var _vo_id_worryIsNull = query.IsNull(21);
                    var _vo_id_worry = query.GetText(21);
                    var _emote_name_provocationIsNull = query.IsNull(22);
                    var _emote_name_provocation = query.GetText(22);
                    var _text_id_provocationIsNull = query.IsNull(23);
                    var _text_id_provocation = query.GetText(23);
                    var _vo_id_provocationIsNull = query.IsNull(24);
                    var _vo_id_provocation = query.GetText(24);

                    var key = _class_chara_id;
                    // Arguments are positional, so they must match the constructor's parameter
                    // order exactly; swapping two string columns would still compile but would mix
                    // up fields.
                    var Record = new Emotemaster(
                        _class_chara_id,
                        _emote_name_greetIsNull,
                        _emote_name_greet,
                        _text_id_greetIsNull,
                        _text_id_greet,
                        _vo_id_greetIsNull,
                        _vo_id_greet,
                        _emote_name_thankIsNull,
                        _emote_name_thank,
                        _text_id_thankIsNull,
                        _text_id_thank,
                        _vo_id_thankIsNull,
                        _vo_id_thank,
                        _emote_name_apologyIsNull,
                        _emote_name_apology,
                        _text_id_apologyIsNull,
                        _text_id_apology,
                        _vo_id_apologyIsNull,
                        _vo_id_apology,
                        _emote_name_praiseIsNull,
                        _emote_name_praise,
                        _text_id_praiseIsNull,
                        _text_id_praise,
                        _vo_id_praiseIsNull,
                        _vo_id_praise,
                        _emote_name_surpriseIsNull,
                        _emote_name_surprise,
                        _text_id_surpriseIsNull,
                        _text_id_surprise,
                        _vo_id_surpriseIsNull,
                        _vo_id_surprise,
                        _emote_name_confuseIsNull,
                        _emote_name_confuse,
                        _text_id_confuseIsNull,
                        _text_id_confuse,
                        _vo_id_confuseIsNull,
                        _vo_id_confuse,
                        _emote_name_worryIsNull,
                        _emote_name_worry,
                        _text_id_worryIsNull,
                        _text_id_worry,
                        _vo_id_worryIsNull,
                        _vo_id_worry,
                        _emote_name_provocationIsNull,
                        _emote_name_provocation,
                        _text_id_provocationIsNull,
                        _text_id_provocation,
                        _vo_id_provocationIsNull,
                        _vo_id_provocation
                    );

                    // Keys that Get already cached are left alone, so references handed out
                    // earlier remain the ones stored. If the result repeats an id, its first row
                    // is kept instead of throwing.
                    if (!_dictionary.ContainsKey(key))
                    {
                        _dictionary.Add(key, Record);
                    }
                }
            }

            // Set only after the loop completes, so an exception during the scan leaves it false
            // and the next dictionary read scans again.
            _preloaded = true;
        }


        /// <summary>
        /// Holds one class character's emote settings: the id plus, for each of eight emotes
        /// (greet, thank, apology, praise, surprise, confuse, worry, provocation), an emote name, a
        /// text id and a vo id, each paired with an IsNull flag. Values are kept in Obscured
        /// wrappers and exposed through getters only.
        /// </summary>
        public class Emotemaster
        {
            #region raw values of parameters
            protected ObscuredInt _class_chara_id;
            protected ObscuredString _emote_name_greet;
            protected ObscuredString _text_id_greet;
            protected ObscuredString _vo_id_greet;
            protected ObscuredString _emote_name_thank;
            protected ObscuredString _text_id_thank;
            protected ObscuredString _vo_id_thank;
            protected ObscuredString _emote_name_apology;
            protected ObscuredString _text_id_apology;
            protected ObscuredString _vo_id_apology;
            protected ObscuredString _emote_name_praise;
            protected ObscuredString _text_id_praise;
            protected ObscuredString _vo_id_praise;
            protected ObscuredString _emote_name_surprise;
            protected ObscuredString _text_id_surprise;
            protected ObscuredString _vo_id_surprise;
            protected ObscuredString _emote_name_confuse;
            protected ObscuredString _text_id_confuse;
            protected ObscuredString _vo_id_confuse;
            protected ObscuredString _emote_name_worry;
            protected ObscuredString _text_id_worry;
            protected ObscuredString _vo_id_worry;
            protected ObscuredString _emote_name_provocation;
            protected ObscuredString _text_id_provocation;
            protected ObscuredString _vo_id_provocation;
            #endregion

            /// <summary>
            /// Needs at least 25 columns in a fixed order. Column 0 is the id; each emote then
            /// contributes its name, text id and vo id, with emote k (counting from 0) starting at
            /// 1 + 3k. Provocation, k = 7, thus uses 22, 23 and 24. A shorter array throws
            /// IndexOutOfRangeException.
            /// </summary>
            public Emotemaster(string[] @record)
            {
                // int.Parse throws on an empty or non-numeric id, so every row must carry a
                // numeric id.
                _class_chara_id = (ObscuredInt)int.Parse(record[0]);
                // parsing for boolean
                emote_name_greetIsNull = record[1] == string.Empty;
                _emote_name_greet = (ObscuredString)record[1];
                text_id_greetIsNull = record[2] == string.Empty;
                _text_id_greet = (ObscuredString)record[2];
                vo_id_greetIsNull = record[3] == string.Empty;
                _vo_id_greet = (ObscuredString)record[3];
                emote_name_thankIsNull = record[4] == string.Empty;
                _emote_name_thank = (ObscuredString)record[4];
                text_id_thankIsNull = record[5] == string.Empty;
                _text_id_thank = (ObscuredString)record[5];
                vo_id_thankIsNull = record[6] == string.Empty;
                _vo_id_thank = (ObscuredString)record[6];
                emote_name_apologyIsNull = record[7] == string.Empty;
                _emote_name_apology = (ObscuredString)record[7];
                text_id_apologyIsNull = record[8] == string.Empty;
                _text_id_apology = (ObscuredString)record[8];
                vo_id_apologyIsNull = record[9] == string.Empty;
                _vo_id_apology = (ObscuredString)record[9];
                emote_name_praiseIsNull = record[10] == string.Empty;
                _emote_name_praise = (ObscuredString)record[10];
                text_id_praiseIsNull = record[11] == string.Empty;
                _text_id_praise = (ObscuredString)record[11];
                vo_id_praiseIsNull = record[12] == string.Empty;
                _vo_id_praise = (ObscuredString)record[12];
                emote_name_surpriseIsNull = record[13] == string.Empty;
                _emote_name_surprise = (ObscuredString)record[13];
                text_id_surpriseIsNull = record[14] == string.Empty;
                _text_id_surprise = (ObscuredString)record[14];
                vo_id_surpriseIsNull = record[15] == string.Empty;
                _vo_id_surprise = (ObscuredString)record[15];
                emote_name_confuseIsNull = record[16] == string.Empty;
                _emote_name_confuse = (ObscuredString)record[16];
                text_id_confuseIsNull = record[17] == string.Empty;
                _text_id_confuse = (ObscuredString)record[17];
                vo_id_confuseIsNull = record[18] == string.Empty;
                _vo_id_confuse = (ObscuredString)record[18];
                emote_name_worryIsNull = record[19] == string.Empty;
                _emote_name_worry = (ObscuredString)record[19];
                text_id_worryIsNull = record[20] == string.Empty;
                _text_id_worry = (ObscuredString)record[20];
                vo_id_worryIsNull = record[21] == string.Empty;
                _vo_id_worry = (ObscuredString)record[21];
                emote_name_provocationIsNull = record[22] == string.Empty;
                _emote_name_provocation = (ObscuredString)record[22];
                text_id_provocationIsNull = record[23] == string.Empty;
                _text_id_provocation = (ObscuredString)record[23];
                vo_id_provocationIsNull = record[24] == string.Empty;
                _vo_id_provocation = (ObscuredString)record[24];
            }

            /// <summary>
            /// Every parameter is optional, and omitted fields default to IsNull true with an empty
            /// value, so new Emotemaster(5) gives id 5 with all 24 emote fields flagged null. The
            /// flags are stored as given and are never checked against the text.
            /// </summary>
            public Emotemaster(
                int class_chara_id = 0,
                bool emote_name_greetIsNull = true,
                string emote_name_greet = "",
                bool text_id_greetIsNull = true,
                string text_id_greet = "",
                bool vo_id_greetIsNull = true,
                string vo_id_greet = "",
                bool emote_name_thankIsNull = true,
                string emote_name_thank = "",
                bool text_id_thankIsNull = true,
                string text_id_thank = "",
                bool vo_id_thankIsNull = true,
                string vo_id_thank = "",
                bool emote_name_apologyIsNull = true,
                string emote_name_apology = "",
                bool text_id_apologyIsNull = true,
                string text_id_apology = "",
                bool vo_id_apologyIsNull = true,
                string vo_id_apology = "",
                bool emote_name_praiseIsNull = true,
                string emote_name_praise = "",
                bool text_id_praiseIsNull = true,
                string text_id_praise = "",
                bool vo_id_praiseIsNull = true,
                string vo_id_praise = "",
                bool emote_name_surpriseIsNull = true,
                string emote_name_surprise = "",
                bool text_id_surpriseIsNull = true,
                string text_id_surprise = "",
                bool vo_id_surpriseIsNull = true,
                string vo_id_surprise = "",
                bool emote_name_confuseIsNull = true,
                string emote_name_confuse = "",
                bool text_id_confuseIsNull = true,
                string text_id_confuse = "",
                bool vo_id_confuseIsNull = true,
                string vo_id_confuse = "",
                bool emote_name_worryIsNull = true,
                string emote_name_worry = "",
                bool text_id_worryIsNull = true,
                string text_id_worry = "",
                bool vo_id_worryIsNull = true,
                string vo_id_worry = "",
                bool emote_name_provocationIsNull = true,
                string emote_name_provocation = "",
                bool text_id_provocationIsNull = true,
                string text_id_provocation = "",
                bool vo_id_provocationIsNull = true,
                string vo_id_provocation = ""
            )
            {
                _class_chara_id = (ObscuredInt)class_chara_id;
                this.emote_name_greetIsNull = emote_name_greetIsNull;
                _emote_name_greet = (ObscuredString)emote_name_greet;
                this.text_id_greetIsNull = text_id_greetIsNull;
                _text_id_greet = (ObscuredString)text_id_greet;
                this.vo_id_greetIsNull = vo_id_greetIsNull;
                _vo_id_greet = (ObscuredString)vo_id_greet;
                this.emote_name_thankIsNull = emote_name_thankIsNull;
                _emote_name_thank = (ObscuredString)emote_name_thank;
                this.text_id_thankIsNull = text_id_thankIsNull;
                _text_id_thank = (ObscuredString)text_id_thank;
                this.vo_id_thankIsNull = vo_id_thankIsNull;
                _vo_id_thank = (ObscuredString)vo_id_thank;
                this.emote_name_apologyIsNull = emote_name_apologyIsNull;
                _emote_name_apology = (ObscuredString)emote_name_apology;
                this.text_id_apologyIsNull = text_id_apologyIsNull;
                _text_id_apology = (ObscuredString)text_id_apology;
                this.vo_id_apologyIsNull = vo_id_apologyIsNull;
                _vo_id_apology = (ObscuredString)vo_id_apology;
                this.emote_name_praiseIsNull = emote_name_praiseIsNull;
                _emote_name_praise = (ObscuredString)emote_name_praise;
                this.text_id_praiseIsNull = text_id_praiseIsNull;
                _text_id_praise = (ObscuredString)text_id_praise;
                this.vo_id_praiseIsNull = vo_id_praiseIsNull;
                _vo_id_praise = (ObscuredString)vo_id_praise;
                this.emote_name_surpriseIsNull = emote_name_surpriseIsNull;
                _emote_name_surprise = (ObscuredString)emote_name_surprise;
                this.text_id_surpriseIsNull = text_id_surpriseIsNull;
                _text_id_surprise = (ObscuredString)text_id_surprise;
                this.vo_id_surpriseIsNull = vo_id_surpriseIsNull;
                _vo_id_surprise = (ObscuredString)vo_id_surprise;
                this.emote_name_confuseIsNull = emote_name_confuseIsNull;
                _emote_name_confuse = (ObscuredString)emote_name_confuse;
                this.text_id_confuseIsNull = text_id_confuseIsNull;
                _text_id_confuse = (ObscuredString)text_id_confuse;
                this.vo_id_confuseIsNull = vo_id_confuseIsNull;
                _vo_id_confuse = (ObscuredString)vo_id_confuse;
                this.emote_name_worryIsNull = emote_name_worryIsNull;
                _emote_name_worry = (ObscuredString)emote_name_worry;
                this.text_id_worryIsNull = text_id_worryIsNull;
                _text_id_worry = (ObscuredString)text_id_worry;
                this.vo_id_worryIsNull = vo_id_worryIsNull;
                _vo_id_worry = (ObscuredString)vo_id_worry;
                this.emote_name_provocationIsNull = emote_name_provocationIsNull;
                _emote_name_provocation = (ObscuredString)emote_name_provocation;
                this.text_id_provocationIsNull = text_id_provocationIsNull;
                _text_id_provocation = (ObscuredString)text_id_provocation;
                this.vo_id_provocationIsNull = vo_id_provocationIsNull;
                _vo_id_provocation = (ObscuredString)vo_id_provocation;
            }

            /// <summary>
            /// Getters return the stored wrappers. There are no setters, and the backing fields are
            /// protected, so values change only through the constructors or a subclass.
            /// </summary>
            public ObscuredInt class_chara_id
            {
                get
                {
                    return _class_chara_id;
                }
            }
            public ObscuredString emote_name_greet
            {
                get
                {
                    return _emote_name_greet;
                }
            }
            /// <summary>
            /// Like every IsNull property here, it has a private setter and is assigned only in the
            /// two constructors.
            /// </summary>
            public bool emote_name_greetIsNull { get; private set; }
            public ObscuredString text_id_greet
            {
                get
                {
                    return _text_id_greet;
                }
            }
            public bool text_id_greetIsNull { get; private set; }
            public ObscuredString vo_id_greet
            {
                get
                {
                    return _vo_id_greet;
                }
            }
            public bool vo_id_greetIsNull { get; private set; }
            public ObscuredString emote_name_thank
            {
                get
                {
                    return _emote_name_thank;
                }
            }
            public bool emote_name_thankIsNull { get; private set; }
            public ObscuredString text_id_thank
            {
                get
                {
                    return _text_id_thank;
                }
            }
            public bool text_id_thankIsNull { get; private set; }
            public ObscuredString vo_id_thank
            {
                get
                {
                    return _vo_id_thank;
                }
            }
            public bool vo_id_thankIsNull { get; private set; }
            public ObscuredString emote_name_apology
            {
                get
                {
                    return _emote_name_apology;
                }
            }
            public bool emote_name_apologyIsNull { get; private set; }
            public ObscuredString text_id_apology
            {
                get
                {
                    return _text_id_apology;
                }
            }
            public bool text_id_apologyIsNull { get; private set; }
            public ObscuredString vo_id_apology
            {
                get
                {
                    return _vo_id_apology;
                }
            }
            public bool vo_id_apologyIsNull { get; private set; }
            public ObscuredString emote_name_praise
            {
                get
                {
                    return _emote_name_praise;
                }
            }
            public bool emote_name_praiseIsNull { get; private set; }
            public ObscuredString text_id_praise
            {
                get
                {
                    return _text_id_praise;
                }
            }
            public bool text_id_praiseIsNull { get; private set; }
            public ObscuredString vo_id_praise
            {
                get
                {
                    return _vo_id_praise;
                }
            }
            public bool vo_id_praiseIsNull { get; private set; }
            public ObscuredString emote_name_surprise
            {
                get
                {
                    return _emote_name_surprise;
                }
            }
            public bool emote_name_surpriseIsNull { get; private set; }
            public ObscuredString text_id_surprise
            {
                get
                {
                    return _text_id_surprise;
                }
            }
            public bool text_id_surpriseIsNull { get; private set; }
            public ObscuredString vo_id_surprise
            {
                get
                {
                    return _vo_id_surprise;
                }
            }
            public bool vo_id_surpriseIsNull { get; private set; }
            public ObscuredString emote_name_confuse
            {
                get
                {
                    return _emote_name_confuse;
                }
            }
            public bool emote_name_confuseIsNull { get; private set; }
            public ObscuredString text_id_confuse
            {
                get
                {
                    return _text_id_confuse;
                }
            }
            public bool text_id_confuseIsNull { get; private set; }
            public ObscuredString vo_id_confuse
            {
                get
                {
                    return _vo_id_confuse;
                }
            }
            public bool vo_id_confuseIsNull { get; private set; }
            public ObscuredString emote_name_worry
            {
                get
                {
                    return _emote_name_worry;
                }
            }
            public bool emote_name_worryIsNull { get; private set; }
            public ObscuredString text_id_worry
            {
                get
                {
                    return _text_id_worry;
                }
            }
            public bool text_id_worryIsNull { get; private set; }
            public ObscuredString vo_id_worry
            {
                get
                {
                    return _vo_id_worry;
                }
            }
            public bool vo_id_worryIsNull { get; private set; }
            public ObscuredString emote_name_provocation
            {
                get
                {
                    return _emote_name_provocation;
                }
            }
            public bool emote_name_provocationIsNull { get; private set; }
            public ObscuredString text_id_provocation
            {
                get
                {
                    return _text_id_provocation;
                }
            }
            public bool text_id_provocationIsNull { get; private set; }
            public ObscuredString vo_id_provocation
            {
                get
                {
                    return _vo_id_provocation;
                }
            }
            /// <summary>
            /// This is the last of the 24 flag and value pairs. Adding an emote means extending
            /// both constructors, both query readers in MasterEmotemaster with their column
            /// positions, and these properties, all together.
            /// </summary>
            public bool vo_id_provocationIsNull { get; private set; }
        }
    }
}
