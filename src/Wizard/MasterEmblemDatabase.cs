/*
 * Gives read access to the emblem_data table in a separate SQLite file. The connection is opened
 * on the first query, not in the constructor. It is then shared by the MasterEmblemData accessor,
 * the cached keyed lookup and every full-table read until Unload disposes the statement and closes
 * the file.
 */
using Sqlite3Plugin;

namespace Wizard
{
    public class MasterEmblemDatabase : AbstractMasterDatabase
    {
        public MasterEmblemData masterEmblemData { get; private set; }

        private PreparedQuery _selectQuery_masterEmblemData;

        private string _dbPath;
        private DBProxy _dbProxy;

        public MasterEmblemDatabase(string dbPath)
        {
            _dbPath = dbPath;
            this.masterEmblemData = new MasterEmblemData(this);
        }

        private DBProxy _GetOpenedDBProxy()
        {
            if (_dbProxy == null)
            {
                _dbProxy = new DBProxy();
                // A failed open is logged and the field is reset to null, so null is returned and
                // the next call attempts the open again instead of keeping the unopened proxy.
                if (_dbProxy.Open(_dbPath))
                {
                    UnityEngine.Debug.Log("DB Open: MasterEmblemDatabase");
                }
                else
                {
                    _dbProxy = null;
                    UnityEngine.Debug.LogError("Failed to connet emblem database: " + _dbPath);
                }
            }
            return _dbProxy;
        }

        public override void Unload()
        {
            if (_selectQuery_masterEmblemData != null)
            {
                _selectQuery_masterEmblemData.Dispose();
                _selectQuery_masterEmblemData = null;
            }

            if (_dbProxy != null)
            {
                _dbProxy.CloseDB();
                _dbProxy = null;
                UnityEngine.Debug.Log("DB Close: MasterEmblemDatabase");
            }
        }

        public override Query Query(string sql)
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy.Query(sql);
        }

        public PreparedQuery GetSelectQuery_EmblemData()
        {
            // Prepared only once; after Unload clears the field, the next call prepares it again
            // on a freshly opened connection.
            if (_selectQuery_masterEmblemData == null)
            {
                var dbProxy = _GetOpenedDBProxy();
                if (dbProxy == null)
                {
                    return null;
                }
                _selectQuery_masterEmblemData = dbProxy.PreparedQuery("SELECT `is_special`,`name`,`path` FROM `emblem_data` WHERE `emblem_id`=?;");
            }
            return _selectQuery_masterEmblemData;
        }

        public Query GetSelectAllQuery_EmblemData()
        {
            var dbProxy = _GetOpenedDBProxy();
            if (dbProxy == null)
            {
                return null;
            }
            return dbProxy.Query("SELECT `emblem_id`,`is_special`,`name`,`path` FROM `emblem_data`;");
        }
    }
}
