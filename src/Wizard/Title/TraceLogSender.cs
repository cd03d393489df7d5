/*
 * Sends the trace log a previous session left (TaskManager.SendTraceLog); the step finishes when the
 * send ends, whether it succeeded or not, and at once when there is no log.
 */
namespace Wizard.Title
{
	public class TraceLogSender : ITitleProc
	{
		public bool IsFinished { get; private set; }
		public bool IsCanceled { get { return false; } }

		public void Start()
		{
			TaskManager.GetInstance().SendTraceLog(() =>
			{
				IsFinished = true;
			});
		}
	}
}
