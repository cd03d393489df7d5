using System.Collections;


namespace Wizard {
/// \~japanese
/// \brief
/// マスターデータのスーパークラスです。直接修正することはやめてください
///
/// \~english
/// \brief
/// Super Class for MasterData
/// Do not modify this code.
public abstract class AbstractMasterData {
  public AbstractMasterData(AbstractMasterDatabase db) {}
  public AbstractMasterData(ArrayList list) {}

  abstract public void Unload();
}


} // namespace Wizard
