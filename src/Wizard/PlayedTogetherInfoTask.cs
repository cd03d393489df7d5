/*
 * Fetches the history of players the user has played with into Data.PlayedTogetherInfo. Parse
 * calls Initialize on the store, then adds one PlayedTogetherHistory for each entry in the
 * histories array, in server order.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// 一緒にプレイした情報
	/// </summary>
	public class PlayedTogetherInfoTask : BaseTask
	{
		public PlayedTogetherInfoTask()
		{
			type = ApiType.Type.PlayedTogetherInfo;
		}

		/// <summary>
		/// パラメータの設定.
		/// </summary>
		public void SetParameter()
		{
			PlayedTogetherInfoTaskParam param = new PlayedTogetherInfoTaskParam();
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

			// This runs before the loop. The loop only adds entries, so historyList holds whatever
			// Initialize leaves in it, followed by this response's entries.
			Data.PlayedTogetherInfo.Initialize();

			JsonData historyList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_HISTORIES];
			// An empty histories array adds nothing, leaving the list as Initialize left it.
			for (int cnt = 0; cnt < historyList.Count; cnt++)
			{
				JsonData history = historyList[cnt];
				PlayedTogetherHistory hrv = new PlayedTogetherHistory(history);
				Data.PlayedTogetherInfo.data.historyList.Add(hrv);
			}

			return errorCode;
		}

		/// <summary>
		/// サーバーに送信するパラメータ.
		/// </summary>
		public class PlayedTogetherInfoTaskParam : BaseParam
		{
		}
	}
}
