/*
 * Fetches the player's friend list and friend limits into Data.FriendInfo. Parse first calls
 * Initialize on the store, then adds one UserFriend for each entry in the friends array. After
 * that it copies the current and maximum friend counts and the server time from the headers.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// フレンド情報
	/// </summary>
	public class FriendInfoTask : BaseTask
	{
		public FriendInfoTask()
		{
			type = ApiType.Type.FriendInfo;
		}

		/// <summary>
		/// パラメータの設定.
		/// </summary>
		public void SetParameter()
		{
			FriendInfoTaskParam param = new FriendInfoTaskParam();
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

			// The loop below only adds entries, so friendList holds whatever Initialize leaves in
			// it, followed by this response's friends in server order.
			Data.FriendInfo.Initialize();

            // フレンドリスト
            JsonData friendsList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_FRIENDS];
			// An empty friends array adds nothing, but the counts and server time below are still
			// read.
			for (int cnt = 0; cnt < friendsList.Count; cnt++)
			{
				JsonData history = friendsList[cnt];
				UserFriend hrv = new UserFriend(history);
				Data.FriendInfo.data.friendList.Add(hrv);
			}

			// 現在のフレンド登録数
			Data.FriendInfo.data.friendCount = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_FRIEND_COUNT].ToInt();		// 現在のフレンド登録数
			Data.FriendInfo.data.friendMaxCount = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_FRIEND_MAX_COUNT].ToInt();	// フレンド登録数最大値

			// The server time comes from the headers node, not the data node, and is stored as an
			// int.
			Data.FriendInfo.servertime = ResponseData[ResponseNode.RESPONSE_DATA_DATA_HEADERS][ResponseNode.RESPONSE_DATA_SERVERTIME].ToInt();

			return errorCode;
		}

		/// <summary>
		/// サーバーに送信するパラメータ.
		/// </summary>
		public class FriendInfoTaskParam : BaseParam
		{
		}
	}
}
