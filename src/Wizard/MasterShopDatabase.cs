/*
 * Gives read access to the shop item table in its own SQLite file. The file is opened only when
 * the first query needs it and is then shared by the MasterShop accessor, the cached lookup by id
 * and the full-table read. Unload disposes the statement before closing the file and clears both
 * fields, so the store reopens on demand.
 */
using Sqlite3Plugin;

namespace Wizard
{
    public class MasterShopDatabase : AbstractMasterDatabase
    {
        public MasterShop masterShop { get; private set; }

        private PreparedQuery _selectQuery_masterShop;

        private string _dbPath;
        private DBProxy _dbProxy;

        public MasterShopDatabase(string dbPath)
        {
            _dbPath = dbPath;
            // Constructing the accessor only hands it this store; the file is not touched yet.
            this.masterShop = new MasterShop(this);
        }

        /// <summary>
        /// If Open fails, the new proxy is dropped and null is returned, leaving the next call to
        /// try again.
        /// </summary>
        private DBProxy _GetOpenedDBProxy()
        {
            if (_dbProxy == null)
            {
                _dbProxy = new DBProxy();
                if (_dbProxy.Open(_dbPath))
                {
                    UnityEngine.Debug.Log("DB Open: MasterShopDatabase");
                }
                else
                {
                    _dbProxy = null;
                    UnityEngine.Debug.LogError("Failed to connet shop database: " + _dbPath);
                }
            }
            return _dbProxy;
        }

        public override void Unload()
        {
            if (_selectQuery_masterShop != null)
            {
                _selectQuery_masterShop.Dispose();
                _selectQuery_masterShop = null;
            }

            if (_dbProxy != null)
            {
                _dbProxy.CloseDB();
                _dbProxy = null;
                UnityEngine.Debug.Log("DB Close: MasterShopDatabase");
            }
        }

        public override Query Query(string sql)
        {
            var dbProxy = _GetOpenedDBProxy();
            if (dbProxy == null)
            {
                return null;
            }
            return dbProxy.Query(sql);
        }

        public PreparedQuery GetSelectQuery_Shop()
        {
            if (_selectQuery_masterShop == null)
            {
                var dbProxy = _GetOpenedDBProxy();
                if (dbProxy == null)
                {
                    return null;
                }
                // Keyed by id; the full-table read returns the same eight columns with id inserted
                // first.
                _selectQuery_masterShop = dbProxy.PreparedQuery("SELECT `store_product_id`,`name`,`text`,`price`,`charge_jewel_num`,`free_jewel_num`,`start_time`,`end_time` FROM `shop` WHERE `id`=?;");
            }
            return _selectQuery_masterShop;
        }

        public Query GetSelectAllQuery_Shop()
        {
            var dbProxy = _GetOpenedDBProxy();
            if (dbProxy == null)
            {
                return null;
            }
            return dbProxy.Query("SELECT `id`,`store_product_id`,`name`,`text`,`price`,`charge_jewel_num`,`free_jewel_num`,`start_time`,`end_time` FROM `shop`;");
        }
    }
}
