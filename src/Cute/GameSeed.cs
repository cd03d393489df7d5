/*
 * Does for the _Game scene what the debug seed does for _Debug: it waits while an ObbShifter clone
 * exists, loads _Game additively unless an object of that name is present, then destroys itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace Cute
{
	public class GameSeed : MonoBehaviour 
	{
		 IEnumerator Start() 
		 {
		 	Debug.Log ("GameSeed started....\n");

			// 오브 관련 예외처리
			while (GameObject.Find("ObbShifter(Clone)") != null)
			{
				yield return 0;
			}
			GameObject lookTarget = GameObject.FindWithTag ("MainCamera");
			
			if(lookTarget) {
				Debug.Log ("GameSeef main camera is " + lookTarget.name);
			}


			if( GameObject.Find( "_Game" ) == null ) 
			{
				// load the real level
				AsyncOperation async = SceneManager.LoadSceneAsync( "_Game", LoadSceneMode.Additive );
				// Polls at each frame end until the load reports isDone, logging progress on every
				// pass.
				do {
					// wait for loader
					Debug.Log("_Game load progress: "+async.progress + " isDone: " + async.isDone);
					yield return new WaitForEndOfFrame();
				} while(async.isDone == false);
				Debug.Log( "_Game Loading complete" );
				Debug.Log("final progress: "+async.progress+"isDone: "+async.isDone);
			}

			Destroy (this.gameObject);
		}
	}
}
