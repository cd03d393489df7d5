// Marks a card the previewed play would death with the forecast death icon.
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
	public class ForecastDeathIconAttachVfx : ForecastIconAttachVfxBase
	{
		public ForecastDeathIconAttachVfx(BattleCardView view, IBattleResourceMgr resourceMgr)
			: base(view, resourceMgr, "forecast_icon_death")
		{
		}
	}
}
