/*
 * Shows each continuous-login reward in turn as a dialog, waiting for each one to close and
 * pausing 0.2 s after it. It is not a MonoBehaviour, so its coroutine runs on the LoginBonusUI
 * given to Initialize, and Initialize must come before Execute.
 */
namespace Wizard.UI.LoginBonus
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using Wizard.Scripts.Network.Data.TaskData.Arena;

	public class Continuous
	{
		private const float TIME_1 = 0.6f;
		private const float TIME_2 = 0.2f;

		private LoginBonusUI _mainScript;
		private bool _isEnd = false;

		private ContinuousData GetData()
		{
			return Data.Load.data._continuousLoginBonusData;
		}

		public void Initialize( LoginBonusUI mainScript )
		{
			_mainScript = mainScript;
		}

		public void Execute()
		{
			_mainScript.StartCoroutine( ExecuteInner() );
		}

		private IEnumerator ExecuteInner()
		{
			_isEnd = false;

			yield return new WaitForSeconds( TIME_1 );

			List<Wizard.Scripts.Network.Data.TaskData.Arena.Reward> rewardList = GetData().RewardList;
			int displayIndex = -1;

			// The pre-increment from -1 visits indices 0 through Count-1. An empty list skips
			// straight to the end.
			while ( ( ++displayIndex ) < rewardList.Count )
			{
				Wizard.Scripts.Network.Data.TaskData.Arena.Reward reward = rewardList[ displayIndex ];
				bool isClosedDialog = false;
				_mainScript.CreateRewardDialog( reward._name, reward, delegate()
				{
					isClosedDialog = true;
				} );

				while ( isClosedDialog == false )
				{
					yield return null; 
				}

				yield return new WaitForSeconds( TIME_2 );
			}

			// _isEnd becomes true only after the last dialog has closed.
			_isEnd = true;

			yield break;
		}

		public bool IsEnd()
		{
			return _isEnd;
		}
	}
}
