/*
 * Sends the chosen class id for the room two-pick draft. On code 1 it replaces the stored offered
 * cards with those from candidate_card_list.
 */
using Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick;

namespace Wizard
{
	public class OpenRoom2PickBattleSelectClassTask : BaseTask
	{
		public OpenRoom2PickBattleSelectClassTask() : base()
		{
			type = ApiType.Type.OpenRoom2PickBattleSelectClass;
		}

		public void SetParameter(int class_id)
		{
			OpenRoom2PickBattleSelectClassTaskParam param = new OpenRoom2PickBattleSelectClassTaskParam();
			param.class_id = class_id;


			Params = param;
		}

		protected override int Parse()
		{
			int code = base.Parse();
			if (code != 1)
			{
				return code;
			}
			var data = ResponseData["data"];
			// Unlike the card-selection task, this replaces the candidates every time.
			Data.RoomTwoPickInfo.candidateCardInfo = new CandidateCardInfo(data["candidate_card_list"]);

			return code;
		}

		public class OpenRoom2PickBattleSelectClassTaskParam : BaseParam
		{
			public int class_id;
		}
	}
}
