/*
 * Asks a user who has no name yet (a new account) for one in the input dialog and sends it with
 * NameUpdateTask; an empty name or one the server refuses opens the dialog again. Closing the dialog
 * without deciding cancels the run. A user who already has a name skips the step.
 */
using Cute;
using UnityEngine;

namespace Wizard.Title
{
	public class UserNameInput : ITitleProc
	{
		private MonoBehaviour m_coroutineObj;
		private string m_userName;

		public UserNameInput(MonoBehaviour coroutineObj)
		{
			m_coroutineObj = coroutineObj;
		}

		public bool IsFinished { get; private set; }
		public bool IsCanceled { get; private set; }

		public void Start()
		{
			if (!string.IsNullOrEmpty(Data.Load.data.user_info.name))
			{
				IsFinished = true;
				return;
			}
			OpenInputDialog();
		}

		private void OpenInputDialog()
		{
			var systemText = Data.SystemText;
			DialogBase dialog = UIManager.GetInstance().CreateInputDialogClose(UIManager.CHARALIMIT_INPUT_USERNAME, UIManager.CHARALIMIT_FIX_USERNAME, UIManager.KEYBOARD_USERNAME);
			dialog.SetTitleLabel(systemText.Get("Title_0001"));
			var labels = dialog.InputAreaObjs.labels;
			labels[(int)InputDialog.LABELS.INPUT].text = string.Empty;
			labels[(int)InputDialog.LABELS.EMBLEM_NAME].text = systemText.Get("Title_0002");
			labels[(int)InputDialog.LABELS.EMBLEM_INFO].text = systemText.Get("Title_0024", UIManager.CHARALIMIT_FIX_USERNAME.ToString());
			UIInput input = dialog.InputAreaObjs.GetComponentInChildren<UIInput>(true);

			dialog.onPushButton1 = () =>
			{
				m_userName = (input != null ? input.value : labels[(int)InputDialog.LABELS.INPUT].text).Trim();
				if (string.IsNullOrEmpty(m_userName))
				{
					OpenInputDialog();
					return;
				}
				var task = new NameUpdateTask();
				task.SetParameter(m_userName);
				m_coroutineObj.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, OnNameUpdated, BaseTask.OnRequestFailed, OnNameRefused));
			};
			dialog.onCloseWithoutSelect = () =>
			{
				IsCanceled = true;
			};
		}

		private void OnNameUpdated(NetworkTask.ResultCode code)
		{
			Data.Load.data.user_info.name = m_userName;
			PlayerStaticData.UserName = m_userName;
			IsFinished = true;
		}

		private void OnNameRefused(int code)
		{
			OpenInputDialog();
		}
	}
}
