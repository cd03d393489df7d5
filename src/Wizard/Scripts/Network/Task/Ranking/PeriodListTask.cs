/*
 * Loads the ranking period list into Wizard.Data.RankingPeriodList. The old value is always
 * cleared first, so a failed call leaves null rather than stale periods.
 */
using UnityEngine;
using Wizard.Scripts.Network.Data.TableData.Ranking;

namespace Wizard.Scripts.Network.Task.Ranking
{
	public class PeriodListTask : BaseTask
	{
		public PeriodListTask () : base ()
		{
			type = ApiType.Type.RankingPeriodList;
		}

		private class PeriodListTaskParam : BaseParam
		{
		}

		public void SetParameter ()
		{
			PeriodListTaskParam Param = new PeriodListTaskParam ();
			Params = Param;
		}


		protected override int Parse ()
		{
			int ret = base.Parse ();
			var data = ResponseData ["data"];

			// Because this is reset before the result check, readers must handle null after any
			// failure or empty data.
			Wizard.Data.RankingPeriodList = null;
			if (ret == RESULT_CODE_OK && data != null)
			{
				Wizard.Data.RankingPeriodList = new RankingPeriodList (data);
			}
			return ret;
		}
	}
}
