/*
 * Caches the execute-line table for the current class and answers how much damage is expected at a
 * given enemy max PP.
 */
using System.Collections.Generic;
using System.Linq;

namespace Wizard {
public class AIExecuteLineQuery {
  AIExecuteLineData curExecuteLine;
  List<AIProspectedDamageData> curProspectedDamageList;

  public AIExecuteLineQuery() {
    curExecuteLine = new AIExecuteLineData();
    curProspectedDamageList = new List<AIProspectedDamageData>();
  }

  public void UpdateExecuteLine() {
    var dataMgrIns = GameMgr.GetIns().GetDataMgrIns();
    var dataLibrary = (dataMgrIns.m_AIDataLibrary as AIDataLibrary);

    // Must run before GetExecuteDamage; until then the list is empty.
    curExecuteLine = dataLibrary.CreateExecuteLineData(dataMgrIns.GetClassId());
    curProspectedDamageList = curExecuteLine.ConvertToProspectedDamageList();
  }

  /// <summary>
  /// Returns the damage of the first entry matching enemyMaxPp, or its vengeance damage when
  /// isVengeance is set; no match yields 0.
  /// </summary>
  public int GetExecuteDamage(int enemyMaxPp, bool isVengeance) {
    return curProspectedDamageList
      .Where(data2 => data2.MaxPp == enemyMaxPp)
      .Select(data => (isVengeance ? data.VengeanceDamage : data.Damage))
      .FirstOrDefault();
  }
}

} // end Wizard
