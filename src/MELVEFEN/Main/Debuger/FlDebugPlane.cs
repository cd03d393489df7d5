/*
 * Typed view over the base reference; it reads as null unless the reference is a FlPlane.
 */
using UnityEngine;

namespace MELVEFEN.Main.Debuger
{
    public class FlDebugPlane : FlDebugObjectBase
    {
        public FlPlane UIPlane { get { return _uiObjectBase as FlPlane; } set { _uiObjectBase = value; } }
	}
}
