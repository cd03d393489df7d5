/*
 * Loads the mail present box one page at a time into Data.MailTop.data. SetParameter starts from
 * page 1 and flags the stored lists for reset, while SetParameterToNextPage asks for the page
 * after the last one read. Parse commits the requested page as read only on an OK reply, clears
 * the lists when flagged, and appends the page's presents and history. MailReadTask calls
 * SetToFirstPage on the shared instance after it rebuilds the data itself.
 */
using System;
using System.Collections.Generic;
using LitJson;
using MainGame;
using UnityEngine;

namespace Wizard
{
	/// <summary>
	/// メール情報
	/// </summary>
	public class MailTopTask : BaseTask
	{
		/// <summary>
		/// Page number of the pending request. It is copied into LastPageRead only when Parse sees
		/// an OK reply.
		/// </summary>
		private int? _pageRequested;
		/// <summary>
		/// Set by SetParameter and cleared by Parse after it discards the old lists, so only a
		/// first-page load replaces data and later pages append.
		/// </summary>
		private bool _resetData;

		/// <summary>
		/// Null until the first OK parse or a call to SetToFirstPage.
		/// </summary>
		public int? LastPageRead { get; private set; }
		/// <summary>
		/// ServerTime and RequestTime are set together in each OK parse. They hold the header
		/// server time and Unity's realtimeSinceStartup cut down to whole seconds, for example 12.9
		/// becomes 12.
		/// </summary>
		public long ServerTime { get; private set; }
		public long RequestTime { get; private set; }

		public MailTopTask() 
		{
			type = ApiType.Type.MailTop;
			LastPageRead = null;
		}

		/// <summary>
		/// Sets both page values to 1 without building Params or setting _resetData. MailReadTask
		/// uses it after replacing Data.MailTop.data directly.
		/// </summary>
		public void SetToFirstPage()
		{
			_pageRequested = 1;
			LastPageRead = 1;
		}
		
		/// <summary>
		///  プレゼントボックスのパラメータの設定、初回
		/// </summary>
		public void SetParameter()
		{
			_pageRequested = 1;
			_resetData = true;
			MailTopTaskParam param = new MailTopTaskParam();
			param.page = _pageRequested.Value;
			Params = param;
		}

		/// <summary>
		///  プレゼントボックスのパラメータの設定、二回目以降
		/// </summary>		
		public void SetParameterToNextPage()
		{
			// For example, LastPageRead 2 requests page 3. With no page read yet, it falls back to
			// SetParameter, which resets to page 1 and flags the data for reset.
			if (LastPageRead != null)
			{
				_pageRequested = LastPageRead.Value + 1;
				MailTopTaskParam param = new MailTopTaskParam();
				param.page = _pageRequested.Value;
				Params = param;
			}
			else
			{
				SetParameter();
			}
		}

		/// <summary>
		/// 正常応答による返却されたデータをパースする.
		/// </summary>
		protected override int Parse()
		{
			int errorCode = base.Parse();
			if (errorCode != ErrorCode.OK)
				return errorCode;

			// Because this runs only after an OK code, a failed request leaves LastPageRead as it
			// was, so calling SetParameterToNextPage again asks for the same page.
			LastPageRead = _pageRequested;

			if (_resetData)
			{
				Data.MailTop.data = new MailDataDetail();
				Data.MailTop.data.mail_data_list = new List<MailData>();
				Data.MailTop.data.mail_history_list = new List<MailData>();
				_resetData = false;
			}

			ServerTime = ResponseData[ResponseNode.RESPONSE_DATA_DATA_HEADERS][ResponseNode.RESPONSE_DATA_SERVERTIME].ToLong();
			// Cast to long, so the fraction of a second is dropped.
			RequestTime = (long)Time.realtimeSinceStartup;

			// プレゼント
			JsonData presentList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_PRESENT_LIST];
			// Presents are appended, so after pages 1 and 2 the list holds page 1's entries
			// followed by page 2's.
			for(int cnt =0;cnt < presentList.Count;cnt++)
			{
				JsonData present = presentList[cnt];
				MailData mailData = new MailData();
				mailData.mail_id = (int)present[ResponseNode.RESPONSE_DATA_PRESENT_ID];
				mailData.message = (string)present[ResponseNode.RESPONSE_DATA_MESSAGE];
				mailData.reward_type = (int)present[ResponseNode.RESPONSE_DATA_REWARD_TYPE];
				mailData.reward_id = (int)present[ResponseNode.RESPONSE_DATA_REWARD_DETAIL_ID];
				mailData.reward_count = present[ResponseNode.RESPONSE_DATA_REWARD_COUNT].ToInt();
				if (mailData.reward_type == RewardType.Type.ITEM)
				{
					mailData.item_type = (int) present[ResponseNode.RESPONSE_DATA_ITEM_TYPE];
				}

				mailData.create_time = ConvertTime.ToLocal(DateTime.Parse((string)present[ResponseNode.RESPONSE_DATA_CREATE_TIME]), ConvertTime.FORMAT.TIME_DATE_LONG);
				mailData.limit_type = (int)present["present_limit_type"];
				mailData.reward_limit_time = present[ResponseNode.RESPONSE_DATA_REWARD_LIMIT_TIME].ToLong();	// 有効受取期限
				
				Data.MailTop.data.mail_data_list.Add(mailData);
			}

			// プレゼント履歴
			JsonData presentHistoryList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_PRESENT_HISTORY_LIST];
			// History entries are appended in the same way but skip limit_type and
			// reward_limit_time.
			for(int cnt =0;cnt < presentHistoryList.Count;cnt++)
			{
				JsonData present = presentHistoryList[cnt];
				MailData mailData = new MailData();
				mailData.mail_id = (int) present[ResponseNode.RESPONSE_DATA_PRESENT_ID];
				mailData.message = (string) present[ResponseNode.RESPONSE_DATA_MESSAGE];
				mailData.reward_type = (int) present[ResponseNode.RESPONSE_DATA_REWARD_TYPE];
				mailData.reward_id = (int) present[ResponseNode.RESPONSE_DATA_REWARD_DETAIL_ID];
				mailData.reward_count = present[ResponseNode.RESPONSE_DATA_REWARD_COUNT].ToInt();
				if (mailData.reward_type == RewardType.Type.ITEM)
				{
					mailData.item_type = (int) present[ResponseNode.RESPONSE_DATA_ITEM_TYPE];
				}

				mailData.create_time = ConvertTime.ToLocal(DateTime.Parse((string) present[ResponseNode.RESPONSE_DATA_CREATE_TIME]), ConvertTime.FORMAT.TIME_DATE_LONG);
				
				Data.MailTop.data.mail_history_list.Add(mailData);
			}

			return errorCode;
		}

		/// <summary>
		/// サーバーに送信するパラメータ.
		/// </summary>
		public class MailTopTaskParam : BaseParam
		{
			public int page;
		}
	}
}
