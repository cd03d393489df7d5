/*
 * Loads card rows keyed by an integer card id and hands them out as read-only CardMaster records,
 * taking them either from string rows already in memory or from a SQLite-backed database object.
 * MasterCardMaster keeps a single dictionary as its cache. The list constructor fills that cache
 * completely up front. The database constructor starts with it empty and fills it one key at a
 * time through Get and _SelectOne, or all at once through _ForcePreloadAllEntries the first time
 * the dictionary property is read. Ids that a database lookup fails to find go into a separate
 * set, so Get does not query them again until Unload clears the cache. CardMaster carries three
 * int columns, an unflagged name and fifty-three text columns, each text column paired with a flag
 * that marks a null database value or an empty string element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sqlite3Plugin;
using UnityEngine;

namespace Wizard
{
	/// <summary>
	/// Owns the card cache and decides where a card that is not yet cached comes from. Three pieces
	/// of state steer that choice. _db being set means a database fallback exists. _loadFromMemory
	/// marks data that came from a list and cannot be reloaded. _preloaded says the whole table is
	/// already in the dictionary.
	/// </summary>
	public class MasterCardMaster : AbstractMasterData
	{
		/// <summary>
		/// Public name of the backing table. The queries used below are obtained from the database
		/// object's prepared-query getters, not built from this constant.
		/// </summary>
		public const string TABLE_NAME = "card_master";

		/// <summary>
		/// Source of both prepared queries. It is null for a list-built instance, and then Get
		/// never attempts a fallback select.
		/// </summary>
		private MasterCardDatabase _db;
		/// <summary>
		/// True only for list-built instances. It makes Get log an absent key as plain info instead
		/// of an error, and it makes Unload keep the dictionary, since nothing could refill it.
		/// </summary>
		private bool _loadFromMemory;
		/// <summary>
		/// Set once every row of the table is in _dictionary, either by the list constructor or at
		/// the end of _ForcePreloadAllEntries. Only Unload on a database-backed instance clears it
		/// again.
		/// </summary>
		private bool _preloaded;
		/// <summary>
		/// Negative cache of ids for which _SelectOne returned null. It stays null until the first
		/// miss, and Get checks it before querying, so each absent id costs one query per load
		/// cycle. Unload sets it back to null.
		/// </summary>
		private HashSet<int> _notFounds;
		/// <summary>
		/// Card cache keyed by card id. Get and the preload both add to it, and neither ever
		/// replaces an entry that is already present.
		/// </summary>
		private Dictionary<int, CardMaster> _dictionary;

		/// <summary>
		/// Exposes the whole cache. On a database-backed instance that has not been preloaded, the
		/// first read runs _ForcePreloadAllEntries, so callers see the full table rather than only
		/// the keys Get happened to fetch; that first read walks every row. The returned object is
		/// the live cache, not a copy, so changes made through it are seen by Get.
		/// </summary>
		public Dictionary<int, CardMaster> dictionary {
			get {
				if ( !_preloaded ) {
					Debug.Log("implicit preload with use of cache dictionary.");
					// If the preload throws, _preloaded stays false and the next read of this
					// property tries the whole load again.
					_ForcePreloadAllEntries();
				}
				return this._dictionary;
			}
		}

		public MasterCardMaster(MasterCardDatabase db)
			: base(db)
		{
			// Starts empty and not preloaded, with _loadFromMemory left false. Rows arrive lazily
			// through Get or through the first read of the dictionary property.
			_dictionary = new Dictionary<int, CardMaster>();
			_db = db;
		}

		/// <summary>
		/// Builds a complete cache from rows already in memory, with no database behind it. Each
		/// element of list must itself be an ArrayList whose items are strings in the column order
		/// CardMaster(string[]) expects, that is card_id at 0 through base_card_id at 56.
		/// </summary>
		public MasterCardMaster(System.Collections.ArrayList list)
			: base(list)
		{
			// Capacity is the row count, so filling the dictionary needs no resize.
			_dictionary = new Dictionary<int, CardMaster>( list.Count );
			for ( int i = 0, length = list.Count; i < length; ++i ) {
				// ToArray(typeof(string)) copies the row into a typed array. An item that cannot
				// be cast to string makes ToArray throw, so a bad row stops construction instead
				// of producing a partial record.
				CardMaster cm = new CardMaster( ((System.Collections.ArrayList)list[i]).ToArray( typeof(string) )  as string[]);
				// card_id is an ObscuredInt, and it is cast to a plain int to serve as the
				// dictionary key.
				int card_id = (int)cm.card_id;
				// Dictionary.Add throws on a repeated key, so two rows in list with the same card
				// id abort the constructor.
				_dictionary.Add( card_id, cm );
			}

			// Both flags are set together: the table is already complete, and Unload must not
			// clear it because no database exists to reload from.
			_loadFromMemory = true;
			_preloaded = true;
		}

		/// <summary>
		/// Returns the card for card_id, or null when it cannot be produced. A cache hit returns at
		/// once. With no database, a miss is logged and null is returned. With a database, the id
		/// is queried once and either the record or the miss is cached. Example: with an empty
		/// cache, Get(7) queries, gets null, adds 7 to _notFounds and logs; a second Get(7) finds 7
		/// there and returns null with no query and no log. If the query had found a row, the
		/// record would go into _dictionary, and every later Get(7) would be a plain lookup.
		/// </summary>
		public CardMaster Get(int card_id)
		{
			// id and card_id hold the same value. id keys the cache and the negative cache, while
			// card_id is handed to the query.
			var id = card_id;

			CardMaster record;
			// On a miss, TryGetValue leaves record null. That null is what is returned when no
			// branch below assigns a record.
			if ( _dictionary.TryGetValue(id, out record) == false )
			{
				// Reached by a list-built instance, or by one that was constructed with a null
				// database. No fallback select is possible.
				if ( _db == null ) {
					// no underlyting database, so no chance to fallback.
					record = null;
					// A list-built cache is already complete, so a miss there is only an absent
					// key and is logged as info. Otherwise the instance never had a database,
					// which is logged as an error.
					if ( _loadFromMemory == true ) {
						Debug.Log("key " + id + " not found in MasterCardMaster");
					} else {
						Debug.LogError("database not initialized for MasterCardMaster");
					}
				} else if( _notFounds == null || _notFounds.Contains( id ) == false ) {
					// underlying database exits, but currently not in cache dictionary for the key.
					// then try fallback select
					record = _SelectOne(card_id);
					// Any null from _SelectOne counts as not found, including a failed query
					// allocation or a failed bind. Each of these puts the id into _notFounds until
					// the next Unload.
					if (record == null )
					{
						// The set is created on the first miss, so an instance that never misses
						// never allocates it.
						if ( _notFounds == null ) {
							_notFounds = new HashSet<int>();
						}
						_notFounds.Add( id );
						Debug.Log("key " + id + " not found in MasterCardMaster");
					} else {
						// This Add cannot collide, because TryGetValue has just missed this key
						// and nothing in between adds to the dictionary.
						_dictionary.Add(id, record);
					}
				}
			}

			// For an id already in _notFounds, both branches are skipped and record still holds
			// the null from TryGetValue.
			return record;
		}

		/// <summary>
		/// Runs the single-row prepared query for card_id and builds a CardMaster from its first
		/// row. It returns null when the query cannot be obtained, the bind fails or no row comes
		/// back. Its column layout is shifted by one against the select-all query: column 0 here
		/// feeds foil_card_id and the card id is taken from the argument. Columns 1 to 55 therefore
		/// match columns 2 to 56 of the preload.
		/// </summary>
		private CardMaster _SelectOne(int card_id)
		{
			// The query object is obtained from the database and is not wrapped in using here,
			// unlike the select-all query. It is reset before the normal return.
			var query = _db.GetSelectQuery_CardMaster();
			if ( query == null ) {
				Debug.LogError("Fatal: failed to allocate prepared query for CardMaster");
				return null;
			}

			// Parameter index 1 is the first placeholder, since SQLite numbers bound parameters
			// from 1. A failed bind returns null without logging, and Get then records the id as
			// missing.
			if ( query.BindInt(1, card_id) == false ) {
				return null;
			}

			CardMaster item_master = null;

			// Only the first row is read. Any further row the statement could produce for the same
			// id is ignored.
			if ( query.Step() ) {
				// Despite this variable's name, column 0 feeds foil_card_id in the constructor
				// call below.
				var item_master_card_id = query.GetInt(0);
				var item_master_card_name = query.GetText(1);
				// is_foil is read as an int and, like the two id columns and card_name, has no
				// null flag.
				var item_master_is_foil = query.GetInt(2);
				
				// Each text column is read twice: IsNull gives the flag and GetText gives the
				// value. Both go to CardMaster even when the flag is set, so readers must check
				// the flag rather than rely on the text.
				var item_master__pathIsNull = query.IsNull(3);
				var item_master__path = query.GetText(3);
				
				var item_master__char_typeIsNull = query.IsNull(4);
				var item_master__char_type = query.GetText(4);
				
				var item_master__clanIsNull = query.IsNull(5);
				var item_master__clan = query.GetText(5);
				
				var item_master__tribeIsNull = query.IsNull(6);
				var item_master__tribe = query.GetText(6);
				
				var item_master__tribe_nameIsNull = query.IsNull(7);
				var item_master__tribe_name = query.GetText(7);
				
				var item_master__skillIsNull = query.IsNull(8);
				var item_master__skill = query.GetText(8);
				
				var item_master__skill_timingIsNull = query.IsNull(9);
				var item_master__skill_timing = query.GetText(9);
				
				var item_master__skill_conditionIsNull = query.IsNull(10);
				var item_master__skill_condition = query.GetText(10);
				
				var item_master__skill_targetIsNull = query.IsNull(11);
				var item_master__skill_target = query.GetText(11);
				
				var item_master__skill_optionIsNull = query.IsNull(12);
				var item_master__skill_option = query.GetText(12);
				
				var item_master__skill_preprocessIsNull = query.IsNull(13);
				var item_master__skill_preprocess = query.GetText(13);
				
				var item_master__skill_discIsNull = query.IsNull(14);
				var item_master__skill_disc = query.GetText(14);
				
				var item_master__evo_skill_discIsNull = query.IsNull(15);
				var item_master__evo_skill_disc = query.GetText(15);
				
				var item_master__resonance_effectIsNull = query.IsNull(16);
				var item_master__resonance_effect = query.GetText(16);
				
				var item_master__summon_effect_pathIsNull = query.IsNull(17);
				var item_master__summon_effect_path = query.GetText(17);
				
				var item_master__summon_se_pathIsNull = query.IsNull(18);
				var item_master__summon_se_path = query.GetText(18);
				
				var item_master__summon_effect_typeIsNull = query.IsNull(19);
				var item_master__summon_effect_type = query.GetText(19);
				
				var item_master__summon_timeIsNull = query.IsNull(20);
				var item_master__summon_time = query.GetText(20);
				
				var item_master__atk_effect_pathIsNull = query.IsNull(21);
				var item_master__atk_effect_path = query.GetText(21);
				
				var item_master__atk_seIsNull = query.IsNull(22);
				var item_master__atk_se = query.GetText(22);
				
				var item_master__atk_move_typeIsNull = query.IsNull(23);
				var item_master__atk_move_type = query.GetText(23);
				
				var item_master__atk_effect_engin_typeIsNull = query.IsNull(24);
				var item_master__atk_effect_engin_type = query.GetText(24);
				
				var item_master__atk_timeIsNull = query.IsNull(25);
				var item_master__atk_time = query.GetText(25);
				
				var item_master__skill_effect_pathIsNull = query.IsNull(26);
				var item_master__skill_effect_path = query.GetText(26);
				
				var item_master__skill_seIsNull = query.IsNull(27);
				var item_master__skill_se = query.GetText(27);
				
				var item_master__skill_move_typeIsNull = query.IsNull(28);
				var item_master__skill_move_type = query.GetText(28);
				
				var item_master__skill_effect_engin_typeIsNull = query.IsNull(29);
				var item_master__skill_effect_engin_type = query.GetText(29);
				
				var item_master__skill_effect_timeIsNull = query.IsNull(30);
				var item_master__skill_effect_time = query.GetText(30);
				
				var item_master__skill_effect_target_typeIsNull = query.IsNull(31);
				var item_master__skill_effect_target_type = query.GetText(31);
				
				var item_master__evo_skill_effect_pathIsNull = query.IsNull(32);
				var item_master__evo_skill_effect_path = query.GetText(32);
				
				var item_master__evo_skill_seIsNull = query.IsNull(33);
				var item_master__evo_skill_se = query.GetText(33);
				
				var item_master__evo_skill_move_typeIsNull = query.IsNull(34);
				var item_master__evo_skill_move_type = query.GetText(34);
				
				var item_master__evo_skill_effect_engin_typeIsNull = query.IsNull(35);
				var item_master__evo_skill_effect_engin_type = query.GetText(35);
				
				var item_master__evo_skill_effect_timeIsNull = query.IsNull(36);
				var item_master__evo_skill_effect_time = query.GetText(36);
				
				var item_master__summon_token_idIsNull = query.IsNull(37);
				var item_master__summon_token_id = query.GetText(37);
				
				var item_master__evo_summon_token_idIsNull = query.IsNull(38);
				var item_master__evo_summon_token_id = query.GetText(38);
				
				var item_master__costIsNull = query.IsNull(39);
				// Cost, attack and life are read as text and stay strings in CardMaster, so any
				// numeric use needs a parse by the caller.
				var item_master__cost = query.GetText(39);
				
				var item_master__atkIsNull = query.IsNull(40);
				var item_master__atk = query.GetText(40);
				
				var item_master__lifeIsNull = query.IsNull(41);
				var item_master__life = query.GetText(41);
				
				var item_master__evo_atkIsNull = query.IsNull(42);
				var item_master__evo_atk = query.GetText(42);
				
				var item_master__evo_lifeIsNull = query.IsNull(43);
				var item_master__evo_life = query.GetText(43);
				
				var item_master__rarityIsNull = query.IsNull(44);
				var item_master__rarity = query.GetText(44);
				
				var item_master__get_red_etherIsNull = query.IsNull(45);
				var item_master__get_red_ether = query.GetText(45);
				
				var item_master__use_red_etherIsNull = query.IsNull(46);
				var item_master__use_red_ether = query.GetText(46);
				
				var item_master__evo_effect_pathIsNull = query.IsNull(47);
				var item_master__evo_effect_path = query.GetText(47);
				
				var item_master__evo_se_pathIsNull = query.IsNull(48);
				var item_master__evo_se_path = query.GetText(48);
				
				var item_master__evo_effect_typeIsNull = query.IsNull(49);
				var item_master__evo_effect_type = query.GetText(49);
				
				var item_master__evo_timeIsNull = query.IsNull(50);
				var item_master__evo_time = query.GetText(50);
				
				var item_master__descriptionIsNull = query.IsNull(51);
				var item_master__description = query.GetText(51);
				
				var item_master__evo_descriptionIsNull = query.IsNull(52);
				var item_master__evo_description = query.GetText(52);
				
				var item_master__buff_textIsNull = query.IsNull(53);
				var item_master__buff_text = query.GetText(53);
				
				var item_master__card_frame_typeIsNull = query.IsNull(54);
				var item_master__card_frame_type = query.GetText(54);
				
				var item_master__base_card_idIsNull = query.IsNull(55);
				// Column 55 is the last column this query reads. The preload reads the same field
				// from column 56.
				var item_master__base_card_id = query.GetText(55);
				


				// card_id is the requested id, not a column value, so the record's id always
				// equals the key Get caches it under.
				item_master = new CardMaster(
					card_id:card_id,
					foil_card_id: item_master_card_id, 
					card_name: item_master_card_name, 
					is_foil: item_master_is_foil, 
					pathIsNull: item_master__pathIsNull, 
					path: item_master__path, 
					
					char_typeIsNull: item_master__char_typeIsNull, 
					char_type: item_master__char_type, 
					
					clanIsNull: item_master__clanIsNull, 
					clan: item_master__clan, 
					
					tribeIsNull: item_master__tribeIsNull, 
					tribe: item_master__tribe, 
					
					tribe_nameIsNull: item_master__tribe_nameIsNull, 
					tribe_name: item_master__tribe_name, 
					
					skillIsNull: item_master__skillIsNull, 
					skill: item_master__skill, 
					
					skill_timingIsNull: item_master__skill_timingIsNull, 
					skill_timing: item_master__skill_timing, 
					
					skill_conditionIsNull: item_master__skill_conditionIsNull, 
					skill_condition: item_master__skill_condition, 
					
					skill_targetIsNull: item_master__skill_targetIsNull, 
					skill_target: item_master__skill_target, 
					
					skill_optionIsNull: item_master__skill_optionIsNull, 
					skill_option: item_master__skill_option, 
					
					skill_preprocessIsNull: item_master__skill_preprocessIsNull, 
					skill_preprocess: item_master__skill_preprocess, 
					
					skill_discIsNull: item_master__skill_discIsNull, 
					skill_disc: item_master__skill_disc, 
					
					evo_skill_discIsNull: item_master__evo_skill_discIsNull, 
					evo_skill_disc: item_master__evo_skill_disc, 
					
					resonance_effectIsNull: item_master__resonance_effectIsNull, 
					resonance_effect: item_master__resonance_effect, 
					
					summon_effect_pathIsNull: item_master__summon_effect_pathIsNull, 
					summon_effect_path: item_master__summon_effect_path, 
					
					summon_se_pathIsNull: item_master__summon_se_pathIsNull, 
					summon_se_path: item_master__summon_se_path, 
					
					summon_effect_typeIsNull: item_master__summon_effect_typeIsNull, 
					summon_effect_type: item_master__summon_effect_type, 
					
					summon_timeIsNull: item_master__summon_timeIsNull, 
					summon_time: item_master__summon_time, 
					
					atk_effect_pathIsNull: item_master__atk_effect_pathIsNull, 
					atk_effect_path: item_master__atk_effect_path, 
					
					atk_seIsNull: item_master__atk_seIsNull, 
					atk_se: item_master__atk_se, 
					
					atk_move_typeIsNull: item_master__atk_move_typeIsNull, 
					atk_move_type: item_master__atk_move_type, 
					
					atk_effect_engin_typeIsNull: item_master__atk_effect_engin_typeIsNull, 
					atk_effect_engin_type: item_master__atk_effect_engin_type, 
					
					atk_timeIsNull: item_master__atk_timeIsNull, 
					atk_time: item_master__atk_time, 
					
					skill_effect_pathIsNull: item_master__skill_effect_pathIsNull, 
					skill_effect_path: item_master__skill_effect_path, 
					
					skill_seIsNull: item_master__skill_seIsNull, 
					skill_se: item_master__skill_se, 
					
					skill_move_typeIsNull: item_master__skill_move_typeIsNull, 
					skill_move_type: item_master__skill_move_type, 
					
					skill_effect_engin_typeIsNull: item_master__skill_effect_engin_typeIsNull, 
					skill_effect_engin_type: item_master__skill_effect_engin_type, 
					
					skill_effect_timeIsNull: item_master__skill_effect_timeIsNull, 
					skill_effect_time: item_master__skill_effect_time, 
					
					skill_effect_target_typeIsNull: item_master__skill_effect_target_typeIsNull, 
					skill_effect_target_type: item_master__skill_effect_target_type, 
					
					evo_skill_effect_pathIsNull: item_master__evo_skill_effect_pathIsNull, 
					evo_skill_effect_path: item_master__evo_skill_effect_path, 
					
					evo_skill_seIsNull: item_master__evo_skill_seIsNull, 
					evo_skill_se: item_master__evo_skill_se, 
					
					evo_skill_move_typeIsNull: item_master__evo_skill_move_typeIsNull, 
					evo_skill_move_type: item_master__evo_skill_move_type, 
					
					evo_skill_effect_engin_typeIsNull: item_master__evo_skill_effect_engin_typeIsNull, 
					evo_skill_effect_engin_type: item_master__evo_skill_effect_engin_type, 
					
					evo_skill_effect_timeIsNull: item_master__evo_skill_effect_timeIsNull, 
					evo_skill_effect_time: item_master__evo_skill_effect_time, 
					
					summon_token_idIsNull: item_master__summon_token_idIsNull, 
					summon_token_id: item_master__summon_token_id, 
					
					evo_summon_token_idIsNull: item_master__evo_summon_token_idIsNull, 
					evo_summon_token_id: item_master__evo_summon_token_id, 
					
					costIsNull: item_master__costIsNull, 
					cost: item_master__cost, 
					
					atkIsNull: item_master__atkIsNull, 
					atk: item_master__atk, 
					
					lifeIsNull: item_master__lifeIsNull, 
					life: item_master__life, 
					
					evo_atkIsNull: item_master__evo_atkIsNull, 
					evo_atk: item_master__evo_atk, 
					
					evo_lifeIsNull: item_master__evo_lifeIsNull, 
					evo_life: item_master__evo_life, 
					
					rarityIsNull: item_master__rarityIsNull, 
					rarity: item_master__rarity, 
					
					get_red_etherIsNull: item_master__get_red_etherIsNull, 
					get_red_ether: item_master__get_red_ether, 
					
					use_red_etherIsNull: item_master__use_red_etherIsNull, 
					use_red_ether: item_master__use_red_ether, 
					
					evo_effect_pathIsNull: item_master__evo_effect_pathIsNull, 
					evo_effect_path: item_master__evo_effect_path, 
					
					evo_se_pathIsNull: item_master__evo_se_pathIsNull, 
					evo_se_path: item_master__evo_se_path, 
					
					evo_effect_typeIsNull: item_master__evo_effect_typeIsNull, 
					evo_effect_type: item_master__evo_effect_type, 
					
					evo_timeIsNull: item_master__evo_timeIsNull, 
					evo_time: item_master__evo_time, 
					
					descriptionIsNull: item_master__descriptionIsNull, 
					description: item_master__description, 
					
					evo_descriptionIsNull: item_master__evo_descriptionIsNull, 
					evo_description: item_master__evo_description, 
					
					buff_textIsNull: item_master__buff_textIsNull, 
					buff_text: item_master__buff_text, 
					
					card_frame_typeIsNull: item_master__card_frame_typeIsNull, 
					card_frame_type: item_master__card_frame_type, 
					
					base_card_idIsNull: item_master__base_card_idIsNull, 
					base_card_id: item_master__base_card_id

				);
			} else {
				// With no row, item_master stays null. The miss is logged here and again in Get.
				Debug.Log(string.Format("Item not found: {0}", card_id));
			}

			// Reset runs on both the row and no-row paths, after every column has been read. It
			// returns the prepared query to its start before a later Get binds it again.
			query.Reset();

			return item_master;
		}

		/// <summary>
		/// Drops the cache of a database-backed instance so that the next access reloads. Get will
		/// query again, the dictionary property will preload again, and ids recorded as missing are
		/// tried afresh because _notFounds is discarded. A list-built instance is left untouched,
		/// since clearing it would lose data that nothing can restore.
		/// </summary>
		public override void Unload()
		{
			if ( _loadFromMemory == false ) {
				_dictionary.Clear();
				_preloaded = false;
				_notFounds = null;
			}
		}

		/// <summary>
		/// Reads every row of the select-all query into _dictionary and then marks the cache
		/// complete. The columns follow the order of the string rows taken by CardMaster(string[]):
		/// card_id at 0, foil_card_id at 1, card_name at 2, is_foil at 3, then text columns 4 to
		/// 56, each with a null flag. It is private and is called only from the dictionary
		/// property, and only while _preloaded is false.
		/// </summary>
		private void _ForcePreloadAllEntries()
		{
			// The using block disposes the select-all query when the loop ends or throws.
			using ( var query = _db.GetSelectAllQuery_CardMaster() ) {

				// Step returning false ends the loop. An empty table leaves the dictionary as it
				// was, and _preloaded is still set.
				while ( query.Step() ) {
					// Here column 0 carries the card id itself, whereas _SelectOne takes the id
					// from its argument.
					var card_id = query.GetInt(0);
					var cm_foil_card_id = query.GetInt(1);
					// card_name is taken as text with no IsNull check, so it has no flag in the
					// record.
					var cm_card_name = query.GetText(2);
					var cm_is_foil = query.GetInt(3);
					
					var cm_pathIsNull = query.IsNull(4);
					var cm_path = query.GetText(4);
					
					var cm_char_typeIsNull = query.IsNull(5);
					var cm_char_type = query.GetText(5);
					
					var cm_clanIsNull = query.IsNull(6);
					var cm_clan = query.GetText(6);
					
					var cm_tribeIsNull = query.IsNull(7);
					var cm_tribe = query.GetText(7);
					
					var cm_tribe_nameIsNull = query.IsNull(8);
					var cm_tribe_name = query.GetText(8);
					
					var cm_skillIsNull = query.IsNull(9);
					var cm_skill = query.GetText(9);
					
					var cm_skill_timingIsNull = query.IsNull(10);
					var cm_skill_timing = query.GetText(10);
					
					var cm_skill_conditionIsNull = query.IsNull(11);
					var cm_skill_condition = query.GetText(11);
					
					var cm_skill_targetIsNull = query.IsNull(12);
					var cm_skill_target = query.GetText(12);
					
					var cm_skill_optionIsNull = query.IsNull(13);
					var cm_skill_option = query.GetText(13);
					
					var cm_skill_preprocessIsNull = query.IsNull(14);
					var cm_skill_preprocess = query.GetText(14);
					
					var cm_skill_discIsNull = query.IsNull(15);
					var cm_skill_disc = query.GetText(15);
					
					var cm_evo_skill_discIsNull = query.IsNull(16);
					var cm_evo_skill_disc = query.GetText(16);
					
					var cm_resonance_effectIsNull = query.IsNull(17);
					var cm_resonance_effect = query.GetText(17);
					
					var cm_summon_effect_pathIsNull = query.IsNull(18);
					var cm_summon_effect_path = query.GetText(18);
					
					var cm_summon_se_pathIsNull = query.IsNull(19);
					var cm_summon_se_path = query.GetText(19);
					
					var cm_summon_effect_typeIsNull = query.IsNull(20);
					var cm_summon_effect_type = query.GetText(20);
					
					var cm_summon_timeIsNull = query.IsNull(21);
					var cm_summon_time = query.GetText(21);
					
					var cm_atk_effect_pathIsNull = query.IsNull(22);
					var cm_atk_effect_path = query.GetText(22);
					
					var cm_atk_seIsNull = query.IsNull(23);
					var cm_atk_se = query.GetText(23);
					
					var cm_atk_move_typeIsNull = query.IsNull(24);
					var cm_atk_move_type = query.GetText(24);
					
					var cm_atk_effect_engin_typeIsNull = query.IsNull(25);
					var cm_atk_effect_engin_type = query.GetText(25);
					
					var cm_atk_timeIsNull = query.IsNull(26);
					var cm_atk_time = query.GetText(26);
					
					var cm_skill_effect_pathIsNull = query.IsNull(27);
					var cm_skill_effect_path = query.GetText(27);
					
					var cm_skill_seIsNull = query.IsNull(28);
					var cm_skill_se = query.GetText(28);
					
					var cm_skill_move_typeIsNull = query.IsNull(29);
					var cm_skill_move_type = query.GetText(29);
					
					var cm_skill_effect_engin_typeIsNull = query.IsNull(30);
					var cm_skill_effect_engin_type = query.GetText(30);
					
					var cm_skill_effect_timeIsNull = query.IsNull(31);
					var cm_skill_effect_time = query.GetText(31);
					
					var cm_skill_effect_target_typeIsNull = query.IsNull(32);
					var cm_skill_effect_target_type = query.GetText(32);
					
					var cm_evo_skill_effect_pathIsNull = query.IsNull(33);
					var cm_evo_skill_effect_path = query.GetText(33);
					
					var cm_evo_skill_seIsNull = query.IsNull(34);
					var cm_evo_skill_se = query.GetText(34);
					
					var cm_evo_skill_move_typeIsNull = query.IsNull(35);
					var cm_evo_skill_move_type = query.GetText(35);
					
					var cm_evo_skill_effect_engin_typeIsNull = query.IsNull(36);
					var cm_evo_skill_effect_engin_type = query.GetText(36);
					
					var cm_evo_skill_effect_timeIsNull = query.IsNull(37);
					var cm_evo_skill_effect_time = query.GetText(37);
					
					var cm_summon_token_idIsNull = query.IsNull(38);
					var cm_summon_token_id = query.GetText(38);
					
					var cm_evo_summon_token_idIsNull = query.IsNull(39);
					var cm_evo_summon_token_id = query.GetText(39);
					
					// As in the single-row read, cost, attack and life columns stay text.
					var cm_costIsNull = query.IsNull(40);
					var cm_cost = query.GetText(40);
					
					var cm_atkIsNull = query.IsNull(41);
					var cm_atk = query.GetText(41);
					
					var cm_lifeIsNull = query.IsNull(42);
					var cm_life = query.GetText(42);
					
					var cm_evo_atkIsNull = query.IsNull(43);
					var cm_evo_atk = query.GetText(43);
					
					var cm_evo_lifeIsNull = query.IsNull(44);
					var cm_evo_life = query.GetText(44);
					
					var cm_rarityIsNull = query.IsNull(45);
					var cm_rarity = query.GetText(45);
					
					var cm_get_red_etherIsNull = query.IsNull(46);
					var cm_get_red_ether = query.GetText(46);
					
					var cm_use_red_etherIsNull = query.IsNull(47);
					var cm_use_red_ether = query.GetText(47);
					
					var cm_evo_effect_pathIsNull = query.IsNull(48);
					var cm_evo_effect_path = query.GetText(48);
					
					var cm_evo_se_pathIsNull = query.IsNull(49);
					var cm_evo_se_path = query.GetText(49);
					
					var cm_evo_effect_typeIsNull = query.IsNull(50);
					var cm_evo_effect_type = query.GetText(50);
					
					var cm_evo_timeIsNull = query.IsNull(51);
					var cm_evo_time = query.GetText(51);
					
					var cm_descriptionIsNull = query.IsNull(52);
					var cm_description = query.GetText(52);
					
					var cm_evo_descriptionIsNull = query.IsNull(53);
					var cm_evo_description = query.GetText(53);
					
					var cm_buff_textIsNull = query.IsNull(54);
					var cm_buff_text = query.GetText(54);
					
					var cm_card_frame_typeIsNull = query.IsNull(55);
					var cm_card_frame_type = query.GetText(55);
					
					// Column 56, the last column, is base_card_id, and it is kept as text even
					// though card_id is an int.
					var cm_base_card_idIsNull = query.IsNull(56);
					var cm_base_card_id = query.GetText(56);
				
					var key = card_id;
					// Built with the same named-argument constructor as _SelectOne, so records
					// from either path carry the same fields and flags.
					var value = new CardMaster(
						card_id: card_id,
						foil_card_id: cm_foil_card_id,
						card_name: cm_card_name,
						is_foil: cm_is_foil,
						pathIsNull: cm_pathIsNull, 
						path: cm_path,
						
						char_typeIsNull: cm_char_typeIsNull, 
						char_type: cm_char_type,
						
						clanIsNull: cm_clanIsNull, 
						clan: cm_clan,
						
						tribeIsNull: cm_tribeIsNull, 
						tribe: cm_tribe,
						
						tribe_nameIsNull: cm_tribe_nameIsNull, 
						tribe_name: cm_tribe_name,
						
						skillIsNull: cm_skillIsNull, 
						skill: cm_skill,
						
						skill_timingIsNull: cm_skill_timingIsNull, 
						skill_timing: cm_skill_timing,
						
						skill_conditionIsNull: cm_skill_conditionIsNull, 
						skill_condition: cm_skill_condition,
						
						skill_targetIsNull: cm_skill_targetIsNull, 
						skill_target: cm_skill_target,
						
						skill_optionIsNull: cm_skill_optionIsNull, 
						skill_option: cm_skill_option,
						
						skill_preprocessIsNull: cm_skill_preprocessIsNull, 
						skill_preprocess: cm_skill_preprocess,
						
						skill_discIsNull: cm_skill_discIsNull, 
						skill_disc: cm_skill_disc,
						
						evo_skill_discIsNull: cm_evo_skill_discIsNull, 
						evo_skill_disc: cm_evo_skill_disc,
						
						resonance_effectIsNull: cm_resonance_effectIsNull, 
						resonance_effect: cm_resonance_effect,
						
						summon_effect_pathIsNull: cm_summon_effect_pathIsNull, 
						summon_effect_path: cm_summon_effect_path,
						
						summon_se_pathIsNull: cm_summon_se_pathIsNull, 
						summon_se_path: cm_summon_se_path,
						
						summon_effect_typeIsNull: cm_summon_effect_typeIsNull, 
						summon_effect_type: cm_summon_effect_type,
						
						summon_timeIsNull: cm_summon_timeIsNull, 
						summon_time: cm_summon_time,
						
						atk_effect_pathIsNull: cm_atk_effect_pathIsNull, 
						atk_effect_path: cm_atk_effect_path,
						
						atk_seIsNull: cm_atk_seIsNull, 
						atk_se: cm_atk_se,
						
						atk_move_typeIsNull: cm_atk_move_typeIsNull, 
						atk_move_type: cm_atk_move_type,
						
						atk_effect_engin_typeIsNull: cm_atk_effect_engin_typeIsNull, 
						atk_effect_engin_type: cm_atk_effect_engin_type,
						
						atk_timeIsNull: cm_atk_timeIsNull, 
						atk_time: cm_atk_time,
						
						skill_effect_pathIsNull: cm_skill_effect_pathIsNull, 
						skill_effect_path: cm_skill_effect_path,
						
						skill_seIsNull: cm_skill_seIsNull, 
						skill_se: cm_skill_se,
						
						skill_move_typeIsNull: cm_skill_move_typeIsNull, 
						skill_move_type: cm_skill_move_type,
						
						skill_effect_engin_typeIsNull: cm_skill_effect_engin_typeIsNull, 
						skill_effect_engin_type: cm_skill_effect_engin_type,
						
						skill_effect_timeIsNull: cm_skill_effect_timeIsNull, 
						skill_effect_time: cm_skill_effect_time,
						
						skill_effect_target_typeIsNull: cm_skill_effect_target_typeIsNull, 
						skill_effect_target_type: cm_skill_effect_target_type,
						
						evo_skill_effect_pathIsNull: cm_evo_skill_effect_pathIsNull, 
						evo_skill_effect_path: cm_evo_skill_effect_path,
						
						evo_skill_seIsNull: cm_evo_skill_seIsNull, 
						evo_skill_se: cm_evo_skill_se,
						
						evo_skill_move_typeIsNull: cm_evo_skill_move_typeIsNull, 
						evo_skill_move_type: cm_evo_skill_move_type,
						
						evo_skill_effect_engin_typeIsNull: cm_evo_skill_effect_engin_typeIsNull, 
						evo_skill_effect_engin_type: cm_evo_skill_effect_engin_type,
						
						evo_skill_effect_timeIsNull: cm_evo_skill_effect_timeIsNull, 
						evo_skill_effect_time: cm_evo_skill_effect_time,
						
						summon_token_idIsNull: cm_summon_token_idIsNull, 
						summon_token_id: cm_summon_token_id,
						
						evo_summon_token_idIsNull: cm_evo_summon_token_idIsNull, 
						evo_summon_token_id: cm_evo_summon_token_id,
						
						costIsNull: cm_costIsNull, 
						cost: cm_cost,
						
						atkIsNull: cm_atkIsNull, 
						atk: cm_atk,
						
						lifeIsNull: cm_lifeIsNull, 
						life: cm_life,
						
						evo_atkIsNull: cm_evo_atkIsNull, 
						evo_atk: cm_evo_atk,
						
						evo_lifeIsNull: cm_evo_lifeIsNull, 
						evo_life: cm_evo_life,
						
						rarityIsNull: cm_rarityIsNull, 
						rarity: cm_rarity,
						
						get_red_etherIsNull: cm_get_red_etherIsNull, 
						get_red_ether: cm_get_red_ether,
						
						use_red_etherIsNull: cm_use_red_etherIsNull, 
						use_red_ether: cm_use_red_ether,
						
						evo_effect_pathIsNull: cm_evo_effect_pathIsNull, 
						evo_effect_path: cm_evo_effect_path,
						
						evo_se_pathIsNull: cm_evo_se_pathIsNull, 
						evo_se_path: cm_evo_se_path,
						
						evo_effect_typeIsNull: cm_evo_effect_typeIsNull, 
						evo_effect_type: cm_evo_effect_type,
						
						evo_timeIsNull: cm_evo_timeIsNull, 
						evo_time: cm_evo_time,
						
						descriptionIsNull: cm_descriptionIsNull, 
						description: cm_description,
						
						evo_descriptionIsNull: cm_evo_descriptionIsNull, 
						evo_description: cm_evo_description,
						
						buff_textIsNull: cm_buff_textIsNull, 
						buff_text: cm_buff_text,
						
						card_frame_typeIsNull: cm_card_frame_typeIsNull, 
						card_frame_type: cm_card_frame_type,
						
						base_card_idIsNull: cm_base_card_idIsNull, 
						base_card_id: cm_base_card_id
					);

					// An entry already fetched by Get is kept and this row is discarded, and a
					// repeated id in the result keeps its first row. Either way Add never sees a
					// duplicate key, so the loop does not throw on repeats.
					if ( _dictionary.ContainsKey( key ) == false ) {
						_dictionary.Add(key, value);
					}
				}
			}
			// Set only after the loop completes. An exception partway through leaves it false, and
			// the next dictionary read runs the whole preload again, skipping keys already
			// present.
			_preloaded = true;
		}

		/// <summary>
		/// Card record whose values are set only by its two constructors and exposed through
		/// getter-only properties, with IsNull flags that only code inside the class can set.
		/// Values are held in the anti-cheat library's ObscuredInt and ObscuredString types rather
		/// than int and string. The constructors assign plain values to them through implicit
		/// conversions, and callers read them back the same way.
		/// </summary>
		public class CardMaster
		{
			/// <summary>
			/// The fields are protected, so a derived class can reach them directly. Other code
			/// sees only the getters below.
			/// </summary>
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _foil_card_id;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _card_name;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _is_foil;
			/// <summary>
			/// From here to _base_card_id, each text field has a matching bool IsNull property
			/// declared next to its getter.
			/// </summary>
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _path;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _char_type;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _clan;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tribe;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tribe_name;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _skill;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _skill_timing;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _skill_condition;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _skill_target;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _skill_option;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _skill_preprocess;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _skill_disc;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_skill_disc;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _resonance_effect;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _summon_effect_path;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _summon_se_path;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _summon_effect_type;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _summon_time;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _atk_effect_path;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _atk_se;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _atk_move_type;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _atk_effect_engin_type;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _atk_time;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _skill_effect_path;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _skill_se;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _skill_move_type;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _skill_effect_engin_type;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _skill_effect_time;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _skill_effect_target_type;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_skill_effect_path;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_skill_se;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_skill_move_type;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_skill_effect_engin_type;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_skill_effect_time;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _summon_token_id;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_summon_token_id;
			/// <summary>
			/// The cost, attack and life fields, and their evolved counterparts below, are strings
			/// in this record, not ints.
			/// </summary>
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _cost;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _atk;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _life;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_atk;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_life;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _rarity;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _get_red_ether;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _use_red_ether;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_effect_path;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_se_path;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_effect_type;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_time;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _description;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _evo_description;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _buff_text;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _card_frame_type;
			protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _base_card_id;

			/// <summary>
			/// ArrayList から直接クラスを初期化する場合は、ArrayList.ToArray( typeof(string) ) として引き渡すこと
			/// </summary>
			/// <param name="record"></param>
			public CardMaster( string[] record )
			{
				// The array must have at least 57 elements, indices 0 to 56; a shorter one throws
				// IndexOutOfRangeException partway through. int.Parse throws on null, empty,
				// non-numeric or out-of-range text, so indices 0, 1 and 3 must hold valid int
				// numbers.
				this._card_id = int.Parse( record[0] );
				this._foil_card_id = int.Parse( record[1] );
				// card_name has no flag, so an empty name is stored as is and is indistinguishable
				// from a deliberate empty value.
				this._card_name = record[2];
				this._is_foil = int.Parse( record[3] );
				// For string rows, an empty element stands for a null column: pathIsNull becomes
				// true and path still holds the empty string. Only an element equal to
				// string.Empty sets the flag, so "x" gives false and stores "x". Every pair below
				// follows the same rule.
				this.pathIsNull = record[4] == string.Empty;
				this._path = record[4];
				this.char_typeIsNull = record[5] == string.Empty;
				this._char_type = record[5];
				this.clanIsNull = record[6] == string.Empty;
				this._clan = record[6];
				this.tribeIsNull = record[7] == string.Empty;
				this._tribe = record[7];
				this.tribe_nameIsNull = record[8] == string.Empty;
				this._tribe_name = record[8];
				this.skillIsNull = record[9] == string.Empty;
				this._skill = record[9];
				this.skill_timingIsNull = record[10] == string.Empty;
				this._skill_timing = record[10];
				this.skill_conditionIsNull = record[11] == string.Empty;
				this._skill_condition = record[11];
				this.skill_targetIsNull = record[12] == string.Empty;
				this._skill_target = record[12];
				this.skill_optionIsNull = record[13] == string.Empty;
				this._skill_option = record[13];
				this.skill_preprocessIsNull = record[14] == string.Empty;
				this._skill_preprocess = record[14];
				this.skill_discIsNull = record[15] == string.Empty;
				this._skill_disc = record[15];
				this.evo_skill_discIsNull = record[16] == string.Empty;
				this._evo_skill_disc = record[16];
				this.resonance_effectIsNull = record[17] == string.Empty;
				this._resonance_effect = record[17];
				this.summon_effect_pathIsNull = record[18] == string.Empty;
				this._summon_effect_path = record[18];
				this.summon_se_pathIsNull = record[19] == string.Empty;
				this._summon_se_path = record[19];
				this.summon_effect_typeIsNull = record[20] == string.Empty;
				this._summon_effect_type = record[20];
				this.summon_timeIsNull = record[21] == string.Empty;
				this._summon_time = record[21];
				this.atk_effect_pathIsNull = record[22] == string.Empty;
				this._atk_effect_path = record[22];
				this.atk_seIsNull = record[23] == string.Empty;
				this._atk_se = record[23];
				this.atk_move_typeIsNull = record[24] == string.Empty;
				this._atk_move_type = record[24];
				this.atk_effect_engin_typeIsNull = record[25] == string.Empty;
				this._atk_effect_engin_type = record[25];
				this.atk_timeIsNull = record[26] == string.Empty;
				this._atk_time = record[26];
				this.skill_effect_pathIsNull = record[27] == string.Empty;
				this._skill_effect_path = record[27];
				this.skill_seIsNull = record[28] == string.Empty;
				this._skill_se = record[28];
				this.skill_move_typeIsNull = record[29] == string.Empty;
				this._skill_move_type = record[29];
				this.skill_effect_engin_typeIsNull = record[30] == string.Empty;
				this._skill_effect_engin_type = record[30];
				this.skill_effect_timeIsNull = record[31] == string.Empty;
				this._skill_effect_time = record[31];
				this.skill_effect_target_typeIsNull = record[32] == string.Empty;
				this._skill_effect_target_type = record[32];
				this.evo_skill_effect_pathIsNull = record[33] == string.Empty;
				this._evo_skill_effect_path = record[33];
				this.evo_skill_seIsNull = record[34] == string.Empty;
				this._evo_skill_se = record[34];
				this.evo_skill_move_typeIsNull = record[35] == string.Empty;
				this._evo_skill_move_type = record[35];
				this.evo_skill_effect_engin_typeIsNull = record[36] == string.Empty;
				this._evo_skill_effect_engin_type = record[36];
				this.evo_skill_effect_timeIsNull = record[37] == string.Empty;
				this._evo_skill_effect_time = record[37];
				this.summon_token_idIsNull = record[38] == string.Empty;
				this._summon_token_id = record[38];
				this.evo_summon_token_idIsNull = record[39] == string.Empty;
				this._evo_summon_token_id = record[39];
				this.costIsNull = record[40] == string.Empty;
				this._cost = record[40];
				this.atkIsNull = record[41] == string.Empty;
				this._atk = record[41];
				this.lifeIsNull = record[42] == string.Empty;
				this._life = record[42];
				this.evo_atkIsNull = record[43] == string.Empty;
				this._evo_atk = record[43];
				this.evo_lifeIsNull = record[44] == string.Empty;
				this._evo_life = record[44];
				this.rarityIsNull = record[45] == string.Empty;
				this._rarity = record[45];
				this.get_red_etherIsNull = record[46] == string.Empty;
				this._get_red_ether = record[46];
				this.use_red_etherIsNull = record[47] == string.Empty;
				this._use_red_ether = record[47];
				this.evo_effect_pathIsNull = record[48] == string.Empty;
				this._evo_effect_path = record[48];
				this.evo_se_pathIsNull = record[49] == string.Empty;
				this._evo_se_path = record[49];
				this.evo_effect_typeIsNull = record[50] == string.Empty;
				this._evo_effect_type = record[50];
				this.evo_timeIsNull = record[51] == string.Empty;
				this._evo_time = record[51];
				this.descriptionIsNull = record[52] == string.Empty;
				this._description = record[52];
				this.evo_descriptionIsNull = record[53] == string.Empty;
				this._evo_description = record[53];
				this.buff_textIsNull = record[54] == string.Empty;
				this._buff_text = record[54];
				this.card_frame_typeIsNull = record[55] == string.Empty;
				this._card_frame_type = record[55];
				// Index 56 is the last element read. Any elements after it are ignored.
				this.base_card_idIsNull = record[56] == string.Empty;
				this._base_card_id = record[56];
			}

			/// <summary>
			/// CardMaster全カラムを初期化する
			/// </summary>
			public CardMaster( int card_id = 0, int foil_card_id = 0, string card_name = "", int is_foil = 0, 
				bool pathIsNull = true, string path = "", 
				bool char_typeIsNull = true, string char_type = "", 
				bool clanIsNull = true, string clan = "", 
				bool tribeIsNull = true, string tribe = "", 
				bool tribe_nameIsNull = true, string tribe_name = "", 
				bool skillIsNull = true, string skill = "", 
				bool skill_timingIsNull = true, string skill_timing = "", 
				bool skill_conditionIsNull = true, string skill_condition = "", 
				bool skill_targetIsNull = true, string skill_target = "", 
				bool skill_optionIsNull = true, string skill_option = "", 
				bool skill_preprocessIsNull = true, string skill_preprocess = "", 
				bool skill_discIsNull = true, string skill_disc = "", 
				bool evo_skill_discIsNull = true, string evo_skill_disc = "", 
				bool resonance_effectIsNull = true, string resonance_effect = "", 
				bool summon_effect_pathIsNull = true, string summon_effect_path = "", 
				bool summon_se_pathIsNull = true, string summon_se_path = "", 
				bool summon_effect_typeIsNull = true, string summon_effect_type = "", 
				bool summon_timeIsNull = true, string summon_time = "", 
				bool atk_effect_pathIsNull = true, string atk_effect_path = "", 
				bool atk_seIsNull = true, string atk_se = "", 
				bool atk_move_typeIsNull = true, string atk_move_type = "", 
				bool atk_effect_engin_typeIsNull = true, string atk_effect_engin_type = "", 
				bool atk_timeIsNull = true, string atk_time = "", 
				bool skill_effect_pathIsNull = true, string skill_effect_path = "", 
				bool skill_seIsNull = true, string skill_se = "", 
				bool skill_move_typeIsNull = true, string skill_move_type = "", 
				bool skill_effect_engin_typeIsNull = true, string skill_effect_engin_type = "", 
				bool skill_effect_timeIsNull = true, string skill_effect_time = "", 
				bool skill_effect_target_typeIsNull = true, string skill_effect_target_type = "", 
				bool evo_skill_effect_pathIsNull = true, string evo_skill_effect_path = "", 
				bool evo_skill_seIsNull = true, string evo_skill_se = "", 
				bool evo_skill_move_typeIsNull = true, string evo_skill_move_type = "", 
				bool evo_skill_effect_engin_typeIsNull = true, string evo_skill_effect_engin_type = "", 
				bool evo_skill_effect_timeIsNull = true, string evo_skill_effect_time = "", 
				bool summon_token_idIsNull = true, string summon_token_id = "", 
				bool evo_summon_token_idIsNull = true, string evo_summon_token_id = "", 
				bool costIsNull = true, string cost = "", 
				bool atkIsNull = true, string atk = "", 
				bool lifeIsNull = true, string life = "", 
				bool evo_atkIsNull = true, string evo_atk = "", 
				bool evo_lifeIsNull = true, string evo_life = "", 
				bool rarityIsNull = true, string rarity = "", 
				bool get_red_etherIsNull = true, string get_red_ether = "", 
				bool use_red_etherIsNull = true, string use_red_ether = "", 
				bool evo_effect_pathIsNull = true, string evo_effect_path = "", 
				bool evo_se_pathIsNull = true, string evo_se_path = "", 
				bool evo_effect_typeIsNull = true, string evo_effect_type = "", 
				bool evo_timeIsNull = true, string evo_time = "", 
				bool descriptionIsNull = true, string description = "", 
				bool evo_descriptionIsNull = true, string evo_description = "", 
				bool buff_textIsNull = true, string buff_text = "", 
				bool card_frame_typeIsNull = true, string card_frame_type = "", 
				bool base_card_idIsNull = true, string base_card_id = ""
			){
				// Copies each argument into its field and flag without checks, so a caller can
				// pass a flag that disagrees with the text. When every default is taken, the ids
				// and is_foil are 0, the name is empty and all fifty-three flags are true, which
				// yields a record whose text columns all read as null.
				this._card_id = card_id;
				this._foil_card_id = foil_card_id;
				this._card_name = card_name;
				this._is_foil = is_foil;
				// Here the flag is copied from the argument rather than derived from the text,
				// unlike the string[] constructor, which computes it from an empty element.
				this.pathIsNull = pathIsNull;
				this._path = path;
				this.char_typeIsNull = char_typeIsNull;
				this._char_type = char_type;
				this.clanIsNull = clanIsNull;
				this._clan = clan;
				this.tribeIsNull = tribeIsNull;
				this._tribe = tribe;
				this.tribe_nameIsNull = tribe_nameIsNull;
				this._tribe_name = tribe_name;
				this.skillIsNull = skillIsNull;
				this._skill = skill;
				this.skill_timingIsNull = skill_timingIsNull;
				this._skill_timing = skill_timing;
				this.skill_conditionIsNull = skill_conditionIsNull;
				this._skill_condition = skill_condition;
				this.skill_targetIsNull = skill_targetIsNull;
				this._skill_target = skill_target;
				this.skill_optionIsNull = skill_optionIsNull;
				this._skill_option = skill_option;
				this.skill_preprocessIsNull = skill_preprocessIsNull;
				this._skill_preprocess = skill_preprocess;
				this.skill_discIsNull = skill_discIsNull;
				this._skill_disc = skill_disc;
				this.evo_skill_discIsNull = evo_skill_discIsNull;
				this._evo_skill_disc = evo_skill_disc;
				this.resonance_effectIsNull = resonance_effectIsNull;
				this._resonance_effect = resonance_effect;
				this.summon_effect_pathIsNull = summon_effect_pathIsNull;
				this._summon_effect_path = summon_effect_path;
				this.summon_se_pathIsNull = summon_se_pathIsNull;
				this._summon_se_path = summon_se_path;
				this.summon_effect_typeIsNull = summon_effect_typeIsNull;
				this._summon_effect_type = summon_effect_type;
				this.summon_timeIsNull = summon_timeIsNull;
				this._summon_time = summon_time;
				this.atk_effect_pathIsNull = atk_effect_pathIsNull;
				this._atk_effect_path = atk_effect_path;
				this.atk_seIsNull = atk_seIsNull;
				this._atk_se = atk_se;
				this.atk_move_typeIsNull = atk_move_typeIsNull;
				this._atk_move_type = atk_move_type;
				this.atk_effect_engin_typeIsNull = atk_effect_engin_typeIsNull;
				this._atk_effect_engin_type = atk_effect_engin_type;
				this.atk_timeIsNull = atk_timeIsNull;
				this._atk_time = atk_time;
				this.skill_effect_pathIsNull = skill_effect_pathIsNull;
				this._skill_effect_path = skill_effect_path;
				this.skill_seIsNull = skill_seIsNull;
				this._skill_se = skill_se;
				this.skill_move_typeIsNull = skill_move_typeIsNull;
				this._skill_move_type = skill_move_type;
				this.skill_effect_engin_typeIsNull = skill_effect_engin_typeIsNull;
				this._skill_effect_engin_type = skill_effect_engin_type;
				this.skill_effect_timeIsNull = skill_effect_timeIsNull;
				this._skill_effect_time = skill_effect_time;
				this.skill_effect_target_typeIsNull = skill_effect_target_typeIsNull;
				this._skill_effect_target_type = skill_effect_target_type;
				this.evo_skill_effect_pathIsNull = evo_skill_effect_pathIsNull;
				this._evo_skill_effect_path = evo_skill_effect_path;
				this.evo_skill_seIsNull = evo_skill_seIsNull;
				this._evo_skill_se = evo_skill_se;
				this.evo_skill_move_typeIsNull = evo_skill_move_typeIsNull;
				this._evo_skill_move_type = evo_skill_move_type;
				this.evo_skill_effect_engin_typeIsNull = evo_skill_effect_engin_typeIsNull;
				this._evo_skill_effect_engin_type = evo_skill_effect_engin_type;
				this.evo_skill_effect_timeIsNull = evo_skill_effect_timeIsNull;
				this._evo_skill_effect_time = evo_skill_effect_time;
				this.summon_token_idIsNull = summon_token_idIsNull;
				this._summon_token_id = summon_token_id;
				this.evo_summon_token_idIsNull = evo_summon_token_idIsNull;
				this._evo_summon_token_id = evo_summon_token_id;
				this.costIsNull = costIsNull;
				this._cost = cost;
				this.atkIsNull = atkIsNull;
				this._atk = atk;
				this.lifeIsNull = lifeIsNull;
				this._life = life;
				this.evo_atkIsNull = evo_atkIsNull;
				this._evo_atk = evo_atk;
				this.evo_lifeIsNull = evo_lifeIsNull;
				this._evo_life = evo_life;
				this.rarityIsNull = rarityIsNull;
				this._rarity = rarity;
				this.get_red_etherIsNull = get_red_etherIsNull;
				this._get_red_ether = get_red_ether;
				this.use_red_etherIsNull = use_red_etherIsNull;
				this._use_red_ether = use_red_ether;
				this.evo_effect_pathIsNull = evo_effect_pathIsNull;
				this._evo_effect_path = evo_effect_path;
				this.evo_se_pathIsNull = evo_se_pathIsNull;
				this._evo_se_path = evo_se_path;
				this.evo_effect_typeIsNull = evo_effect_typeIsNull;
				this._evo_effect_type = evo_effect_type;
				this.evo_timeIsNull = evo_timeIsNull;
				this._evo_time = evo_time;
				this.descriptionIsNull = descriptionIsNull;
				this._description = description;
				this.evo_descriptionIsNull = evo_descriptionIsNull;
				this._evo_description = evo_description;
				this.buff_textIsNull = buff_textIsNull;
				this._buff_text = buff_text;
				this.card_frame_typeIsNull = card_frame_typeIsNull;
				this._card_frame_type = card_frame_type;
				this.base_card_idIsNull = base_card_idIsNull;
				this._base_card_id = base_card_id;
			}
			
			/// <summary>
			/// カードのベースID
			/// <para>配列の引数0番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id{
				// Returns the stored ObscuredInt. Callers that need a plain int cast it, as the
				// list constructor does for the dictionary key.
				get {return _card_id;}
			}
			
			/// <summary>
			/// カードのフォイルID
			/// <para>配列の引数1番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt foil_card_id{
				// Filled from column 1 of the select-all query, from column 0 of the single-row
				// query, or from index 1 of a string row.
				get {return _foil_card_id;}
			}
			
			/// <summary>
			/// カード名
			/// <para>配列の引数2番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString card_name{
				// The name has no companion IsNull flag, so an empty value here is just an empty
				// string.
				get {return _card_name;}
			}
			
			/// <summary>
			/// フォイル加工の有無
			/// <para>配列の引数3番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt is_foil{
				// Kept as an int, unlike the text columns. In the string[] constructor it goes
				// through int.Parse, so it is never empty there.
				get {return _is_foil;}
			}
			
			/// <summary>
			/// 画像PATH
			/// <para>配列の引数4番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString path{
				// The text is returned even when pathIsNull is true. For string rows it is then
				// empty; for database rows it is whatever GetText produced for the null column.
				get {return _path;}
			}
			
			/// <summary>
			/// 画像PATH is NULL
			/// </summary>
			public bool pathIsNull{ get; private set; }
			
			/// <summary>
			/// タイプ
			/// <para>配列の引数5番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString char_type{
				get {return _char_type;}
			}
			
			/// <summary>
			/// タイプ is NULL
			/// </summary>
			public bool char_typeIsNull{ get; private set; }
			
			/// <summary>
			/// native、国家的な意味だと思う多分
			/// <para>配列の引数6番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString clan{
				// Like every text getter below, this returns the stored value without consulting
				// its flag, so clanIsNull has to be checked separately.
				get {return _clan;}
			}
			
			/// <summary>
			/// native、国家的な意味だと思う多分 is NULL
			/// </summary>
			public bool clanIsNull{ get; private set; }
			
			/// <summary>
			/// できる部族？多分よくわからない
			/// <para>配列の引数7番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tribe{
				get {return _tribe;}
			}
			
			/// <summary>
			/// できる部族？多分よくわからない is NULL
			/// </summary>
			public bool tribeIsNull{ get; private set; }
			
			/// <summary>
			/// ツリーアイコンを決める、部族表示
			/// <para>配列の引数8番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tribe_name{
				get {return _tribe_name;}
			}
			
			/// <summary>
			/// ツリーアイコンを決める、部族表示 is NULL
			/// </summary>
			public bool tribe_nameIsNull{ get; private set; }
			
			/// <summary>
			/// 基本スキル
			/// <para>配列の引数9番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString skill{
				get {return _skill;}
			}
			
			/// <summary>
			/// 基本スキル is NULL
			/// </summary>
			public bool skillIsNull{ get; private set; }
			
			/// <summary>
			/// 能動カード：発動タイミング
			/// <para>配列の引数10番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString skill_timing{
				get {return _skill_timing;}
			}
			
			/// <summary>
			/// 能動カード：発動タイミング is NULL
			/// </summary>
			public bool skill_timingIsNull{ get; private set; }
			
			/// <summary>
			/// 能動カード：発動条件
			/// <para>配列の引数11番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString skill_condition{
				get {return _skill_condition;}
			}
			
			/// <summary>
			/// 能動カード：発動条件 is NULL
			/// </summary>
			public bool skill_conditionIsNull{ get; private set; }
			
			/// <summary>
			/// 能動カード：スキル対象
			/// <para>配列の引数12番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString skill_target{
				get {return _skill_target;}
			}
			
			/// <summary>
			/// 能動カード：スキル対象 is NULL
			/// </summary>
			public bool skill_targetIsNull{ get; private set; }
			
			/// <summary>
			/// 能動カード：スキルオプション
			/// <para>配列の引数13番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString skill_option{
				get {return _skill_option;}
			}
			
			/// <summary>
			/// 能動カード：スキルオプション is NULL
			/// </summary>
			public bool skill_optionIsNull{ get; private set; }
			
			/// <summary>
			/// 能動カード：前処理
			/// <para>配列の引数14番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString skill_preprocess{
				get {return _skill_preprocess;}
			}
			
			/// <summary>
			/// 能動カード：前処理 is NULL
			/// </summary>
			public bool skill_preprocessIsNull{ get; private set; }
			
			/// <summary>
			/// 通常能動カード：表示用スキル
			/// <para>配列の引数15番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString skill_disc{
				get {return _skill_disc;}
			}
			
			/// <summary>
			/// 通常能動カード：表示用スキル is NULL
			/// </summary>
			public bool skill_discIsNull{ get; private set; }
			
			/// <summary>
			/// 進化能動カード：表示用スキル
			/// <para>配列の引数16番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_skill_disc{
				get {return _evo_skill_disc;}
			}
			
			/// <summary>
			/// 進化能動カード：表示用スキル is NULL
			/// </summary>
			public bool evo_skill_discIsNull{ get; private set; }
			
			/// <summary>
			/// レゾナンス事項(自然、機械、精霊、神族、竜族共通効果パス)
			/// <para>配列の引数17番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString resonance_effect{
				get {return _resonance_effect;}
			}
			
			/// <summary>
			/// レゾナンス事項(自然、機械、精霊、神族、竜族共通効果パス) is NULL
			/// </summary>
			public bool resonance_effectIsNull{ get; private set; }
			
			/// <summary>
			/// 召喚時エフェクトパス
			/// <para>配列の引数18番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString summon_effect_path{
				get {return _summon_effect_path;}
			}
			
			/// <summary>
			/// 召喚時エフェクトパス is NULL
			/// </summary>
			public bool summon_effect_pathIsNull{ get; private set; }
			
			/// <summary>
			/// 召喚時エフェクトSEパス
			/// <para>配列の引数19番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString summon_se_path{
				get {return _summon_se_path;}
			}
			
			/// <summary>
			/// 召喚時エフェクトSEパス is NULL
			/// </summary>
			public bool summon_se_pathIsNull{ get; private set; }
			
			/// <summary>
			/// 召喚時エフェクトタイプ(throwMiddle,throwFront,throwFollow)
			/// <para>配列の引数20番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString summon_effect_type{
				get {return _summon_effect_type;}
			}
			
			/// <summary>
			/// 召喚時エフェクトタイプ(throwMiddle,throwFront,throwFollow) is NULL
			/// </summary>
			public bool summon_effect_typeIsNull{ get; private set; }
			
			/// <summary>
			/// 召喚時エフェクトかかる時間
			/// <para>配列の引数21番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString summon_time{
				get {return _summon_time;}
			}
			
			/// <summary>
			/// 召喚時エフェクトかかる時間 is NULL
			/// </summary>
			public bool summon_timeIsNull{ get; private set; }
			
			/// <summary>
			/// 攻撃時エフェクトのパス
			/// <para>配列の引数22番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString atk_effect_path{
				get {return _atk_effect_path;}
			}
			
			/// <summary>
			/// 攻撃時エフェクトのパス is NULL
			/// </summary>
			public bool atk_effect_pathIsNull{ get; private set; }
			
			/// <summary>
			/// 攻撃時SEのパス
			/// <para>配列の引数23番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString atk_se{
				get {return _atk_se;}
			}
			
			/// <summary>
			/// 攻撃時SEのパス is NULL
			/// </summary>
			public bool atk_seIsNull{ get; private set; }
			
			/// <summary>
			/// 攻撃時エフェクトの移動タイプ(throw,laser,drip)
			/// <para>配列の引数24番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString atk_move_type{
				get {return _atk_move_type;}
			}
			
			/// <summary>
			/// 攻撃時エフェクトの移動タイプ(throw,laser,drip) is NULL
			/// </summary>
			public bool atk_move_typeIsNull{ get; private set; }
			
			/// <summary>
			/// 攻撃時エフェクトの挙動タイプ(throwMiddle,throwFront,throwFollow)
			/// <para>配列の引数25番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString atk_effect_engin_type{
				get {return _atk_effect_engin_type;}
			}
			
			/// <summary>
			/// 攻撃時エフェクトの挙動タイプ(throwMiddle,throwFront,throwFollow) is NULL
			/// </summary>
			public bool atk_effect_engin_typeIsNull{ get; private set; }
			
			/// <summary>
			/// 攻撃時エフェクトの時間
			/// <para>配列の引数26番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString atk_time{
				get {return _atk_time;}
			}
			
			/// <summary>
			/// 攻撃時エフェクトの時間 is NULL
			/// </summary>
			public bool atk_timeIsNull{ get; private set; }
			
			/// <summary>
			/// 能動カードのスキルエフェクトパス
			/// <para>配列の引数27番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString skill_effect_path{
				get {return _skill_effect_path;}
			}
			
			/// <summary>
			/// 能動カードのスキルエフェクトパス is NULL
			/// </summary>
			public bool skill_effect_pathIsNull{ get; private set; }
			
			/// <summary>
			/// 能動カードのスキルSEパス
			/// <para>配列の引数28番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString skill_se{
				get {return _skill_se;}
			}
			
			/// <summary>
			/// 能動カードのスキルSEパス is NULL
			/// </summary>
			public bool skill_seIsNull{ get; private set; }
			
			/// <summary>
			/// スキルエフェクトの移動タイプ
			/// <para>配列の引数29番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString skill_move_type{
				get {return _skill_move_type;}
			}
			
			/// <summary>
			/// スキルエフェクトの移動タイプ is NULL
			/// </summary>
			public bool skill_move_typeIsNull{ get; private set; }
			
			/// <summary>
			/// スキルエフェクトの挙動タイプ
			/// <para>配列の引数30番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString skill_effect_engin_type{
				get {return _skill_effect_engin_type;}
			}
			
			/// <summary>
			/// スキルエフェクトの挙動タイプ is NULL
			/// </summary>
			public bool skill_effect_engin_typeIsNull{ get; private set; }
			
			/// <summary>
			/// スキルエフェクトにかかる時間
			/// <para>配列の引数31番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString skill_effect_time{
				get {return _skill_effect_time;}
			}
			
			/// <summary>
			/// スキルエフェクトにかかる時間 is NULL
			/// </summary>
			public bool skill_effect_timeIsNull{ get; private set; }
			
			/// <summary>
			/// スキルエフェクトの対象の挙動(throwMiddle,throwFront,throwFollow)
			/// <para>配列の引数32番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString skill_effect_target_type{
				get {return _skill_effect_target_type;}
			}
			
			/// <summary>
			/// スキルエフェクトの対象の挙動(throwMiddle,throwFront,throwFollow) is NULL
			/// </summary>
			public bool skill_effect_target_typeIsNull{ get; private set; }
			
			/// <summary>
			/// 進化能動カードのスキルエフェクトパス
			/// <para>配列の引数33番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_skill_effect_path{
				get {return _evo_skill_effect_path;}
			}
			
			/// <summary>
			/// 進化能動カードのスキルエフェクトパス is NULL
			/// </summary>
			public bool evo_skill_effect_pathIsNull{ get; private set; }
			
			/// <summary>
			/// 進化能動カードのスキルSEパス
			/// <para>配列の引数34番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_skill_se{
				get {return _evo_skill_se;}
			}
			
			/// <summary>
			/// 進化能動カードのスキルSEパス is NULL
			/// </summary>
			public bool evo_skill_seIsNull{ get; private set; }
			
			/// <summary>
			/// 進化時スキルエフェクトの移動タイプ(throw,laser,drip)
			/// <para>配列の引数35番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_skill_move_type{
				get {return _evo_skill_move_type;}
			}
			
			/// <summary>
			/// 進化時スキルエフェクトの移動タイプ(throw,laser,drip) is NULL
			/// </summary>
			public bool evo_skill_move_typeIsNull{ get; private set; }
			
			/// <summary>
			/// 進化時スキルエフェクトの挙動タイプ(throwMiddle,throwFront,throwFollow)
			/// <para>配列の引数36番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_skill_effect_engin_type{
				get {return _evo_skill_effect_engin_type;}
			}
			
			/// <summary>
			/// 進化時スキルエフェクトの挙動タイプ(throwMiddle,throwFront,throwFollow) is NULL
			/// </summary>
			public bool evo_skill_effect_engin_typeIsNull{ get; private set; }
			
			/// <summary>
			/// 進化時スキルエフェクトにかかる時間
			/// <para>配列の引数37番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_skill_effect_time{
				get {return _evo_skill_effect_time;}
			}
			
			/// <summary>
			/// 進化時スキルエフェクトにかかる時間 is NULL
			/// </summary>
			public bool evo_skill_effect_timeIsNull{ get; private set; }
			
			/// <summary>
			/// Token付加時
			/// <para>配列の引数38番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString summon_token_id{
				// Token ids are kept as text, not ints. Check summon_token_idIsNull before parsing
				// the value.
				get {return _summon_token_id;}
			}
			
			/// <summary>
			/// Token付加時 is NULL
			/// </summary>
			public bool summon_token_idIsNull{ get; private set; }
			
			/// <summary>
			/// 進化時Token付加
			/// <para>配列の引数39番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_summon_token_id{
				get {return _evo_summon_token_id;}
			}
			
			/// <summary>
			/// 進化時Token付加 is NULL
			/// </summary>
			public bool evo_summon_token_idIsNull{ get; private set; }
			
			/// <summary>
			/// マナコスト
			/// <para>配列の引数40番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString cost{
				// cost is an ObscuredString, so numeric comparison needs a parse by the caller.
				// costIsNull separates an absent value from a present one.
				get {return _cost;}
			}
			
			/// <summary>
			/// マナコスト is NULL
			/// </summary>
			public bool costIsNull{ get; private set; }
			
			/// <summary>
			/// 攻撃力
			/// <para>配列の引数41番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString atk{
				// Like cost, the attack value is text, and atkIsNull tells whether the source
				// supplied one.
				get {return _atk;}
			}
			
			/// <summary>
			/// 攻撃力 is NULL
			/// </summary>
			public bool atkIsNull{ get; private set; }
			
			/// <summary>
			/// ライフ
			/// <para>配列の引数42番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString life{
				get {return _life;}
			}
			
			/// <summary>
			/// ライフ is NULL
			/// </summary>
			public bool lifeIsNull{ get; private set; }
			
			/// <summary>
			/// 進化する場合の差分
			/// <para>配列の引数43番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_atk{
				// evo_atk shares its summary text with evo_life but is filled from index 43, while
				// evo_life comes from index 44.
				get {return _evo_atk;}
			}
			
			/// <summary>
			/// 進化する場合の差分 is NULL
			/// </summary>
			public bool evo_atkIsNull{ get; private set; }
			
			/// <summary>
			/// 進化する場合の差分
			/// <para>配列の引数44番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_life{
				get {return _evo_life;}
			}
			
			/// <summary>
			/// 進化する場合の差分 is NULL
			/// </summary>
			public bool evo_lifeIsNull{ get; private set; }
			
			/// <summary>
			/// レアリティ
			/// <para>配列の引数45番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString rarity{
				// Rarity is kept as text with its own flag, and no conversion happens in this
				// record.
				get {return _rarity;}
			}
			
			/// <summary>
			/// レアリティ is NULL
			/// </summary>
			public bool rarityIsNull{ get; private set; }
			
			/// <summary>
			/// 赤エーテル精製量
			/// <para>配列の引数46番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString get_red_ether{
				get {return _get_red_ether;}
			}
			
			/// <summary>
			/// 赤エーテル精製量 is NULL
			/// </summary>
			public bool get_red_etherIsNull{ get; private set; }
			
			/// <summary>
			/// 錬金石錬成用赤エーテル
			/// <para>配列の引数47番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString use_red_ether{
				get {return _use_red_ether;}
			}
			
			/// <summary>
			/// 錬金石錬成用赤エーテル is NULL
			/// </summary>
			public bool use_red_etherIsNull{ get; private set; }
			
			/// <summary>
			/// 進化エフェクト
			/// <para>配列の引数48番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_effect_path{
				get {return _evo_effect_path;}
			}
			
			/// <summary>
			/// 進化エフェクト is NULL
			/// </summary>
			public bool evo_effect_pathIsNull{ get; private set; }
			
			/// <summary>
			/// 進化エフェクトSE
			/// <para>配列の引数49番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_se_path{
				get {return _evo_se_path;}
			}
			
			/// <summary>
			/// 進化エフェクトSE is NULL
			/// </summary>
			public bool evo_se_pathIsNull{ get; private set; }
			
			/// <summary>
			/// 進化エフェクトタイプ
			/// <para>配列の引数50番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_effect_type{
				get {return _evo_effect_type;}
			}
			
			/// <summary>
			/// 進化エフェクトタイプ is NULL
			/// </summary>
			public bool evo_effect_typeIsNull{ get; private set; }
			
			/// <summary>
			/// 進化エフェクトがかかる時間
			/// <para>配列の引数51番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_time{
				get {return _evo_time;}
			}
			
			/// <summary>
			/// 進化エフェクトがかかる時間 is NULL
			/// </summary>
			public bool evo_timeIsNull{ get; private set; }
			
			/// <summary>
			/// 説明文
			/// <para>配列の引数52番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString description{
				get {return _description;}
			}
			
			/// <summary>
			/// 説明文 is NULL
			/// </summary>
			public bool descriptionIsNull{ get; private set; }
			
			/// <summary>
			/// 進化時説明文
			/// <para>配列の引数53番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString evo_description{
				get {return _evo_description;}
			}
			
			/// <summary>
			/// 進化時説明文 is NULL
			/// </summary>
			public bool evo_descriptionIsNull{ get; private set; }
			
			/// <summary>
			/// 召喚時や攻撃i時のテキスト
			/// <para>配列の引数54番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString buff_text{
				get {return _buff_text;}
			}
			
			/// <summary>
			/// 召喚時や攻撃i時のテキスト is NULL
			/// </summary>
			public bool buff_textIsNull{ get; private set; }
			
			/// <summary>
			/// フレームタイプ(BASE、EVO、CARNIVAL、HONOR)
			/// <para>配列の引数55番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString card_frame_type{
				// Returned as stored text. Nothing in this class checks it against the values
				// listed in its summary.
				get {return _card_frame_type;}
			}
			
			/// <summary>
			/// フレームタイプ(BASE、EVO、CARNIVAL、HONOR) is NULL
			/// </summary>
			public bool card_frame_typeIsNull{ get; private set; }
			
			/// <summary>
			/// ベースカードID
			/// <para>配列の引数56番目</para>
			/// </summary>
			public CodeStage.AntiCheat.ObscuredTypes.ObscuredString base_card_id{
				// base_card_id is text while card_id is an ObscuredInt, so comparing the two needs
				// a parse. base_card_idIsNull tells whether the source had a value at all.
				get {return _base_card_id;}
			}
			
			/// <summary>
			/// ベースカードID is NULL
			/// </summary>
			public bool base_card_idIsNull{ get; private set; }
		}
	}
}
