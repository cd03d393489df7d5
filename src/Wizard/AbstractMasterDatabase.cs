using Sqlite3Plugin;


namespace Wizard {
/// \~japanese
/// \brief
/// マスターDBのスーパークラスです。
///
/// \~english
/// \brief
/// Super Class for MasterDatabase
///
public abstract class AbstractMasterDatabase {
  /// \~english
  /// \brief
  /// Unload all prepared queries and disconnect from database.
  abstract public void Unload();

  //! 直接SQLを実行する
  abstract public Sqlite3Plugin.Query Query(string sql);
}


} // namespace Wizard
