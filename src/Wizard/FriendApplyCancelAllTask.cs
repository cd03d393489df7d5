/*
 * Asks the server to cancel every pending friend application. The request carries no values, and
 * an OK reply leaves all data in Data as it was.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// フレンド 申請キャンセル
	/// </summary>
	public class FriendApplyCancelAllTask : BaseTask
	{
		public FriendApplyCancelAllTask()
		{
			type = ApiType.Type.FriendApplyCancelAll;
		}

		/// <summary>
		/// パラメータの設定.
		/// </summary>
		public void SetParameter()
		{
			// The param type has no fields, but it is still assigned so that Params is set before
			// the task runs.
			FriendApplyCancelAllTaskParam param = new FriendApplyCancelAllTaskParam();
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
		public class FriendApplyCancelAllTaskParam : BaseParam
		{
		}
	}
}
