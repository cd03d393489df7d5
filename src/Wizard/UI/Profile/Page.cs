// A page of the profile screen: the callbacks the screen gives it, run as the page comes up, goes away
// or, already up, shows other content (the class page changing class).
using UnityEngine;

namespace Wizard.UI.Profile
{
	public class Page : MonoBehaviour
	{
		public delegate void DelegatePage(bool isAnimate);

		public UIPanel _panel;
		public TweenAlpha _tweenAlpha;

		private DelegatePage _appear;
		private DelegatePage _disappear;
		private DelegatePage _update;
		private bool? _isActive;

		public void SetCallback(DelegatePage appear, DelegatePage disappear, DelegatePage update)
		{
			_appear = appear;
			_disappear = disappear;
			_update = update;
		}

		public void SetActive(bool isActive, bool isAnimate)
		{
			if (isActive)
			{
				if (_isActive != true && _appear != null) { _appear(isAnimate); }
				if (_update != null) { _update(isAnimate); }
			}
			else if (_isActive != false && _disappear != null)
			{
				_disappear(isAnimate);
			}
			_isActive = isActive;
		}
	}
}
