// Marks a card the previewed play would damage with the forecast damage icon showing the amount.
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
	public class ForecastDamageIconAttachVfx : ForecastIconAttachVfxBase
	{
		private readonly int _damage;

		public ForecastDamageIconAttachVfx(int damage, BattleCardView view, IBattleResourceMgr resourceMgr)
			: base(view, resourceMgr, "forecast_icon_damage")
		{
			_damage = damage;
		}

		protected override void SetupIcon(GameObject icon)
		{
			var label = icon.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = _damage.ToString();
			}
		}
	}
}
