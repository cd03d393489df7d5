/*
 * Serves the starter and opponent deck tables from one SQLite file whose path is fixed at
 * construction. Nothing is opened until the first query. Every read goes through
 * _GetOpenedDBProxy, which opens the connection once and keeps it in _dbProxy, so the table
 * objects, the cached default-deck lookup and the full-table reads all share that connection.
 * Unload disposes the cached statement and then closes the connection, and because both fields are
 * reset to null, a later query reopens the file and prepares the statement again.
 */
using Sqlite3Plugin;

namespace Wizard
{
    public class MasterDeckDatabase : AbstractMasterDatabase
    {
        public MasterDefaultDeck masterDefaultDeck { get; private set; }
        public MasterEnemyDeck masterEnemyDeck { get; private set; }

        /// <summary>
        /// Prepared on the first lookup and reused for every quest id after that. Only this
        /// statement is cached; the enemy-deck table has no keyed lookup here.
        /// </summary>
        private PreparedQuery _selectQuery_masterDefaultDeck;

        private string _dbPath;
        private DBProxy _dbProxy;

        public MasterDeckDatabase(string dbPath)
        {
            _dbPath = dbPath;
            // The table objects receive this store so they can reach its queries; building them
            // opens nothing.
            this.masterDefaultDeck = new MasterDefaultDeck(this);
            this.masterEnemyDeck = new MasterEnemyDeck(this);
        }

        /// <summary>
        /// Returns the shared connection, opening it on first use. When Open fails, the field is
        /// put back to null and null is returned, so the next call tries to open the file again.
        /// </summary>
        private DBProxy _GetOpenedDBProxy()
        {
            if (_dbProxy == null)
            {
                _dbProxy = new DBProxy();
                if (_dbProxy.Open(_dbPath))
                {
                    UnityEngine.Debug.Log("DB Open: MasterDeckDatabase");
                }
                else
                {
                    _dbProxy = null;
                    UnityEngine.Debug.LogError("Failed to connet deck database: " + _dbPath);
                }
            }
            return _dbProxy;
        }

        public override void Unload()
        {
            // The statement is disposed before the connection closes so it never outlives the
            // connection it was prepared on. Calling Unload twice, or before any query, does
            // nothing.
            if (_selectQuery_masterDefaultDeck != null)
            {
                _selectQuery_masterDefaultDeck.Dispose();
                _selectQuery_masterDefaultDeck = null;
            }

            if (_dbProxy != null)
            {
                _dbProxy.CloseDB();
                _dbProxy = null;
                UnityEngine.Debug.Log("DB Close: MasterDeckDatabase");
            }
        }

        public override Query Query(string sql)
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy.Query(sql);
        }

        public PreparedQuery GetSelectQuery_DefaultDeck()
        {
            if (_selectQuery_masterDefaultDeck == null)
            {
                var dbProxy = _GetOpenedDBProxy();
                if (dbProxy == null) return null;
                // Binds one parameter, the quest id, and returns card_id_1 to card_id_40 in order;
                // the key itself is not among the result columns.
                _selectQuery_masterDefaultDeck = dbProxy.PreparedQuery("SELECT `card_id_1`,`card_id_2`,`card_id_3`,`card_id_4`,`card_id_5`,`card_id_6`,`card_id_7`,`card_id_8`,`card_id_9`,`card_id_10`,`card_id_11`,`card_id_12`,`card_id_13`,`card_id_14`,`card_id_15`,`card_id_16`,`card_id_17`,`card_id_18`,`card_id_19`,`card_id_20`,`card_id_21`,`card_id_22`,`card_id_23`,`card_id_24`,`card_id_25`,`card_id_26`,`card_id_27`,`card_id_28`,`card_id_29`,`card_id_30`,`card_id_31`,`card_id_32`,`card_id_33`,`card_id_34`,`card_id_35`,`card_id_36`,`card_id_37`,`card_id_38`,`card_id_39`,`card_id_40` FROM `default_deck` WHERE `quest_id`=?;");
            }
            return _selectQuery_masterDefaultDeck;
        }

        public Query GetSelectAllQuery_DefaultDeck()
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy.Query("SELECT `quest_id`,`card_id_1`,`card_id_2`,`card_id_3`,`card_id_4`,`card_id_5`,`card_id_6`,`card_id_7`,`card_id_8`,`card_id_9`,`card_id_10`,`card_id_11`,`card_id_12`,`card_id_13`,`card_id_14`,`card_id_15`,`card_id_16`,`card_id_17`,`card_id_18`,`card_id_19`,`card_id_20`,`card_id_21`,`card_id_22`,`card_id_23`,`card_id_24`,`card_id_25`,`card_id_26`,`card_id_27`,`card_id_28`,`card_id_29`,`card_id_30`,`card_id_31`,`card_id_32`,`card_id_33`,`card_id_34`,`card_id_35`,`card_id_36`,`card_id_37`,`card_id_38`,`card_id_39`,`card_id_40` FROM `default_deck`;");
        }

        public Query GetSelectAllQuery_EnemyDeck()
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy.Query("SELECT `quest_id`,`chapter_id`,`card_id_1`,`card_id_2`,`card_id_3`,`card_id_4`,`card_id_5`,`card_id_6`,`card_id_7`,`card_id_8`,`card_id_9`,`card_id_10`,`card_id_11`,`card_id_12`,`card_id_13`,`card_id_14`,`card_id_15`,`card_id_16`,`card_id_17`,`card_id_18`,`card_id_19`,`card_id_20`,`card_id_21`,`card_id_22`,`card_id_23`,`card_id_24`,`card_id_25`,`card_id_26`,`card_id_27`,`card_id_28`,`card_id_29`,`card_id_30`,`card_id_31`,`card_id_32`,`card_id_33`,`card_id_34`,`card_id_35`,`card_id_36`,`card_id_37`,`card_id_38`,`card_id_39`,`card_id_40` FROM `enemy_deck`;");
        }
    }
}
