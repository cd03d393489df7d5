/*
 * Provides read access to a SQLite file of per-card AI settings. The file holds one common table
 * plus deck tables grouped by class and tier. The constructor only stores the path and creates the
 * table objects. The file is opened on the first query through _GetOpenedDBProxy, which keeps one
 * shared connection. Each table has two getters: one prepares and caches a statement that looks up
 * a row by card_id, and one builds a fresh select over the whole table. Unload disposes the cached
 * statements, then closes the connection; after that, the next getter call reopens the same path
 * and prepares its statement again.
 */
using UnityEngine;

namespace Wizard
{
	/// <summary>
	/// The table objects are exposed as read-only properties. The connection and the prepared
	/// statements live in private fields, are created lazily, are released in Unload, and are
	/// rebuilt on demand afterwards.
	/// </summary>
	public class MasterAiDatabase : AbstractMasterDatabase
	{
		/// <summary>
		/// Only records the path and builds the table objects. No file access happens here, so a
		/// bad path does not show up until the first query, as the error logged by
		/// _GetOpenedDBProxy.
		/// </summary>
		public MasterAiDatabase(string dbPath)
		{
			_dbPath = dbPath;

			// テーブルのクラスインスタンスを生成
			masterAiCommon = new MasterAiCommon(this);
			// ElfNexus is the only table named with Nexus instead of a tier. The deck objects
			// after it run tier by tier: Weak, Middle, Strong, then MostStrong.
			masterAiDeckElfNexus = new MasterAiDeckElfNexus(this);
			// The Weak tier has seven classes in this order: Elf, Witch, Royal, Dragon,
			// Necromance, Vampire, Creric. The Middle and Strong tiers repeat the same seven in
			// the same order.
			masterAiDeckElfWeak = new MasterAiDeckElfWeak(this);
			masterAiDeckWitchWeak = new MasterAiDeckWitchWeak(this);
			masterAiDeckRoyalWeak = new MasterAiDeckRoyalWeak(this);
			masterAiDeckDragonWeak = new MasterAiDeckDragonWeak(this);
			masterAiDeckNecromanceWeak = new MasterAiDeckNecromanceWeak(this);
			masterAiDeckVampireWeak = new MasterAiDeckVampireWeak(this);
			masterAiDeckCrericWeak = new MasterAiDeckCrericWeak(this);
			// Middle tier: the same seven classes as Weak, in the same order.
			masterAiDeckElfMiddle = new MasterAiDeckElfMiddle(this);
			masterAiDeckWitchMiddle = new MasterAiDeckWitchMiddle(this);
			masterAiDeckRoyalMiddle = new MasterAiDeckRoyalMiddle(this);
			masterAiDeckDragonMiddle = new MasterAiDeckDragonMiddle(this);
			masterAiDeckNecromanceMiddle = new MasterAiDeckNecromanceMiddle(this);
			masterAiDeckVampireMiddle = new MasterAiDeckVampireMiddle(this);
			masterAiDeckCrericMiddle = new MasterAiDeckCrericMiddle(this);
			// Strong tier: again all seven classes, ending with Creric.
			masterAiDeckElfStrong = new MasterAiDeckElfStrong(this);
			masterAiDeckWitchStrong = new MasterAiDeckWitchStrong(this);
			masterAiDeckRoyalStrong = new MasterAiDeckRoyalStrong(this);
			masterAiDeckDragonStrong = new MasterAiDeckDragonStrong(this);
			masterAiDeckNecromanceStrong = new MasterAiDeckNecromanceStrong(this);
			masterAiDeckVampireStrong = new MasterAiDeckVampireStrong(this);
			masterAiDeckCrericStrong = new MasterAiDeckCrericStrong(this);
			// The MostStrong tier has only four classes: Royal, Witch, Dragon and Vampire. No Elf,
			// Necromance or Creric object exists for this tier, and none of the getters below read
			// such a table.
			masterAiDeckRoyalMostStrong = new MasterAiDeckRoyalMostStrong(this);
			masterAiDeckWitchMostStrong = new MasterAiDeckWitchMostStrong(this);
			masterAiDeckDragonMostStrong = new MasterAiDeckDragonMostStrong(this);
			masterAiDeckVampireMostStrong = new MasterAiDeckVampireMostStrong(this);
		}

		/// <summary>
		/// Assigned only in the constructor, so each property returns the same object for the life
		/// of this database. Unload does not touch these properties; it only drops the connection
		/// and the statements.
		/// </summary>
		public MasterAiCommon masterAiCommon { get; private set; }

		/// <summary>
		/// The getters for this object's data read table ai_deck_elf_Nexus, which has the same
		/// column list as every other table here.
		/// </summary>
		public MasterAiDeckElfNexus masterAiDeckElfNexus { get; private set; }

		/// <summary>
		/// First of the seven Weak-tier properties; the getters read table ai_deck_elf_Weak.
		/// </summary>
		public MasterAiDeckElfWeak masterAiDeckElfWeak { get; private set; }

		public MasterAiDeckWitchWeak masterAiDeckWitchWeak { get; private set; }

		public MasterAiDeckRoyalWeak masterAiDeckRoyalWeak { get; private set; }

		public MasterAiDeckDragonWeak masterAiDeckDragonWeak { get; private set; }

		public MasterAiDeckNecromanceWeak masterAiDeckNecromanceWeak { get; private set; }

		public MasterAiDeckVampireWeak masterAiDeckVampireWeak { get; private set; }

		public MasterAiDeckCrericWeak masterAiDeckCrericWeak { get; private set; }

		/// <summary>
		/// First of the Middle-tier properties; the table names end in _Middle.
		/// </summary>
		public MasterAiDeckElfMiddle masterAiDeckElfMiddle { get; private set; }

		public MasterAiDeckWitchMiddle masterAiDeckWitchMiddle { get; private set; }

		public MasterAiDeckRoyalMiddle masterAiDeckRoyalMiddle { get; private set; }

		public MasterAiDeckDragonMiddle masterAiDeckDragonMiddle { get; private set; }

		public MasterAiDeckNecromanceMiddle masterAiDeckNecromanceMiddle { get; private set; }

		public MasterAiDeckVampireMiddle masterAiDeckVampireMiddle { get; private set; }

		public MasterAiDeckCrericMiddle masterAiDeckCrericMiddle { get; private set; }

		/// <summary>
		/// First of the Strong-tier properties; the table names end in _Strong.
		/// </summary>
		public MasterAiDeckElfStrong masterAiDeckElfStrong { get; private set; }

		public MasterAiDeckWitchStrong masterAiDeckWitchStrong { get; private set; }

		public MasterAiDeckRoyalStrong masterAiDeckRoyalStrong { get; private set; }

		public MasterAiDeckDragonStrong masterAiDeckDragonStrong { get; private set; }

		public MasterAiDeckNecromanceStrong masterAiDeckNecromanceStrong { get; private set; }

		public MasterAiDeckVampireStrong masterAiDeckVampireStrong { get; private set; }

		public MasterAiDeckCrericStrong masterAiDeckCrericStrong { get; private set; }

		/// <summary>
		/// The property and type names write MostStrong as one word, but the table names in the
		/// getters split it as Most_Strong, for example ai_deck_royal_Most_Strong.
		/// </summary>
		public MasterAiDeckRoyalMostStrong masterAiDeckRoyalMostStrong { get; private set; }

		public MasterAiDeckWitchMostStrong masterAiDeckWitchMostStrong { get; private set; }

		public MasterAiDeckDragonMostStrong masterAiDeckDragonMostStrong { get; private set; }

		public MasterAiDeckVampireMostStrong masterAiDeckVampireMostStrong { get; private set; }


		/// <summary>
		/// Set once in the constructor and read on every open, including reopens after Unload, so
		/// one instance always targets the same file.
		/// </summary>
		private string _dbPath;

		/// <summary>
		/// One connection shared by all table getters and by Query. It is null before first use,
		/// after a failed open, and after Unload. In each of those states, the next
		/// _GetOpenedDBProxy call tries to open the file again.
		/// </summary>
		private Sqlite3Plugin.DBProxy _dbProxy;


		/// <summary>
		/// Returns the shared connection, opening it on the first call; returns null if the open
		/// fails. Every getter and Query reach the file only through this method, so this is the
		/// only place it is opened.
		/// </summary>
		private Sqlite3Plugin.DBProxy _GetOpenedDBProxy()
		{
			// A stored proxy is always one whose Open succeeded, because a failed one is cleared
			// right away. A non-null check is therefore enough to skip reopening.
			if (_dbProxy == null)
			{
				_dbProxy = new Sqlite3Plugin.DBProxy();
				// The boolean result of Open decides whether the new proxy is kept or discarded.
				if (_dbProxy.Open(_dbPath))
				{
					Debug.Log("DB Open: MasterAiDatabase");
				}
				else
				{
					// Discarding the failed proxy keeps the rule that null means no open
					// connection. This call then returns null, and the next call creates a fresh
					// proxy and tries again.
					_dbProxy = null;
					// Only logs, including the path. Nothing is thrown, so the caller sees the
					// failure only as a null return.
					Debug.LogError("Failed to connet ai database: " + _dbPath);
				}
			}
			// This is either the connection that was already open, the one just opened, or null.
			return _dbProxy;
		}


		/// <summary>
		/// Releases everything that was opened lazily: first all 27 cached prepared statements,
		/// then the connection. Each block checks for null, so statements for tables never queried
		/// are skipped, and a second call finds nothing left to release. The object stays usable
		/// afterwards, because every getter rebuilds what it needs.
		/// </summary>
		public override void Unload()
		{
			// All statements are disposed before CloseDB further down, because they were prepared
			// on that connection. Keep this order when adding tables: statement blocks first, the
			// connection block last.
			if (_selectQuery_masterAiCommon != null)
			{
				_selectQuery_masterAiCommon.Dispose();
				// Clearing the field is what makes GetSelectQuery_AiCommon prepare a new statement
				// on its next call instead of returning the disposed object.
				_selectQuery_masterAiCommon = null;
			}
			if (_selectQuery_masterAiDeckElfNexus != null)
			{
				_selectQuery_masterAiDeckElfNexus.Dispose();
				_selectQuery_masterAiDeckElfNexus = null;
			}
			if (_selectQuery_masterAiDeckElfWeak != null)
			{
				_selectQuery_masterAiDeckElfWeak.Dispose();
				_selectQuery_masterAiDeckElfWeak = null;
			}
			if (_selectQuery_masterAiDeckWitchWeak != null)
			{
				_selectQuery_masterAiDeckWitchWeak.Dispose();
				_selectQuery_masterAiDeckWitchWeak = null;
			}
			if (_selectQuery_masterAiDeckRoyalWeak != null)
			{
				_selectQuery_masterAiDeckRoyalWeak.Dispose();
				_selectQuery_masterAiDeckRoyalWeak = null;
			}
			if (_selectQuery_masterAiDeckDragonWeak != null)
			{
				_selectQuery_masterAiDeckDragonWeak.Dispose();
				_selectQuery_masterAiDeckDragonWeak = null;
			}
			if (_selectQuery_masterAiDeckNecromanceWeak != null)
			{
				_selectQuery_masterAiDeckNecromanceWeak.Dispose();
				_selectQuery_masterAiDeckNecromanceWeak = null;
			}
			if (_selectQuery_masterAiDeckVampireWeak != null)
			{
				_selectQuery_masterAiDeckVampireWeak.Dispose();
				_selectQuery_masterAiDeckVampireWeak = null;
			}
			if (_selectQuery_masterAiDeckCrericWeak != null)
			{
				_selectQuery_masterAiDeckCrericWeak.Dispose();
				_selectQuery_masterAiDeckCrericWeak = null;
			}
			// The Middle-tier statements start here, in the same class order as the Weak blocks
			// above.
			if (_selectQuery_masterAiDeckElfMiddle != null)
			{
				_selectQuery_masterAiDeckElfMiddle.Dispose();
				_selectQuery_masterAiDeckElfMiddle = null;
			}
			if (_selectQuery_masterAiDeckWitchMiddle != null)
			{
				_selectQuery_masterAiDeckWitchMiddle.Dispose();
				_selectQuery_masterAiDeckWitchMiddle = null;
			}
			if (_selectQuery_masterAiDeckRoyalMiddle != null)
			{
				_selectQuery_masterAiDeckRoyalMiddle.Dispose();
				_selectQuery_masterAiDeckRoyalMiddle = null;
			}
			if (_selectQuery_masterAiDeckDragonMiddle != null)
			{
				_selectQuery_masterAiDeckDragonMiddle.Dispose();
				_selectQuery_masterAiDeckDragonMiddle = null;
			}
			if (_selectQuery_masterAiDeckNecromanceMiddle != null)
			{
				_selectQuery_masterAiDeckNecromanceMiddle.Dispose();
				_selectQuery_masterAiDeckNecromanceMiddle = null;
			}
			if (_selectQuery_masterAiDeckVampireMiddle != null)
			{
				_selectQuery_masterAiDeckVampireMiddle.Dispose();
				_selectQuery_masterAiDeckVampireMiddle = null;
			}
			if (_selectQuery_masterAiDeckCrericMiddle != null)
			{
				_selectQuery_masterAiDeckCrericMiddle.Dispose();
				_selectQuery_masterAiDeckCrericMiddle = null;
			}
			// The Strong-tier statements start here, again seven blocks.
			if (_selectQuery_masterAiDeckElfStrong != null)
			{
				_selectQuery_masterAiDeckElfStrong.Dispose();
				_selectQuery_masterAiDeckElfStrong = null;
			}
			if (_selectQuery_masterAiDeckWitchStrong != null)
			{
				_selectQuery_masterAiDeckWitchStrong.Dispose();
				_selectQuery_masterAiDeckWitchStrong = null;
			}
			if (_selectQuery_masterAiDeckRoyalStrong != null)
			{
				_selectQuery_masterAiDeckRoyalStrong.Dispose();
				_selectQuery_masterAiDeckRoyalStrong = null;
			}
			if (_selectQuery_masterAiDeckDragonStrong != null)
			{
				_selectQuery_masterAiDeckDragonStrong.Dispose();
				_selectQuery_masterAiDeckDragonStrong = null;
			}
			if (_selectQuery_masterAiDeckNecromanceStrong != null)
			{
				_selectQuery_masterAiDeckNecromanceStrong.Dispose();
				_selectQuery_masterAiDeckNecromanceStrong = null;
			}
			if (_selectQuery_masterAiDeckVampireStrong != null)
			{
				_selectQuery_masterAiDeckVampireStrong.Dispose();
				_selectQuery_masterAiDeckVampireStrong = null;
			}
			if (_selectQuery_masterAiDeckCrericStrong != null)
			{
				_selectQuery_masterAiDeckCrericStrong.Dispose();
				_selectQuery_masterAiDeckCrericStrong = null;
			}
			// Only four MostStrong statements exist, matching the four MostStrong tables and
			// getters.
			if (_selectQuery_masterAiDeckRoyalMostStrong != null)
			{
				_selectQuery_masterAiDeckRoyalMostStrong.Dispose();
				_selectQuery_masterAiDeckRoyalMostStrong = null;
			}
			if (_selectQuery_masterAiDeckWitchMostStrong != null)
			{
				_selectQuery_masterAiDeckWitchMostStrong.Dispose();
				_selectQuery_masterAiDeckWitchMostStrong = null;
			}
			if (_selectQuery_masterAiDeckDragonMostStrong != null)
			{
				_selectQuery_masterAiDeckDragonMostStrong.Dispose();
				_selectQuery_masterAiDeckDragonMostStrong = null;
			}
			// Last of the 27 statement fields. Any table added later needs a matching block above
			// the connection close, or its cached statement is not released by Unload.
			if (_selectQuery_masterAiDeckVampireMostStrong != null)
			{
				_selectQuery_masterAiDeckVampireMostStrong.Dispose();
				_selectQuery_masterAiDeckVampireMostStrong = null;
			}
			// Closed last, after every statement it owns has been disposed. Queries returned by
			// Query and by the GetSelectAllQuery getters are not stored anywhere, so this method
			// does not release them.
			if(_dbProxy != null)
			{
				_dbProxy.CloseDB();
				// Setting this to null lets the next _GetOpenedDBProxy call reopen the same
				// _dbPath.
				_dbProxy = null;
				// Logged only when a connection was actually open, so an Unload before any query,
				// or a repeated Unload, prints nothing.
				Debug.Log("DB Close: MasterAiDatabase");
			}
		}


		/// <summary>
		/// Runs caller-supplied SQL on the shared connection, opening it first if needed. The
		/// returned query is not cached or tracked, so every call creates a new one and Unload does
		/// not dispose it.
		/// </summary>
		public override Sqlite3Plugin.Query Query(string sql)
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query(sql);
		}


		/// <summary>
		/// Cached lookup statement for ai_common. It is null until the first
		/// GetSelectQuery_AiCommon call and null again after Unload.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiCommon;

		/// <summary>
		/// Returns a prepared statement that selects rows of ai_common by card_id. The first call
		/// opens the connection if needed and prepares the SQL. Later calls return the same stored
		/// object, so every caller shares one statement. Each GetSelectQuery_ getter below follows
		/// this exact pattern and differs only in its field and table name.
		/// </summary>
		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiCommon()
		{
			if (_selectQuery_masterAiCommon == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				// If the open fails, nothing is stored and null is returned. A later call
				// therefore retries both the open and the prepare.
				if (dbProxy == null) return null;
				// Selects fifteen columns, card_name through note. card_id is left out because the
				// caller supplies it through the single ? placeholder. If no row has that card_id,
				// the statement yields no rows.
				_selectQuery_masterAiCommon = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_common` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiCommon;
		}

		/// <summary>
		/// Builds a new query over all of ai_common on each call. Nothing is cached, and Unload
		/// does not dispose the result.
		/// </summary>
		public Sqlite3Plugin.Query GetSelectAllQuery_AiCommon()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			// Selects sixteen columns: card_id first, then the same fifteen as the lookup. Every
			// position is therefore one higher than in the prepared statement. For example,
			// card_name is first there and second here, and note is fifteenth there and sixteenth
			// here.
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_common`;");
		}


		/// <summary>
		/// Cached lookup statement for ai_deck_elf_Nexus, created and released exactly like the
		/// ai_common one.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckElfNexus;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckElfNexus()
		{
			if (_selectQuery_masterAiDeckElfNexus == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				// The connection is checked before anything is prepared, so a failed open leaves
				// this field null.
				if (dbProxy == null) return null;
				// Apart from the table name, the column list and the card_id filter are identical
				// to the ai_common lookup.
				_selectQuery_masterAiDeckElfNexus = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_elf_Nexus` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckElfNexus;
		}

		/// <summary>
		/// Returns the whole Nexus table with card_id as the leading column, in a new query on
		/// every call.
		/// </summary>
		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckElfNexus()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_elf_Nexus`;");
		}


		/// <summary>
		/// Each table has its own field, so preparing ai_deck_elf_Weak prepares no other table and
		/// Unload releases each field separately.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckElfWeak;

		/// <summary>
		/// Looks up rows of ai_deck_elf_Weak by card_id; returns null when the database cannot be
		/// opened.
		/// </summary>
		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckElfWeak()
		{
			if (_selectQuery_masterAiDeckElfWeak == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckElfWeak = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_elf_Weak` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckElfWeak;
		}

		/// <summary>
		/// Each call creates a separate query over the whole table; two calls give two query
		/// objects.
		/// </summary>
		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckElfWeak()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_elf_Weak`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_witch_Weak, the second class in every tier.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckWitchWeak;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckWitchWeak()
		{
			if (_selectQuery_masterAiDeckWitchWeak == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				// The placeholder takes the card_id; columns start at card_name, as in every
				// lookup here.
				_selectQuery_masterAiDeckWitchWeak = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_witch_Weak` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckWitchWeak;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckWitchWeak()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_witch_Weak`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_royal_Weak.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckRoyalWeak;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckRoyalWeak()
		{
			if (_selectQuery_masterAiDeckRoyalWeak == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				// If this returns null, _selectQuery_masterAiDeckRoyalWeak stays null and the
				// caller receives null.
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckRoyalWeak = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_royal_Weak` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckRoyalWeak;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckRoyalWeak()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_royal_Weak`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_dragon_Weak.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckDragonWeak;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckDragonWeak()
		{
			if (_selectQuery_masterAiDeckDragonWeak == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				// The table name follows the pattern: lower-case class, then the tier word, joined
				// by underscores.
				_selectQuery_masterAiDeckDragonWeak = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_dragon_Weak` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckDragonWeak;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckDragonWeak()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_dragon_Weak`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_necromance_Weak.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckNecromanceWeak;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckNecromanceWeak()
		{
			if (_selectQuery_masterAiDeckNecromanceWeak == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckNecromanceWeak = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_necromance_Weak` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckNecromanceWeak;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckNecromanceWeak()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_necromance_Weak`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_vampire_Weak.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckVampireWeak;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckVampireWeak()
		{
			if (_selectQuery_masterAiDeckVampireWeak == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckVampireWeak = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_vampire_Weak` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckVampireWeak;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckVampireWeak()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_vampire_Weak`;");
		}


		/// <summary>
		/// Cached statement for the Creric Weak table. The spelling Creric in the names matches the
		/// table ai_deck_creric_Weak.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckCrericWeak;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckCrericWeak()
		{
			if (_selectQuery_masterAiDeckCrericWeak == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckCrericWeak = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_creric_Weak` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckCrericWeak;
		}

		/// <summary>
		/// This select-all also lists card_id first, so its column positions match the other
		/// select-all getters.
		/// </summary>
		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckCrericWeak()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_creric_Weak`;");
		}


		/// <summary>
		/// The Middle tier starts here. The tables are named ai_deck_&lt;class&gt;_Middle.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckElfMiddle;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckElfMiddle()
		{
			if (_selectQuery_masterAiDeckElfMiddle == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckElfMiddle = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_elf_Middle` WHERE `card_id`=?;");
			}
			// After the first call, this returns the same object every time, whoever asked for it
			// before.
			return _selectQuery_masterAiDeckElfMiddle;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckElfMiddle()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_elf_Middle`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_witch_Middle.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckWitchMiddle;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckWitchMiddle()
		{
			if (_selectQuery_masterAiDeckWitchMiddle == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckWitchMiddle = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_witch_Middle` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckWitchMiddle;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckWitchMiddle()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_witch_Middle`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_royal_Middle.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckRoyalMiddle;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckRoyalMiddle()
		{
			if (_selectQuery_masterAiDeckRoyalMiddle == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckRoyalMiddle = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_royal_Middle` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckRoyalMiddle;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckRoyalMiddle()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_royal_Middle`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_dragon_Middle.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckDragonMiddle;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckDragonMiddle()
		{
			if (_selectQuery_masterAiDeckDragonMiddle == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckDragonMiddle = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_dragon_Middle` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckDragonMiddle;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckDragonMiddle()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_dragon_Middle`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_necromance_Middle.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckNecromanceMiddle;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckNecromanceMiddle()
		{
			if (_selectQuery_masterAiDeckNecromanceMiddle == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckNecromanceMiddle = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_necromance_Middle` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckNecromanceMiddle;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckNecromanceMiddle()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_necromance_Middle`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_vampire_Middle.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckVampireMiddle;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckVampireMiddle()
		{
			if (_selectQuery_masterAiDeckVampireMiddle == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckVampireMiddle = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_vampire_Middle` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckVampireMiddle;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckVampireMiddle()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_vampire_Middle`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_creric_Middle, the last of the Middle tier.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckCrericMiddle;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckCrericMiddle()
		{
			if (_selectQuery_masterAiDeckCrericMiddle == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckCrericMiddle = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_creric_Middle` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckCrericMiddle;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckCrericMiddle()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_creric_Middle`;");
		}


		/// <summary>
		/// The Strong tier starts here. The tables are named ai_deck_&lt;class&gt;_Strong.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckElfStrong;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckElfStrong()
		{
			if (_selectQuery_masterAiDeckElfStrong == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				// Same fifteen columns as every other lookup, so code that reads rows by position
				// works for any tier.
				_selectQuery_masterAiDeckElfStrong = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_elf_Strong` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckElfStrong;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckElfStrong()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_elf_Strong`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_witch_Strong.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckWitchStrong;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckWitchStrong()
		{
			if (_selectQuery_masterAiDeckWitchStrong == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckWitchStrong = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_witch_Strong` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckWitchStrong;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckWitchStrong()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_witch_Strong`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_royal_Strong.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckRoyalStrong;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckRoyalStrong()
		{
			if (_selectQuery_masterAiDeckRoyalStrong == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckRoyalStrong = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_royal_Strong` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckRoyalStrong;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckRoyalStrong()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_royal_Strong`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_dragon_Strong.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckDragonStrong;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckDragonStrong()
		{
			if (_selectQuery_masterAiDeckDragonStrong == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckDragonStrong = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_dragon_Strong` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckDragonStrong;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckDragonStrong()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_dragon_Strong`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_necromance_Strong.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckNecromanceStrong;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckNecromanceStrong()
		{
			if (_selectQuery_masterAiDeckNecromanceStrong == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckNecromanceStrong = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_necromance_Strong` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckNecromanceStrong;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckNecromanceStrong()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_necromance_Strong`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_vampire_Strong.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckVampireStrong;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckVampireStrong()
		{
			if (_selectQuery_masterAiDeckVampireStrong == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckVampireStrong = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_vampire_Strong` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckVampireStrong;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckVampireStrong()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_vampire_Strong`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_creric_Strong, the last table with all seven classes in its
		/// tier.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckCrericStrong;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckCrericStrong()
		{
			if (_selectQuery_masterAiDeckCrericStrong == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckCrericStrong = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_creric_Strong` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckCrericStrong;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckCrericStrong()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_creric_Strong`;");
		}


		/// <summary>
		/// The MostStrong tier starts here, with four classes only. Its table names end in
		/// _Most_Strong.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckRoyalMostStrong;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckRoyalMostStrong()
		{
			if (_selectQuery_masterAiDeckRoyalMostStrong == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				// Note the underscore in the table name: ai_deck_royal_Most_Strong, not
				// ai_deck_royal_MostStrong.
				_selectQuery_masterAiDeckRoyalMostStrong = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_royal_Most_Strong` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckRoyalMostStrong;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckRoyalMostStrong()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_royal_Most_Strong`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_witch_Most_Strong.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckWitchMostStrong;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckWitchMostStrong()
		{
			if (_selectQuery_masterAiDeckWitchMostStrong == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckWitchMostStrong = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_witch_Most_Strong` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckWitchMostStrong;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckWitchMostStrong()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_witch_Most_Strong`;");
		}


		/// <summary>
		/// Cached statement for ai_deck_dragon_Most_Strong.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckDragonMostStrong;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckDragonMostStrong()
		{
			if (_selectQuery_masterAiDeckDragonMostStrong == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				_selectQuery_masterAiDeckDragonMostStrong = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_dragon_Most_Strong` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckDragonMostStrong;
		}

		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckDragonMostStrong()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_dragon_Most_Strong`;");
		}


		/// <summary>
		/// Last cached statement field. Its release in Unload is the final statement block before
		/// the connection closes.
		/// </summary>
		private Sqlite3Plugin.PreparedQuery _selectQuery_masterAiDeckVampireMostStrong;

		public Sqlite3Plugin.PreparedQuery GetSelectQuery_AiDeckVampireMostStrong()
		{
			if (_selectQuery_masterAiDeckVampireMostStrong == null)
			{
				Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
				if (dbProxy == null) return null;
				// Reads ai_deck_vampire_Most_Strong, the last table this class prepares a lookup
				// for.
				_selectQuery_masterAiDeckVampireMostStrong = dbProxy.PreparedQuery("SELECT `card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_vampire_Most_Strong` WHERE `card_id`=?;");
			}
			return _selectQuery_masterAiDeckVampireMostStrong;
		}

		/// <summary>
		/// Last select-all getter. Like the others, it returns a new query on every call that
		/// Unload does not track.
		/// </summary>
		public Sqlite3Plugin.Query GetSelectAllQuery_AiDeckVampireMostStrong()
		{
			Sqlite3Plugin.DBProxy dbProxy = _GetOpenedDBProxy();
			return dbProxy.Query("SELECT `card_id`,`card_name`,`card_num`,`battleBonus`,`playBonus`,`priority`,`tag1_type`,`tag1_arg`,`tag1_cond`,`tag2_type`,`tag2_arg`,`tag2_cond`,`tag3_type`,`tag3_arg`,`tag3_cond`,`note` FROM `ai_deck_vampire_Most_Strong`;");
		}


	}


}
