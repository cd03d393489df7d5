/*
 * Moves this device to the game account a transition code names (update type 4); the answer's headers
 * carry that account's ids, which the base Parse takes over.
 */
namespace Cute
{
	public class UpdateTransitionCodeTask : NetworkTask
	{
		private CuteNetworkDefine.ApiType apiType = CuteNetworkDefine.ApiType.UpdateTransitionCode;

		public override string Url
		{
			get { return string.Format("{0}{1}", CustomPreference.GetApplicationServerURL(), CuteNetworkDefine.ApiUrlList[apiType]); }
		}

		public void SetParameter(int updateType, string transitionCode)
		{
			UpdateTransitionCodeParams postParams = new UpdateTransitionCodeParams();
			postParams.update_type = updateType;
			postParams.transition_code = transitionCode;
			postParams.device_id = DeviceManager.GetDeviceUniqueIdentifier();
			this.Params = postParams;
		}

		private class UpdateTransitionCodeParams : PostParams
		{
			public int update_type;
			public string transition_code = string.Empty;
			public string device_id = string.Empty;
		}
	}
}
