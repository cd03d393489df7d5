/*
 * Keeps a cache of deck rows keyed by quest id, where each row holds a quest id and forty card ids
 * stored as the Anti-Cheat Toolkit's ObscuredInt. An instance works in one of two modes, chosen by
 * which constructor builds it. With a database, Get queries single rows through a prepared
 * statement, caches each hit in the dictionary and remembers each miss in a not-found set, and the
 * first read of the dictionary property loads every row with a select-all query. With an in-memory
 * list of string rows, every row is parsed up front, Get never queries, and Unload keeps the
 * cache. The fields _dictionary, _notFounds, _preloaded and _loadFromMemory are shared by Get, the
 * dictionary property, the preload routine and Unload.
 */
namespace Wizard {
	/// <summary>
	/// Master table wrapper over AbstractMasterData; the database handle or the row list goes to
	/// the base constructor as well as being used here, and Unload overrides the base to drop
	/// cached rows.
	/// </summary>
	public class MasterDefaultDeck : AbstractMasterData {
		public const string TABLE_NAME = "default_deck";

		/// <summary>
		/// One immutable row of the table: fields are protected and exposed only through getters,
		/// so a row cannot change after either constructor fills it.
		/// </summary>
		public class DefaultDeck {
			/// <summary>
			/// The quest id is the key under which every row is stored in the owning class's
			/// dictionary, in all three places that build rows.
			/// </summary>
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _quest_id;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt quest_id { get { return _quest_id; } }
			/// <summary>
			/// Card slots follow the column order: slot n comes from record index n in the string
			/// constructor, from argument n in the int constructor, and from column n in the
			/// select-all query but column n-1 in the single-row query.
			/// </summary>
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_1;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_1 { get { return _card_id_1; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_2;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_2 { get { return _card_id_2; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_3;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_3 { get { return _card_id_3; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_4;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_4 { get { return _card_id_4; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_5;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_5 { get { return _card_id_5; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_6;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_6 { get { return _card_id_6; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_7;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_7 { get { return _card_id_7; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_8;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_8 { get { return _card_id_8; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_9;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_9 { get { return _card_id_9; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_10;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_10 { get { return _card_id_10; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_11;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_11 { get { return _card_id_11; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_12;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_12 { get { return _card_id_12; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_13;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_13 { get { return _card_id_13; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_14;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_14 { get { return _card_id_14; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_15;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_15 { get { return _card_id_15; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_16;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_16 { get { return _card_id_16; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_17;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_17 { get { return _card_id_17; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_18;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_18 { get { return _card_id_18; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_19;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_19 { get { return _card_id_19; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_20;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_20 { get { return _card_id_20; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_21;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_21 { get { return _card_id_21; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_22;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_22 { get { return _card_id_22; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_23;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_23 { get { return _card_id_23; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_24;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_24 { get { return _card_id_24; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_25;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_25 { get { return _card_id_25; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_26;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_26 { get { return _card_id_26; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_27;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_27 { get { return _card_id_27; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_28;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_28 { get { return _card_id_28; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_29;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_29 { get { return _card_id_29; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_30;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_30 { get { return _card_id_30; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_31;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_31 { get { return _card_id_31; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_32;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_32 { get { return _card_id_32; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_33;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_33 { get { return _card_id_33; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_34;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_34 { get { return _card_id_34; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_35;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_35 { get { return _card_id_35; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_36;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_36 { get { return _card_id_36; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_37;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_37 { get { return _card_id_37; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_38;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_38 { get { return _card_id_38; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_39;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_39 { get { return _card_id_39; } }
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id_40;
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id_40 { get { return _card_id_40; } }
			/// <summary>
			/// Initializes a new instance of the <see cref="DefaultDeck"/> class.
			/// </summary>
			/// <param name="record">Record.</param>
			public DefaultDeck(string[] record) {
				// Expects at least 41 strings: index 0 is the quest id and indexes 1 to 40 are the
				// cards, and any extra entries are ignored. Fewer entries throw
				// IndexOutOfRangeException, and an empty or non-numeric string throws
				// FormatException from int.Parse. A value beyond the int range throws
				// OverflowException. For example, a record beginning "101", "5", "9" gives
				// quest_id 101, card_id_1 5 and card_id_2 9.
				_quest_id = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[0]));
				_card_id_1 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[1]));
				_card_id_2 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[2]));
				_card_id_3 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[3]));
				_card_id_4 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[4]));
				_card_id_5 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[5]));
				_card_id_6 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[6]));
				_card_id_7 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[7]));
				_card_id_8 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[8]));
				_card_id_9 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[9]));
				_card_id_10 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[10]));
				_card_id_11 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[11]));
				_card_id_12 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[12]));
				_card_id_13 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[13]));
				_card_id_14 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[14]));
				_card_id_15 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[15]));
				_card_id_16 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[16]));
				_card_id_17 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[17]));
				_card_id_18 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[18]));
				_card_id_19 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[19]));
				_card_id_20 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[20]));
				_card_id_21 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[21]));
				_card_id_22 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[22]));
				_card_id_23 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[23]));
				_card_id_24 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[24]));
				_card_id_25 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[25]));
				_card_id_26 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[26]));
				_card_id_27 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[27]));
				_card_id_28 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[28]));
				_card_id_29 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[29]));
				_card_id_30 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[30]));
				_card_id_31 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[31]));
				_card_id_32 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[32]));
				_card_id_33 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[33]));
				_card_id_34 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[34]));
				_card_id_35 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[35]));
				_card_id_36 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[36]));
				_card_id_37 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[37]));
				_card_id_38 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[38]));
				_card_id_39 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[39]));
				_card_id_40 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)int.Parse(record[40]));
			}
			/// <summary>
			/// Initializes a new instance of the <see cref="DefaultDeck"/> class.
			/// </summary>
			public DefaultDeck(
				int quest_id = default(int),
				int card_id_1 = default(int),
				int card_id_2 = default(int),
				int card_id_3 = default(int),
				int card_id_4 = default(int),
				int card_id_5 = default(int),
				int card_id_6 = default(int),
				int card_id_7 = default(int),
				int card_id_8 = default(int),
				int card_id_9 = default(int),
				int card_id_10 = default(int),
				int card_id_11 = default(int),
				int card_id_12 = default(int),
				int card_id_13 = default(int),
				int card_id_14 = default(int),
				int card_id_15 = default(int),
				int card_id_16 = default(int),
				int card_id_17 = default(int),
				int card_id_18 = default(int),
				int card_id_19 = default(int),
				int card_id_20 = default(int),
				int card_id_21 = default(int),
				int card_id_22 = default(int),
				int card_id_23 = default(int),
				int card_id_24 = default(int),
				int card_id_25 = default(int),
				int card_id_26 = default(int),
				int card_id_27 = default(int),
				int card_id_28 = default(int),
				int card_id_29 = default(int),
				int card_id_30 = default(int),
				int card_id_31 = default(int),
				int card_id_32 = default(int),
				int card_id_33 = default(int),
				int card_id_34 = default(int),
				int card_id_35 = default(int),
				int card_id_36 = default(int),
				int card_id_37 = default(int),
				int card_id_38 = default(int),
				int card_id_39 = default(int),
				int card_id_40 = default(int)
			) {
				// Every argument defaults to 0, so a caller that names only quest_id gets a deck
				// whose forty card slots are all 0. Both query paths in the outer class call this
				// constructor positionally, so the parameter order must match the order in which
				// they pass the card values.
				_quest_id = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)quest_id);
				_card_id_1 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_1);
				_card_id_2 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_2);
				_card_id_3 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_3);
				_card_id_4 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_4);
				_card_id_5 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_5);
				_card_id_6 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_6);
				_card_id_7 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_7);
				_card_id_8 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_8);
				_card_id_9 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_9);
				_card_id_10 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_10);
				_card_id_11 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_11);
				_card_id_12 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_12);
				_card_id_13 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_13);
				_card_id_14 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_14);
				_card_id_15 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_15);
				_card_id_16 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_16);
				_card_id_17 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_17);
				_card_id_18 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_18);
				_card_id_19 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_19);
				_card_id_20 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_20);
				_card_id_21 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_21);
				_card_id_22 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_22);
				_card_id_23 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_23);
				_card_id_24 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_24);
				_card_id_25 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_25);
				_card_id_26 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_26);
				_card_id_27 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_27);
				_card_id_28 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_28);
				_card_id_29 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_29);
				_card_id_30 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_30);
				_card_id_31 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_31);
				_card_id_32 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_32);
				_card_id_33 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_33);
				_card_id_34 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_34);
				_card_id_35 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_35);
				_card_id_36 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_36);
				_card_id_37 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_37);
				_card_id_38 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_38);
				_card_id_39 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_39);
				_card_id_40 = ((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)card_id_40);
			}
		}
		/// <summary>
		/// Null when the instance was built from a list; Get checks it before any query.
		/// </summary>
		private MasterDeckDatabase _db;
		/// <summary>
		/// True only after the list constructor; it makes Unload a no-op and turns Get's
		/// missing-key message into a plain log instead of an error.
		/// </summary>
		private bool _loadFromMemory;
		/// <summary>
		/// Set once every row is in _dictionary, either by the list constructor or by a completed
		/// select-all. The dictionary property checks it to decide whether to load, and Unload
		/// clears it.
		/// </summary>
		private bool _preloaded;
		/// <summary>
		/// Keys the database was asked for and did not return. Get skips the query for these keys,
		/// so a missing quest id costs one query per load cycle. The set is created on the first
		/// miss and discarded by Unload.
		/// </summary>
		private System.Collections.Generic.HashSet<int> _notFounds;
		/// <summary>
		/// Cache from quest id to row. It is filled by the list constructor, by Get on each
		/// database hit, and by the select-all preload.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, DefaultDeck> _dictionary;
		/// <summary>
		/// Returns the live cache, not a copy, so changes made by callers change what Get returns.
		/// </summary>
		public System.Collections.Generic.Dictionary<int, DefaultDeck> dictionary {
			get {
				// In database mode the first read runs the select-all query; rows that Get already
				// cached stay in place and only missing keys are added. After Unload the next read
				// loads again.
				if (!_preloaded) {
					UnityEngine.Debug.Log("implicit preload with use of cache dictionary.");
					_ForcePreloadAllEntries();
				}
				return _dictionary;
			}
		}
		/// <summary>
		/// Database mode: starts with an empty cache and leaves _preloaded false, so nothing is
		/// read until Get or the dictionary property needs it.
		/// </summary>
		public MasterDefaultDeck(
			MasterDeckDatabase db
		) : base(db) {
			// Created here because Get and the preload routine both use the dictionary without a
			// null check.
			_dictionary = new System.Collections.Generic.Dictionary<int, DefaultDeck>();
			_db = db;
		}
		/// <summary>
		/// In-memory mode: each element of the list must itself be an ArrayList of strings forming
		/// one record in the column layout the string constructor expects.
		/// </summary>
		public MasterDefaultDeck(System.Collections.ArrayList list) : base(list) {
			// The capacity is set to the row count, since every element becomes exactly one entry.
			_dictionary = new System.Collections.Generic.Dictionary<int, DefaultDeck>(list.Count);
			for (int i = 0, imax = list.Count; i < imax; ++i) {
				// ToArray(typeof(string)) throws InvalidCastException if any cell is not a string;
				// the resulting array is then parsed by the string constructor.
				var item = new DefaultDeck((string[])((System.Collections.ArrayList)(list[i])).ToArray(typeof(string)));
				// The key comes from the parsed row's quest_id after conversion back to int, so it
				// always matches the stored record.
				var key = (int)(item.quest_id);
				// Add throws ArgumentException if two rows share a quest id, which stops
				// construction part way.
				_dictionary.Add(key, item);
			}
			// With no database to reload from, the rows built here must outlive Unload.
			_loadFromMemory = true;
			// Marks the cache as complete so the dictionary property never tries the select-all
			// path, which would need a database handle.
			_preloaded = true;
		}
		/// <summary>
		/// Gets the `DefaultDeck`.
		/// </summary>
		/// <returns>Returns <c>DefaultDeck</c> if successful. Otherwise returns <c>null</c>.</returns>
		public DefaultDeck Get(int quest_id) {
			// Lookup order is cache first, then the database, then the not-found set. A cache hit
			// returns at once. With no database, the method returns null and logs. A key already
			// in _notFounds returns null with no query and no log. Any other key is queried, and
			// the result is either cached or recorded as missing. For example, Get(7) when quest 7
			// is absent queries once, adds 7 to _notFounds and logs; a second Get(7) returns null
			// without a query.
			var key = quest_id;
			DefaultDeck value;
			// TryGetValue sets value to null on a miss, so branches that never assign it still
			// return null.
			if (!_dictionary.TryGetValue(key, out value)) {
				if (_db == null) {
					value = null;
					if (_loadFromMemory) {
						UnityEngine.Debug.Log(string.Format("key {0} not found in MasterDefaultDeck", key));
					} else {
						UnityEngine.Debug.LogError("database not initialized for MasterDefaultDeck");
					}
				} else if (_notFounds == null || !_notFounds.Contains(key)) {
					value = _SelectOne(quest_id);
					// _SelectOne also returns null when the prepared query cannot be created or
					// the parameter cannot be bound, so those outcomes are recorded as not found
					// too.
					if (value == null) {
						if (_notFounds == null) {
							_notFounds = new System.Collections.Generic.HashSet<int>();
						}
						_notFounds.Add(key);
						UnityEngine.Debug.Log(string.Format("key {0} not found in MasterDefaultDeck", key));
					} else {
						// Add cannot collide here, because TryGetValue has just shown the key is
						// absent.
						_dictionary.Add(key, value);
					}
				}
			}
			return value;
		}
		/// <summary>
		/// Reads at most one row for the given quest id using the database's prepared single-row
		/// query. The first placeholder is bound to the id, Step moves to the first result, and the
		/// forty card columns are read. The row is built with the id that was passed in, not with a
		/// value read back from the query.
		/// </summary>
		DefaultDeck _SelectOne(int quest_id) {
			var cmd = _db.GetSelectQuery_DefaultDeck();
			// A null command is logged as an error and reported to Get as a plain miss.
			if (cmd == null) {
				UnityEngine.Debug.LogError("Fatal: failed to allocate prepared query for DefaultDeck");
				return null;
			}
			// Parameter indexes are 1-based here, so 1 is the first placeholder in the statement.
			if (!cmd.BindInt(1, quest_id)) { return null; }
			DefaultDeck ret = null;
			// Only the first matching row is read; Step returning false means the query matched
			// nothing.
			if (cmd.Step()) {
				// This query returns only the card columns, so card 1 is at column 0. In the
				// select-all query, column 0 holds the quest id and every card sits one column
				// later.
				var _card_id_1 = cmd.GetInt(0);
				var _card_id_2 = cmd.GetInt(1);
				var _card_id_3 = cmd.GetInt(2);
				var _card_id_4 = cmd.GetInt(3);
				var _card_id_5 = cmd.GetInt(4);
				var _card_id_6 = cmd.GetInt(5);
				var _card_id_7 = cmd.GetInt(6);
				var _card_id_8 = cmd.GetInt(7);
				var _card_id_9 = cmd.GetInt(8);
				var _card_id_10 = cmd.GetInt(9);
				var _card_id_11 = cmd.GetInt(10);
				var _card_id_12 = cmd.GetInt(11);
				var _card_id_13 = cmd.GetInt(12);
				var _card_id_14 = cmd.GetInt(13);
				var _card_id_15 = cmd.GetInt(14);
				var _card_id_16 = cmd.GetInt(15);
				var _card_id_17 = cmd.GetInt(16);
				var _card_id_18 = cmd.GetInt(17);
				var _card_id_19 = cmd.GetInt(18);
				var _card_id_20 = cmd.GetInt(19);
				var _card_id_21 = cmd.GetInt(20);
				var _card_id_22 = cmd.GetInt(21);
				var _card_id_23 = cmd.GetInt(22);
				var _card_id_24 = cmd.GetInt(23);
				var _card_id_25 = cmd.GetInt(24);
				var _card_id_26 = cmd.GetInt(25);
				var _card_id_27 = cmd.GetInt(26);
				var _card_id_28 = cmd.GetInt(27);
				var _card_id_29 = cmd.GetInt(28);
				var _card_id_30 = cmd.GetInt(29);
				var _card_id_31 = cmd.GetInt(30);
				var _card_id_32 = cmd.GetInt(31);
				var _card_id_33 = cmd.GetInt(32);
				var _card_id_34 = cmd.GetInt(33);
				var _card_id_35 = cmd.GetInt(34);
				var _card_id_36 = cmd.GetInt(35);
				var _card_id_37 = cmd.GetInt(36);
				var _card_id_38 = cmd.GetInt(37);
				var _card_id_39 = cmd.GetInt(38);
				var _card_id_40 = cmd.GetInt(39);
				ret = new DefaultDeck(quest_id, _card_id_1, _card_id_2, _card_id_3, _card_id_4, _card_id_5, _card_id_6, _card_id_7, _card_id_8, _card_id_9, _card_id_10, _card_id_11, _card_id_12, _card_id_13, _card_id_14, _card_id_15, _card_id_16, _card_id_17, _card_id_18, _card_id_19, _card_id_20, _card_id_21, _card_id_22, _card_id_23, _card_id_24, _card_id_25, _card_id_26, _card_id_27, _card_id_28, _card_id_29, _card_id_30, _card_id_31, _card_id_32, _card_id_33, _card_id_34, _card_id_35, _card_id_36, _card_id_37, _card_id_38, _card_id_39, _card_id_40);
			} else {
				UnityEngine.Debug.Log(string.Format("Item not found: {0}", quest_id));
			}
			// Resetting lets the same prepared statement be bound and stepped again on the next
			// Get.
			cmd.Reset();
			return ret;
		}
		/// <summary>
		/// In database mode this clears the cache, the preload flag and the not-found set, so the
		/// next Get or dictionary read queries the database again and earlier misses are retried.
		/// In list mode it does nothing, since those rows cannot be reloaded.
		/// </summary>
		public override void Unload() {
			if (!_loadFromMemory) {
				_dictionary.Clear();
				_preloaded = false;
				_notFounds = null;
			}
		}
		/// <summary>
		/// Loads every row through the select-all query and merges it into the cache. It needs _db
		/// to be set, so it is reached only in database mode, where _preloaded starts false. The
		/// command is disposed by the using block even if reading throws.
		/// </summary>
		void _ForcePreloadAllEntries() {
			using (var cmd = _db.GetSelectAllQuery_DefaultDeck()) {
				while (cmd.Step()) {
					// Here column 0 is the quest id and columns 1 to 40 are the cards, unlike the
					// single-row query.
					var _quest_id = cmd.GetInt(0);
					var _card_id_1 = cmd.GetInt(1);
					var _card_id_2 = cmd.GetInt(2);
					var _card_id_3 = cmd.GetInt(3);
					var _card_id_4 = cmd.GetInt(4);
					var _card_id_5 = cmd.GetInt(5);
					var _card_id_6 = cmd.GetInt(6);
					var _card_id_7 = cmd.GetInt(7);
					var _card_id_8 = cmd.GetInt(8);
					var _card_id_9 = cmd.GetInt(9);
					var _card_id_10 = cmd.GetInt(10);
					var _card_id_11 = cmd.GetInt(11);
					var _card_id_12 = cmd.GetInt(12);
					var _card_id_13 = cmd.GetInt(13);
					var _card_id_14 = cmd.GetInt(14);
					var _card_id_15 = cmd.GetInt(15);
					var _card_id_16 = cmd.GetInt(16);
					var _card_id_17 = cmd.GetInt(17);
					var _card_id_18 = cmd.GetInt(18);
					var _card_id_19 = cmd.GetInt(19);
					var _card_id_20 = cmd.GetInt(20);
					var _card_id_21 = cmd.GetInt(21);
					var _card_id_22 = cmd.GetInt(22);
					var _card_id_23 = cmd.GetInt(23);
					var _card_id_24 = cmd.GetInt(24);
					var _card_id_25 = cmd.GetInt(25);
					var _card_id_26 = cmd.GetInt(26);
					var _card_id_27 = cmd.GetInt(27);
					var _card_id_28 = cmd.GetInt(28);
					var _card_id_29 = cmd.GetInt(29);
					var _card_id_30 = cmd.GetInt(30);
					var _card_id_31 = cmd.GetInt(31);
					var _card_id_32 = cmd.GetInt(32);
					var _card_id_33 = cmd.GetInt(33);
					var _card_id_34 = cmd.GetInt(34);
					var _card_id_35 = cmd.GetInt(35);
					var _card_id_36 = cmd.GetInt(36);
					var _card_id_37 = cmd.GetInt(37);
					var _card_id_38 = cmd.GetInt(38);
					var _card_id_39 = cmd.GetInt(39);
					var _card_id_40 = cmd.GetInt(40);
					var key = _quest_id;
					var value = new DefaultDeck(_quest_id, _card_id_1, _card_id_2, _card_id_3, _card_id_4, _card_id_5, _card_id_6, _card_id_7, _card_id_8, _card_id_9, _card_id_10, _card_id_11, _card_id_12, _card_id_13, _card_id_14, _card_id_15, _card_id_16, _card_id_17, _card_id_18, _card_id_19, _card_id_20, _card_id_21, _card_id_22, _card_id_23, _card_id_24, _card_id_25, _card_id_26, _card_id_27, _card_id_28, _card_id_29, _card_id_30, _card_id_31, _card_id_32, _card_id_33, _card_id_34, _card_id_35, _card_id_36, _card_id_37, _card_id_38, _card_id_39, _card_id_40);
					// A key already cached keeps its existing object, so rows a caller got from
					// Get stay the same instances. If the query returns a quest id twice, the
					// first row wins.
					if (!_dictionary.ContainsKey(key)) {
						_dictionary.Add(key, value);
					}
				}
			}
			// The flag is set only after the loop finishes; if reading throws, it stays false and
			// the next dictionary read tries again. Entries in _notFounds are left as they were.
			_preloaded = true;
		}
	}
}
