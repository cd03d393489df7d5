/*
 * Keeps prize-draw banner texts keyed by parent draw id, with a title and a detail text in three
 * languages. Rows come either from an in-memory list of string rows parsed up front, or from a
 * SQLite-backed database read one row at a time on demand. Get looks in the cache, queries on a
 * miss, caches a hit and records a miss so that key is not queried again. The dictionary property
 * reads the whole table first when needed, and Unload drops a database-backed cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wizard
{
	public class MasterGachaData : AbstractMasterData
	{
		public const string TABLE_NAME = "gacha_data";
		private MasterGachaDatabase _db;
		private bool _loadFromMemory;
		private bool _preloaded;
		/// <summary>
		/// Draw ids with no matching row. Unload clears the set.
		/// </summary>
		private HashSet<int> _notFounds;
		private Dictionary<int, GachaData> _dictionary;

		public MasterGachaData(MasterGachaDatabase db) : base(db)
		{
			_dictionary = new Dictionary<int, GachaData>();
			_db = db;
		}

		/// <summary>
		/// Column 0 of each row becomes the key, and a repeated id makes Add throw
		/// ArgumentException. With no _db set, misses cannot fall back to a query.
		/// </summary>
		public MasterGachaData(ArrayList list) : base(list)
		{
			_dictionary = new Dictionary<int, GachaData>(list.Count);
			for (int i = 0, end = list.Count; i < end; ++i)
			{
				var val = new GachaData((string[])((ArrayList)list[i]).ToArray(typeof(string)));
				var key = (int)val.parent_gacha_id;
				_dictionary.Add(key, val);
			}
			_loadFromMemory = true;
			_preloaded = true;
		}

		public Dictionary<int, GachaData> dictionary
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

		public GachaData Get(int parent_gacha_id)
		{
			var key = parent_gacha_id;
			GachaData val;
			// Trace of a miss: the first Get(5) with no row runs _SelectOne, gets null, adds 5 to
			// _notFounds and logs. A second Get(5) finds 5 in _notFounds, skips both branches and
			// returns null silently.
			if (!_dictionary.TryGetValue(key, out val))
			{
				if (_db == null)
				{
					val = default(GachaData);
					if (_loadFromMemory)
					{
						Debug.Log(string.Format("key {0} not found in MasterGachaData", key));
					}
					else
					{
						Debug.LogError("database not initialized for MasterGachaData");
					}
				}
				else if (_notFounds == null || !_notFounds.Contains(key))
				{
					val = _SelectOne(parent_gacha_id);
					if (val == null)
					{
						if (_notFounds == null) _notFounds = new HashSet<int>();
						_notFounds.Add(key);
						Debug.Log(string.Format("key {0} not found in MasterGachaData", key));
					}
					else
					{
						_dictionary.Add(key, val);
					}
				}
			}
			return val;
		}

		private GachaData _SelectOne(int parent_gacha_id)
		{
			// The statement comes from the database object. If it is null, this logs and returns
			// null, and Get records the id as missing.
			var query = _db.GetSelectQuery_GachaData();
			if (query == null)
			{
				Debug.LogError("Fatal: failed to allocate prepared query for GachaData");
				return null;
			}

			// A failed bind also returns null, with the same effect on _notFounds.
			if (!query.BindInt(1, parent_gacha_id))
			{
				return null;
			}
			var instance = default(GachaData);
			if (query.Step())
			{
				// The id is bound rather than selected, so the six texts sit in columns 0 to 5
				// here but in columns 1 to 6 in the select-all query.
				var gacha_title_jpn = query.GetText(0);
				var gacha_title_eng = query.GetText(1);
				var gacha_title_chs = query.GetText(2);
				var gacha_detail_jpn = query.GetText(3);
				var gacha_detail_eng = query.GetText(4);
				var gacha_detail_chs = query.GetText(5);
				instance = new GachaData(
					parent_gacha_id, 
					gacha_title_jpn, 
					gacha_title_eng, 
					gacha_title_chs, 
					gacha_detail_jpn, 
					gacha_detail_eng, 
					gacha_detail_chs
				);

			}
			else
			{
				Debug.Log(string.Format("Item not found: {0}", parent_gacha_id));
			}
			// Resets the statement so the next call can bind a new id.
			query.Reset();
			return instance;
		}

		public override void Unload()
		{
			// List-loaded data has no source to reload from, so only a database-backed cache is
			// cleared and marked incomplete.
			if (!_loadFromMemory)
			{
				_dictionary.Clear();
				_preloaded = false;
				_notFounds = null;
			}
		}

		private void _ForcePreloadAllEntries()
		{
			// using disposes the select-all statement after the loop, including when the loop
			// exits on an exception.
			using (var query = _db.GetSelectAllQuery_GachaData())
			{
				while (query.Step())
				{
					var parent_gacha_id = query.GetInt(0);
					var gacha_title_jpn = query.GetText(1);
					var gacha_title_eng = query.GetText(2);
					var gacha_title_chs = query.GetText(3);
					var gacha_detail_jpn = query.GetText(4);
					var gacha_detail_eng = query.GetText(5);
					var gacha_detail_chs = query.GetText(6);
					var key = parent_gacha_id;
					var val = new GachaData(
						parent_gacha_id, 
						gacha_title_jpn, 
						gacha_title_eng, 
						gacha_title_chs, 
						gacha_detail_jpn, 
						gacha_detail_eng, 
						gacha_detail_chs
					);
					// Ids cached earlier by Get keep their existing instances, and duplicate rows
					// do not throw.
					if (!_dictionary.ContainsKey(key))
					{
						_dictionary.Add(key, val);
					}
				}
			}
			_preloaded = true;
		}

		public class GachaData
		{
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _parent_gacha_id;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _gacha_title_jpn;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _gacha_title_eng;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _gacha_title_chs;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _gacha_detail_jpn;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _gacha_detail_eng;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _gacha_detail_chs;

			/// <summary>
			/// Record layout is id, then the three titles, then the three details, each in jpn,
			/// eng, chs order. Only column 0 is parsed, and int.Parse throws FormatException on
			/// non-numeric text.
			/// </summary>
			public GachaData(string[] record)
			{
				_parent_gacha_id = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[0]);
				_gacha_title_jpn = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)record[1];
				_gacha_title_eng = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)record[2];
				_gacha_title_chs = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)record[3];
				_gacha_detail_jpn = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)record[4];
				_gacha_detail_eng = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)record[5];
				_gacha_detail_chs = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)record[6];
			}

			/// <summary>
			/// With no arguments this yields id 0 and six empty strings.
			/// </summary>
			public GachaData(
				int parent_gacha_id = default(int), 
				string gacha_title_jpn = "", 
				string gacha_title_eng = "", 
				string gacha_title_chs = "", 
				string gacha_detail_jpn = "", 
				string gacha_detail_eng = "", 
				string gacha_detail_chs = ""
			)
			{
				_parent_gacha_id = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)parent_gacha_id;
				_gacha_title_jpn = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)gacha_title_jpn;
				_gacha_title_eng = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)gacha_title_eng;
				_gacha_title_chs = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)gacha_title_chs;
				_gacha_detail_jpn = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)gacha_detail_jpn;
				_gacha_detail_eng = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)gacha_detail_eng;
				_gacha_detail_chs = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)gacha_detail_chs;
			}

			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt parent_gacha_id
			{
				get { return _parent_gacha_id; }
			}
			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString gacha_title_jpn
			{
				get { return _gacha_title_jpn; }
			}
			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString gacha_title_eng
			{
				get { return _gacha_title_eng; }
			}
			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString gacha_title_chs
			{
				get { return _gacha_title_chs; }
			}
			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString gacha_detail_jpn
			{
				get { return _gacha_detail_jpn; }
			}
			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString gacha_detail_eng
			{
				get { return _gacha_detail_eng; }
			}
			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString gacha_detail_chs
			{
				get { return _gacha_detail_chs; }
			}
			
		}
	}
}
