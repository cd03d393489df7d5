/*
 * A selectable tab that swaps between "_on" and "_off" sprites and slides to a selected or
 * unselected Y through a TweenPosition. Init must run first: it wires the click handler and stores
 * the sprite names and the two Y positions that SetSelected uses.
 */
using Wizard.UI.Common;

namespace Wizard.UI.Common
{
    /// <summary>
    /// タブ.
    /// </summary>
    public class Tab : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// タブのスプライト.
        /// </summary>
        [UnityEngine.SerializeField]
        public UISprite _sprite;
        /// <summary>
        /// Tab. Btnのトゥイーンポジション
        /// </summary>
        [UnityEngine.SerializeField]
        public TweenPosition _tweenPos;

        /// <summary>
        /// タブが非選択.
        /// </summary>
        private string _offSpriteName;
        /// <summary>
        /// タブが選択.
        /// </summary>
        private string _onSpriteName;
        /// <summary>
        /// 非アクティブ
        /// </summary>
        private float _posY_tabOff;
        /// <summary>
        /// アクティブ
        /// </summary>
        private float _posY_tabOn;

        /// <summary>
        /// 選択中かを表すプロパティ.
        /// </summary>
        public bool IsSelected { get; set; }

        public void Init(UIEventListener.VoidDelegate onClick, string spriteBaseName, float posY_tabOff, float posY_tabOn)
        {
            // Assigning rather than adding replaces any earlier onClick handler on this object.
            UIEventListener.Get(this.gameObject).onClick = onClick;

            // Example: the base name "tab_a" gives "tab_a_off" and "tab_a_on".
            this._offSpriteName = spriteBaseName + "_off";
            this._onSpriteName = spriteBaseName + "_on";
            this._posY_tabOff = posY_tabOff;
            this._posY_tabOn = posY_tabOn;
        }

        /// <summary>
        /// 選択状態を設定する.
        /// </summary>
        public void SetSelected(bool isSelected, bool isForceSet)
        {
            // 差分が無ければ即座に返す
            if (!isForceSet && this.IsSelected == isSelected)
            {
                // Without isForceSet, repeating the current state does nothing. Forcing reapplies
                // the sprite and position, which the first setup needs because IsSelected starts
                // false.
                return;
            }

            // 選択中かを記憶する
            this.IsSelected = isSelected;

            this._sprite.spriteName = isSelected ? this._onSpriteName : this._offSpriteName;

            // トゥイーンで動かすための座標を取得.
            UnityEngine.Vector3 defaultPos = this.transform.localPosition;
            // Keeps the current X and Z; only Y differs between the two positions.
            UnityEngine.Vector3 posOn = defaultPos;
            posOn.y = this._posY_tabOn;
            UnityEngine.Vector3 posOff = defaultPos;
            posOff.y = this._posY_tabOff;

            TweenPosition tweenPos = this._tweenPos;

            if (isForceSet)
            {
                // With from and to equal, the tab jumps straight to the target instead of
                // animating.
                tweenPos.from = tweenPos.to = isSelected ? posOn : posOff;
                tweenPos.ResetToBeginning();
                tweenPos.PlayForward();
            }
            else
            {
                // Always animates from the opposite state's Y, whatever Y the tab had before; for
                // example, selecting slides from posY_tabOff to posY_tabOn.
                tweenPos.from = isSelected ? posOff : posOn;
                tweenPos.to = isSelected ? posOn : posOff;
                tweenPos.ResetToBeginning();
                tweenPos.PlayForward();
            }
        }
    }
}
