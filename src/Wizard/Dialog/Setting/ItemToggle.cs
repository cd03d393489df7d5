/*
 * An on/off settings row: a click on the check (or on the row, while the row button is enabled) flips the
 * value, shows the matching state text and sprite, and runs the change callbacks.
 */
using UnityEngine;

namespace Wizard.Dialog.Setting
{
	public class ItemToggle : Item
	{
		#region editable
		[SerializeField] UILabel _titleLabel;
		[SerializeField] UILabel _stateLabel;
		[SerializeField] UIButton _button;
		[SerializeField] UIButton _toggleButton;
		[SerializeField] UISprite _toggleSprite;
		[SerializeField] BoxCollider _toggleCollider;
		[SerializeField] GameObject _separatorLineObj;
		#endregion

		private bool _value;
		private string _onText = string.Empty;
		private string _offText = string.Empty;
		private string _spriteOnName = "btn_check_on";
		private string _spriteOffName = "btn_check_off";
		private EventDelegate.Callback _onChange;
		private Color _titleColor = Color.white;
		private Color _stateColor = Color.white;

		private void Awake()
		{
			this._titleLabel.text = string.Empty;
			this._stateLabel.text = string.Empty;
			this._titleColor = this._titleLabel.color;
			this._stateColor = this._stateLabel.color;
			this._separatorLineObj.SetActive( false );
			EventDelegate.Add( this._toggleButton.onClick, this.OnClick );
			if( this._button != null )
			{
				EventDelegate.Add( this._button.onClick, this.OnClick );
			}
		}

		private void OnClick()
		{
			bool value = !this._value;
			GameMgr.GetIns().GetSoundMgrIns().PlaySe( value ? Se.TYPE.SYS_TOGGLE_ON : Se.TYPE.SYS_TOGGLE_OFF );
			this.SetValue( value, false );
		}

		// isSilent: only the looks change, the change callbacks are not run (used for the initial value).
		public void SetValue( bool value, bool isSilent )
		{
			this._value = value;
			this._stateLabel.text = value ? this._onText : this._offText;
			this._toggleSprite.spriteName = value ? this._spriteOnName : this._spriteOffName;
			if( !isSilent && this._onChange != null )
			{
				this._onChange();
			}
		}

		public bool GetValue()
		{
			return this._value;
		}

		public void SetTitleLabel( string title )
		{
			this._titleLabel.text = title;
		}

		public void SetStateText( string onText, string offText )
		{
			this._onText = onText;
			this._offText = offText;
			this._stateLabel.text = this._value ? onText : offText;
		}

		// Whether a click anywhere on the row flips the value; when off only the check itself reacts.
		public void SetButtonEnable( bool isEnable )
		{
			if( this._button != null )
			{
				this._button.isEnabled = isEnable;
			}
		}

		public void SetToggleLocalPos( Vector3 localPos )
		{
			this._toggleButton.transform.localPosition = localPos;
		}

		public void SetStateTextLocalPos( Vector3 localPos )
		{
			this._stateLabel.transform.localPosition = localPos;
		}

		public void SetSpriteONName( string spriteName, bool isMakePixelPerfect, bool isCollisionResize )
		{
			this._spriteOnName = spriteName;
			this.ApplySprite( this._value, isMakePixelPerfect, isCollisionResize );
		}

		public void SetSpriteOFFName( string spriteName, bool isMakePixelPerfect, bool isCollisionResize )
		{
			this._spriteOffName = spriteName;
			this.ApplySprite( !this._value, isMakePixelPerfect, isCollisionResize );
		}

		private void ApplySprite( bool isShown, bool isMakePixelPerfect, bool isCollisionResize )
		{
			if( !isShown )
			{
				return;
			}
			this._toggleSprite.spriteName = this._value ? this._spriteOnName : this._spriteOffName;
			if( isMakePixelPerfect )
			{
				this._toggleSprite.MakePixelPerfect();
			}
			if( isCollisionResize && this._toggleCollider != null )
			{
				this._toggleCollider.size = new Vector3( this._toggleSprite.width, this._toggleSprite.height );
			}
		}

		// Normal looks make the check usable; otherwise it is greyed and ignores clicks.
		public void SetToggleLooks( bool isNormal )
		{
			UIManager.SetObjectToGrey( this._toggleSprite.gameObject, !isNormal );
			this._toggleButton.isEnabled = isNormal;
		}

		public void SetLabelLooks( bool isNormal )
		{
			this._titleLabel.color = isNormal ? this._titleColor : Color.grey;
			this._stateLabel.color = isNormal ? this._stateColor : Color.grey;
		}

		public override void AddChangeCallback( EventDelegate.Callback callback )
		{
			this._onChange += callback;
		}

		public override void SetActive_SeparatorLine( bool isActive )
		{
			this._separatorLineObj.SetActive( isActive );
		}
	}
}
