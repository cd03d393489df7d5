/*
 * A recording or live stream still running when the title comes up (after a return to title) is paused
 * while the account and terms screens show, with the notice dialog; the step finishes when the notice is
 * closed, or at once when nothing is being recorded or streamed.
 */
namespace Wizard.Title
{
	public class VideoHostingTitleProc : ITitleProc
	{
		public bool IsFinished { get; private set; }
		public bool IsCanceled { get { return false; } }

		public void Start()
		{
			if (!VideoHostingUtil.GetRecordModeEnable() && !VideoHostingUtil.GetPublishModeEnable())
			{
				IsFinished = true;
				return;
			}

			VideoHostingUtil.CheckAndCreateHUD(VideoHostingUtil.HUDScene.Title);

			var manager = VideoHostingManager.instance;
			if (manager.IsPublising() && !manager.IsPublishingPause())
			{
				VideoHostingUtil.AutoPauseVideoHosting();
				VideoHostingUtil.CreateDialogPrivacyAutoPausePublishingTitle(Finish);
			}
			else if (manager.IsRecording() && !manager.IsRecordingPause())
			{
				VideoHostingUtil.AutoPauseVideoHosting();
				VideoHostingUtil.CreateDialogPrivacyAutoPauseRecordingTitle(Finish);
			}
			else
			{
				IsFinished = true;
			}
		}

		private void Finish()
		{
			IsFinished = true;
		}
	}
}
