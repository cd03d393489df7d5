/*
 * Marks a screen area for a web view by holding a BoxCollider reference. The reference is read
 * through CurBoxCollider and set only through EditorSetBoxCollieder, and the attribute guarantees
 * the object has some BoxCollider.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Wizard
{
    // ========================================================================================
    // WEBVIEW POSITIONING
    // ========================================================================================		
    [RequireComponent(typeof(BoxCollider))]
    public class WebViewScreen : MonoBehaviour
    {
        [SerializeField]
        private BoxCollider curBoxCollider;

        public BoxCollider CurBoxCollider
        {
            get
            {
                return curBoxCollider;
            }
        }

        public void EditorSetBoxCollieder(BoxCollider setBoxCollider)
        {
            curBoxCollider = setBoxCollider;
        }
    }
}
