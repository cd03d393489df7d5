/*
 * Serves tutorial popup definitions from the tutorial_master table of a separate SQLite file. The
 * connection opens on the first query and is shared by the MasterTutorialMaster accessor, the
 * cached popup lookup and the full-table read. Unload disposes the statement, closes the file and
 * leaves the store ready to reopen on demand.
 */
using Sqlite3Plugin;

namespace Wizard
{
    public class MasterTutorialDatabase : AbstractMasterDatabase
    {
        public MasterTutorialMaster masterTutorialMaster { get; private set; }

        private PreparedQuery _selectQuery_masterTutorialMaster;

        private string _dbPath;
        private DBProxy _dbProxy;

        public MasterTutorialDatabase(string dbPath)
        {
            _dbPath = dbPath;
            this.masterTutorialMaster = new MasterTutorialMaster(this);
        }

        /// <summary>
        /// Opens the file only when no proxy is held. A failed open logs an error, keeps the field
        /// null and returns null.
        /// </summary>
        private DBProxy _GetOpenedDBProxy()
        {
            if (_dbProxy == null)
            {
                _dbProxy = new DBProxy();
                if (_dbProxy.Open(_dbPath))
                {
                    UnityEngine.Debug.Log("DB Open: MasterTutorialDatabase");
                }
                else
                {
                    _dbProxy = null;
                    UnityEngine.Debug.LogError("Failed to connet tutorial database: " + _dbPath);
                }
            }
            return _dbProxy;
        }

        public override void Unload()
        {
            if (_selectQuery_masterTutorialMaster != null)
            {
                _selectQuery_masterTutorialMaster.Dispose();
                _selectQuery_masterTutorialMaster = null;
            }

            if (_dbProxy != null)
            {
                _dbProxy.CloseDB();
                _dbProxy = null;
                UnityEngine.Debug.Log("DB Close: MasterTutorialDatabase");
            }
        }

        public override Query Query(string sql)
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy.Query(sql);
        }

        public PreparedQuery GetSelectQuery_TutorialMaster()
        {
            if (_selectQuery_masterTutorialMaster == null)
            {
                var dbProxy = _GetOpenedDBProxy();
                if (dbProxy == null) return null;
                // Keyed by popup_id; tutorial_id comes back as the first result column, not as the
                // key.
                _selectQuery_masterTutorialMaster = dbProxy.PreparedQuery("SELECT `tutorial_id`,`popup_title`,`popup_type`,`effect_path`,`effect_position`,`text_1`,`text_2` FROM `tutorial_master` WHERE `popup_id`=?;");
            }
            return _selectQuery_masterTutorialMaster;
        }

        public Query GetSelectAllQuery_TutorialMaster()
        {
            var dbProxy = _GetOpenedDBProxy();
            // Rows start with popup_id, then the seven lookup columns in the same order.
            return dbProxy.Query("SELECT `popup_id`,`tutorial_id`,`popup_title`,`popup_type`,`effect_path`,`effect_position`,`text_1`,`text_2` FROM `tutorial_master`;");
        }
    }
}
