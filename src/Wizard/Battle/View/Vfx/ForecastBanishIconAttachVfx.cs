// Marks a card the previewed play would banish with the forecast banish icon.
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
	public class ForecastBanishIconAttachVfx : ForecastIconAttachVfxBase
	{
		public ForecastBanishIconAttachVfx(BattleCardView view, IBattleResourceMgr resourceMgr)
			: base(view, resourceMgr, "forecast_icon_banish")
		{
		}
	}
}
