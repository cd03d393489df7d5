/*
 * Holds two reference tables built the same way: countries keyed by country id, and first-run tips
 * keyed by text id. Each can be filled at once from an in-memory list of string rows, or read
 * lazily from a SQLite-backed database. Get caches hits and records misses, so a missing key is
 * queried only once. The dictionary property forces a full read when the cache is incomplete.
 * Unload clears a database-backed cache so that full read happens again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wizard
{
	public class MasterCountryData : AbstractMasterData
	{
		public const string TABLE_NAME = "country_data";
		private MasterEtcDatabase _db;
		private bool _loadFromMemory;
		private bool _preloaded;
		/// <summary>
		/// Keys the database had no row for. Unload clears this set.
		/// </summary>
		private HashSet<string> _notFounds;
		private Dictionary<string, CountryData> _dictionary;

		public MasterCountryData(MasterEtcDatabase db) : base(db)
		{
			_dictionary = new Dictionary<string, CountryData>();
			_db = db;
		}

		/// <summary>
		/// Column 0 of each row is the key, and a repeated country id makes Add throw
		/// ArgumentException. Without _db, a key absent from the list only logs and returns null.
		/// </summary>
		public MasterCountryData(ArrayList list) : base(list)
		{
			_dictionary = new Dictionary<string, CountryData>(list.Count);
			for (int i = 0, end = list.Count; i < end; ++i)
			{
				var val = new CountryData((string[])((ArrayList)list[i]).ToArray(typeof(string)));
				var key = (string)val.country_id;
				_dictionary.Add(key, val);
			}
			_loadFromMemory = true;
			_preloaded = true;
		}

		public Dictionary<string, CountryData> dictionary
		{
			get
			{
				if (!_preloaded)
				{
					Debug.Log("implicit preload with use of cache dictionary.");
					_ForcePreloadAllEntries();
				}
				return _dictionary;
			}
		}

		public CountryData Get(string country_id)
		{
			var key = country_id;
			CountryData val;
			// A null country_id makes TryGetValue throw ArgumentNullException before any lookup or
			// query.
			if (!_dictionary.TryGetValue(key, out val))
			{
				if (_db == null)
				{
					val = default(CountryData);
					if (_loadFromMemory)
					{
						Debug.Log(string.Format("key {0} not found in MasterCountryData", key));
					}
					else
					{
						Debug.LogError("database not initialized for MasterCountryData");
					}
				}
				else if (_notFounds == null || !_notFounds.Contains(key))
				{
					val = _SelectOne(country_id);
					if (val == null)
					{
						if (_notFounds == null) _notFounds = new HashSet<string>();
						_notFounds.Add(key);
						Debug.Log(string.Format("key {0} not found in MasterCountryData", key));
					}
					else
					{
						_dictionary.Add(key, val);
					}
				}
			}
			return val;
		}

		private CountryData _SelectOne(string country_id)
		{
			var query = _db.GetSelectQuery_CountryData();
			if (query == null)
			{
				Debug.LogError("Fatal: failed to allocate prepared query for CountryData");
				return null;
			}

			// If BindText fails this returns null. Get then files the key under _notFounds just as
			// if no row existed.
			if (!query.BindText(1, country_id))
			{
				return null;
			}
			var instance = default(CountryData);
			// Step only confirms that a row exists. The key is the record's only value, so the
			// instance is built from the argument.
			if (query.Step())
			{
				instance = new CountryData(
					country_id
				);

			}
			else
			{
				Debug.Log(string.Format("Item not found: {0}", country_id));
			}
			// Reset lets the same prepared statement be bound again by the next _SelectOne.
			query.Reset();
			return instance;
		}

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
			using (var query = _db.GetSelectAllQuery_CountryData())
			{
				while (query.Step())
				{
					var country_id = query.GetText(0);
					var key = country_id;
					var val = new CountryData(
						country_id
					);
					// Entries cached earlier by Get are kept as they are, and Add never sees a
					// duplicate.
					if (!_dictionary.ContainsKey(key))
					{
						_dictionary.Add(key, val);
					}
				}
			}
			_preloaded = true;
		}

		public class CountryData
		{
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _country_id;

			public CountryData(string[] record)
			{
				// Only column 0 is read; any further columns in the row are ignored.
				_country_id = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)record[0];
			}

			public CountryData(
				string country_id = ""
			)
			{
				_country_id = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)country_id;
			}

			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString country_id
			{
				get { return _country_id; }
			}
			
		}
	}
	
	
	/// <summary>
	/// Uses the same caching scheme as MasterCountryData, over a table whose prefab_name column can
	/// hold SQL NULL.
	/// </summary>
	public class MasterFirsttips : AbstractMasterData
	{
		public const string TABLE_NAME = "firsttips";
		private MasterEtcDatabase _db;
		private bool _loadFromMemory;
		private bool _preloaded;
		private HashSet<string> _notFounds;
		private Dictionary<string, Firsttips> _dictionary;

		public MasterFirsttips(MasterEtcDatabase db) : base(db)
		{
			_dictionary = new Dictionary<string, Firsttips>();
			_db = db;
		}

		public MasterFirsttips(ArrayList list) : base(list)
		{
			_dictionary = new Dictionary<string, Firsttips>(list.Count);
			for (int i = 0, end = list.Count; i < end; ++i)
			{
				var val = new Firsttips((string[])((ArrayList)list[i]).ToArray(typeof(string)));
				// text_id is column 1 of each row, not column 0, because group comes first.
				var key = (string)val.text_id;
				_dictionary.Add(key, val);
			}
			_loadFromMemory = true;
			_preloaded = true;
		}

		public Dictionary<string, Firsttips> dictionary
		{
			get
			{
				if (!_preloaded)
				{
					Debug.Log("implicit preload with use of cache dictionary.");
					_ForcePreloadAllEntries();
				}
				return _dictionary;
			}
		}

		public Firsttips Get(string text_id)
		{
			var key = text_id;
			Firsttips val;
			if (!_dictionary.TryGetValue(key, out val))
			{
				if (_db == null)
				{
					val = default(Firsttips);
					if (_loadFromMemory)
					{
						Debug.Log(string.Format("key {0} not found in MasterFirsttips", key));
					}
					else
					{
						Debug.LogError("database not initialized for MasterFirsttips");
					}
				}
				else if (_notFounds == null || !_notFounds.Contains(key))
				{
					// A hit is cached and a miss is recorded, so a second Get for a missing
					// text_id returns null without querying or logging.
					val = _SelectOne(text_id);
					if (val == null)
					{
						if (_notFounds == null) _notFounds = new HashSet<string>();
						_notFounds.Add(key);
						Debug.Log(string.Format("key {0} not found in MasterFirsttips", key));
					}
					else
					{
						_dictionary.Add(key, val);
					}
				}
			}
			return val;
		}

		private Firsttips _SelectOne(string text_id)
		{
			var query = _db.GetSelectQuery_Firsttips();
			if (query == null)
			{
				Debug.LogError("Fatal: failed to allocate prepared query for Firsttips");
				return null;
			}

			if (!query.BindText(1, text_id))
			{
				return null;
			}
			var instance = default(Firsttips);
			if (query.Step())
			{
				// text_id is bound rather than selected, so the columns here are group 0, mask 1,
				// prefab_name 2 and image_name 3. In the select-all query each is one column
				// later.
				var group = query.GetInt(0);
				var mask = query.GetInt(1);
				// Captures the NULL state before reading the text, so it is kept regardless of
				// what GetText yields for that column.
				var prefab_nameIsNull = query.IsNull(2);
				var prefab_name = query.GetText(2);
				var image_name = query.GetText(3);
				instance = new Firsttips(
					group, 
					text_id, 
					mask, 
					prefab_nameIsNull, 
					prefab_name, 
					image_name
				);

			}
			else
			{
				Debug.Log(string.Format("Item not found: {0}", text_id));
			}
			// Resets the prepared statement so later calls can rebind it.
			query.Reset();
			return instance;
		}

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
			// using disposes the select-all statement once every row has been stepped through.
			using (var query = _db.GetSelectAllQuery_Firsttips())
			{
				while (query.Step())
				{
					var group = query.GetInt(0);
					var text_id = query.GetText(1);
					var mask = query.GetInt(2);
					var prefab_nameIsNull = query.IsNull(3);
					var prefab_name = query.GetText(3);
					var image_name = query.GetText(4);
					var key = text_id;
					var val = new Firsttips(
						group, 
						text_id, 
						mask, 
						prefab_nameIsNull, 
						prefab_name, 
						image_name
					);
					// Rows whose text_id is already cached are skipped, so Get results stay the
					// cached instances.
					if (!_dictionary.ContainsKey(key))
					{
						_dictionary.Add(key, val);
					}
				}
			}
			_preloaded = true;
		}

		public class Firsttips
		{
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _group;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _text_id;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _mask;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _prefab_name;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _image_name;

			public Firsttips(string[] record)
			{
				_group = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[0]);
				_text_id = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)record[1];
				_mask = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[2]);
				// A list row cannot hold SQL NULL, so an empty column 3 is what sets
				// prefab_nameIsNull on this path.
				prefab_nameIsNull = record[3] == string.Empty;
				_prefab_name = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)record[3];
				_image_name = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)record[4];
			}

			/// <summary>
			/// prefab_nameIsNull defaults to true, so a tip created without arguments reports no
			/// prefab.
			/// </summary>
			public Firsttips(
				int group = default(int), 
				string text_id = "", 
				int mask = default(int), 
				bool prefab_nameIsNull = true, 
				string prefab_name = "", 
				string image_name = ""
			)
			{
				_group = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)group;
				_text_id = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)text_id;
				_mask = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)mask;
				this.prefab_nameIsNull = prefab_nameIsNull;
				_prefab_name = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)prefab_name;
				_image_name = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)image_name;
			}

			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt group
			{
				get { return _group; }
			}
			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString text_id
			{
				get { return _text_id; }
			}
			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mask
			{
				get { return _mask; }
			}
			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString prefab_name
			{
				get { return _prefab_name; }
			}
			/// <summary>
			/// A plain bool rather than an obscured value, set only by the two constructors.
			/// </summary>
			public bool prefab_nameIsNull
			{
				get;
				private set;
			}
			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString image_name
			{
				get { return _image_name; }
			}
			
		}
	}
}
