/*
 * Serves story chapter data from the story_master table of its own SQLite file. A single
 * connection, opened on the first query, is shared by the MasterStoryMaster accessor, the cached
 * chapter lookup and the full-table read. Unload disposes the statement first and then closes the
 * connection, clearing both fields.
 */
using Sqlite3Plugin;

namespace Wizard
{
    public class MasterStoryDatabase : AbstractMasterDatabase
    {
        public MasterStoryMaster masterStoryMaster { get; private set; }

        private PreparedQuery _selectQuery_masterStoryMaster;

        private string _dbPath;
        private DBProxy _dbProxy;

        public MasterStoryDatabase(string dbPath)
        {
            _dbPath = dbPath;
            this.masterStoryMaster = new MasterStoryMaster(this);
        }

        /// <summary>
        /// On a failed open the proxy is set back to null and null is returned, so each call
        /// retries the open.
        /// </summary>
        private DBProxy _GetOpenedDBProxy()
        {
            if (_dbProxy == null)
            {
                _dbProxy = new DBProxy();
                if (_dbProxy.Open(_dbPath))
                {
                    UnityEngine.Debug.Log("DB Open: MasterStoryDatabase");
                }
                else
                {
                    _dbProxy = null;
                    UnityEngine.Debug.LogError("Failed to connet story database: " + _dbPath);
                }
            }
            return _dbProxy;
        }

        public override void Unload()
        {
            if (_selectQuery_masterStoryMaster != null)
            {
                _selectQuery_masterStoryMaster.Dispose();
                _selectQuery_masterStoryMaster = null;
            }

            if (_dbProxy != null)
            {
                _dbProxy.CloseDB();
                _dbProxy = null;
                UnityEngine.Debug.Log("DB Close: MasterStoryDatabase");
            }
        }

        public override Query Query(string sql)
        {
            var dbProxy = _GetOpenedDBProxy();
            return dbProxy.Query(sql);
        }

        public PreparedQuery GetSelectQuery_StoryMaster()
        {
            if (_selectQuery_masterStoryMaster == null)
            {
                var dbProxy = _GetOpenedDBProxy();
                if (dbProxy == null) return null;
                // Takes two positional parameters, quest_id first and chapter_id second, so values
                // must be bound in that order to select one chapter.
                _selectQuery_masterStoryMaster = dbProxy.PreparedQuery("SELECT `quest_name`,`chapter_name`,`next_chapter_id`,`x_coordinate`,`y_coordinate`,`enemy_class_chara_id`,`bg_file_name`,`landmark`,`battle3dfield_id` FROM `story_master` WHERE `quest_id`=? AND `chapter_id`=?;");
            }
            return _selectQuery_masterStoryMaster;
        }

        public Query GetSelectAllQuery_StoryMaster()
        {
            var dbProxy = _GetOpenedDBProxy();
            if (dbProxy == null) return null;
            // Each row begins with both key columns, quest_id then chapter_id, followed by the
            // nine lookup columns in the same order.
            return dbProxy.Query("SELECT `quest_id`,`chapter_id`,`quest_name`,`chapter_name`,`next_chapter_id`,`x_coordinate`,`y_coordinate`,`enemy_class_chara_id`,`bg_file_name`,`landmark`,`battle3dfield_id` FROM `story_master`;");
        }
    }
}
