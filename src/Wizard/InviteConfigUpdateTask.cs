/*
 * Saves the player's settings for receiving friend battle invitations. These are three switches:
 * in general, during a battle and while offline. Nothing from the reply is stored.
 */
using LitJson;
using UnityEngine;
using Wizard.RoomMatch;

namespace Wizard
{
    public class InviteConfigUpdateTask : BaseTask
    {
        public class InviteConfigUpdateTaskParam : BaseParam
        {
			public int receive_invitation;
			public int receive_invitation_in_battle;
			public int receive_invitation_in_offline;
        }

        public InviteConfigUpdateTask() : base()
        {
			this.type = ApiType.Type.InviteConfigUpdate;
        }

        public void SetParameter(bool receiveInvite, bool receiveInviteInBattle, bool receiveInviteInOffline)
        {
			InviteConfigUpdateTaskParam param = new InviteConfigUpdateTaskParam();
			// Each bool is sent as 1 for true and 0 for false.
			param.receive_invitation = receiveInvite ? 1:0;
			param.receive_invitation_in_battle = receiveInviteInBattle ? 1:0;
			param.receive_invitation_in_offline = receiveInviteInOffline ? 1:0;
			this.Params = param;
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
