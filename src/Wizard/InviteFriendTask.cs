/*
 * Sends a friend battle invitation to one friend for a given room and room type. The reply stores
 * no data.
 */
using LitJson;
using UnityEngine;

namespace Wizard
{
    public class InviteFriendTask : BaseTask
    {
        public class InviteFriendTaskParam : BaseParam
        {
			public int friend_viewer_id;
			// 1:normal 2:2pick
			public int room_type;
			public int room_id;
        }

        public InviteFriendTask() : base()
        {
			this.type = ApiType.Type.InviteFriend;
        }

        public void SetParameter(int friendViewerId, int roomRule, int roomId)
        {
			InviteFriendTaskParam param = new InviteFriendTaskParam();
			param.friend_viewer_id = friendViewerId;
			// The roomRule argument is passed through unchanged. Callers must give the numeric
			// room type the field expects.
			param.room_type = roomRule;
			param.room_id = roomId;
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
