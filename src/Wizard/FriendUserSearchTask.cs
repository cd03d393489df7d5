/*
 * Looks up one user by viewer id and stores the match, if any, in Data.SearchUserInfo. Parse
 * resets the store first, then fills the user only when the reply holds a non-empty user_info
 * object.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// フレンド - ユーザー検索
	/// </summary>
	public class FriendUserSearchTask : BaseTask
	{
		public FriendUserSearchTask()
		{
			type = ApiType.Type.FriendUserSearch;
		}

		/// <summary>
		/// パラメータの設定.
		/// /// </summary>
		public void SetParameter(int search_viewer_id)
		{
			FriendUserSearchTaskParam param = new FriendUserSearchTaskParam();
			param.search_viewer_id = search_viewer_id;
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

			Data.SearchUserInfo.Initizalize();
			JsonData result;
			result = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_INFO];

			// ユーザー
			if(result.Count > 0)
			{
				// A UserFriend is built only when user_info has at least one member. An empty
				// object leaves user as Initizalize set it.
				Data.SearchUserInfo.data.user = new UserFriend(result);
			}

			return errorCode;
		}

		/// <summary>
		/// サーバーに送信するパラメータ.
		/// </summary>
		public class FriendUserSearchTaskParam : BaseParam
		{
			public int search_viewer_id;
		}
	}
}
