/*
 * Values shared by the app-server API callers: the result code of a successful call.
 */
namespace Wizard
{
	public static class ApiUtil
	{
		public const int API_RESULT_CODE_OK = Cute.NetworkTask.RESULT_CODE_OK;
	}
}
