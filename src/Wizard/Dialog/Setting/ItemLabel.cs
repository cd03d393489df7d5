/*
 * A text-only settings row: Awake clears the label and hides the separator, and since it takes no
 * input, change callbacks are ignored.
 */
using UnityEngine;

namespace Wizard.Dialog.Setting
{
	public class ItemLabel : Item
	{
		#region editable
		[SerializeField] SettingBase _parant;
		[SerializeField] UILabel _label;
		[SerializeField] GameObject _separatorLineObj;
		#endregion


		private void Awake()
		{
			this._label.text = string.Empty;
			this._separatorLineObj.SetActive( false );
		}

		public void SetValue( string text )
		{
			this._label.text = text;
		}

		/// <summary>
		/// Returns the label text as shown, empty until SetValue is called.
		/// </summary>
		public string GetValue()
		{
			return this._label.text;
		}

		public override void AddChangeCallback( EventDelegate.Callback callback ){}
		public override void SetActive_SeparatorLine( bool isActive )
		{
			this._separatorLineObj.SetActive( isActive );
		}
	}
}
