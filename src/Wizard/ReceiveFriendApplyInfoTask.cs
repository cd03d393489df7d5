/*
 * Fetches friend applications received by the player into Data.ReceiveFriendApplyInfo. Parse
 * resets the store, adds one FriendApply for each entry under "receive_applies", then stores the
 * approved-application count and the header server time.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// フレンド申請
	/// </summary>
	public class ReceiveFriendApplyInfoTask : BaseTask
	{
		public ReceiveFriendApplyInfoTask()
		{
			type = ApiType.Type.ReceiveFriendApplyInfo;
		}

		/// <summary>
		/// パラメータの設定.
		/// />
		public void SetParameter()
		{
			ReceiveFriendApplyInfoTaskParam param = new ReceiveFriendApplyInfoTaskParam();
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

			// The loop below only adds entries, so applyList holds whatever Initizalize leaves in
			// it, followed by this response's applications.
			Data.ReceiveFriendApplyInfo.Initizalize();

            // フレンド申請リスト
            JsonData frendApplyList = ResponseData[ResponseNode.RESPONSE_DATA_DATA]["receive_applies"];
			// An empty "receive_applies" array adds no entries, but the count and server time are
			// still read.
			for (int cnt = 0; cnt < frendApplyList.Count; cnt++)
			{
				JsonData history = frendApplyList[cnt];
				FriendApply hrv = new FriendApply(history);
				Data.ReceiveFriendApplyInfo.data.applyList.Add(hrv);
			}

			// The explicit cast throws InvalidCastException unless the JSON value is an int.
			Data.ReceiveFriendApplyInfo.data.approveApplyCount = (int)ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_APPROVE_APPLY_COUNT];	// 承認済み申請数

			// The server time comes from the headers node and is stored as an int.
			Data.ReceiveFriendApplyInfo.servertime = ResponseData[ResponseNode.RESPONSE_DATA_DATA_HEADERS][ResponseNode.RESPONSE_DATA_SERVERTIME].ToInt();

			return errorCode;
		}

		/// <summary>
		/// サーバーに送信するパラメータ.
		/// </summary>
		public class ReceiveFriendApplyInfoTaskParam : BaseParam
		{
		}
	}
}
