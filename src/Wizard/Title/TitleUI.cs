/*
 * The title view (Resources/UI/Title). It plays the title BGM and fades in; a tap on the screen runs the
 * GameSetup steps (sign-up and load, terms, name, downloads, masters... then the first view). A canceled
 * run leaves the title up and the next tap starts the remaining steps again. The data transfer button
 * opens the account transfer dialog before any setup has run.
 */
using Cute;
using UnityEngine;

namespace Wizard.Title
{
	public class TitleUI : UIBase
	{
		[SerializeField]
		private UIButton TapToStartButton;
		[SerializeField]
		private UIButton DataTransferButton;
		[SerializeField]
		private UILabel VersionLabel;
		[SerializeField]
		private UILabel ViewerIdLabel;

		private GameSetup m_gameSetup;

		public override void onFirstStart()
		{
			base.onFirstStart();

			m_gameSetup = new GameSetup(this);

			TapToStartButton.onClick.Add(new EventDelegate(OnClickTapToStart));
			DataTransferButton.onClick.Add(new EventDelegate(OnClickDataTransfer));
			VersionLabel.text = "Ver." + DeviceManager.GetAppVersionName();

			SoundMgr soundMgr = GameMgr.GetIns().GetSoundMgrIns();
			soundMgr.LoadBGM(Bgm.BGM_TYPE.TITLE, () =>
			{
				soundMgr.PlayBGM(Bgm.BGM_TYPE.TITLE);
			});
		}

		protected override void onOpen()
		{
			base.onOpen();

			UpdateViewerIdLabel();
			UIManager.GetInstance().CreatFadeOpen(null);
		}

		private void UpdateViewerIdLabel()
		{
			ViewerIdLabel.text = Certification.ViewerId > 0 ? "ID:" + Certification.ViewerId : string.Empty;
		}

		private void OnClickTapToStart()
		{
			if (m_gameSetup.IsRunning)
			{
				return;
			}
			StartCoroutine(RunSetup());
		}

		private System.Collections.IEnumerator RunSetup()
		{
			yield return StartCoroutine(m_gameSetup.StartSetup());
			UpdateViewerIdLabel();
		}

		private void OnClickDataTransfer()
		{
			if (m_gameSetup.IsRunning)
			{
				return;
			}
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			UIManager.GetInstance().creatAccount(AccountBase.DisplayType.TITLE, AccountBase.TransitionOriginalScreen.TITLE);
		}
	}
}
