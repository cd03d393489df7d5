/*
 * Sends a friend application to the user given by friend_id. After the base parse, Parse reads
 * nothing from the reply.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// フレンド申請 送付
	/// </summary>
	public class FriendApplySendTask : BaseTask
	{
		public FriendApplySendTask()
		{
			type = ApiType.Type.FriendApplySend;
		}

		/// <summary>
		/// パラメータの設定.
		/// /// </summary>
		public void SetParameter(int friend_id)
		{
			// A fresh param object is built on each call, so only the last friend_id passed is
			// kept.
			FriendApplySendTaskParam param = new FriendApplySendTaskParam();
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
		public class FriendApplySendTaskParam : BaseParam
		{
			public int friend_id;
		}
	}
}
