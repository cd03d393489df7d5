// Removes the forecast random-skill message, if one is shown.
namespace Wizard.Battle.View.Vfx
{
	public class HideForecastRandomSkillUseMessageVfx : VfxBase
	{
		private HideForecastRandomSkillUseMessageVfx() {}

		public static HideForecastRandomSkillUseMessageVfx Create()
		{
			return new HideForecastRandomSkillUseMessageVfx();
		}

		public override void Play()
		{
			ForecastRandomSkillUseMessageVfx.DestroyCurrent();
			IsEnd = true;
		}
	}
}
