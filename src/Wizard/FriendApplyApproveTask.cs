/*
 * Sends approval of one received friend application, identified by apply_id. On an OK reply
 * nothing is read from the response, so no friend data held in Data changes here.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// フレンド申請 許可
	/// </summary>
	public class FriendApplyApproveTask : BaseTask
	{
		public FriendApplyApproveTask()
		{
			type = ApiType.Type.FriendApplyApprove;
		}

		/// <summary>
		/// パラメータの設定.
		/// /// </summary>
		public void SetParameter(int apply_id)
		{
			FriendApplyApproveTaskParam param = new FriendApplyApproveTaskParam();
			param.apply_id = apply_id;
			Params = param;
		}

		/// <summary>
		/// 正常応答による返却されたデータをパースする.
		/// </summary>
		protected override int Parse()
		{
			int errorCode = base.Parse();
			// A non-OK code from the base parse is returned unchanged, and the success path
			// returns the same OK code.
			if (errorCode != ErrorCode.OK)
				return errorCode;

			return errorCode;
		}

		/// <summary>
		/// サーバーに送信するパラメータ.
		/// </summary>
		public class FriendApplyApproveTaskParam : BaseParam
		{
			public int apply_id;
		}
	}
}
