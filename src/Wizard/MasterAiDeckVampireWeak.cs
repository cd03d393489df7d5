// AI deck table ai_deck_vampire_Weak of the SQLite layer: card rows by card_id, from CSV rows or read from the database on demand.
using System.Collections;
using System.Collections.Generic;
using Sqlite3Plugin;

namespace Wizard
{
	public class MasterAiDeckVampireWeak : AbstractMasterData
	{
		public const string TABLE_NAME = "ai_deck_vampire_Weak";
		/// <summary>
		/// Null when built from CSV rows. Get then answers from the dictionary alone and returns
		/// null for an unknown card_id.
		/// </summary>
		private MasterAiDatabase _db;
		/// <summary>
		/// Set only by the CSV constructor. Unload keeps such data, because there is no database to
		/// reread it from.
		/// </summary>
		private bool _loadFromMemory;
		private bool _preloaded;
		/// <summary>
		/// Card ids the database lacked, so a repeated Get for one of them skips both the query and
		/// the log line. Unload clears it.
		/// </summary>
		private HashSet<int> _notFounds;
		private Dictionary<int, AiDeckVampireWeak> _dictionary;

		public MasterAiDeckVampireWeak(MasterAiDatabase db) : base(db)
		{
			_dictionary = new Dictionary<int, AiDeckVampireWeak>();
			_db = db;
		}

		public MasterAiDeckVampireWeak(ArrayList list) : base(list)
		{
			_dictionary = new Dictionary<int, AiDeckVampireWeak>(list.Count);
			foreach (ArrayList row in list)
			{
				string[] record = (string[])row.ToArray(typeof(string));
				// Field 0 is card_id and column i is field 1+i, so each row needs at least 16
				// fields. A repeated card_id makes Add throw.
				var val = new AiDeckVampireWeak(int.Parse(record[0]), i => record[1 + i]);
				_dictionary.Add(val.card_id, val);
			}
			_loadFromMemory = true;
			_preloaded = true;
		}

		public Dictionary<int, AiDeckVampireWeak> dictionary
		{
			get
			{
				if (!_preloaded)
				{
					using (Query query = _db.GetSelectAllQuery_AiDeckVampireWeak())
					{
						while (query.Step())
						{
							// The delegate runs inside the constructor while the query is on this
							// row, so each row's columns are copied before Step moves on.
							var val = new AiDeckVampireWeak(query.GetInt(0), i => query.GetText(1 + i));
							// Rows already cached by Get are kept, and for a duplicate card_id the
							// first row stays.
							if (!_dictionary.ContainsKey(val.card_id)) _dictionary.Add(val.card_id, val);
						}
					}
					_preloaded = true;
				}
				return _dictionary;
			}
		}

		public AiDeckVampireWeak Get(int card_id)
		{
			AiDeckVampireWeak val;
			// Returns the cached row. It returns null when there is no database or when the id is
			// already known to be missing.
			if (_dictionary.TryGetValue(card_id, out val) || _db == null || (_notFounds != null && _notFounds.Contains(card_id)))
			{
				return val;
			}
			PreparedQuery query = _db.GetSelectQuery_AiDeckVampireWeak();
			if (query != null && query.BindInt(1, card_id) && query.Step())
			{
				// This query's column i maps straight to field i, where the select-all query reads
				// 1+i. card_id comes from the argument.
				val = new AiDeckVampireWeak(card_id, i => query.GetText(i));
				_dictionary.Add(card_id, val);
			}
			else
			{
				if (_notFounds == null) _notFounds = new HashSet<int>();
				_notFounds.Add(card_id);
				UnityEngine.Debug.Log("key " + card_id + " not found in MasterAiDeckVampireWeak");
			}
			// The shared prepared query is reset after every lookup, found or not, so the next
			// BindInt and Step start fresh.
			if (query != null) query.Reset();
			return val;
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

		/// <summary>The row's columns after card_id: card_name, card_num, battleBonus, playBonus, priority, tag1..3 type/arg/cond, note.</summary>
		public class AiDeckVampireWeak
		{
			private readonly string[] _columns = new string[15];

			public AiDeckVampireWeak(int card_id, System.Func<int, string> column)
			{
				this.card_id = card_id;
				// Null columns become empty strings. card_num parses its column on each read, so a
				// non-numeric value throws only there and not at load.
				for (int i = 0; i < _columns.Length; i++) _columns[i] = column(i) ?? string.Empty;
			}

			public int card_id { get; private set; }
			public string card_name { get { return _columns[0]; } }
			public int card_num { get { return int.Parse(_columns[1]); } }
			public string battleBonus { get { return _columns[2]; } }
			public string playBonus { get { return _columns[3]; } }
			public string priority { get { return _columns[4]; } }
			public string tag1_type { get { return _columns[5]; } }
			public string tag1_arg { get { return _columns[6]; } }
			public string tag1_cond { get { return _columns[7]; } }
			public string tag2_type { get { return _columns[8]; } }
			public string tag2_arg { get { return _columns[9]; } }
			public string tag2_cond { get { return _columns[10]; } }
			public string tag3_type { get { return _columns[11]; } }
			public string tag3_arg { get { return _columns[12]; } }
			public string tag3_cond { get { return _columns[13]; } }
			public string note { get { return _columns[14]; } }
		}
	}
}
