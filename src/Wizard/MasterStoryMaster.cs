/*
 * Holds story master rows keyed by a quest ID and chapter ID packed into one 64-bit value, and
 * serves them from an in-memory dictionary. The dictionary is either filled once from a list of
 * string records, or filled lazily from a SQLite-backed database. In the lazy case, Get fetches
 * and caches one row per miss and remembers keys that have no row. Reading the dictionary property
 * pulls in every row. Unload clears the database-backed caches so later calls reload them.
 */
#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 1591
	
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
	
namespace Wizard {
	public class MasterStoryMaster : AbstractMasterData {
		public const string TABLE_NAME = "story_master";
		/// <summary>
		/// Null when the instance was built from a record list, which is what sends Get down its
		/// no-database branch.
		/// </summary>
		private MasterStoryDatabase _db;
		/// <summary>
		/// True only for list-built instances; Unload then keeps the dictionary because it is the
		/// only copy of the data.
		/// </summary>
		private bool _loadFromMemory;
		private bool _preloaded = false;
		/// <summary>
		/// Keys whose database lookup returned no row, so repeated misses skip the query; created
		/// on the first miss.
		/// </summary>
		private HashSet<ulong> _notFounds = null;

		private Dictionary<ulong, StoryMaster> _dictionary = null;

		/// <summary>
		/// Starts with an empty cache; rows arrive through Get or a full preload.
		/// </summary>
		public MasterStoryMaster(MasterStoryDatabase db) : base(db) {
			_dictionary = new Dictionary<ulong, StoryMaster>();
			_db = db;
		}

		public MasterStoryMaster(ArrayList list) : base(list) {
			_dictionary = new Dictionary<ulong, StoryMaster>(list.Count);
			for (int i = 0; i < list.Count; ++i) {
				StoryMaster data = new StoryMaster((string[])((ArrayList)list[i]).ToArray(typeof(string)));
				// Quest ID fills the low 32 bits and chapter ID the high 32, as in GetKey: quest
				// 5, chapter 2 gives 2 << 32 | 5 = 8589934597.
				ulong key = (ulong)(int)data.quest_id | ((ulong)(int)data.chapter_id << 32);
				// Dictionary.Add throws if two records share the same quest and chapter pair.
				_dictionary.Add(key, data);
			}
			_loadFromMemory = true;
			_preloaded = true;
		}

		/// <summary>
		/// On first access of a database-backed instance this loads every row, so later reads see
		/// the whole table.
		/// </summary>
		public Dictionary<ulong, StoryMaster> dictionary {
			get {
				if (!_preloaded) {
					Debug.Log("implicit preload with use of cache dictionary.");
					this._ForcePreloadAllEntries();
				}
				return _dictionary;
			}
		}
		
		public ulong GetKey(int quest_id, int chapter_id) {
			return (ulong)quest_id | ((ulong)chapter_id << 32);
		}
		
		/// <summary>
		/// Splits the packed key back into its halves and delegates: 8589934597 gives quest 5 and
		/// chapter 2.
		/// </summary>
		public StoryMaster Get(ulong key) {
			int quest_id = (int)(key & 0xffffffff);
			int chapter_id = (int)((key >> 32) & 0xffffffff);
			return this.Get (quest_id, chapter_id);
		}

		/// <summary>
		/// Order of checks: cached row, then no database (log and return null), then the
		/// known-missing set, and only then a query whose result is cached either way.
		/// </summary>
		public StoryMaster Get(int quest_id, int chapter_id) {
			ulong key = (ulong)quest_id | ((ulong)chapter_id << 32);
			StoryMaster ret;
			if (!_dictionary.TryGetValue(key, out ret)) {
				if (_db == null) {
					ret = null;
					if (_loadFromMemory) {
						Debug.Log ("key " + key + " not found in MasterStoryMaster");
					} else {
						Debug.LogError ("database not initialized for MasterStoryMaster");
					}
				} else {
					if (_notFounds != null && _notFounds.Contains (key)) {
						return null;
					}
					ret = this._SelectOne(quest_id, chapter_id);
					if (ret == null) {
						if (_notFounds == null) {
							_notFounds = new HashSet<ulong>();
						}
						_notFounds.Add(key);
						Debug.Log ("key " + key + " not found in MasterStoryMaster");
					} else {
						// Hits are added to the same dictionary the property returns, so a partial
						// cache can already hold entries before a full preload.
						_dictionary.Add (key, ret);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Runs the shared prepared single-row query and builds one StoryMaster, or returns null if
		/// the query is unavailable, binding fails or no row matches.
		/// </summary>
		private StoryMaster _SelectOne(int quest_id, int chapter_id) {
			Sqlite3Plugin.PreparedQuery query = _db.GetSelectQuery_StoryMaster();

			if (query == null) {
				Debug.LogError("Fatal: failed to allocate prepared query for StoryMaster");
				return null;
			}

			// Placeholders are numbered from 1 while result columns below are numbered from 0.
			if (!query.BindInt(1, quest_id)) {
				return null;
			}
			if (!query.BindInt(2, chapter_id)) {
				return null;
			}

			StoryMaster ret = null;

			// The result columns start at the quest name; both IDs come from the arguments.
			if (query.Step()) {
				string _quest_name = query.GetText(0);
				string _chapter_name = query.GetText(1);
				int _next_chapter_id = query.GetInt(2);
				int _x_coordinate = query.GetInt(3);
				int _y_coordinate = query.GetInt(4);
				int _enemy_class_chara_id = query.GetInt(5);
				int _bg_file_name = query.GetInt(6);
				string _landmark = query.GetText(7);
				string _battle3dfield_id = query.GetText(8);
				ret = new StoryMaster(quest_id, chapter_id, _quest_name, _chapter_name, _next_chapter_id, _x_coordinate, _y_coordinate, _enemy_class_chara_id, _bg_file_name, _landmark, _battle3dfield_id);
			} else {
				Debug.Log("Item not found: " + quest_id +
					" " + chapter_id
				);
			}
			// Resets the prepared statement so the next call can bind and step it again.
			query.Reset();
			return ret;
		}

		/// <summary>
		/// Memory-loaded data is left untouched; database data is dropped and both flags reset so
		/// the next access queries again.
		/// </summary>
		public override void Unload() {
			if (!_loadFromMemory) {
				_dictionary.Clear();
				_preloaded = false;
				_notFounds = null;
			}
		}

		//---------------------------------------------------------------
		// Private members
		//---------------------------------------------------------------

		private void _ForcePreloadAllEntries() {
			using (Sqlite3Plugin.Query query = _db.GetSelectAllQuery_StoryMaster()) {
				// Returns before setting _preloaded, so the next dictionary access tries the full
				// load again.
				if (query == null) return;
				while (query.Step()) {
					int quest_id = query.GetInt(0);
					int chapter_id = query.GetInt(1);
					string _quest_name = query.GetText(2);
					string _chapter_name = query.GetText(3);
					int _next_chapter_id = query.GetInt(4);
					int _x_coordinate = query.GetInt(5);
					int _y_coordinate = query.GetInt(6);
					int _enemy_class_chara_id = query.GetInt(7);
					int _bg_file_name = query.GetInt(8);
					string _landmark = query.GetText(9);
					string _battle3dfield_id = query.GetText(10);
					ulong key = (ulong)quest_id | ((ulong)chapter_id << 32);
					StoryMaster data = new StoryMaster(quest_id,chapter_id,_quest_name,_chapter_name,_next_chapter_id,_x_coordinate,_y_coordinate,_enemy_class_chara_id,_bg_file_name,_landmark,_battle3dfield_id);
					// Rows already cached by Get are kept, so objects callers already hold remain
					// the ones in the dictionary.
					if (!_dictionary.ContainsKey(key)) {
						_dictionary.Add(key, data);
					}
				}
			}
			_preloaded = true;
		}

		/// <summary>
		/// One immutable story row; values are stored in the obscured wrapper types and exposed
		/// only through getters.
		/// </summary>
		public class StoryMaster {

			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _quest_id;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _chapter_id;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _quest_name;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _chapter_name;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _next_chapter_id;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _x_coordinate;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _y_coordinate;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _enemy_class_chara_id;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _bg_file_name;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _landmark;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _battle3dfield_id;
		
			/// <summary>
			/// Expects at least 11 columns in table order; int.Parse throws on a non-numeric ID,
			/// coordinate or file-name column.
			/// </summary>
			public StoryMaster(string[] record) {
				_quest_id = int.Parse(record[0]);
				_chapter_id = int.Parse(record[1]);
				_quest_name = record[2];
				_chapter_name = record[3];
				_next_chapter_id = int.Parse(record[4]);
				_x_coordinate = int.Parse(record[5]);
				_y_coordinate = int.Parse(record[6]);
				_enemy_class_chara_id = int.Parse(record[7]);
				_bg_file_name = int.Parse(record[8]);
				_landmark = record[9];
				_battle3dfield_id = record[10];
			}
		
			/// <summary>
			/// Every parameter is optional, so new StoryMaster() yields zero IDs and empty strings.
			/// </summary>
			public StoryMaster (int quest_id = 0, int chapter_id = 0, string quest_name = "", string chapter_name = "", int next_chapter_id = 0, int x_coordinate = 0, int y_coordinate = 0, int enemy_class_chara_id = 0, int bg_file_name = 0, string landmark = "", string battle3dfield_id = "")
			{
				this._quest_id = quest_id;
				this._chapter_id = chapter_id;
				this._quest_name = quest_name;
				this._chapter_name = chapter_name;
				this._next_chapter_id = next_chapter_id;
				this._x_coordinate = x_coordinate;
				this._y_coordinate = y_coordinate;
				this._enemy_class_chara_id = enemy_class_chara_id;
				this._bg_file_name = bg_file_name;
				this._landmark = landmark;
				this._battle3dfield_id = battle3dfield_id;
			}

			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt quest_id { get { return this._quest_id; } }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt chapter_id { get { return this._chapter_id; } }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString quest_name { get { return this._quest_name; } }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString chapter_name { get { return this._chapter_name; } }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt next_chapter_id { get { return this._next_chapter_id; } }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt x_coordinate { get { return this._x_coordinate; } }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt y_coordinate { get { return this._y_coordinate; } }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt enemy_class_chara_id { get { return this._enemy_class_chara_id; } }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt bg_file_name { get { return this._bg_file_name; } }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString landmark { get { return this._landmark; } }
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString battle3dfield_id { get { return this._battle3dfield_id; } }
		}
	}
}
