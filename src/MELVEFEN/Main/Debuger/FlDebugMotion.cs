/*
 * Component with a settable FlMotion reference; Unity does not serialize the private field.
 */
using UnityEngine;

namespace MELVEFEN.Main.Debuger
{
    public class FlDebugMotion : MonoBehaviour
    {
        FlMotion _uiMotion;
        public FlMotion UIMotion { get { return _uiMotion; }set { _uiMotion = value; }}
    }
}
