/*
 * Creates the account for this device (the udid in the headers). ApiType.ApiList has no path for
 * ApiType.Type.SignUp, so the task names its own under the app server root. The reply's viewer id and
 * short udid are kept by Certification.
 */
using Cute;
using LitJson;

namespace Wizard
{
	public class SignUpTask : BaseTask
	{
		private const string SIGN_UP_PATH = "tool/signup";

		public SignUpTask()
		{
			type = ApiType.Type.SignUp;
		}

		public override string Url
		{
			get { return CustomPreference.GetApplicationServerURL() + SIGN_UP_PATH; }
		}

		public void SetParameter()
		{
			Params = new SignUpTaskParam();
		}

		protected override int Parse()
		{
			int errorCode = base.Parse();
			if (errorCode != ErrorCode.OK)
			{
				return errorCode;
			}
			Certification.UpdateFromHeader(ResponseData[ResponseNode.RESPONSE_DATA_DATA]);
			return errorCode;
		}

		public class SignUpTaskParam : BaseParam
		{
		}
	}
}
