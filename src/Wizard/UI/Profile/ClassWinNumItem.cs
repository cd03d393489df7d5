// One class row of the profile's win list: the class icon, the win count and a bar relative to the best class.
using UnityEngine;

namespace Wizard.UI.Profile
{
	public class ClassWinNumItem : MonoBehaviour
	{
		public UISprite _sprite_class;			// class icon
		public UILabel _label_winNum;			// win count
		public UIProgressBar _bar_winNum;		// win bar
	}
}
