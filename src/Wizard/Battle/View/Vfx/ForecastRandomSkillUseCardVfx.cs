// Marks the card whose random skill makes the forecast uncertain with the forecast random icon.
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
	public class ForecastRandomSkillUseCardVfx : ForecastIconAttachVfxBase
	{
		private ForecastRandomSkillUseCardVfx(BattleCardView view, IBattleResourceMgr resourceMgr)
			: base(view, resourceMgr, "forecast_icon_random")
		{
		}

		public static ForecastRandomSkillUseCardVfx Create(BattleCardView view, IBattleResourceMgr resourceMgr)
		{
			return new ForecastRandomSkillUseCardVfx(view, resourceMgr);
		}
	}
}
