// Base of the forecast (prediction) icon Vfx: reserves the card's "forecast_icon" child, loads the icon and attaches it.
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
	public abstract class ForecastIconAttachVfxBase : SequentialVfxPlayer
	{
		public const string IconChildName = "forecast_icon";

		protected ForecastIconAttachVfxBase(BattleCardView view, IBattleResourceMgr resourceMgr, string iconPath)
		{
			view.ReserveAttachChild(IconChildName);
			Register(resourceMgr.LoadShardObject(iconPath));
			Register(InstantVfx.Create(() =>
			{
				// the reservation was dropped (the forecast was cleared) while loading
				if (!view.HasReservedAttachChild(IconChildName) || view.GameObject == null)
				{
					return;
				}
				var icon = resourceMgr.InstantiateSharedObject(iconPath);
				icon.name = IconChildName;
				SetupIcon(icon);
				view.AttachChild(IconChildName, icon, true);
			}));
		}

		protected virtual void SetupIcon(GameObject icon) {}
	}
}
