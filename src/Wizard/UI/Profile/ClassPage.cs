// The profile's class page: one ClassPageItem per class under a root, with the shown class's wins and experience.
using System.Collections.Generic;
using UnityEngine;

namespace Wizard.UI.Profile
{
	public class ClassPage : Page
	{
		public GameObject _obj_itemListRoot;
		[System.NonSerialized] public List<ClassPageItem> _itemList = new List<ClassPageItem>();
		public UILabel _label_headline_winNum;
		public UILabel _label_winNum;
		public UILabel _label_headline_nextExp;
		public UILabel _label_nextExp;
		public UISprite _sprite_expGauge;
	}
}
