/*
 * Runs the matching step of a room battle in the two-pick rule. It inherits the room battle
 * matching task and changes only the endpoint and the error handling.
 */
using LitJson;
using Wizard;

namespace Wizard
{
    public class RoomBattle2PickDoMatchingTask : RoomBattleDoMatchingTask
    {
		public class RoomBattle2PickDoMatchingTaskParam : BaseParam
		{
			public int deck_no;
		}

        public RoomBattle2PickDoMatchingTask() : base()
        {
            // This is assigned after the base constructor runs, so it replaces any type that
            // constructor set.
            type = ApiType.Type.OpenRoomBattle2PickBattleDoMatching;

            // All three error popups are switched off, so timeouts, HTTP errors and bad result
            // codes must be handled by whoever runs this task.
            SkipCuteTimeOutPopup();
            SkipCuteHttpStatusErrorPopup();
            SkipAllCuteResultCodeCheckErrorPopup();
        }

        public void SetParameter(int deck_no)
        {
            RoomBattleDoMatchingTaskParam Param = new RoomBattleDoMatchingTaskParam();
			Param.deck_no = deck_no;
            this.Params = Param;
        }
    }
}
