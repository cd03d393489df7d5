/*
 * Cancels a friend battle invitation, identified by the viewer who received it and the viewer who
 * sent it. The reply stores no data.
 */
using LitJson;
using UnityEngine;

namespace Wizard
{
    public class InviteCancelTask : BaseTask
    {
        public class InviteCancelTaskParam : BaseParam
        {
			public int receive_viewer_id;
			public int invite_viewer_id;
        }

        public InviteCancelTask() : base()
        {
			this.type = ApiType.Type.InviteCancel;
        }

        /// <summary>
        /// The argument order matches the fields: the receiver comes first, then the inviter.
        /// </summary>
        public void SetParameter(int receiveViewerId, int inviteViewerId)
        {
			InviteCancelTaskParam param = new InviteCancelTaskParam();
			param.receive_viewer_id = receiveViewerId;
			param.invite_viewer_id = inviteViewerId;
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
