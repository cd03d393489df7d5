// One class on the profile's class page: the class character, its name, its level.
using UnityEngine;

namespace Wizard.UI.Profile
{
	public class ClassPageItem : MonoBehaviour
	{
		public UIPanel _panel;
		public TweenAlpha _tweenAlpha;
		public UITexture _tex_chara;
		public UITexture _tex_charaName;
		public UITexture _tex_classLevelBase;
		public UILabel _label_classLevel;
	}
}
