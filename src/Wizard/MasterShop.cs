/*
 * Caches rows of the shop table as Shop objects keyed by id, filled either all at once from an
 * ArrayList of string records or lazily from a MasterShopDatabase. Get serves cache hits, queries
 * one row on a miss when a database exists, and remembers ids the database lacks. The dictionary
 * property pulls in the full table on first use, and Unload resets only database-backed caches.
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



    public class MasterShop : AbstractMasterData {
        public const string TABLE_NAME = "shop";

        /// <summary>
        /// Stays null for list-built instances, so Get returns null for any id not supplied at
        /// construction.
        /// </summary>
        MasterShopDatabase _db;
        bool _loadFromMemory;
        bool _preloaded;
        /// <summary>
        /// Ids the database returned no row for; checked before every query in Get and cleared by
        /// Unload.
        /// </summary>
        HashSet<int> _notFounds;
        Dictionary<int, Shop> _dictionary;

        public MasterShop(MasterShopDatabase db) : base(db) {
            _dictionary = new Dictionary<int, Shop>();
            _db = db;
        }

        /// <summary>
        /// Each record holds nine string columns in Shop(string[]) order, with id first becoming
        /// the key; a duplicate id throws from Dictionary.Add and stops construction.
        /// </summary>
        public MasterShop(ArrayList list) : base(list) {
            _dictionary = new Dictionary<int, Shop>(list.Count);
            for (int i = 0; i < list.Count; i++) {
                ArrayList record = (ArrayList)list[i];
                Shop item = new Shop((string[])record.ToArray(typeof(string)));
                int id = item.id;
                _dictionary.Add(id, item);
            }

            _loadFromMemory = true;
            _preloaded = true;
        }

		/// <summary>
		/// On a database-backed instance the first read loads every row; afterwards the same
		/// dictionary object is returned.
		/// </summary>
		public Dictionary<int, Shop> dictionary {
			get {
				if(!_preloaded) {
					Debug.Log("implicit preload with use of cache dictionary.");
					_ForcePreloadAllEntries();
				}
				return _dictionary;
			}
		}

        /// <summary>
        /// Example: on an empty cache, Get(10) for an existing row queries, stores the Shop and
        /// returns it. Get(11) with no row queries once, adds 11 to _notFounds and logs. A repeat
        /// Get(11) runs neither branch and returns the null that TryGetValue left in item.
        /// </summary>
        public Shop Get(int id) {
            int key = id;
            Shop item;
            if (!_dictionary.TryGetValue(key, out item)) {
                // not found
                if (_db == null) {
                    item = null;

                    if (_loadFromMemory) {
                        Debug.Log(string.Format("key {0} not found in MasterShop", key));
                    } else {
                        Debug.LogError("database not initialized for MasterShop");
                    }
                } else {
                    // search for key
                    if (_notFounds == null || !_notFounds.Contains(key)) {
                        item = _SelectOne(id);
                        if (item == null) {
                            // not found in db
                            if (_notFounds == null) _notFounds = new HashSet<int>();
                            _notFounds.Add(key);
                            // record not found
                            Debug.Log(string.Format("key {0} not found in MasterShop", key));
                        } else {
                            _dictionary.Add(key, item);
                        }
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Binds id to parameter 1 and reads the eight non-key columns starting at index 0, because
        /// this query does not return id; the select-all query returns id at 0 and shifts them by
        /// one. Returns null for a missing statement, a failed bind or no row.
        /// </summary>
        Shop _SelectOne(int id) {
            PreparedQuery q = _db.GetSelectQuery_Shop();
            if (q == null) {
                Debug.LogError("Fatal: failed to allocate prepared query for Shop");
                return null;
            }

            if (!q.BindInt(1, id)) {
                return null;
            }

            Shop item = null;
            if (q.Step()) {
                // found
                string _store_product_id = q.GetText(0);
                string _name = q.GetText(1);
                string _text = q.GetText(2);
                int _price = q.GetInt(3);
                int _charge_jewel_num = q.GetInt(4);
                int _free_jewel_num = q.GetInt(5);
                // Start and end times stay as raw text; nothing here parses or compares them.
                string _start_time = q.GetText(6);
                string _end_time = q.GetText(7);
                item = new Shop(id, _store_product_id, _name, _text, _price, _charge_jewel_num, _free_jewel_num, _start_time, _end_time);
            } else {
                Debug.Log(string.Format("Item not found: {0}", id));
            }

            // Leaves the prepared statement ready to bind a different id on a later miss.
            q.Reset();

            return item;
        }

        /// <summary>
        /// List-built data is left alone. Otherwise the cache, the full-load flag and the
        /// missing-id set are all cleared, so the database is asked afresh.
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
        /// Loads every row; ids already cached keep their existing Shop instance, and a repeated id
        /// keeps the first row read.
        /// </summary>
        void _ForcePreloadAllEntries() {
            using (Query q = _db.GetSelectAllQuery_Shop()) {
                // With no query, _preloaded stays false and the next dictionary read retries.
                if (q == null) return;
                while (q.Step()) {
                    int _id = q.GetInt(0);
                    string _store_product_id = q.GetText(1);
                    string _name = q.GetText(2);
                    string _text = q.GetText(3);
                    int _price = q.GetInt(4);
                    int _charge_jewel_num = q.GetInt(5);
                    int _free_jewel_num = q.GetInt(6);
                    string _start_time = q.GetText(7);
                    string _end_time = q.GetText(8);
                    int key = _id;
                    Shop newEntry = new Shop(_id, _store_product_id, _name, _text, _price, _charge_jewel_num, _free_jewel_num, _start_time, _end_time);
                    if (!_dictionary.ContainsKey(key)) {
                        _dictionary.Add(key, newEntry);
                    }
                }
            }

	    	_preloaded = true;
        }

        /// <summary>
        /// Read-only shop row whose values sit in CodeStage.AntiCheat obscured types, assigned from
        /// int and string by implicit conversion.
        /// </summary>
        public class Shop
        {
            protected ObscuredInt _id;
            protected ObscuredString _store_product_id;
            protected ObscuredString _name;
            protected ObscuredString _text;
            protected ObscuredInt _price;
            protected ObscuredInt _charge_jewel_num;
            protected ObscuredInt _free_jewel_num;
            protected ObscuredString _start_time;
            protected ObscuredString _end_time;

            /// <summary>
            /// Column order: id, store_product_id, name, text, price, charge_jewel_num,
            /// free_jewel_num, start_time, end_time. id, price and both jewel counts go through
            /// int.Parse, which throws on empty or non-numeric text.
            /// </summary>
            public Shop(string[] record) {
                _id = int.Parse(record[0]);
                _store_product_id = record[1];
                _name = record[2];
                _text = record[3];
                _price = int.Parse(record[4]);
                _charge_jewel_num = int.Parse(record[5]);
                _free_jewel_num = int.Parse(record[6]);
                _start_time = record[7];
                _end_time = record[8];
            }

            /// <summary>
            /// All parameters default to zero or an empty string; the database loaders supply every
            /// value in column order.
            /// </summary>
            public Shop(int id = 0, string store_product_id = "", string name = "", string text = "", int price = 0, int charge_jewel_num = 0, int free_jewel_num = 0, string start_time = "", string end_time = "") {
                _id = id;
                _store_product_id = store_product_id;
                _name = name;
                _text = text;
                _price = price;
                _charge_jewel_num = charge_jewel_num;
                _free_jewel_num = free_jewel_num;
                _start_time = start_time;
                _end_time = end_time;
            }

            public ObscuredInt id {
                get {  return _id;  }
            }      

            public ObscuredString store_product_id {
                get {  return _store_product_id;  }
            }      

            public ObscuredString name {
                get {  return _name;  }
            }      

            public ObscuredString text {
                get {  return _text;  }
            }      

            public ObscuredInt price {
                get {  return _price;  }
            }      

            public ObscuredInt charge_jewel_num {
                get {  return _charge_jewel_num;  }
            }      

            public ObscuredInt free_jewel_num {
                get {  return _free_jewel_num;  }
            }      

            public ObscuredString start_time {
                get {  return _start_time;  }
            }      

            public ObscuredString end_time {
                get {  return _end_time;  }
            }      

        }
    }
}
