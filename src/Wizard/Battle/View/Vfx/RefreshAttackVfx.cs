// Writes a card's current attack on its labels, coloured by how it compares with the base/max value.
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class RefreshAttackVfx : VfxBase
	{
		private readonly BattleCardView _view;
		private readonly int _current;
		private readonly int _max;
		private readonly int _base;
		private readonly bool _isPop;

		public RefreshAttackVfx(BattleCardView view, int current, int max, bool isPop) : this(view, current, max, max, isPop) {}

		public RefreshAttackVfx(BattleCardView view, int current, int max, int baseValue, bool isPop)
		{
			_view = view;
			_current = current;
			_max = max;
			_base = baseValue;
			_isPop = isPop;
		}

		public override void Play()
		{
			if (_view != null && _view.GameObject != null)
			{
				_view.UpdateOffence(_current);
				var label = _view.CardTemplate != null ? _view.CardTemplate.AtkLabelTemp : null;
				if (label != null)
				{
					label.color = GetParameterTextColor(_base, _current, _max);
					if (_isPop)
					{
						iTween.ScaleFrom(label.gameObject, iTween.Hash("scale", label.transform.localScale * 1.5f, "time", 0.2f));
					}
				}
			}
			IsEnd = true;
		}

		// Green above the base value, red below the maximum (damaged), white otherwise.
		public static Color GetParameterTextColor(int baseValue, int current, int max)
		{
			if (current < max)
			{
				return new Color(1f, 0.3f, 0.3f, 1f);
			}
			if (current > baseValue)
			{
				return new Color(0.4f, 1f, 0.4f, 1f);
			}
			return Color.white;
		}
	}
}
