// Story enemy decks of the SQLite layer (enemy_deck): 40 card ids by quest and chapter, from CSV rows or the database.
using System.Collections;
using System.Collections.Generic;
using Sqlite3Plugin;

namespace Wizard
{
	public class MasterEnemyDeck : AbstractMasterData
	{
		public const string TABLE_NAME = "enemy_deck";
		private MasterDeckDatabase _db;
		private bool _preloaded;
		private List<EnemyDeck> _list = new List<EnemyDeck>();

		public MasterEnemyDeck(MasterDeckDatabase db) : base(db)
		{
			_db = db;
		}

		public MasterEnemyDeck(ArrayList list) : base(list)
		{
			foreach (ArrayList row in list)
			{
				string[] record = (string[])row.ToArray(typeof(string));
				// Fields 0 and 1 are the quest and chapter, and fields 2 to 41 are the 40 card
				// ids, so each row needs 42 numeric fields.
				_list.Add(new EnemyDeck(int.Parse(record[0]), int.Parse(record[1]), i => int.Parse(record[2 + i])));
			}
			_preloaded = true;
		}

		public List<EnemyDeck> list
		{
			get
			{
				if (!_preloaded)
				{
					using (Query query = _db.GetSelectAllQuery_EnemyDeck())
					{
						while (query.Step())
						{
							// Rows are appended without a duplicate check, so Get finds the first
							// match.
							_list.Add(new EnemyDeck(query.GetInt(0), query.GetInt(1), i => query.GetInt(2 + i)));
						}
					}
					_preloaded = true;
				}
				return _list;
			}
		}

		public EnemyDeck Get(int quest_id, int chapter_id)
		{
			// A linear search that first triggers the lazy load. It returns null when no deck
			// matches the pair.
			return list.Find(d => d.quest_id == quest_id && d.chapter_id == chapter_id);
		}

		public override void Unload()
		{
			// A CSV-built instance has no database, so its list is kept.
			if (_db != null)
			{
				_list.Clear();
				_preloaded = false;
			}
		}

		public class EnemyDeck
		{
			public const int CARD_NUM = 40;
			public int quest_id { get; private set; }
			public int chapter_id { get; private set; }
			public int[] card_ids { get; private set; }

			public EnemyDeck(int quest_id, int chapter_id, System.Func<int, int> cardId)
			{
				this.quest_id = quest_id;
				this.chapter_id = chapter_id;
				card_ids = new int[CARD_NUM];
				// Every deck holds exactly 40 ids, and the delegate is called once per slot, in
				// order.
				for (int i = 0; i < CARD_NUM; i++) card_ids[i] = cardId(i);
			}
		}
	}
}
