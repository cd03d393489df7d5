/*
 * Loads the friend list that can be invited to battle. It rebuilds Data.FriendInfo from the
 * reply's "friends" array and records the server time.
 */
using LitJson;
using UnityEngine;

namespace Wizard
{
    public class InviteGetFriendListTask : BaseTask
    {
        public class InviteGetFriendListTaskParam : BaseParam
        {

        }

        public InviteGetFriendListTask() : base()
        {
			this.type = ApiType.Type.InviteGetFriendList;
        }

        public void SetParameter()
        {
			InviteGetFriendListTaskParam param = new InviteGetFriendListTaskParam();
			this.Params = param;
        }

        protected override int Parse()
		{
			int ret = base.Parse();
			if (ret != RESULT_CODE_OK)
			{
				return ret;
			}

			// The shared friend data is reset first, so the new list replaces any earlier one
			// rather than being added to it. InviteGetListTask fills the same store.
			Data.FriendInfo.Initialize();
			JsonData friendList = this.ResponseData["data"]["friends"];
			for (int i = 0; i < friendList.Count; i++)
			{
				var friendData = friendList[i];
				
				UserFriend friend = new UserFriend(friendData);

				Data.FriendInfo.data.friendList.Add(friend);
			}
			
			// The server time comes from data_headers, not from data.
			Data.FriendInfo.servertime = this.ResponseData ["data_headers"] ["servertime"].ToInt();

			return ret;
        }
    }
}
