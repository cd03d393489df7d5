/*
 * Serves the player rank table from a dedicated SQLite file. The connection opens on the first
 * query and is shared by the MasterRankData accessor, the cached per-rank lookup and the
 * full-table read. Unload disposes the lookup and then closes the file.
 */
using Sqlite3Plugin;

namespace Wizard
{
    public class MasterRankDatabase : AbstractMasterDatabase
    {
        public MasterRankData masterRankData { get; private set; }

        private PreparedQuery _selectQuery_masterRankData;

        private string _dbPath;
        private DBProxy _dbProxy;

        public MasterRankDatabase(string dbPath)
        {
            _dbPath = dbPath;
            this.masterRankData = new MasterRankData(this);
        }

        /// <summary>
        /// Returns null, with an error logged, when the file cannot be opened; the field stays null
        /// so the open is retried on the next call.
        /// </summary>
        private DBProxy _GetOpenedDBProxy()
        {
            if (_dbProxy == null)
            {
                _dbProxy = new DBProxy();
                if (_dbProxy.Open(_dbPath))
                {
                    UnityEngine.Debug.Log("DB Open: MasterRankDatabase");
                }
                else
                {
                    _dbProxy = null;
                    UnityEngine.Debug.LogError("Failed to connet rank database: " + _dbPath);
                }
            }
            return _dbProxy;
        }

        public override void Unload()
        {
            if (_selectQuery_masterRankData != null)
            {
                _selectQuery_masterRankData.Dispose();
                _selectQuery_masterRankData = null;
            }

            if (_dbProxy != null)
            {
                _dbProxy.CloseDB();
                _dbProxy = null;
                UnityEngine.Debug.Log("DB Close: MasterRankDatabase");
            }
        }

        /// <summary>
        /// Runs caller-supplied SQL on the same shared connection, opening it first if needed.
        /// </summary>
        public override Query Query(string sql)
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy?.Query(sql);
        }

        public PreparedQuery GetSelectQuery_RankData()
        {
            if (_selectQuery_masterRankData == null)
            {
                var dbProxy = _GetOpenedDBProxy();
                // Binds rank_id and returns eleven columns starting at tier_id. The full-table
                // read adds rank_id in front, so its column positions are shifted by one.
                _selectQuery_masterRankData = dbProxy?.PreparedQuery("SELECT `tier_id`,`rank_name`,`next_bp`,`accumulate_bp`,`base_add_bp`,`base_drop_bp`,`streak_bonus_pt`,`win_bonus`,`lose_bonus`,`max_win_bonus`,`max_lose_bonus` FROM `rank_data` WHERE `rank_id`=?;");
            }
            return _selectQuery_masterRankData;
        }

        public Query GetSelectAllQuery_RankData()
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy?.Query("SELECT `rank_id`,`tier_id`,`rank_name`,`next_bp`,`accumulate_bp`,`base_add_bp`,`base_drop_bp`,`streak_bonus_pt`,`win_bonus`,`lose_bonus`,`max_win_bonus`,`max_lose_bonus` FROM `rank_data`;");
        }
    }
}
