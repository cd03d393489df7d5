/*
 * A settings slider row whose value label shows the slider value in tenths and plays a slide sound
 * on user changes. SetValue clears m_isPlaySe so the onChange it causes stays silent, and SetLooks
 * swaps on and off sprites for the bar and thumb.
 */
using UnityEngine;

namespace Wizard.Dialog.Setting
{
	public class ItemSlider : Item
	{
        [SerializeField] SettingBase m_parant;
		[SerializeField] UILabel m_titleLabel;
        [SerializeField] UILabel m_valueLabel;
        [SerializeField] UISlider m_slider;
		[SerializeField] UISprite m_foregroundSprite;
		[SerializeField] UISprite m_thumbSprite;
		[SerializeField] GameObject m_separatorLineObj;

		bool m_isPlaySe;

		private void Awake()
		{
			this.m_titleLabel.text = string.Empty;
			this.m_valueLabel.text = string.Empty;
			this.m_separatorLineObj.SetActive( false );
			this.AddChangeCallback( delegate{
				// Rounds up to a 0 to 10 scale: 0.35 shows 4, 0 shows 0, 1 shows 10.
				this.m_valueLabel.text = Mathf.CeilToInt( this.m_slider.value * 10f ).ToString();
				if( this.m_isPlaySe )
				{
					GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BAR_SLIDE);
				}
				else
				{
					// A silent change re-arms the flag, so only the first change after Awake or
					// SetValue is muted.
					this.m_isPlaySe = true;
				}
			} );
		}

		public void SetValue( float value )
		{
			this.m_slider.value = value;
			this.m_isPlaySe = false;
		}

		public float GetValue()
		{
			return this.m_slider.value;
		}

		public void SetTitleLabel( string title )
		{
			this.m_titleLabel.text = title;
		}

		public void SetLooks( bool isOn )
		{
			this.m_foregroundSprite.spriteName = isOn ? FOREGROUND_ON_SPRITE_NAME : FOREGROUND_OFF_SPRITE_NAME;
			this.m_thumbSprite.spriteName = isOn ? THUMB_ON_SPRITE_NAME : THUMB_OFF_SPRITE_NAME;
		}

		public override void AddChangeCallback( EventDelegate.Callback callback )
		{
			EventDelegate.Add( this.m_slider.onChange, callback );
		}
		/// <summary>
		/// Subscribed with += on the slider's drag-finished event, apart from the onChange list
		/// used by AddChangeCallback.
		/// </summary>
		public void AddDragFinishedCallback( UIProgressBar.OnDragFinished callback )
		{
			this.m_slider.onDragFinished += callback;
		}
		public override void SetActive_SeparatorLine( bool isActive )
		{
			this.m_separatorLineObj.SetActive( isActive );
		}

		#region constant
		const string FOREGROUND_ON_SPRITE_NAME = "gauge_level";
		const string FOREGROUND_OFF_SPRITE_NAME = "gauge_off";
		const string THUMB_ON_SPRITE_NAME = "btn_gauge_on";
		const string THUMB_OFF_SPRITE_NAME = "btn_gauge_off";
		#endregion
	}
}
