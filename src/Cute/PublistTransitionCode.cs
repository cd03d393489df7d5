/*
 * Issues this account's transition code and has the server mail it to the address given.
 */
namespace Cute
{
	public class PublistTransitionCode : NetworkTask
	{
		private CuteNetworkDefine.ApiType apiType = CuteNetworkDefine.ApiType.PublishTransitionCode;

		public override string Url
		{
			get { return string.Format("{0}{1}", CustomPreference.GetApplicationServerURL(), CuteNetworkDefine.ApiUrlList[apiType]); }
		}

		public void SetParameter(string mailAddress)
		{
			PublishParams postParams = new PublishParams();
			postParams.mail_address = mailAddress;
			this.Params = postParams;
		}

		private class PublishParams : PostParams
		{
			public string mail_address = string.Empty;
		}
	}
}
