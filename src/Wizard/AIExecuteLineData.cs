/*
 * Builds a table of prospected damage keyed by category and max PP, optionally limited to a
 * category filter. Entries come from assets or from other tables. The first non-null value for a
 * key is kept, so earlier sources take priority over later ones.
 */
using System.Collections.Generic;
using System.Linq;

namespace Wizard {
public class AIExecuteLineKey {
  public AICategory category;
  public int maxPp;

  public AIExecuteLineKey(AICategory _category, int _maxPp){
    category = _category;
    maxPp = _maxPp;
  }

  public static bool operator ==(AIExecuteLineKey lhs, AIExecuteLineKey rhs){
    return(lhs.category == rhs.category && lhs.maxPp == rhs.maxPp);
  }

  public static bool operator !=(AIExecuteLineKey lhs, AIExecuteLineKey rhs){
    return !(lhs == rhs);
  }

  /// <summary>
  /// Equals and GetHashCode compare category and maxPp, so a new key built from the same pair finds
  /// the existing dictionary entry.
  /// </summary>
  public override bool Equals(object obj){
    var other = obj as AIExecuteLineKey;
    return !ReferenceEquals(other, null) && category == other.category && maxPp == other.maxPp;
  }

  public override int GetHashCode(){
    return category.GetHashCode() * 31 + maxPp;
  }
}

public class AIExecuteLineData {
  Dictionary<AIExecuteLineKey, AIProspectedDamageData> executeLineDic = new Dictionary<AIExecuteLineKey, AIProspectedDamageData>();
  List<AICategory> categoryFilter;

  public AIExecuteLineData(){}

  public AIExecuteLineData(List<AICategory> filter){
    categoryFilter = filter;
  }

  public void Clear(){
    executeLineDic.Clear();
  }

  public List<AIProspectedDamageData> ConvertToProspectedDamageList(){
    var prospectedDamageList = new List<AIProspectedDamageData>();

    foreach(var data in executeLineDic){
      prospectedDamageList.Add(data.Value);
    }

    return prospectedDamageList;
  }

  public void CreateFromAsset(List<AIExecuteDamageDataAsset> assetList){
    foreach(var asset in assetList){
      var prospectedDamageData = new AIProspectedDamageData(asset);
      var key = new AIExecuteLineKey(prospectedDamageData.Category, prospectedDamageData.MaxPp);

      MixInData(key, prospectedDamageData);
    }
  }

  public bool MixInData(AIExecuteLineKey key, AIProspectedDamageData value){
    // A category outside a non-null filter is rejected and false returned.
    if(categoryFilter != null && !categoryFilter.Any(c=> c==key.category) ){
      return false;
    }

    if(executeLineDic.ContainsKey(key)){
      var finalValue = executeLineDic[key];

      // An existing null entry is replaced; an existing value is kept and false returned.
      if(finalValue == null){
        executeLineDic[key] = value;

        return true;
      }else{
        return false;
      }
    }else{
      executeLineDic.Add(key, value);

      return true;
    }
  }

  public void MixInExecuteLine(AIExecuteLineData addData){
    foreach(var pair in addData.executeLineDic){
      // Null values and filtered categories are skipped; remaining pairs only fill keys this table
      // lacks or holds as null.
      if(pair.Value == null){
        continue;
      }

      if(categoryFilter != null && !categoryFilter.Any(c=> c==pair.Key.category)){
        continue;
      }

      MixInData(pair.Key, pair.Value);
    }
  }
}
} // end Wizard
