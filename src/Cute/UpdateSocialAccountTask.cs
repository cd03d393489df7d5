/*
 * Links (type 1), unlinks (2) or moves this device to (3) the game account of a social account; a link
 * reports the missions and achievements it reached in AchievedInfo.
 */
using LitJson;

namespace Cute
{
	/// <summary>
	/// Sends a social-account update. SetParameter builds the post parameters, adding this device's
	/// id, and stores them as the request's Params. After the base parse, Parse reads the
	/// response's achieved_info into AchievedInfo, but only when the result code is 1 and the data
	/// holds that key. Url joins the application server address with the API path for this task's
	/// type.
	/// </summary>
	public class UpdateSocialAccountTask : NetworkTask
	{
		private CuteNetworkDefine.ApiType apiType = CuteNetworkDefine.ApiType.UpdateSocialAccount;

		public AchievedInfo AchievedInfo { get; private set; }

		public override string Url
		{
			get { return string.Format("{0}{1}", CustomPreference.GetApplicationServerURL(), CuteNetworkDefine.ApiUrlList[apiType]); }
		}

		public UpdateSocialAccountTask()
		{
			// AchievedInfo starts empty, so callers can read it even when a response carries no
			// achieved_info.
			AchievedInfo = new AchievedInfo();
		}

		public void SetParameter(int updateType, string socialAccountId, int socialAccountType)
		{
			UpdateSocialAccountParams postParams = new UpdateSocialAccountParams();
			postParams.update_type = updateType;
			postParams.social_account_id = socialAccountId;
			postParams.social_account_type = socialAccountType;
			postParams.device_id = DeviceManager.GetDeviceUniqueIdentifier();
			this.Params = postParams;
		}

		protected override int Parse()
		{
			int resultCode = base.Parse();
			// IsObject is checked first, so Keys is only looked at on an object.
			if (resultCode == 1 && ResponseData["data"].IsObject && ResponseData["data"].Keys.Contains("achieved_info"))
			{
				AchievedInfo.Read(ResponseData["data"]["achieved_info"]);
			}
			return resultCode;
		}

		private class UpdateSocialAccountParams : PostParams
		{
			public int update_type;
			public string social_account_id = string.Empty;
			public int social_account_type;
			public string device_id = string.Empty;
		}
	}
}
