/*
 * The first title step: signs the device up when no account is saved yet (no viewer id), then loads the
 * user's data (load/index) into Data.Load. Network failures are left to the retry/return-to-title popup,
 * so the step goes on when a retry succeeds; an error result code cancels the run. A finished step is
 * skipped by later runs.
 */
using Cute;
using UnityEngine;

namespace Wizard.Title
{
	public class UserInfoRequest : ITitleProc
	{
		private MonoBehaviour m_coroutineObj;

		public UserInfoRequest(MonoBehaviour coroutineObj)
		{
			m_coroutineObj = coroutineObj;
		}

		public bool IsFinished { get; private set; }
		public bool IsCanceled { get; private set; }

		public void Start()
		{
			IsCanceled = false;

			if (Certification.ViewerId <= 0)
			{
				var task = new SignUpTask();
				task.SetParameter();
				m_coroutineObj.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, OnSignUp, BaseTask.OnRequestFailed, OnErrorCode));
			}
			else
			{
				RequestLoad();
			}
		}

		private void OnSignUp(NetworkTask.ResultCode code)
		{
			RequestLoad();
		}

		private void RequestLoad()
		{
			var task = new LoadTask();
			task.SetParameter();
			m_coroutineObj.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, OnLoad, BaseTask.OnRequestFailed, OnErrorCode));
		}

		private void OnLoad(NetworkTask.ResultCode code)
		{
			IsFinished = true;
		}

		private void OnErrorCode(int code)
		{
			BaseTask.OnFailedErrorCode(code);
			IsCanceled = true;
		}
	}
}
