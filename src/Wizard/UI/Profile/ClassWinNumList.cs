// The profile's class page panel listing wins per class: a title and one ClassWinNumItem per class under a root.
using System.Collections.Generic;
using UnityEngine;

namespace Wizard.UI.Profile
{
	public class ClassWinNumList : MonoBehaviour
	{
		public UILabel _label_title;					// title
		public GameObject _obj_itemListRoot;			// parent of the rows
		[System.NonSerialized] public List<ClassWinNumItem> _itemList = new List<ClassWinNumItem>();
	}
}
