/*
 * Normal login bonus: a fixed background, with the title, rewards and current index read from the
 * normal login bonus data. IsExistNextLap is always true, so after a wrap the next lap's first
 * reward is shown whenever the data says a next reward exists. ShowPeriod only waits one frame.
 */
namespace Wizard.UI.LoginBonus
{
	using UnityEngine;
	using System.Collections.Generic;
	using Wizard.Scripts.Network.Data.TaskData.Arena;

	public class Normal : Base
	{
		private const string BACKGROUND_NAME = "bg_shop";

		
		private NormalData GetData()
		{
			return Data.Load.data._normalLoginBonusData;
		}


		protected override string GetBackgroundName()
		{
			return BACKGROUND_NAME;
		}

		protected override string GetTitle()
		{
			return GetData().Title;
		}

		protected override List<Wizard.Scripts.Network.Data.TaskData.Arena.Reward> GetRewardList()
		{
			return GetData().RewardList;
		}

		protected override int GetThisTimeRewardIndex()
		{
			return GetData().ThisTimeRewardIndex;
		}

		protected override bool IsExistNextTimeReward()
		{
			return GetData().IsExistNextTimeReward;
		}

		/// <summary>
		/// Always true, so Base shows the next reward even when the index wraps to 0, subject only
		/// to IsExistNextTimeReward.
		/// </summary>
		protected override bool IsExistNextLap()
		{
			return true;
		}


		public override void Initialize( LoginBonusUI mainScript )
		{
			InitializeCommon( mainScript );
		}

		protected override System.Collections.IEnumerator ShowPeriod()
		{
			yield return null;
		}
	}
}
