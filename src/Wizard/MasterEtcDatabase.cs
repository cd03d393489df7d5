/*
 * Serves two unrelated tables, the first-launch tips and the country list, from one SQLite file.
 * Both accessor objects created in the constructor and both cached keyed lookups share the single
 * connection that _GetOpenedDBProxy opens on first use. Unload disposes each cached statement that
 * exists and only then closes the connection. It resets every field to null, so any later query
 * can reopen the store.
 */
using Sqlite3Plugin;

namespace Wizard
{
    public class MasterEtcDatabase : AbstractMasterDatabase
    {
        public MasterFirsttips masterFirsttips { get; private set; }
        public MasterCountryData masterCountryData { get; private set; }

        /// <summary>
        /// Each lookup is prepared on its own first call, so one can be cached while the other is
        /// still null.
        /// </summary>
        private PreparedQuery _selectQuery_masterFirsttips;
        private PreparedQuery _selectQuery_masterCountryData;

        private string _dbPath;
        private DBProxy _dbProxy;

        public MasterEtcDatabase(string dbPath)
        {
            _dbPath = dbPath;
            this.masterFirsttips = new MasterFirsttips(this);
            this.masterCountryData = new MasterCountryData(this);
        }

        /// <summary>
        /// On a failed open the proxy is discarded and null is returned; the open is retried on the
        /// next call.
        /// </summary>
        private DBProxy _GetOpenedDBProxy()
        {
            if (_dbProxy == null)
            {
                _dbProxy = new DBProxy();
                if (_dbProxy.Open(_dbPath))
                {
                    UnityEngine.Debug.Log("DB Open: MasterEtcDatabase");
                }
                else
                {
                    _dbProxy = null;
                    UnityEngine.Debug.LogError("Failed to connet etc database: " + _dbPath);
                }
            }
            return _dbProxy;
        }

        public override void Unload()
        {
            // The two statements are disposed independently, since either may never have been
            // prepared.
            if (_selectQuery_masterFirsttips != null)
            {
                _selectQuery_masterFirsttips.Dispose();
                _selectQuery_masterFirsttips = null;
            }
            if (_selectQuery_masterCountryData != null)
            {
                _selectQuery_masterCountryData.Dispose();
                _selectQuery_masterCountryData = null;
            }

            if (_dbProxy != null)
            {
                _dbProxy.CloseDB();
                _dbProxy = null;
                UnityEngine.Debug.Log("DB Close: MasterEtcDatabase");
            }
        }

        public override Query Query(string sql)
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy.Query(sql);
        }

        public PreparedQuery GetSelectQuery_Firsttips()
        {
            if (_selectQuery_masterFirsttips == null)
            {
                var dbProxy = _GetOpenedDBProxy();
                if (dbProxy == null) return null;
                // Keyed by text_id; the full-table read returns text_id second, after group,
                // rather than first.
                _selectQuery_masterFirsttips = dbProxy.PreparedQuery("SELECT `group`,`mask`,`prefab_name`,`image_name` FROM `firsttips` WHERE `text_id`=?;");
            }
            return _selectQuery_masterFirsttips;
        }

        public Query GetSelectAllQuery_Firsttips()
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy.Query("SELECT `group`,`text_id`,`mask`,`prefab_name`,`image_name` FROM `firsttips`;");
        }

        public PreparedQuery GetSelectQuery_CountryData()
        {
            if (_selectQuery_masterCountryData == null)
            {
                var dbProxy = _GetOpenedDBProxy();
                if (dbProxy == null) return null;
                _selectQuery_masterCountryData = dbProxy.PreparedQuery("SELECT `country_id` FROM `country_data` WHERE `country_id`=?;");
            }
            return _selectQuery_masterCountryData;
        }

        public Query GetSelectAllQuery_CountryData()
        {
            var dbProxy = _GetOpenedDBProxy();
            // Only the country_id column is read from each row.
            return dbProxy.Query("SELECT `country_id` FROM `country_data`;");
        }
    }
}
