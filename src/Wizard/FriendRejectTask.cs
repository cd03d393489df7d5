/*
 * Asks the server to end the friendship with the user given by friend_id. An OK reply updates
 * nothing in Data.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// フレンド解除（双方）
	/// </summary>
	public class FriendRejectTask : BaseTask
	{
		public FriendRejectTask()
		{
			type = ApiType.Type.FriendReject;
		}

		/// <summary>
		/// パラメータの設定.
		/// />
		public void SetParameter(int friend_id)
		{
			// A fresh param object is built on each call, so only the last friend_id passed is
			// sent.
			FriendRejectTaskParam param = new FriendRejectTaskParam();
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
		public class FriendRejectTaskParam : BaseParam
		{
			public int friend_id;
		}
	}
}
