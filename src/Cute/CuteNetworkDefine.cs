/*
 * Endpoints of the framework's own tasks (start check, language, account transfer, payment) under the
 * app server root, and the social account codes the server uses (1 Google, 2 iOS, 3 Facebook).
 */
using System.Collections.Generic;

namespace Cute
{
	public static class CuteNetworkDefine
	{
		public enum ApiType
		{
			GameStartCheck,
			GetLanguage,
			GetGameDataBySocialAccount,
			GetGameDataByTransitionCode,
			UpdateSocialAccount,
			UpdateTransitionCode,
			PublishTransitionCode,
			PaymentItemList,
			PaymentStart,
			PaymentFinish,
			PaymentCancel,
			PaymentSendLog,
			PaymentPCItemList,
			PaymentPCStart,
			PaymentPCFinish,
		}

		public static readonly Dictionary<ApiType, string> ApiUrlList = new Dictionary<ApiType, string>()
		{
			{ApiType.GameStartCheck, "check/game_start"},
			{ApiType.GetLanguage, "check/get_language"},
			{ApiType.GetGameDataBySocialAccount, "transition/get_game_data_by_social_account"},
			{ApiType.GetGameDataByTransitionCode, "transition/get_game_data_by_transition_code"},
			{ApiType.UpdateSocialAccount, "transition/update_social_account"},
			{ApiType.UpdateTransitionCode, "transition/update_transition_code"},
			{ApiType.PublishTransitionCode, "transition/publish_transition_code"},
			{ApiType.PaymentItemList, "payment/item_list"},
			{ApiType.PaymentStart, "payment/start"},
			{ApiType.PaymentFinish, "payment/finish"},
			{ApiType.PaymentCancel, "payment/cancel"},
			{ApiType.PaymentSendLog, "payment/send_log"},
			{ApiType.PaymentPCItemList, "payment_pc/item_list"},
			{ApiType.PaymentPCStart, "payment_pc/start"},
			{ApiType.PaymentPCFinish, "payment_pc/finish"},
		};

		/// <summary>
		/// Social accounts a game account can be linked to; the values are the server's social_account_type.
		/// </summary>
		public enum ACCOUNT_TYPE
		{
			NONE = 0,
			GOOGLE = 1,
			IOS = 2,
			FACEBOOK = 3,
		}

		public enum SERVICE_ID
		{
			SERVICE_ID_FACEBOOK = 3,
		}
	}
}
