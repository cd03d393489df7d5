/*
 * Caches rows of the rank_data table as RankData objects keyed by rank_id. The cache is either
 * filled at once from an ArrayList of string records or filled lazily from a MasterRankDatabase.
 * With a database, Get fetches one row per cache miss through a prepared query and remembers keys
 * the table lacks, while reading the dictionary property loads the whole table on first use.
 * Unload empties the database-backed caches so later calls query again; list-built instances keep
 * their data because they have nothing to reload from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Sqlite3Plugin;
using UnityEngine;


namespace Wizard
{
    //////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////
    //////////  WARNING!!!  THIS FILE WILL BE OVERWRITTEN!!!  ////////
    ////                                                          ////
    //// This file is automaticaly generated.                     ////
    //// If you do not want this message please check the option  ////
    //// "suppress warnings in file" on                           ////
    //// Sqlite3PluginCG::Config_Window::Preferences              ////
    //////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////



    public class MasterRankData : AbstractMasterData {
        public const string TABLE_NAME = "rank_data";

        /// <summary>
        /// Null for list-built instances; Get relies on that null to skip any query and just report
        /// the miss.
        /// </summary>
        MasterRankDatabase _db;
        /// <summary>
        /// True only for list-built instances; it makes Unload do nothing and makes a miss in Get a
        /// plain log line instead of an error.
        /// </summary>
        bool _loadFromMemory;
        /// <summary>
        /// Set once the full table is in _dictionary; the dictionary getter checks it to decide
        /// whether to run the full load.
        /// </summary>
        bool _preloaded;
        /// <summary>
        /// Negative cache, created on the first empty query and dropped by Unload, so each absent
        /// key costs one query until then.
        /// </summary>
        HashSet<int> _notFounds;
        /// <summary>
        /// Shared by Get and the full load; entries Get added survive a later full load because
        /// that load only adds absent keys.
        /// </summary>
        Dictionary<int, RankData> _dictionary;

        /// <summary>
        /// Starts empty and not preloaded, so rows arrive only through Get or the dictionary
        /// property.
        /// </summary>
        public MasterRankData(MasterRankDatabase db) : base(db) {
            _dictionary = new Dictionary<int, RankData>();
            _db = db;
        }

        /// <summary>
        /// Each record's string columns follow the RankData(string[]) order. A repeated rank_id
        /// makes Dictionary.Add throw, and a non-string element makes ToArray throw, so one bad
        /// record aborts construction.
        /// </summary>
        public MasterRankData(ArrayList list) : base(list) {
            _dictionary = new Dictionary<int, RankData>(list.Count);
            for (int i = 0; i < list.Count; i++) {
                ArrayList record = (ArrayList)list[i];
                RankData item = new RankData((string[])record.ToArray(typeof(string)));
                int id = item.rank_id;
                _dictionary.Add(id, item);
            }

            _loadFromMemory = true;
            _preloaded = true;
        }

		/// <summary>
		/// Returns the live dictionary, not a copy; callers that change it change what Get later
		/// returns.
		/// </summary>
		public Dictionary<int, RankData> dictionary {
			get {
				if(!_preloaded) {
					Debug.Log("implicit preload with use of cache dictionary.");
					_ForcePreloadAllEntries();
				}
				return _dictionary;
			}
		}

        /// <summary>
        /// Example: on an empty cache, Get(3) for a row in the table queries once and caches it, so
        /// a second Get(3) is a dictionary hit. Get(99) for an absent row queries once, records 99
        /// in _notFounds, and every later Get(99) returns null without querying until Unload.
        /// </summary>
        public RankData Get(int rank_id) {
            int key = rank_id;
            RankData item;
            // TryGetValue leaves item null on a miss, and that null is returned when the key is
            // already in _notFounds and no branch assigns it.
            if (!_dictionary.TryGetValue(key, out item)) {
                // not found
                if (_db == null) {
                    item = null;

                    if (_loadFromMemory) {
                        Debug.Log(string.Format("key {0} not found in MasterRankData", key));
                    } else {
                        Debug.LogError("database not initialized for MasterRankData");
                    }
                } else {
                    // search for key
                    if (_notFounds == null || !_notFounds.Contains(key)) {
                        item = _SelectOne(rank_id);
                        if (item == null) {
                            // not found in db
                            if (_notFounds == null) _notFounds = new HashSet<int>();
                            _notFounds.Add(key);
                            // record not found
                            Debug.Log(string.Format("key {0} not found in MasterRankData", key));
                        } else {
                            // Only found rows are cached, so the dictionary never holds null
                            // values.
                            _dictionary.Add(key, item);
                        }
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Binds rank_id to parameter 1, since SQLite parameters are 1-based. The key is not read
        /// back, so tier_id sits at column 0, one position left of where the select-all query puts
        /// it. Returns null when the statement is missing, the bind fails or no row matches.
        /// </summary>
        RankData _SelectOne(int rank_id) {
            PreparedQuery q = _db.GetSelectQuery_RankData();
            if (q == null) {
                Debug.LogError("Fatal: failed to allocate prepared query for RankData");
                return null;
            }

            if (!q.BindInt(1, rank_id)) {
                return null;
            }

            RankData item = null;
            // Only the first result row is read.
            if (q.Step()) {
                // found
                int _tier_id = q.GetInt(0);
                string _rank_name = q.GetText(1);
                int _next_bp = q.GetInt(2);
                int _accumulate_bp = q.GetInt(3);
                int _base_add_bp = q.GetInt(4);
                int _base_drop_bp = q.GetInt(5);
                int _streak_bonus_pt = q.GetInt(6);
                double _win_bonus = q.GetDouble(7);
                double _lose_bonus = q.GetDouble(8);
                int _max_win_bonus = q.GetInt(9);
                int _max_lose_bonus = q.GetInt(10);
                item = new RankData(rank_id, _tier_id, _rank_name, _next_bp, _accumulate_bp, _base_add_bp, _base_drop_bp, _streak_bonus_pt, _win_bonus, _lose_bonus, _max_win_bonus, _max_lose_bonus);
            } else {
                Debug.Log(string.Format("Item not found: {0}", rank_id));
            }

            // Resets instead of disposing, so a later miss can bind a new key to the same prepared
            // statement.
            q.Reset();

            return item;
        }

        /// <summary>
        /// For a database-backed instance, all three cache states are reset, so the next dictionary
        /// read reloads the table and keys once missing are queried again.
        /// </summary>
        public override void Unload() {
            if (_loadFromMemory) {
                // preloaded instance, do nothing
            } else {
                _dictionary.Clear();
                _preloaded = false;
                _notFounds = null;
            }
        }

        /// <summary>
        /// Column 0 of the select-all query is rank_id. Already-cached keys are skipped, so objects
        /// Get handed out earlier stay the same instances, and a repeated rank_id keeps its first
        /// row.
        /// </summary>
        void _ForcePreloadAllEntries() {
            using (Query q = _db.GetSelectAllQuery_RankData()) {
                // Returning here leaves _preloaded false, so the next dictionary read retries the
                // full load.
                if (q == null) return;
                while (q.Step()) {
                    int _rank_id = q.GetInt(0);
                    int _tier_id = q.GetInt(1);
                    string _rank_name = q.GetText(2);
                    int _next_bp = q.GetInt(3);
                    int _accumulate_bp = q.GetInt(4);
                    int _base_add_bp = q.GetInt(5);
                    int _base_drop_bp = q.GetInt(6);
                    int _streak_bonus_pt = q.GetInt(7);
                    double _win_bonus = q.GetDouble(8);
                    double _lose_bonus = q.GetDouble(9);
                    int _max_win_bonus = q.GetInt(10);
                    int _max_lose_bonus = q.GetInt(11);
                    int key = _rank_id;
                    RankData newEntry = new RankData(_rank_id, _tier_id, _rank_name, _next_bp, _accumulate_bp, _base_add_bp, _base_drop_bp, _streak_bonus_pt, _win_bonus, _lose_bonus, _max_win_bonus, _max_lose_bonus);
                    if (!_dictionary.ContainsKey(key)) {
                        _dictionary.Add(key, newEntry);
                    }
                }
            }

	    	_preloaded = true;
        }

        /// <summary>
        /// Row of rank_data whose fields are exposed only through get-only properties.
        /// </summary>
        public class RankData
        {
            /// <summary>
            /// Values are kept in CodeStage.AntiCheat obscured types, which take plain int, double
            /// and string values by implicit conversion.
            /// </summary>
            protected ObscuredInt _rank_id;
            protected ObscuredInt _tier_id;
            protected ObscuredString _rank_name;
            protected ObscuredInt _next_bp;
            protected ObscuredInt _accumulate_bp;
            protected ObscuredInt _base_add_bp;
            protected ObscuredInt _base_drop_bp;
            protected ObscuredInt _streak_bonus_pt;
            protected ObscuredDouble _win_bonus;
            protected ObscuredDouble _lose_bonus;
            protected ObscuredInt _max_win_bonus;
            protected ObscuredInt _max_lose_bonus;

            /// <summary>
            /// Expects at least twelve columns in the field order above, or it throws
            /// IndexOutOfRangeException. double.Parse uses the current culture, so the decimal
            /// separator in the records must match it.
            /// </summary>
            public RankData(string[] record) {
                _rank_id = int.Parse(record[0]);
                _tier_id = int.Parse(record[1]);
                _rank_name = record[2];
                _next_bp = int.Parse(record[3]);
                _accumulate_bp = int.Parse(record[4]);
                _base_add_bp = int.Parse(record[5]);
                _base_drop_bp = int.Parse(record[6]);
                _streak_bonus_pt = int.Parse(record[7]);
                _win_bonus = double.Parse(record[8]);
                _lose_bonus = double.Parse(record[9]);
                _max_win_bonus = int.Parse(record[10]);
                _max_lose_bonus = int.Parse(record[11]);
            }

            /// <summary>
            /// Every parameter is optional, so new RankData() gives zeros and an empty name; the
            /// database loaders pass all twelve values in column order.
            /// </summary>
            public RankData(int rank_id = 0, int tier_id = 0, string rank_name = "", int next_bp = 0, int accumulate_bp = 0, int base_add_bp = 0, int base_drop_bp = 0, int streak_bonus_pt = 0, double win_bonus = 0, double lose_bonus = 0, int max_win_bonus = 0, int max_lose_bonus = 0) {
                _rank_id = rank_id;
                _tier_id = tier_id;
                _rank_name = rank_name;
                _next_bp = next_bp;
                _accumulate_bp = accumulate_bp;
                _base_add_bp = base_add_bp;
                _base_drop_bp = base_drop_bp;
                _streak_bonus_pt = streak_bonus_pt;
                _win_bonus = win_bonus;
                _lose_bonus = lose_bonus;
                _max_win_bonus = max_win_bonus;
                _max_lose_bonus = max_lose_bonus;
            }

            public ObscuredInt rank_id {
                get {  return _rank_id;  }
            }      

            public ObscuredInt tier_id {
                get {  return _tier_id;  }
            }      

            public ObscuredString rank_name {
                get {  return _rank_name;  }
            }      

            public ObscuredInt next_bp {
                get {  return _next_bp;  }
            }      

            public ObscuredInt accumulate_bp {
                get {  return _accumulate_bp;  }
            }      

            public ObscuredInt base_add_bp {
                get {  return _base_add_bp;  }
            }      

            public ObscuredInt base_drop_bp {
                get {  return _base_drop_bp;  }
            }      

            public ObscuredInt streak_bonus_pt {
                get {  return _streak_bonus_pt;  }
            }      

            public ObscuredDouble win_bonus {
                get {  return _win_bonus;  }
            }      

            public ObscuredDouble lose_bonus {
                get {  return _lose_bonus;  }
            }      

            public ObscuredInt max_win_bonus {
                get {  return _max_win_bonus;  }
            }      

            public ObscuredInt max_lose_bonus {
                get {  return _max_lose_bonus;  }
            }      

        }
    }
}
