/*
 * Asks the server to initialize the battle for one open room, identified by its room id. Nothing
 * from the reply is stored, so the caller only ever sees the result code from the base parser.
 */
using UnityEngine;
using Wizard.Scripts.Network;

namespace Wizard
{
    public class OpenRoomInitilizeRoomBattle : BaseTask
    {
        public class OpenRoomInitializeRoomBattleTaskParam : BaseParam
        {
			public int room_id;
        }

        public OpenRoomInitilizeRoomBattle() : base()
		{
			this.type = ApiType.Type.OpenRoomInitializeRoomBattle;
        }

        /// <summary>
        /// Each call builds a fresh param object and replaces Params, so only the last room id set
        /// is kept.
        /// </summary>
        public void SetParameter(int room_id)
        {
	        OpenRoomInitializeRoomBattleTaskParam Param = new OpenRoomInitializeRoomBattleTaskParam();
	        Param.room_id = room_id;
			this.Params = Param;
        }


        protected override int Parse()
		{
			int ret = base.Parse();
			if (ret != RESULT_CODE_OK)
			{
				return ret;
			}

			return ret;
        }
    }
}
