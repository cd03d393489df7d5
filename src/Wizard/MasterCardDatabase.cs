/*
 * Gives access to one SQLite card database file, opened lazily on first use and shared by every
 * query this class issues. _GetOpenedDBProxy opens the connection once and caches it.
 * GetSelectQuery_CardMaster prepares and caches a lookup-by-id statement, while Query and
 * GetSelectAllQuery_CardMaster run one-off statements on the same connection. Unload disposes the
 * cached statement before closing the connection and clears both, so a later call reopens the
 * file.
 */
using UnityEngine;
using Sqlite3Plugin;


namespace Wizard {
public class MasterCardDatabase : AbstractMasterDatabase {
  /// <summary>
  /// Only records the path and builds the master object; the file is not opened until a query needs
  /// it.
  /// </summary>
  public MasterCardDatabase(string dbPath) {
    _dbPath = dbPath;
    masterCardMaster = new MasterCardMaster(this);
  }

  public MasterCardMaster masterCardMaster {get; private set;}

  /// <summary>
  /// Created on the first call to GetSelectQuery_CardMaster and reused until Unload sets it back to
  /// null.
  /// </summary>
  PreparedQuery _selectQuery_masterCardMaster;

  private string _dbPath;
  private DBProxy _dbProxy;
  /// <summary>
  /// Returns the cached open connection, opening it on the first call. If Open fails, the field is
  /// reset to null, so this returns null and the next call tries to open the file again.
  /// </summary>
  private DBProxy _GetOpenedDBProxy() {
    if (_dbProxy == null) {
      _dbProxy = new DBProxy();
      if (_dbProxy.Open(_dbPath)) {
        Debug.Log("DB Open: MasterCardDatabase");
      } else {
        _dbProxy = null;
        Debug.LogError("Failed to connet card database: " + _dbPath);
      }
    }
    return _dbProxy;
  }

  public override void Unload() {
    if (_selectQuery_masterCardMaster != null) {
      // The statement is released before the connection is closed below, since it was prepared on
      // that connection.
      _selectQuery_masterCardMaster.Dispose();
      _selectQuery_masterCardMaster = null;
    }
    if (_dbProxy != null) {
      _dbProxy.CloseDB();
      _dbProxy = null;
      Debug.Log("DB Close: MasterCardDatabase");
    }
  }
  public override Query Query(string sql) {
    var proxy = _GetOpenedDBProxy();

    return proxy.Query(sql);
  }

  public PreparedQuery GetSelectQuery_CardMaster() {
    if (_selectQuery_masterCardMaster == null) {
      var proxy = _GetOpenedDBProxy();
      if (proxy == null) return null;

      // card_id is the bound parameter, so it is left out of the selected columns. Otherwise the
      // column list matches the select-all query, which puts card_id first.
      _selectQuery_masterCardMaster = proxy.PreparedQuery("SELECT `foil_card_id`,`card_name`,`is_foil`,`path`,`char_type`,`clan`,`tribe`,`tribe_name`,`skill`,`skill_timing`,`skill_condition`,`skill_target`,`skill_option`,`skill_preprocess`,`skill_disc`,`evo_skill_disc`,`resonance_effect`,`summon_effect_path`,`summon_se_path`,`summon_effect_type`,`summon_time`,`atk_effect_path`,`atk_se`,`atk_move_type`,`atk_effect_engin_type`,`atk_time`,`skill_effect_path`,`skill_se`,`skill_move_type`,`skill_effect_engin_type`,`skill_effect_time`,`skill_effect_target_type`,`evo_skill_effect_path`,`evo_skill_se`,`evo_skill_move_type`,`evo_skill_effect_engin_type`,`evo_skill_effect_time`,`summon_token_id`,`evo_summon_token_id`,`cost`,`atk`,`life`,`evo_atk`,`evo_life`,`rarity`,`get_red_ether`,`use_red_ether`,`evo_effect_path`,`evo_se_path`,`evo_effect_type`,`evo_time`,`description`,`evo_description`,`buff_text`,`card_frame_type`,`base_card_id` FROM `card_master` WHERE `card_id`=?;");
    }

    return _selectQuery_masterCardMaster;
  }

  public Query GetSelectAllQuery_CardMaster() {
    var proxy = _GetOpenedDBProxy();

    return proxy.Query("SELECT `card_id`,`foil_card_id`,`card_name`,`is_foil`,`path`,`char_type`,`clan`,`tribe`,`tribe_name`,`skill`,`skill_timing`,`skill_condition`,`skill_target`,`skill_option`,`skill_preprocess`,`skill_disc`,`evo_skill_disc`,`resonance_effect`,`summon_effect_path`,`summon_se_path`,`summon_effect_type`,`summon_time`,`atk_effect_path`,`atk_se`,`atk_move_type`,`atk_effect_engin_type`,`atk_time`,`skill_effect_path`,`skill_se`,`skill_move_type`,`skill_effect_engin_type`,`skill_effect_time`,`skill_effect_target_type`,`evo_skill_effect_path`,`evo_skill_se`,`evo_skill_move_type`,`evo_skill_effect_engin_type`,`evo_skill_effect_time`,`summon_token_id`,`evo_summon_token_id`,`cost`,`atk`,`life`,`evo_atk`,`evo_life`,`rarity`,`get_red_ether`,`use_red_ether`,`evo_effect_path`,`evo_se_path`,`evo_effect_type`,`evo_time`,`description`,`evo_description`,`buff_text`,`card_frame_type`,`base_card_id` FROM `card_master`;");
  }
}


} // namespace Wizard
