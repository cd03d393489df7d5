/*
 * Typed view over the base reference; it reads as null unless the reference is a FlObject.
 */
using UnityEngine;

namespace MELVEFEN.Main.Debuger
{
    public class FlDebugObject : FlDebugObjectBase
    {
        public FlObject UIObject { get { return _uiObjectBase as FlObject; } set { _uiObjectBase = value; } }
    }
}
