/*
 * Reads prize-draw descriptions from the gacha_data table in its own SQLite file. The connection
 * opens on the first query and is shared with the MasterGachaData accessor and the cached keyed
 * lookup until Unload closes it.
 */
using Sqlite3Plugin;

namespace Wizard
{
    public class MasterGachaDatabase : AbstractMasterDatabase
    {
        public MasterGachaData masterGachaData { get; private set; }

        private PreparedQuery _selectQuery_masterGachaData;

        private string _dbPath;
        private DBProxy _dbProxy;

        public MasterGachaDatabase(string dbPath)
        {
            _dbPath = dbPath;
            this.masterGachaData = new MasterGachaData(this);
        }

        /// <summary>
        /// Lazily opens and caches the connection. A failed open logs the path, leaves the field
        /// null and returns null, so later calls try again.
        /// </summary>
        private DBProxy _GetOpenedDBProxy()
        {
            if (_dbProxy == null)
            {
                _dbProxy = new DBProxy();
                if (_dbProxy.Open(_dbPath))
                {
                    UnityEngine.Debug.Log("DB Open: MasterGachaDatabase");
                }
                else
                {
                    _dbProxy = null;
                    UnityEngine.Debug.LogError("Failed to connet gacha database: " + _dbPath);
                }
            }
            return _dbProxy;
        }

        public override void Unload()
        {
            // Disposing the statement before CloseDB keeps it from outliving its connection, and
            // the null checks make a repeated Unload do nothing.
            if (_selectQuery_masterGachaData != null)
            {
                _selectQuery_masterGachaData.Dispose();
                _selectQuery_masterGachaData = null;
            }

            if (_dbProxy != null)
            {
                _dbProxy.CloseDB();
                _dbProxy = null;
                UnityEngine.Debug.Log("DB Close: MasterGachaDatabase");
            }
        }

        public override Query Query(string sql)
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy.Query(sql);
        }

        public PreparedQuery GetSelectQuery_GachaData()
        {
            if (_selectQuery_masterGachaData == null)
            {
                var dbProxy = _GetOpenedDBProxy();
                if (dbProxy == null) return null;
                // The lookup key is parent_gacha_id, bound as the only parameter. Titles and
                // details come back as three columns each, in the order jpn, eng, chs.
                _selectQuery_masterGachaData = dbProxy.PreparedQuery("SELECT `gacha_title_jpn`,`gacha_title_eng`,`gacha_title_chs`,`gacha_detail_jpn`,`gacha_detail_eng`,`gacha_detail_chs` FROM `gacha_data` WHERE `parent_gacha_id`=?;");
            }
            return _selectQuery_masterGachaData;
        }

        public Query GetSelectAllQuery_GachaData()
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy.Query("SELECT `parent_gacha_id`,`gacha_title_jpn`,`gacha_title_eng`,`gacha_title_chs`,`gacha_detail_jpn`,`gacha_detail_eng`,`gacha_detail_chs` FROM `gacha_data`;");
        }
    }
}
