/*
 * Reports to the server that loading has finished for a two-pick room battle. It reuses the room
 * battle finish-load task with a different endpoint and with the error popups turned off.
 */
using LitJson;
using Wizard;

namespace Wizard
{
    public class RoomBattle2PickFinishLoadTask : RoomBattleFinishLoadTask
    {

		public class RoomBattle2PickFinishLoadTaskParam : BaseParam
		{
		}
		public RoomBattle2PickFinishLoadTask() : base()
        {
            type = ApiType.Type.OpenRoomBattle2PickFinishLoad;

            SkipCuteTimeOutPopup();
            SkipCuteHttpStatusErrorPopup();
            SkipAllCuteResultCodeCheckErrorPopup();
        }

        public void SetParameter()
        {
			// The param class has no fields, so this request carries no values of its own.
			RoomBattle2PickFinishLoadTaskParam Param = new RoomBattle2PickFinishLoadTaskParam();
			this.Params = Param;
        }
    }
}
