/*
 * A settings row with a button, a label and a separator line; Awake clears the label and hides the
 * separator, and callers then set text, sprites and click callbacks.
 */
using UnityEngine;

namespace Wizard.Dialog.Setting
{
    public class ItemButton : Item
    {
        #region editable
        [SerializeField] UISprite _sprite;
        [SerializeField] UIButton _button;
        [SerializeField] UILabel _label;
        [SerializeField] BoxCollider _collider;
        [SerializeField] GameObject _separatorLineObj;
        #endregion
        private void Awake()
        {
            this._label.text = string.Empty;
            this._separatorLineObj.SetActive( false );
        }

        public void SetLabelPos( ref Vector3 localPos )
        {
            this._label.transform.localPosition = localPos;
        }
        public void SetValue( string text )
        {
            this._label.text = text;
        }
        public string GetValue()
        {
            return this._label.text;
        }

        public void SetSpriteName( string spriteName, bool isMakePixelPerfect, bool isCollisionResize )
        {
            // The button's normal sprite is set too, since UIButton restores normalSprite on state
            // changes and would otherwise put the old image back.
            this._sprite.spriteName = spriteName;
            this._button.normalSprite = spriteName;
            if( isMakePixelPerfect )
            {
                this._sprite.MakePixelPerfect();
            }
            // Runs after MakePixelPerfect so the collider takes the sprite's new pixel size, with
            // zero depth.
            if( isCollisionResize )
            {
                this._collider.size = new Vector3( this._sprite.width, this._sprite.height );
            }
        }

        public void SetSpriteNameOnPress( string spriteName )
        {
            this._button.pressedSprite = spriteName;
        }


        public override void AddChangeCallback( EventDelegate.Callback callback )
        {
            // The callback fires on click, the only change a button row reports.
            EventDelegate.Add( this._button.onClick, callback );
        }
        public override void SetActive_SeparatorLine( bool isActive )
        {
            this._separatorLineObj.SetActive( isActive );
        }
    }
}
