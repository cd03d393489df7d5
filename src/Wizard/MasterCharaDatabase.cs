/*
 * Gives access to one SQLite character database file holding two tables, class_chara_master and
 * emotemaster, both keyed by class_chara_id. One connection is opened lazily by _GetOpenedDBProxy
 * and shared by all queries. Each table has a cached prepared lookup-by-id statement and an
 * uncached select-all query. Unload disposes both cached statements before closing the connection
 * and nulls every field, so any later call reopens the file and prepares the statements again.
 */
using UnityEngine;
using Sqlite3Plugin;


namespace Wizard {
public class MasterCharaDatabase : AbstractMasterDatabase {
  /// <summary>
  /// Stores the path and builds both master objects with this database; no connection is opened
  /// here.
  /// </summary>
  public MasterCharaDatabase(string dbPath) {
    _dbPath = dbPath;
    masterClassCharaMaster = new MasterClassCharaMaster(this);
    masterEmotemaster = new MasterEmotemaster(this);
  }

  public MasterClassCharaMaster masterClassCharaMaster {get; private set;}
  public MasterEmotemaster masterEmotemaster {get; private set;}

  /// <summary>
  /// Each statement is prepared on the first call to its Get method and kept until Unload.
  /// </summary>
  PreparedQuery _selectQuery_masterClassCharaMaster;
  PreparedQuery _selectQuery_masterEmotemaster;

  private string _dbPath;
  private DBProxy _dbProxy;
  /// <summary>
  /// Opens the connection once and caches it. If Open fails, the field goes back to null, so the
  /// caller gets null and a later call retries the open.
  /// </summary>
  private DBProxy _GetOpenedDBProxy() {
    if (_dbProxy == null) {
      _dbProxy = new DBProxy();
      if (_dbProxy.Open(_dbPath)) {
        Debug.Log("DB Open: MasterCharaDatabase");
      } else {
        _dbProxy = null;
        Debug.LogError("Failed to connet chara database: " + _dbPath);
      }
    }
    return _dbProxy;
  }

  public override void Unload() {
    // Both statements are released before the connection below is closed, since they were prepared
    // on it.
    if (_selectQuery_masterClassCharaMaster != null) {
      _selectQuery_masterClassCharaMaster.Dispose();
      _selectQuery_masterClassCharaMaster = null;
    }
    if (_selectQuery_masterEmotemaster != null) {
      _selectQuery_masterEmotemaster.Dispose();
      _selectQuery_masterEmotemaster = null;
    }
    if (_dbProxy != null) {
      _dbProxy.CloseDB();
      _dbProxy = null;
      Debug.Log("DB Close: MasterCharaDatabase");
    }
  }
  public override Query Query(string sql) {
    var proxy = _GetOpenedDBProxy();

    return proxy.Query(sql);
  }

  public PreparedQuery GetSelectQuery_ClassCharaMaster() {
    if (_selectQuery_masterClassCharaMaster == null) {
      var proxy = _GetOpenedDBProxy();
      // A failed open yields null here instead of a statement, and nothing is cached, so the next
      // call tries again.
      if (proxy == null) return null;

      _selectQuery_masterClassCharaMaster = proxy.PreparedQuery("SELECT `class_chara_name`,`description`,`path`,`clan`,`clan_name`,`char_type`,`is_usable` FROM `class_chara_master` WHERE `class_chara_id`=?;");
    }

    return _selectQuery_masterClassCharaMaster;
  }

  public Query GetSelectAllQuery_ClassCharaMaster() {
    var proxy = _GetOpenedDBProxy();

    return proxy.Query("SELECT `class_chara_id`,`class_chara_name`,`description`,`path`,`clan`,`clan_name`,`char_type`,`is_usable` FROM `class_chara_master`;");
  }

  public PreparedQuery GetSelectQuery_Emotemaster() {
    if (_selectQuery_masterEmotemaster == null) {
      var proxy = _GetOpenedDBProxy();
      if (proxy == null) return null;

      // Selects the eight emote groups, greet through provocation, for one class_chara_id, each as
      // emote_name, text_id and vo_id columns. The select-all version adds class_chara_id as its
      // first column.
      _selectQuery_masterEmotemaster = proxy.PreparedQuery("SELECT `emote_name_greet`,`text_id_greet`,`vo_id_greet`,`emote_name_thank`,`text_id_thank`,`vo_id_thank`,`emote_name_apology`,`text_id_apology`,`vo_id_apology`,`emote_name_praise`,`text_id_praise`,`vo_id_praise`,`emote_name_surprise`,`text_id_surprise`,`vo_id_surprise`,`emote_name_confuse`,`text_id_confuse`,`vo_id_confuse`,`emote_name_worry`,`text_id_worry`,`vo_id_worry`,`emote_name_provocation`,`text_id_provocation`,`vo_id_provocation` FROM `emotemaster` WHERE `class_chara_id`=?;");
    }

    return _selectQuery_masterEmotemaster;
  }

  public Query GetSelectAllQuery_Emotemaster() {
    var proxy = _GetOpenedDBProxy();

    return proxy.Query("SELECT `class_chara_id`,`emote_name_greet`,`text_id_greet`,`vo_id_greet`,`emote_name_thank`,`text_id_thank`,`vo_id_thank`,`emote_name_apology`,`text_id_apology`,`vo_id_apology`,`emote_name_praise`,`text_id_praise`,`vo_id_praise`,`emote_name_surprise`,`text_id_surprise`,`vo_id_surprise`,`emote_name_confuse`,`text_id_confuse`,`vo_id_confuse`,`emote_name_worry`,`text_id_worry`,`vo_id_worry`,`emote_name_provocation`,`text_id_provocation`,`vo_id_provocation` FROM `emotemaster`;");
  }
}


} // namespace Wizard
