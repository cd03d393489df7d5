/*
 * Rejects every received friend application in one request that carries no values. An OK reply
 * changes nothing in Data.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// フレンド 申請全拒否
	/// </summary>
	public class FriendApplyRejectAllTask : BaseTask
	{
		public FriendApplyRejectAllTask()
		{
			type = ApiType.Type.FriendApplyRejectAll;
		}

		/// <summary>
		/// パラメータの設定.
		/// </summary>
		public void SetParameter()
		{
			// The param type has no fields, but it is still assigned so that Params is set before
			// the task runs.
			FriendApplyRejectAllTaskParam param = new FriendApplyRejectAllTaskParam();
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
		public class FriendApplyRejectAllTaskParam : BaseParam
		{
		}
	}
}
