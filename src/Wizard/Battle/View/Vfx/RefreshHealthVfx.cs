// Writes a card's current life on its labels, coloured (text and outline) by damage and buffs; a leader's status panel is refreshed too.
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class RefreshHealthVfx : VfxBase
	{
		private readonly BattleCardView _view;
		private readonly int _current;
		private readonly int _max;
		private readonly int _base;
		private readonly bool _isPop;
		private readonly IStatusPanelControl _statusPanel;

		public RefreshHealthVfx(BattleCardView view, int current, int max, int baseValue, bool isPop = false, IStatusPanelControl statusPanel = null)
		{
			_view = view;
			_current = current;
			_max = max;
			_base = baseValue;
			_isPop = isPop;
			_statusPanel = statusPanel;
		}

		public override void Play()
		{
			if (_view != null && _view.GameObject != null)
			{
				_view.UpdateLife(_current);
				var label = _view.CardTemplate != null ? _view.CardTemplate.LifeLabelTemp : null;
				if (label != null)
				{
					label.color = RefreshAttackVfx.GetParameterTextColor(_base, _current, _max);
					label.effectColor = GetParameterHealthFrameColor(_base, _current, _max);
					if (_isPop)
					{
						iTween.ScaleFrom(label.gameObject, iTween.Hash("scale", label.transform.localScale * 1.5f, "time", 0.2f));
					}
				}
			}
			if (_statusPanel != null)
			{
				_statusPanel.ShowStatus();
			}
			IsEnd = true;
		}

		// Outline colour of the life label: dark red when damaged, dark green when above the base value.
		public static Color GetParameterHealthFrameColor(int baseValue, int current, int max)
		{
			if (current < max)
			{
				return new Color(0.4f, 0f, 0f, 1f);
			}
			if (current > baseValue)
			{
				return new Color(0f, 0.3f, 0f, 1f);
			}
			return Color.black;
		}
	}
}
