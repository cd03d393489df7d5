/*
 * Starts a room two-pick deck build with an empty parameter object. On code 1 it replaces
 * Data.RoomTwoPickInfo.candidateClassIds with an array sized to candidate_class_ids, so an empty
 * list gives a zero-length array.
 */
namespace Wizard
{
	public class OpenRoom2PickBattleBeginDeckCreateTask : BaseTask
	{
		public OpenRoom2PickBattleBeginDeckCreateTask() : base()
		{
			type = ApiType.Type.OpenRoom2PickBattleBeginCreateDeck;
		}

		public void SetParameter()
		{
			OpenRoom2PickBattleBeginDeckCreateParam param = new OpenRoom2PickBattleBeginDeckCreateParam();



			Params = param;
		}

		protected override int Parse()
		{
			int code = base.Parse();
			// Any other code leaves the stored candidates untouched.
			if (code != 1)
			{
				return code;
			}

			var candidates = ResponseData["data"]["candidate_class_ids"];
			Data.RoomTwoPickInfo.candidateClassIds = new int[candidates.Count];
			for (int i = 0; i < candidates.Count; i++)
			{
				int value = candidates[i].ToInt();
				Data.RoomTwoPickInfo.candidateClassIds[i] = value;
			}

			return code;
		}

		public class OpenRoom2PickBattleBeginDeckCreateParam : BaseParam
		{
		}
	}
}
