/*
 * Loads the list of received invitations into the same Data.FriendInfo store that the
 * invitable-friend list uses. The last of the two tasks to succeed decides what that store holds.
 */
using LitJson;
using UnityEngine;

namespace Wizard
{
    public class InviteGetListTask : BaseTask
    {
        public class InviteGetListTaskParam : BaseParam
        {

        }

        public InviteGetListTask() : base()
        {
			this.type = ApiType.Type.InviteGetList;
        }

        public void SetParameter()
        {
			InviteGetListTaskParam param = new InviteGetListTaskParam();
			this.Params = param;
        }

        protected override int Parse()
		{
			int ret = base.Parse();
			if (ret != RESULT_CODE_OK)
			{
				return ret;
			}

			Data.FriendInfo.Initialize();
			// Here the entries sit directly in the data array, unlike the "friends" array used by
			// InviteGetFriendListTask.
			JsonData friendList = this.ResponseData["data"];
			for (int i = 0; i < friendList.Count; i++)
			{
				var friendData = friendList[i];
				UserFriend friend = new UserFriend(friendData);

				Data.FriendInfo.data.friendList.Add(friend);
			}
			Data.FriendInfo.servertime = this.ResponseData ["data_headers"] ["servertime"].ToInt();
			return ret;
        }
    }
}
