/*
 * A title-sequence step that offers to resume an interrupted battle. The choice is left in
 * UIManager.isBattleRecovery for the download and scene-switch steps that follow.
 */
using Wizard.Battle.Recovery;

namespace Wizard.Title
{
	public class BattleRecovery : ITitleProc
	{
		private bool _isFinished = false;

		public bool IsFinished
		{
			get { return _isFinished; }
		}

		public bool IsCanceled { get; private set; }

		public void Start()
		{
			// A network recovery file is honoured only when the loaded user data has
			// is_return_battle set, and otherwise it is deleted without asking. With no network
			// file, a single-play file alone leads to the dialog. With neither file, the step
			// finishes at once.
			if (RecoveryRecoerdManager.IsExistsNetworkRecoveryFile())
			{
				if (!Data.Load.data.is_return_battle)
				{
					UIManager.GetInstance().isBattleRecovery = false;
					_isFinished = true;
					
					RecoveryRecoerdManager.DeleteRecoveryFile();
					
					return;
				}
			}
			else if (!RecoveryRecoerdManager.IsExistsSingleRecoveryFile())
			{
				UIManager.GetInstance().isBattleRecovery = false;
				_isFinished = true;
				
				return;
			}
			
			var dialog = UIManager.GetInstance().CreateDialogClose(false);
			dialog.SetSize(DialogBase.Size.S);
			dialog.SetText(Data.SystemText.Get("Title_0019"), false);
			dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
			dialog.SetButtonText((Data.SystemText.Get("Title_0020")),
			                     Data.SystemText.Get("Title_0021"),
			                     null);
			
			dialog.onPushButton1 = Recovery;
			dialog.onPushButton2 = Cancel;
			
			// Closing the dialog without choosing cancels the step instead of finishing it, and
			// GameSetup then stops the whole startup sequence.
			dialog.onCloseWithoutSelect = () =>
			{
				IsCanceled = true;
			};
		}
		
		private void Recovery()
		{
			UIManager.GetInstance().isBattleRecovery = true;
			_isFinished = true;
		}
		
		private void Cancel()
		{
			UIManager.GetInstance().isBattleRecovery = false;
			// Declining deletes the recovery file, so the next launch does not offer the same
			// battle again.
			RecoveryRecoerdManager.DeleteRecoveryFile();
			_isFinished = true;
		}
	}
}
