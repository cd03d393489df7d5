/*
 * Drives one card-sleeve picker entry. It holds a main texture that can be set and read back, and
 * an optional "new" badge. Awake caches the badge's position and alpha tweens, and they are
 * restarted each time the badge is shown. Every member does nothing, or returns null, when its
 * texture or badge reference is missing.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Wizard
{
    public class SelectSleeveItem : MonoBehaviour
    {
        [SerializeField]
        private UITexture _tex_main;

        [SerializeField]
        private GameObject _obj_newMark;

        private TweenPosition _tweenPos_newMark;

        private TweenAlpha _tweenAlpha_newMark;

        public SelectSleeveItem()
        {
        }

        private void Awake()
        {
            if (this._obj_newMark != null)
            {
                this._tweenPos_newMark = this._obj_newMark.GetComponent<TweenPosition>();
                this._tweenAlpha_newMark = this._obj_newMark.GetComponent<TweenAlpha>();
            }
        }

        public void SetMainTexture(Texture texture)
        {
            if (this._tex_main != null)
            {
                this._tex_main.mainTexture = texture;
            }
        }

        public Texture GetMainTexture()
        {
            if (this._tex_main != null)
            {
                return this._tex_main.mainTexture;
            }
            return null;
        }

        public void SetActiveNewMark(bool isActive)
        {
            if (this._obj_newMark == null)
            {
                return;
            }
            // SetActive is called only when the state changes. Turning the badge on replays both
            // tweens from the start even if it was already visible; turning it off leaves the
            // tweens as they are.
            if (this._obj_newMark.activeSelf != isActive)
            {
                this._obj_newMark.SetActive(isActive);
            }
            if (isActive)
            {
                this._tweenPos_newMark.ResetToBeginning();
                this._tweenPos_newMark.PlayForward();

                this._tweenAlpha_newMark.ResetToBeginning();
                this._tweenAlpha_newMark.PlayForward();
            }
        }
    }
}
