/*
 * Keeps badge records keyed by integer id. They are either parsed all at once from an in-memory
 * list of string rows, or read lazily from a SQLite-backed database one row at a time. Get checks
 * the cache first; on a miss it runs a single-row query, caching a hit and remembering a miss so
 * that key is never queried again. Reading the dictionary property pulls in every row when the
 * cache is incomplete. Unload empties a database-backed cache so the next full read starts over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wizard
{
	public class MasterEmblemData : AbstractMasterData
	{
		public const string TABLE_NAME = "emblem_data";
		private MasterEmblemDatabase _db;
		private bool _loadFromMemory;
		private bool _preloaded;
		/// <summary>
		/// Keys whose single-row query found nothing. The set is created on the first miss and
		/// Unload clears it.
		/// </summary>
		private HashSet<int> _notFounds;
		private Dictionary<int, EmblemData> _dictionary;

		public MasterEmblemData(MasterEmblemDatabase db) : base(db)
		{
			_dictionary = new Dictionary<int, EmblemData>();
			_db = db;
		}

		/// <summary>
		/// Each list element is an ArrayList of strings, converted to string[] for the record
		/// constructor. A repeated emblem_id makes Dictionary.Add throw ArgumentException. No _db
		/// is set, so a later miss in Get only logs and returns null.
		/// </summary>
		public MasterEmblemData(ArrayList list) : base(list)
		{
			_dictionary = new Dictionary<int, EmblemData>(list.Count);
			for (int i = 0, end = list.Count; i < end; ++i)
			{
				var val = new EmblemData((string[])((ArrayList)list[i]).ToArray(typeof(string)));
				var key = (int)val.emblem_id;
				_dictionary.Add(key, val);
			}
			_loadFromMemory = true;
			_preloaded = true;
		}

		public Dictionary<int, EmblemData> dictionary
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

		public EmblemData Get(int emblem_id)
		{
			var key = emblem_id;
			EmblemData val;
			// On a miss TryGetValue leaves val null. That null is what comes back when the key is
			// already in _notFounds, because neither branch below assigns it then.
			if (!_dictionary.TryGetValue(key, out val))
			{
				if (_db == null)
				{
					val = default(EmblemData);
					if (_loadFromMemory)
					{
						Debug.Log(string.Format("key {0} not found in MasterEmblemData", key));
					}
					else
					{
						Debug.LogError("database not initialized for MasterEmblemData");
					}
				}
				else if (_notFounds == null || !_notFounds.Contains(key))
				{
					val = _SelectOne(emblem_id);
					if (val == null)
					{
						if (_notFounds == null) _notFounds = new HashSet<int>();
						_notFounds.Add(key);
						Debug.Log(string.Format("key {0} not found in MasterEmblemData", key));
					}
					else
					{
						_dictionary.Add(key, val);
					}
				}
			}
			return val;
		}

		/// <summary>
		/// Returns null when the statement is unavailable, binding fails or no row matches. Get
		/// treats all three the same way, as a missing key.
		/// </summary>
		private EmblemData _SelectOne(int emblem_id)
		{
			var query = _db.GetSelectQuery_EmblemData();
			if (query == null)
			{
				Debug.LogError("Fatal: failed to allocate prepared query for EmblemData");
				return null;
			}

			if (!query.BindInt(1, emblem_id))
			{
				return null;
			}
			var instance = default(EmblemData);
			if (query.Step())
			{
				// The id comes from the argument rather than a column, so is_special is column 0
				// here but column 1 in the select-all query.
				var is_special = query.GetInt(0) == 1;
				var name = query.GetText(1);
				var path = query.GetText(2);
				instance = new EmblemData(
					emblem_id, 
					is_special, 
					name, 
					path
				);

			}
			else
			{
				Debug.Log(string.Format("Item not found: {0}", emblem_id));
			}
			// Resets the statement the database object handed out so it can be bound again on the
			// next call. Unlike the select-all query, it is not disposed.
			query.Reset();
			return instance;
		}

		public override void Unload()
		{
			// In-memory data has no source to reload from, so only a database-backed cache is
			// cleared.
			if (!_loadFromMemory)
			{
				_dictionary.Clear();
				_preloaded = false;
				_notFounds = null;
			}
		}

		private void _ForcePreloadAllEntries()
		{
			using (var query = _db.GetSelectAllQuery_EmblemData())
			{
				if (query == null) return;
				while (query.Step())
				{
					var emblem_id = query.GetInt(0);
					var is_special = query.GetInt(1) == 1;
					var name = query.GetText(2);
					var path = query.GetText(3);
					var key = emblem_id;
					var val = new EmblemData(
						emblem_id, 
						is_special, 
						name, 
						path
					);
					// Skips ids already cached by earlier Get calls, so Add does not throw and
					// callers keep the instances they already hold.
					if (!_dictionary.ContainsKey(key))
					{
						_dictionary.Add(key, val);
					}
				}
			}
			_preloaded = true;
		}

		public class EmblemData
		{
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _emblem_id;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredBool _is_special;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _name;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _path;

			public EmblemData(string[] record)
			{
				// Record layout is id, special flag, name, path. The flag is true only for the
				// integer 1. int.Parse throws FormatException on non-numeric text.
				_emblem_id = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[0]);
				_is_special = (CodeStage.AntiCheat.ObscuredTypes.ObscuredBool)(int.Parse(record[1]) == 1);
				_name = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)record[2];
				_path = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)record[3];
			}

			public EmblemData(
				int emblem_id = default(int), 
				bool is_special = default(bool), 
				string name = "", 
				string path = ""
			)
			{
				_emblem_id = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)emblem_id;
				_is_special = (CodeStage.AntiCheat.ObscuredTypes.ObscuredBool)is_special;
				_name = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)name;
				_path = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)path;
			}

			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt emblem_id
			{
				get { return _emblem_id; }
			}
			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool is_special
			{
				get { return _is_special; }
			}
			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString name
			{
				get { return _name; }
			}
			
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString path
			{
				get { return _path; }
			}
			
		}
	}
}
