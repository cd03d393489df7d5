/*
 * Refreshes the my page and keeps only the number of pending friend battle invitations.
 */
using LitJson;
using UnityEngine;

namespace Wizard
{
    public class MyPageRefreshTask : BaseTask
    {
        public class MyPageRefreshTaskParam : BaseParam
        {

        }

        public MyPageRefreshTask() : base()
        {
			this.type = ApiType.Type.MypageRefresh;
        }

        public void SetParameter()
        {
			MyPageRefreshTaskParam Param = new MyPageRefreshTaskParam();
			this.Params = Param;
        }

        protected override int Parse()
		{
			int ret = base.Parse();
			if (ret != RESULT_CODE_OK)
			{
				return ret;
			}
			
			// Later reads of ReceiveInviteCount show this count until the next successful refresh.
			Data.MyPage.data.ReceiveInviteCount = this.ResponseData["data"]["friend_battle_invite_count"].ToInt();

			return ret;
        }
    }
}
