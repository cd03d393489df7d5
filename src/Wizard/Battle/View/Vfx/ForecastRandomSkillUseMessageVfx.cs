// Shows the one on-screen message that the forecast cannot predict a random skill (hidden by HideForecastRandomSkillUseMessageVfx).
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
	public class ForecastRandomSkillUseMessageVfx : SequentialVfxPlayer
	{
		private const string MessagePath = "forecast_random_message";

		// the message shown now (one at a time)
		public static GameObject Current { get; private set; }

		private ForecastRandomSkillUseMessageVfx(IBattleResourceMgr resourceMgr)
		{
			Register(resourceMgr.LoadShardObject(MessagePath));
			Register(InstantVfx.Create(() =>
			{
				if (Current == null)
				{
					Current = resourceMgr.InstantiateSharedObject(MessagePath);
					var battleMgr = BattleMgrBase.GetIns();
					if (battleMgr != null && battleMgr.m_BtlUIContainer != null)
					{
						Current.transform.parent = battleMgr.m_BtlUIContainer.transform;
					}
				}
				Current.SetActive(true);
			}));
		}

		public static ForecastRandomSkillUseMessageVfx Create(IBattleResourceMgr resourceMgr)
		{
			return new ForecastRandomSkillUseMessageVfx(resourceMgr);
		}

		public static void DestroyCurrent()
		{
			if (Current != null)
			{
				Object.Destroy(Current);
				Current = null;
			}
		}
	}
}
