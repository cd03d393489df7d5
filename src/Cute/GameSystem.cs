/*
 * Keeps an app-lifetime object across scene loads and, on start, polls each frame while
 * Toolbox.BootSystem and Toolbox.BootNetwork are both unset.
 */
using UnityEngine;
using System.Collections;

namespace Cute
{
	/// <summary>
	/// 앱 시작 로직
	/// </summary>
	public class GameSystem : MonoBehaviour 
	{
		private void Awake () 
		{
			DontDestroyOnLoad(gameObject);
		}

		IEnumerator Start ()	
		{
			while(Toolbox.BootSystem == null && Toolbox.BootNetwork == null) {
				yield return 0;
			}
		}

		void OnDestroy() {
			Debug.Log("GameSystem OnDestroy");
		}
	}
}
