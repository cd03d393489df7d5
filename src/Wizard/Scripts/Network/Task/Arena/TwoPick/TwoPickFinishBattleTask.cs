/*
 * Two-pick arena finish-battle request. When the base parse returns 1 and response data exists,
 * Wizard.Data.TwoPickFinish is replaced by a new Finish filled from the response; otherwise the
 * earlier value stays.
 */
using Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick;

namespace Wizard.Scripts.Network.Task.Arena.TwoPick
{
	public class TwoPickFinishBattleTask : FinishTaskBase
	{
		public TwoPickFinishBattleTask() : base()
		{
			type = ApiType.Type.ArenaTwoPickFinishBattle;
		}

		protected override int Parse()
		{
			int code = base.Parse();
			if (code != 1)
			{
				return code;
			}

			if (!IsResponseDataExist(ResponseData))
			{
				return code;
			}

			Wizard.Data.TwoPickFinish = new Finish();
			new BattleFinishResponsProcessing().Processing(ResponseData, Wizard.Data.TwoPickFinish.data);
			return code;
		}
	}
}
