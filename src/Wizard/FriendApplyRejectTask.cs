/*
 * Rejects one received friend application, identified by apply_id. Any later view of the
 * application list depends on another request, because Parse stores nothing.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// フレンド 申請拒否
	/// </summary>
	public class FriendApplyRejectTask : BaseTask
	{
		public FriendApplyRejectTask()
		{
			type = ApiType.Type.FriendApplyReject;
		}

		/// <summary>
		/// パラメータの設定.
		/// </summary>
		public void SetParameter(int apply_id)
		{
			// A fresh param object is built on each call, so calling again replaces the earlier
			// apply_id.
			FriendApplyRejectTaskParam param = new FriendApplyRejectTaskParam();
			param.apply_id = apply_id;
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
		public class FriendApplyRejectTaskParam : BaseParam
		{
			public int apply_id;
		}
	}
}
