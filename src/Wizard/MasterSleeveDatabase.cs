/*
 * Serves card sleeve definitions from the sleeve_master table of one SQLite file. The connection
 * is created lazily by _GetOpenedDBProxy and reused by the MasterSleeveMaster accessor, the cached
 * sleeve_id lookup and the full-table read. Unload releases the statement and then the connection,
 * after which any query reopens the file.
 */
using Sqlite3Plugin;

namespace Wizard
{
    public class MasterSleeveDatabase : AbstractMasterDatabase
    {
        public MasterSleeveMaster masterSleeveMaster { get; private set; }

        private PreparedQuery _selectQuery_masterSleeveMaster;

        private string _dbPath;
        private DBProxy _dbProxy;

        public MasterSleeveDatabase(string dbPath)
        {
            _dbPath = dbPath;
            this.masterSleeveMaster = new MasterSleeveMaster(this);
        }

        /// <summary>
        /// Caches the opened proxy in _dbProxy. When the open fails, nothing is cached, an error is
        /// logged and null comes back, so the open is retried later.
        /// </summary>
        private DBProxy _GetOpenedDBProxy()
        {
            if (_dbProxy == null)
            {
                _dbProxy = new DBProxy();
                if (_dbProxy.Open(_dbPath))
                {
                    UnityEngine.Debug.Log("DB Open: MasterSleeveDatabase");
                }
                else
                {
                    _dbProxy = null;
                    UnityEngine.Debug.LogError("Failed to connet sleeve database: " + _dbPath);
                }
            }
            return _dbProxy;
        }

        public override void Unload()
        {
            if (_selectQuery_masterSleeveMaster != null)
            {
                _selectQuery_masterSleeveMaster.Dispose();
                _selectQuery_masterSleeveMaster = null;
            }

            if (_dbProxy != null)
            {
                _dbProxy.CloseDB();
                _dbProxy = null;
                UnityEngine.Debug.Log("DB Close: MasterSleeveDatabase");
            }
        }

        public override Query Query(string sql)
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy.Query(sql);
        }

        public PreparedQuery GetSelectQuery_SleeveMaster()
        {
            // The statement is prepared on first use and handed out again on every call, so
            // callers share one instance.
            if (_selectQuery_masterSleeveMaster == null)
            {
                var dbProxy = _GetOpenedDBProxy();
                if (dbProxy == null) return null;
                _selectQuery_masterSleeveMaster = dbProxy.PreparedQuery("SELECT `sleeve_name`,`path`,`sleeve_price`,`series_id` FROM `sleeve_master` WHERE `sleeve_id`=?;");
            }
            return _selectQuery_masterSleeveMaster;
        }

        public Query GetSelectAllQuery_SleeveMaster()
        {
            var dbProxy = _GetOpenedDBProxy();
            // Unlike the lookup, this builds a fresh query on each call.
            return dbProxy.Query("SELECT `sleeve_id`,`sleeve_name`,`path`,`sleeve_price`,`series_id` FROM `sleeve_master`;");
        }
    }
}
