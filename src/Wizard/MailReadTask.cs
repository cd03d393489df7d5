/*
 * Reads or deletes mail presents named by present_id_array, with the action chosen by the state
 * value. It then rebuilds the mail box from the reply. Parse replaces the read result and resets
 * the shared MailTopTask to page 1. It also rebuilds Data.MailTop.data from the returned present
 * and history lists, so the mailbox shows the server's state after the action and not the pages
 * loaded earlier. Crystal, red ether and rupy counts in Data.Load.data are overwritten as well.
 */
using System;
using System.Collections.Generic;
using LitJson;
using MainGame;
using UnityEngine;

namespace Wizard
{
	/// <summary>
	/// メール詳細・削除タスク
	/// </summary>
	public class MailReadTask : BaseTask
	{
		/// <summary>
		/// Named state values. SetParameter copies whatever state it receives into the request
		/// without checking it against these.
		/// </summary>
		public const int MAIL_READ = 1;
		public const int MAIL_DELETE = 3;
		
		public MailReadTask(int state)
		{
			type = ApiType.Type.MailRead;
		}

		/// <summary>
		/// パラメータの設定.
		/// </summary>
		public void SetParameter(string[] present_id_array, int state)
		{
			MailReadTaskParam param = new MailReadTaskParam();
			param.present_id_array = present_id_array;
			param.state = state;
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

			// The read result is replaced on each OK reply, so the reward list holds only this
			// request's rewards.
			Data.ReadMail.data = new ReadMailDetail();
			Data.ReadMail.data.total_recieve_count_list = new List<ReceivedReward>();

			// データ一括削除のため、インスタンスを作り直す(MailTop情報)
			GameMgr.GetIns().GetMailTopTask().SetToFirstPage();
			// Together with SetToFirstPage on the shared MailTopTask just above, this throws away
			// the pages loaded so far and refills them from this reply. Because LastPageRead
			// becomes 1, a later SetParameterToNextPage asks for page 2.
			Data.MailTop.data = new MailDataDetail();
			Data.MailTop.data.mail_data_list = new List<MailData>();
			Data.MailTop.data.mail_history_list = new List<MailData>();

			// 報酬受け取り結果
			JsonData result_total_receive_count_list = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_TOTAL_RECEIVE_COUNT_LIST];
			// One ReceivedReward per entry, in server order. An empty list means nothing was
			// received.
			for (int cnt = 0; cnt < result_total_receive_count_list.Count; cnt++)
			{
				JsonData history = result_total_receive_count_list[cnt];
				ReceivedReward hrv = new ReceivedReward(history);
				Data.ReadMail.data.total_recieve_count_list.Add(hrv);
			}

			// くりすたるの数のデータを更新（報酬でくりすたるがあった場合の対応のため）
			JsonData crystal_count = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_CRYSTAL_COUNT];
			// Only these three counts are overwritten, and Data.Load.data must already exist from
			// a prior load or this line throws.
			Data.Load.data.user_crystal_count.total_crystal = crystal_count[ResponseNode.RESPONSE_DATA_TOTAL_CRYSTAL].ToInt();
			Data.Load.data.user_crystal_count.red_ether = crystal_count[ResponseNode.RESPONSE_DATA_RED_ETHER].ToInt();
			Data.Load.data.user_crystal_count.rupy = crystal_count[ResponseNode.RESPONSE_DATA_RUPY].ToInt();

			// 未受け取りのプレゼントがあるか
			Data.ReadMail.data.is_unreceived_present = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_IS_UNRECEIVED_PRESENT].ToBoolean();

			// プレゼント
			JsonData presentList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_PRESENT_LIST];
			// Present entries are decoded field for field the same way as in MailTopTask.Parse, so
			// a change to the mail format must be made in both places.
			for (int cnt = 0; cnt < presentList.Count; cnt++)
			{
				JsonData present = presentList[cnt];
				MailData mailData = new MailData();
				mailData.mail_id = (int) present[ResponseNode.RESPONSE_DATA_PRESENT_ID];
				mailData.message = (string) present[ResponseNode.RESPONSE_DATA_MESSAGE];
				mailData.reward_type = (int) present[ResponseNode.RESPONSE_DATA_REWARD_TYPE];
				mailData.reward_id = (int) present[ResponseNode.RESPONSE_DATA_REWARD_DETAIL_ID];
				mailData.reward_count = present[ResponseNode.RESPONSE_DATA_REWARD_COUNT].ToInt();
				// item_type is read only for ITEM rewards. For other types it keeps the MailData
				// default.
				if (mailData.reward_type == RewardType.Type.ITEM)
				{
					mailData.item_type = (int) present[ResponseNode.RESPONSE_DATA_ITEM_TYPE];
				}

				// create_time is parsed with DateTime.Parse, so an unparseable string throws
				// FormatException. The parsed value is then passed to ConvertTime.ToLocal with the
				// long date format.
				mailData.create_time = ConvertTime.ToLocal(DateTime.Parse((string) present[ResponseNode.RESPONSE_DATA_CREATE_TIME]), ConvertTime.FORMAT.TIME_DATE_LONG);
				mailData.limit_type = (int) present["present_limit_type"];
				mailData.reward_limit_time = present[ResponseNode.RESPONSE_DATA_REWARD_LIMIT_TIME].ToLong();	// 有効受取期限

				Data.MailTop.data.mail_data_list.Add(mailData);
			}

			// プレゼント履歴
			JsonData presentHistoryList = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_PRESENT_HISTORY_LIST];
			// History entries skip limit_type and reward_limit_time, which are read only for
			// active presents.
			for (int cnt = 0; cnt < presentHistoryList.Count; cnt++)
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
		public class MailReadTaskParam : BaseParam
		{
			public string[] present_id_array;
			public int state;
		}
	}
}
