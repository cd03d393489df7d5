/*
 * Serves the degree_data table from its own SQLite file. The file is opened lazily on the first
 * query and then shared by the lookup, the full-table read and the MasterDegreeData accessor built
 * in the constructor. Unload disposes the cached statement first, then closes the file, and leaves
 * both fields null so the next query starts over.
 */
using Sqlite3Plugin;

namespace Wizard
{
    public class MasterDegreeDatabase : AbstractMasterDatabase
    {
        public MasterDegreeData masterDegreeData { get; private set; }

        private PreparedQuery _selectQuery_masterDegreeData;

        private string _dbPath;
        private DBProxy _dbProxy;

        public MasterDegreeDatabase(string dbPath)
        {
            _dbPath = dbPath;
            this.masterDegreeData = new MasterDegreeData(this);
        }

        /// <summary>
        /// Opens the file once and reuses it. On a failed open it logs, leaves the field null and
        /// returns null, so each later call retries.
        /// </summary>
        private DBProxy _GetOpenedDBProxy()
        {
            if (_dbProxy == null)
            {
                _dbProxy = new DBProxy();
                if (_dbProxy.Open(_dbPath))
                {
                    UnityEngine.Debug.Log("DB Open: MasterDegreeDatabase");
                }
                else
                {
                    _dbProxy = null;
                    UnityEngine.Debug.LogError("Failed to connet degree database: " + _dbPath);
                }
            }
            return _dbProxy;
        }

        public override void Unload()
        {
            if (_selectQuery_masterDegreeData != null)
            {
                _selectQuery_masterDegreeData.Dispose();
                _selectQuery_masterDegreeData = null;
            }

            if (_dbProxy != null)
            {
                _dbProxy.CloseDB();
                _dbProxy = null;
                UnityEngine.Debug.Log("DB Close: MasterDegreeDatabase");
            }
        }

        public override Query Query(string sql)
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy.Query(sql);
        }

        public PreparedQuery GetSelectQuery_DegreeData()
        {
            if (_selectQuery_masterDegreeData == null)
            {
                var dbProxy = _GetOpenedDBProxy();
                if (dbProxy == null)
                {
                    return null;
                }
                // Takes degree_id as its single parameter; the full-table read below returns the
                // same three columns with degree_id placed first.
                _selectQuery_masterDegreeData = dbProxy.PreparedQuery("SELECT `is_special`,`name`,`path` FROM `degree_data` WHERE `degree_id`=?;");
            }
            return _selectQuery_masterDegreeData;
        }

        public Query GetSelectAllQuery_DegreeData()
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy.Query("SELECT `degree_id`,`is_special`,`name`,`path` FROM `degree_data`;");
        }
    }
}
