/*
 * Component that stores one FlObjectBase reference, which the typed debug subclasses read and
 * write through casts.
 */
using UnityEngine;

namespace MELVEFEN.Main.Debuger
{
    public class FlDebugObjectBase : MonoBehaviour
    {
        protected FlObjectBase _uiObjectBase;
        public virtual FlObjectBase UIObjectBase { get { return _uiObjectBase; } set { _uiObjectBase = value; } }
    }
}
