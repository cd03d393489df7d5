/*
 * Fetches friend applications the player has sent into Data.SendFriendApplyInfo. Parse resets the
 * store and adds one FriendApply per sent application. It then copies the remaining and maximum
 * send counts and the header server time.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// フレンド申請情報
	/// </summary>
	public class SendFriendApplyInfoTask : BaseTask
	{
		public SendFriendApplyInfoTask()
		{
			type = ApiType.Type.SendFriendApplyInfo;
		}

		/// <summary>
		/// パラメータの設定.
		/// </summary>
		public void SetParameter()
		{
			SendFriendApplyInfoTaskParam param = new SendFriendApplyInfoTaskParam();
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
			Data.SendFriendApplyInfo.Initizalize();

            // フレンド申請リスト
            JsonData frendApplyList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_SEND_APPLIES];
			// An empty send list adds no entries, but the counts and server time below are still
			// read.
			for (int cnt = 0; cnt < frendApplyList.Count; cnt++)
			{
				JsonData history = frendApplyList[cnt];
				FriendApply hrv = new FriendApply(history);
				Data.SendFriendApplyInfo.data.applyList.Add(hrv);
			}

			// Both counts use explicit int casts, so a non-int JSON value throws
			// InvalidCastException.
			Data.SendFriendApplyInfo.data.remainingApplyCount = (int)ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_REMAINING_APPLY_COUNT];	// 送信可能申請数
			Data.SendFriendApplyInfo.data.sendApplyMaxCount = (int)ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_SEND_APPLY_MAX_COUNT];		// 送信申請最大数

			// The server time comes from the headers node, not the data node, and is stored as an
			// int.
			Data.SendFriendApplyInfo.servertime = ResponseData[ResponseNode.RESPONSE_DATA_DATA_HEADERS][ResponseNode.RESPONSE_DATA_SERVERTIME].ToInt();

			return errorCode;
		}

		/// <summary>
		/// サーバーに送信するパラメータ.
		/// </summary>
		public class SendFriendApplyInfoTaskParam : BaseParam
		{
		}
	}
}
