/*
 * Reads one row of execute-damage data from its columns in fixed order: ID, Category, MaxPp,
 * Damage, VengeanceDamage; fewer than five columns throws, and extra columns are ignored.
 */
namespace Wizard {
  public class AIExecuteDamageDataAsset {
    public AIExecuteDamageDataAsset(string[] columns ){
      int columnCount = 0;

      ID = AIScriptParser.ParseInt(columns[columnCount++]);
      Category = columns[columnCount++];
      MaxPp = AIScriptParser.ParseInt(columns[columnCount++]);
      Damage = AIScriptParser.ParseInt(columns[columnCount++]);
      VengeanceDamage = AIScriptParser.ParseInt(columns[columnCount++]);
    }
    public int ID { get; private set; }
    public string Category { get; private set; }
    public int MaxPp { get; private set; }
    public int Damage { get; private set; }
    public int VengeanceDamage { get; private set; }
  }
}
