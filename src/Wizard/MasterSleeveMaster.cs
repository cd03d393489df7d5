/*
 * Caches rows of the sleeve_master table as SleeveMaster objects keyed by sleeve_id, either fully
 * from an ArrayList of string records or on demand from a MasterSleeveDatabase. Get answers from
 * the cache and falls back to one prepared query when a database exists, keeping a set of ids
 * known to be absent. Reading the dictionary property loads the whole table once, and Unload
 * clears database-backed state only.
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



    public class MasterSleeveMaster : AbstractMasterData {
        public const string TABLE_NAME = "sleeve_master";

        /// <summary>
        /// Null when built from a list, in which case Get never queries.
        /// </summary>
        MasterSleeveDatabase _db;
        bool _loadFromMemory;
        bool _preloaded;
        /// <summary>
        /// An id lands here after one empty query and is not queried again until Unload sets this
        /// back to null.
        /// </summary>
        HashSet<int> _notFounds;
        Dictionary<int, SleeveMaster> _dictionary;

        public MasterSleeveMaster(MasterSleeveDatabase db) : base(db) {
            _dictionary = new Dictionary<int, SleeveMaster>();
            _db = db;
        }

        /// <summary>
        /// Records carry five string columns in SleeveMaster(string[]) order, sleeve_id first; a
        /// repeated sleeve_id throws and aborts construction.
        /// </summary>
        public MasterSleeveMaster(ArrayList list) : base(list) {
            _dictionary = new Dictionary<int, SleeveMaster>(list.Count);
            for (int i = 0; i < list.Count; i++) {
                ArrayList record = (ArrayList)list[i];
                SleeveMaster item = new SleeveMaster((string[])record.ToArray(typeof(string)));
                int id = item.sleeve_id;
                _dictionary.Add(id, item);
            }

            _loadFromMemory = true;
            _preloaded = true;
        }

		/// <summary>
		/// The first read of a database-backed instance triggers the full-table load, and the live
		/// dictionary is returned.
		/// </summary>
		public Dictionary<int, SleeveMaster> dictionary {
			get {
				if(!_preloaded) {
					Debug.Log("implicit preload with use of cache dictionary.");
					_ForcePreloadAllEntries();
				}
				return _dictionary;
			}
		}

        /// <summary>
        /// Example: Get(7) on an empty cache, with a row for 7, runs _SelectOne once and caches the
        /// result. Get(8) with no row runs it once, records 8 as missing and returns null. Later
        /// Get(8) calls return null without touching the database.
        /// </summary>
        public SleeveMaster Get(int sleeve_id) {
            int key = sleeve_id;
            SleeveMaster item;
            if (!_dictionary.TryGetValue(key, out item)) {
                // not found
                if (_db == null) {
                    item = null;

                    if (_loadFromMemory) {
                        Debug.Log(string.Format("key {0} not found in MasterSleeveMaster", key));
                    } else {
                        Debug.LogError("database not initialized for MasterSleeveMaster");
                    }
                } else {
                    // search for key
                    if (_notFounds == null || !_notFounds.Contains(key)) {
                        item = _SelectOne(sleeve_id);
                        if (item == null) {
                            // not found in db
                            if (_notFounds == null) _notFounds = new HashSet<int>();
                            _notFounds.Add(key);
                            // record not found
                            Debug.Log(string.Format("key {0} not found in MasterSleeveMaster", key));
                        } else {
                            _dictionary.Add(key, item);
                        }
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Binds sleeve_id to parameter 1 and reads name, path, price and series_id at indices 0 to
        /// 3 without the key; the select-all query has them at 1 to 4. Returns null when the
        /// statement is unavailable, binding fails or no row matches.
        /// </summary>
        SleeveMaster _SelectOne(int sleeve_id) {
            PreparedQuery q = _db.GetSelectQuery_SleeveMaster();
            if (q == null) {
                Debug.LogError("Fatal: failed to allocate prepared query for SleeveMaster");
                return null;
            }

            if (!q.BindInt(1, sleeve_id)) {
                return null;
            }

            SleeveMaster item = null;
            if (q.Step()) {
                // found
                string _sleeve_name = q.GetText(0);
                string _path = q.GetText(1);
                int _sleeve_price = q.GetInt(2);
                int _series_id = q.GetInt(3);
                item = new SleeveMaster(sleeve_id, _sleeve_name, _path, _sleeve_price, _series_id);
            } else {
                Debug.Log(string.Format("Item not found: {0}", sleeve_id));
            }

            // Resetting rather than disposing keeps the prepared statement usable for later
            // misses.
            q.Reset();

            return item;
        }

        /// <summary>
        /// Keeps list-built data; otherwise clears the cache, the preload flag and the missing-id
        /// set, so data is fetched again on demand.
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
        /// Adds only ids not already cached, so objects Get already returned keep their identity
        /// and the first row wins for a repeated id. _preloaded is set only after the loop ends.
        /// </summary>
        void _ForcePreloadAllEntries() {
            using (Query q = _db.GetSelectAllQuery_SleeveMaster()) {
                while (q.Step()) {
                    int _sleeve_id = q.GetInt(0);
                    string _sleeve_name = q.GetText(1);
                    string _path = q.GetText(2);
                    int _sleeve_price = q.GetInt(3);
                    int _series_id = q.GetInt(4);
                    int key = _sleeve_id;
                    SleeveMaster newEntry = new SleeveMaster(_sleeve_id, _sleeve_name, _path, _sleeve_price, _series_id);
                    if (!_dictionary.ContainsKey(key)) {
                        _dictionary.Add(key, newEntry);
                    }
                }
            }

	    	_preloaded = true;
        }

        /// <summary>
        /// Read-only sleeve row stored in CodeStage.AntiCheat obscured types, which convert
        /// implicitly from int and string.
        /// </summary>
        public class SleeveMaster
        {
            protected ObscuredInt _sleeve_id;
            protected ObscuredString _sleeve_name;
            protected ObscuredString _path;
            protected ObscuredInt _sleeve_price;
            protected ObscuredInt _series_id;

            /// <summary>
            /// Column order: sleeve_id, sleeve_name, path, sleeve_price, series_id. The numeric
            /// columns use int.Parse and throw on bad text, and fewer than five entries throw
            /// IndexOutOfRangeException.
            /// </summary>
            public SleeveMaster(string[] record) {
                _sleeve_id = int.Parse(record[0]);
                _sleeve_name = record[1];
                _path = record[2];
                _sleeve_price = int.Parse(record[3]);
                _series_id = int.Parse(record[4]);
            }

            /// <summary>
            /// Defaults give a zero id, price and series with an empty name and path.
            /// </summary>
            public SleeveMaster(int sleeve_id = 0, string sleeve_name = "", string path = "", int sleeve_price = 0, int series_id = 0) {
                _sleeve_id = sleeve_id;
                _sleeve_name = sleeve_name;
                _path = path;
                _sleeve_price = sleeve_price;
                _series_id = series_id;
            }

            public ObscuredInt sleeve_id {
                get {  return _sleeve_id;  }
            }      

            public ObscuredString sleeve_name {
                get {  return _sleeve_name;  }
            }      

            public ObscuredString path {
                get {  return _path;  }
            }      

            public ObscuredInt sleeve_price {
                get {  return _sleeve_price;  }
            }      

            public ObscuredInt series_id {
                get {  return _series_id;  }
            }      

        }
    }
}
