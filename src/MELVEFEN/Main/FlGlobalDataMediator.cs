/*
 * Serialized asset holding one read-only reference to the shared text settings.
 */
using UnityEngine;

namespace MELVEFEN.Main
{
  public class FlGlobalDataMediator : ScriptableObject
  {
    [SerializeField]
    private FlGlobalData _globalData;
    public FlGlobalData GlobalData{
      get{ return _globalData; }
    }
  }
}
