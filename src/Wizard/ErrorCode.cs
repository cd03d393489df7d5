/*
 * Result codes a task's Parse compares against; the server answers 1 for success.
 */
namespace Wizard
{
	public static class ErrorCode
	{
		public const int OK = Cute.NetworkTask.RESULT_CODE_OK;
	}
}
