/*
 * Sends a friend application to the user given by friend_id. On an OK reply nothing is stored from
 * the response.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// フレンド申請（申請者⇒被申請者）
	/// </summary>
	public class FriendRequestTask : BaseTask
	{
		public FriendRequestTask()
		{
			// Uses the same API type as FriendApplySendTask, and its param also carries a single
			// friend_id field.
			type = ApiType.Type.FriendApplySend;
		}

		/// <summary>
		/// パラメータの設定.
		/// />
		public void SetParameter(int friend_id)
		{
			FriendRequestTaskParam param = new FriendRequestTaskParam();
			param.friend_id = friend_id;
			Params = param;
		}

		/// <summary>
		/// 正常応答による返却されたデータをパースする.
		/// </summary>
		protected override int Parse()
		{
			int errorCode = base.Parse();
			if (errorCode != ErrorCode.OK)
				return errorCode;

			return errorCode;
		}

		/// <summary>
		/// サーバーに送信するパラメータ.
		/// </summary>
		public class FriendRequestTaskParam : BaseParam
		{
			public int friend_id;
		}
	}
}
