// The profile's main page: the user's name, id, emblem, degree, country, rank and points, with the buttons that change them.
using UnityEngine;

namespace Wizard.UI.Profile
{
	/// <summary>
	/// Inherits the panel, the fade tween and the appear, disappear and update callbacks from Page;
	/// the public fields below are serialized by Unity and set in the inspector.
	/// </summary>
	public class MainPage : Page
	{
		public UILabel _label_headline_userName;
		public UILabel _label_userName;
		/// <summary>
		/// Each button is held as its GameObject with its caption label beside it, so the whole
		/// button can be shown or hidden.
		/// </summary>
		public GameObject _obj_userNameChangeBtn;
		public UILabel _label_userNameChangeBtn;
		public UILabel _label_headline_userId;
		public UILabel _label_userId;
		public GameObject _obj_userIdCopyBtn;
		public UILabel _label_userIdCopyBtn;
		public UILabel _label_headline_degree;
		public UITexture _tex_degree;
		public GameObject _obj_degreeChangeBtn;
		public UILabel _label_degreeChangeBtn;
		public UITexture _tex_emblem;
		public GameObject _obj_emblemChangeBtn;
		public UILabel _label_emblemChangeBtn;
		public UITexture _tex_country;
		public GameObject _obj_countryChangeBtn;
		public UILabel _label_countryChangeBtn;
		public UITexture _tex_rankIcon;
		public GameObject _obj_rankListBtn;
		public UILabel _label_rankListBtn;
		public UILabel _label_headline_winNum;
		public UILabel _label_winNum;
		public GameObject _obj_rankingBtn;
		public UILabel _label_rankingBtn;
		/// <summary>
		/// Battle points and master points each sit under their own root object, so either group
		/// can be switched on or off at once.
		/// </summary>
		public GameObject _obj_battlePointRoot;
		public UILabel _label_headline_BP;
		public UILabel _label_BP;
		public UILabel _label_headline_nextBP;
		public UILabel _label_nextBP;
		public UISprite _sprite_BPGauge;
		public GameObject _obj_masterPointRoot;
		public UILabel _label_headline_MP;
		public UILabel _label_MP;
		public GameObject _obj_masterMenuBtn;
		public UILabel _label_masterMenuBtn;
		/// <summary>
		/// A second caption on the master menu button, separate from the normal one.
		/// </summary>
		public UILabel _label_masterMenuBtn_notOpened;
	}
}
