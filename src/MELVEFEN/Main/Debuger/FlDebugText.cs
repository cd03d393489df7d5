/*
 * Typed view over the base reference; it reads as null unless the reference is a FlText.
 */
using UnityEngine;

namespace MELVEFEN.Main.Debuger
{
    public class FlDebugText : FlDebugObjectBase
    {
        public FlText UIText { get { return _uiObjectBase as FlText; } set { _uiObjectBase = value; } }
    }
}
