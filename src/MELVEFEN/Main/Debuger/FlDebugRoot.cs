/*
 * Component with a settable FlRoot reference; Unity does not serialize the private field.
 */
using UnityEngine;

namespace MELVEFEN.Main.Debuger
{
    public class FlDebugRoot : MonoBehaviour
    {
        FlRoot _uiRoot;
        public FlRoot UIRoot { get { return _uiRoot; }set { _uiRoot = value; }}
    }
}
