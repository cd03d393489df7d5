/*
 * Copies one damage data row, turning its category text into an AICategory through AIPolicyData so
 * the row can key execute-line tables.
 */
namespace Wizard {

public class AIProspectedDamageData {
  public AIProspectedDamageData(AIExecuteDamageDataAsset asset){
    ID = asset.ID;
    Category = AIPolicyData.ConvertStringToCategory(asset.Category);
    MaxPp = asset.MaxPp;
    Damage = asset.Damage;
    VengeanceDamage = asset.VengeanceDamage;
  }

  public int ID { get; private set; }
  public AICategory Category { get; private set; }
  public int MaxPp { get; private set; }
  public int Damage { get; private set; }
  public int VengeanceDamage { get; private set; }
}

} // end Wizard
