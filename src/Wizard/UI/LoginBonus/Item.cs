/*
 * One reward cell that shows the reward's texture and count, an obtained stamp with alternate
 * colors, and a next label. Awake saves the normal colors, so SetObtain(false) can restore them.
 * Base clones these cells under an active row and calls Initialize afterwards.
 */
namespace Wizard.UI.LoginBonus
{
	using UnityEngine;

	public class Item : MonoBehaviour
	{
		[SerializeField] private UITexture		_texture;
		[SerializeField] private UILabel		_label_count;
		[SerializeField] private UILabel		_label_obtained;
		[SerializeField] private UILabel		_label_next;
		[SerializeField] private Color			_color_textureOnObtained;
		[SerializeField] private Color			_color_countOnObtained;
		
		public Wizard.Scripts.Network.Data.TaskData.Arena.Reward Reward
		{
			get;
			private set;
		}

		/// <summary>
		/// Both flags start false, and Awake hides both labels to match that state.
		/// </summary>
		private bool _isObtained;
		private bool _isNext;

		private Color	_color_texture;
		private Color	_color_count;


		private void Awake()
		{
			SystemText systemText = Data.SystemText;
			_label_obtained.gameObject.SetActive( false );
			_label_obtained.text = systemText.Get( "LoginBonus_0001" );
			_label_next.gameObject.SetActive( false );
			_label_next.text = systemText.Get( "LoginBonus_0004" );

			// The colors set in the prefab are saved here so that SetObtain(false) can return to
			// them.
			_color_texture = _texture.color;
			_color_count = _label_count.color;
		}


		public void Initialize( Wizard.Scripts.Network.Data.TaskData.Arena.Reward reward, Texture texture, bool isObtained )
		{
			Reward = reward;
			_texture.mainTexture = texture;
			_label_count.text = reward.num.ToString();
			SetObtain( isObtained );
			SetNext( false );
		}

		public void SetObtain( bool isObtained )
		{
			// Repeated calls with the same value do nothing. Initialize with isObtained false
			// therefore leaves the Awake state unchanged.
			if ( this._isObtained == isObtained ) {
				return;
			}

			this._isObtained = isObtained;
			_label_obtained.gameObject.SetActive( _isObtained );

			_texture.color = ( _isObtained ? _color_textureOnObtained : _color_texture );
			_label_count.color = ( _isObtained ? _color_countOnObtained : _color_count );
		}

		public void SetNext( bool isNext )
		{
			if ( _isNext == isNext ) {
				return;
			}

			_isNext = isNext;
			_label_next.gameObject.SetActive( isNext );
		}
	}
}
