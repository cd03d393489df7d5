/*
 * Reuses the room battle finish task unchanged, except that it targets the two-pick match finish
 * endpoint.
 */
using LitJson;
using Wizard;

namespace Wizard
{
    public class RoomBattle2PickFinishTask : RoomBattleFinishTask
    {
        public RoomBattle2PickFinishTask() : base()
        {
            type = ApiType.Type.OpenRoom2PickMatchFinish;
        }
    }
}
