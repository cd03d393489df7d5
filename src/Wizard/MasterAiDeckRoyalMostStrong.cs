/*
 * Looks up rows of an AI deck table keyed by card_id, either parsed up front from in-memory string
 * records or read on demand from a SQLite database. Get checks the cache dictionary first, then a
 * set of keys already known to be missing, then runs a single-row prepared query; it caches hits
 * and records misses. On a database-backed instance, the first read of the dictionary property
 * loads the whole table into that same cache. Unload empties the cache and the miss set only for
 * database-backed instances, so later calls query again. Each row becomes an AiDeckRoyalMostStrong
 * whose values sit in ObscuredInt/ObscuredString fields, with a separate IsNull flag for each
 * nullable column.
 */
namespace Wizard {
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Sqlite3Plugin = DataBaseSystem.Sqlite3Plugin;

    public class MasterAiDeckRoyalMostStrong : AbstractMasterData {
        public const string TABLE_NAME = "ai_deck_royal_Most_Strong";
        /// <summary>
        /// Database handle; it stays null when the list constructor is used, and Get treats null as
        /// "nothing more to load".
        /// </summary>
        MasterAiDatabase _db;
        /// <summary>
        /// Set only by the list constructor; Unload checks it and keeps the data, because such an
        /// instance has no database to refill from.
        /// </summary>
        bool _loadFromMemory;
        /// <summary>
        /// True once the whole table is in _dictionary; the dictionary getter checks it before
        /// running _ForcePreloadAllEntries.
        /// </summary>
        bool _preloaded;

        /// <summary>
        /// Created on the first miss; holds card_ids the single-row query did not find, so repeated
        /// Get calls for them skip the database until Unload sets it back to null.
        /// </summary>
        HashSet<int> _notFounds;
        /// <summary>
        /// Cache keyed by card_id, shared by Get, the dictionary getter and the preload, so each
        /// key maps to one instance.
        /// </summary>
        Dictionary<int, AiDeckRoyalMostStrong> _dictionary;

        /// <summary>
        /// Database-backed: the cache starts empty and _preloaded false, so rows arrive lazily
        /// through Get or all at once through the dictionary getter.
        /// </summary>
        public MasterAiDeckRoyalMostStrong(MasterAiDatabase db) : base(db) {
            _dictionary = new Dictionary<int, AiDeckRoyalMostStrong>();
            _db = db;
        }

        /// <summary>
        /// In-memory: each element of list must itself be an ArrayList of strings, laid out as in
        /// the string[] row constructor. Dictionary.Add throws ArgumentException on a repeated
        /// card_id here, whereas the database preload keeps the first row and skips later ones.
        /// </summary>
        public MasterAiDeckRoyalMostStrong(System.Collections.ArrayList list) : base(list) {
            _dictionary = new Dictionary<int, AiDeckRoyalMostStrong>(list.Count);
            for (int i = 0, unitMax = list.Count; i < unitMax; ++i) {
                AiDeckRoyalMostStrong value = new AiDeckRoyalMostStrong((string[])((System.Collections.ArrayList)list[i]).ToArray(typeof(string)));
                var key = (int)value.card_id;
                _dictionary.Add(key, value);
            }
            // Both flags are set: the dictionary getter never preloads, because there is no _db,
            // and Unload leaves the parsed rows in place.
            _loadFromMemory = true;
            _preloaded = true;       
        }     

        public Dictionary<int, AiDeckRoyalMostStrong> dictionary {
            get {
                // Only a database-backed instance reaches the preload, and only on its first
                // access; afterwards the same dictionary is returned, including any rows Get adds
                // later.
                if (!_preloaded) {
                    Debug.Log("implicit preload with use of cache dictionary.");
                    _ForcePreloadAllEntries();
                }
                return _dictionary;
            }
        }

        /*==========================
        function for query
         ===========================*/
        public AiDeckRoyalMostStrong Get(int card_id) {
			// Lookup order is cache, then the no-database case, then the miss set, then the query.
			// Example: Get(5) with 5 uncached and unknown calls _SelectOne; if that returns null,
			// 5 goes into _notFounds and a second Get(5) returns null without querying until
			// Unload.
			var key = card_id;
            AiDeckRoyalMostStrong value;
            if (!_dictionary.TryGetValue(key, out value)) {
                // Without a database a cache miss is final. It is logged as ordinary for an
                // in-memory instance, and as an error when the database constructor was given no
                // database.
                if (_db == null) {
					value = null;
					if(_loadFromMemory) {
                    	Debug.Log(string.Format("key {0} not found in MasterAiDeckRoyalMostStrong", key));
					}else{
                    	Debug.LogError("database not initialized for MasterAiDeckRoyalMostStrong");
					}
                    return value;
                }
                if (_notFounds != null && _notFounds.Contains(key)) {
                    return null;
                }
                value = _SelectOne(card_id);
                if (value == null) {
                    if (_notFounds == null) {
                        _notFounds = new HashSet<int>();
                    }
                    _notFounds.Add(key);
                    Debug.Log(string.Format("key {0} not found in MasterAiDeckRoyalMostStrong", key));
                    return null;
                }

                // The fetched row is cached, so later Get calls and a later preload reuse this
                // same object.
                _dictionary.Add(key, value);
            }

            return value;
        }

        /// <summary>
        /// Reads one row for card_id. card_id is bound to parameter 1 and not read back: column 0
        /// is card_name, so every index here is one lower than in _ForcePreloadAllEntries.
        /// </summary>
        AiDeckRoyalMostStrong _SelectOne(int card_id) {
            Sqlite3Plugin.PreparedQuery q = _db.GetSelectQuery_AiDeckRoyalMostStrong();
            if (q == null) {
                Debug.LogError("Fatal: failed to allocate prepared query for AiDeckRoyalMostStrong");
                return null;
            }

            // A failed bind returns null, which Get treats as "not found" and records in
            // _notFounds.
            if (!q.BindInt(1, card_id)) {
                return null;
            }

			AiDeckRoyalMostStrong result = null;
			// Only the first row the statement yields is used; any further matching rows are
			// ignored.
			if (q.Step()) {
                {
                	string _card_name = q.GetText(0);

                	int _card_num = q.GetInt(1);

					// Each nullable column is read twice, as a null flag and as text, and the row
					// object keeps both, so callers check the IsNull property rather than testing
					// the string.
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

                	result = new AiDeckRoyalMostStrong( card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
				}
            } else {
                Debug.Log(string.Format("Item not found: {0}", card_id));
            }
            // Resetting lets the prepared statement be bound and stepped again on the next call.
            q.Reset();
            return result;
        }

        /// <summary>
        /// Only database-backed instances are cleared. Afterwards the next dictionary access
        /// reloads the whole table, and keys that missed before are queried again.
        /// </summary>
        public override void Unload() {
            if (!_loadFromMemory) {
                _dictionary.Clear();
                _preloaded = false;
                _notFounds = null;
            }
        }

        void _ForcePreloadAllEntries() {
            // Reads the whole table. Column 0 is card_id, followed by the same fields _SelectOne
            // reads, each one index higher; the using block disposes the query when the loop ends.
            using (Sqlite3Plugin.Query q = _db.GetSelectAllQuery_AiDeckRoyalMostStrong()) {
                while (q.Step()) {
                int k_card_id = q.GetInt(0);
                string _card_name = q.GetText(1);

                int _card_num = q.GetInt(2);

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

                int key = k_card_id;
                var value = new AiDeckRoyalMostStrong(k_card_id, _card_name, _card_num,  _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
                // Keys already cached, whether by Get or by an earlier row with the same card_id,
                // keep their existing object; the first one wins.
                if (!_dictionary.ContainsKey(key)) {
                    _dictionary.Add(key, value);
                }
            }
		}
                // Set only after every row is read, so if the query throws, the next dictionary
                // access tries the full load again.
                _preloaded = true;
        }
            
        /// <summary>
        /// One table row. The values are reachable only through getters, and the flags have private
        /// setters, so a row does not change after construction.
        /// </summary>
        public class AiDeckRoyalMostStrong {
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
            /// Builds a row from at least 16 strings in column order. Indices 0 and 2 go through
            /// int.Parse, which throws on non-numeric text. For the nullable fields an empty string
            /// means null: record[3] == "" gives battleBonusIsNull true and battleBonus "".
            /// </summary>
            public AiDeckRoyalMostStrong(string[] @record){
                _card_id = int.Parse(@record[0]);
                _card_name = @record[1];
                _card_num = int.Parse(@record[2]);
                this.battleBonusIsNull = (@record[3] == string.Empty);
                _battleBonus = @record[3];
                this.playBonusIsNull = (@record[4] == string.Empty);
                _playBonus = @record[4];
                this.priorityIsNull = (@record[5] == string.Empty);
                _priority = @record[5];
                this.tag1_typeIsNull = (@record[6] == string.Empty);
                _tag1_type = @record[6];
                this.tag1_argIsNull = (@record[7] == string.Empty);
                _tag1_arg = @record[7];
                this.tag1_condIsNull = (@record[8] == string.Empty);
                _tag1_cond = @record[8];
                this.tag2_typeIsNull = (@record[9] == string.Empty);
                _tag2_type = @record[9];
                this.tag2_argIsNull = (@record[10] == string.Empty);
                _tag2_arg = @record[10];
                this.tag2_condIsNull = (@record[11] == string.Empty);
                _tag2_cond = @record[11];
                this.tag3_typeIsNull = (@record[12] == string.Empty);
                _tag3_type = @record[12];
                this.tag3_argIsNull = (@record[13] == string.Empty);
                _tag3_arg = @record[13];
                this.tag3_condIsNull = (@record[14] == string.Empty);
                _tag3_cond = @record[14];
                this.noteIsNull = (@record[15] == string.Empty);
                _note = @record[15];
            }

                            
            /// <summary>
            /// Used by both database paths with every value passed in. With no arguments it yields
            /// card_id 0, card_num 0, and every nullable field flagged null with an empty string.
            /// </summary>
            public AiDeckRoyalMostStrong(int card_id = default(int), string card_name = "", int card_num = default(int), bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = ""){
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
            /// デッキID
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id { get { return _card_id; } }
            /// <summary>
            /// デッキ名(チェック用)
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString card_name { get { return _card_name; } }
            /// <summary>
            /// カード枚数
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_num { get { return _card_num; } }
            /// <summary>
            /// ダメージ計算
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString battleBonus { get { return _battleBonus; } }
            /// <summary>
            /// The database paths take this flag from SQL NULL, the string[] path from an empty
            /// string. So an empty but non-NULL database value gives false here, while the same
            /// empty value in a list record gives true.
            /// </summary>
            public bool battleBonusIsNull { get; private set; }
            /// <summary>
            /// カードの場面配置
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString playBonus { get { return _playBonus; } }
            public bool playBonusIsNull { get; private set; }
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString priority { get { return _priority; } }
            public bool priorityIsNull { get; private set; }
            /// <summary>
            /// 属性1種類目
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_type { get { return _tag1_type; } }
            public bool tag1_typeIsNull { get; private set; }
            /// <summary>
            /// 属性1引数型データ
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_arg { get { return _tag1_arg; } }
            public bool tag1_argIsNull { get; private set; }
            /// <summary>
            /// 属性1条件型データ
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_cond { get { return _tag1_cond; } }
            public bool tag1_condIsNull { get; private set; }
            /// <summary>
            /// 属性2種類目
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_type { get { return _tag2_type; } }
            public bool tag2_typeIsNull { get; private set; }
            /// <summary>
            /// 属性2引数型データ
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_arg { get { return _tag2_arg; } }
            public bool tag2_argIsNull { get; private set; }
            /// <summary>
            /// 属性2条件型データ
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_cond { get { return _tag2_cond; } }
            public bool tag2_condIsNull { get; private set; }
            /// <summary>
            /// 属性3種類目
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_type { get { return _tag3_type; } }
            public bool tag3_typeIsNull { get; private set; }
            /// <summary>
            /// 属性3引数型データ
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_arg { get { return _tag3_arg; } }
            public bool tag3_argIsNull { get; private set; }
            /// <summary>
            /// 属性3条件型データ
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_cond { get { return _tag3_cond; } }
            public bool tag3_condIsNull { get; private set; }
            /// <summary>
            /// 備考
            /// </summary>
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString note { get { return _note; } }
            /// <summary>
            /// Like the other IsNull flags, this is fixed at construction and does not depend on
            /// the note's value afterwards.
            /// </summary>
            public bool noteIsNull { get; private set; }
        }
    }
}
