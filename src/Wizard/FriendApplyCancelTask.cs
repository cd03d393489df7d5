/*
 * Cancels one pending friend application, identified by apply_id. SetParameter must run before the
 * task is sent, and an OK reply updates nothing in Data.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// フレンド 申請キャンセル
	/// </summary>
	public class FriendApplyCancelTask : BaseTask
	{
		public FriendApplyCancelTask()
		{
			type = ApiType.Type.FriendApplyCancel;
		}

		/// <summary>
		/// パラメータの設定.
		/// </summary>
		public void SetParameter(int apply_id)
		{
			// A fresh param object is built on each call, so calling again replaces the earlier
			// apply_id rather than adding a second one.
			FriendApplyCancelTaskParam param = new FriendApplyCancelTaskParam();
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
		public class FriendApplyCancelTaskParam : BaseParam
		{
			public int apply_id;
		}
	}
}
