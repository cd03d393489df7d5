/*
 * Accepts a friend's battle invitation and records the room the player should join. The room id
 * and the rule go into Data.InviteFriendBattle for the code that joins the room.
 */
using LitJson;
using UnityEngine;
using Wizard.RoomMatch;

namespace Wizard
{
    public class InviteAcceptTask : BaseTask
    {
        public class InviteAcceptTaskParam : BaseParam
        {
			public int friend_viewer_id;
        }

        public InviteAcceptTask() : base()
        {
			this.type = ApiType.Type.InviteAccept;
        }

        public void SetParameter(int friendViewerId)
        {
			InviteAcceptTaskParam param = new InviteAcceptTaskParam();
			param.friend_viewer_id = friendViewerId;
			this.Params = param;
        }

        protected override int Parse()
		{
			int ret = base.Parse();
			if (ret != RESULT_CODE_OK)
			{
				return ret;
			}

			Data.InviteFriendBattle.RoomId = this.ResponseData["data"]["room_id"].ToInt();
			// Only room_type 1 maps to the normal rule. Every other value, unknown ones included,
			// is treated as two-pick.
			if (this.ResponseData["data"]["room_type"].ToInt() == 1)
			{
				Data.InviteFriendBattle.Rule = RoomConnectController.eRule.Normal;
			}
			else
			{
				Data.InviteFriendBattle.Rule = RoomConnectController.eRule.TwoPick;
			}

			return ret;
        }
    }
}
