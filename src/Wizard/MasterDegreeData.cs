// Degree master of the SQLite layer (degree_data): rows by degree_id, from a list of CSV rows or read from the database on demand.
using System.Collections;
using System.Collections.Generic;
using Sqlite3Plugin;

namespace Wizard
{
	public class MasterDegreeData : AbstractMasterData
	{
		public const string TABLE_NAME = "degree_data";
		/// <summary>
		/// Null when built from CSV rows. Get then returns only cached rows, and null for any other
		/// id.
		/// </summary>
		private MasterDegreeDatabase _db;
		private bool _loadFromMemory;
		private bool _preloaded;
		/// <summary>
		/// Ids the database lacked. Keeping them means each missing id is queried and logged once
		/// until Unload.
		/// </summary>
		private HashSet<int> _notFounds;
		private Dictionary<int, DegreeData> _dictionary;

		public MasterDegreeData(MasterDegreeDatabase db) : base(db)
		{
			_dictionary = new Dictionary<int, DegreeData>();
			_db = db;
		}

		public MasterDegreeData(ArrayList list) : base(list)
		{
			_dictionary = new Dictionary<int, DegreeData>(list.Count);
			foreach (ArrayList row in list)
			{
				// The fields are degree_id, is_special, name and path. A repeated degree_id makes
				// Add throw.
				var val = new DegreeData((string[])row.ToArray(typeof(string)));
				_dictionary.Add(val.degree_id, val);
			}
			_loadFromMemory = true;
			_preloaded = true;
		}

		public Dictionary<int, DegreeData> dictionary
		{
			get
			{
				if (!_preloaded)
				{
					using (Query query = _db.GetSelectAllQuery_DegreeData())
					{
						while (query.Step())
						{
							// is_special is true only for the value 1, so 0, 2 or any other number
							// reads as false.
							var val = new DegreeData(query.GetInt(0), query.GetInt(1) == 1, query.GetText(2), query.GetText(3));
							if (!_dictionary.ContainsKey(val.degree_id)) _dictionary.Add(val.degree_id, val);
						}
					}
					_preloaded = true;
				}
				return _dictionary;
			}
		}

		public DegreeData Get(int degree_id)
		{
			DegreeData val;
			// Short-circuits on a cached row, on no database, or on a known-missing id. In the
			// last two cases val is null.
			if (_dictionary.TryGetValue(degree_id, out val) || _db == null || (_notFounds != null && _notFounds.Contains(degree_id)))
			{
				return val;
			}
			PreparedQuery query = _db.GetSelectQuery_DegreeData();
			if (query != null && query.BindInt(1, degree_id) && query.Step())
			{
				// Here is_special, name and path sit in columns 0 to 2, one below the select-all
				// query's 1 to 3. degree_id is taken from the argument.
				val = new DegreeData(degree_id, query.GetInt(0) == 1, query.GetText(1), query.GetText(2));
				_dictionary.Add(degree_id, val);
			}
			else
			{
				if (_notFounds == null) _notFounds = new HashSet<int>();
				_notFounds.Add(degree_id);
				UnityEngine.Debug.Log("key " + degree_id + " not found in MasterDegreeData");
			}
			if (query != null) query.Reset();
			return val;
		}

		public override void Unload()
		{
			// Rows from CSV are never dropped. Database rows are cleared and read again lazily on
			// the next dictionary or Get call.
			if (!_loadFromMemory)
			{
				_dictionary.Clear();
				_preloaded = false;
				_notFounds = null;
			}
		}

		public class DegreeData
		{
			public int degree_id { get; private set; }
			public bool is_special { get; private set; }
			public string name { get; private set; }
			public string path { get; private set; }

			/// <summary>
			/// Throws on a non-numeric id field or flag field.
			/// </summary>
			public DegreeData(string[] record) : this(int.Parse(record[0]), int.Parse(record[1]) == 1, record[2], record[3]) { }

			public DegreeData(int degree_id, bool is_special, string name, string path)
			{
				this.degree_id = degree_id;
				this.is_special = is_special;
				this.name = name;
				this.path = path;
			}
		}
	}
}
