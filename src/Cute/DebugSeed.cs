/*
 * Loads the _Debug scene additively once no ObbShifter clone remains, logging the main camera name
 * and load progress, then destroys its own object so the seed runs only once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace Cute
{
	public class DebugSeed : MonoBehaviour 
	{
		IEnumerator Start() 
		{
			Debug.Log ("DebugSeed started....\n");

			// 오브 관련 예외처리
			while (GameObject.Find("ObbShifter(Clone)") != null)
			{
				yield return 0;
			}
			GameObject lookTarget = GameObject.FindWithTag ("MainCamera");
			
			if(lookTarget) {
				Debug.Log ("DebugSeed main camera is " + lookTarget.name);
			}


			// Skips the load when a _Debug object already exists, so the scene is not added twice.
			if( GameObject.Find( "_Debug" ) == null ) 
			{
				// load the real level
				AsyncOperation async = SceneManager.LoadSceneAsync( "_Debug", LoadSceneMode.Additive);
				do {
					// wait for loader
					Debug.Log("_Debug load progress: "+async.progress + "isDone: " + async.isDone);
					yield return new WaitForEndOfFrame();
				} while(async.isDone == false);
				Debug.Log( "_Debug Loading complete" );
				Debug.Log("final progress: "+async.progress+"isDone: "+async.isDone);
			}

			Destroy (this.gameObject);

			yield break;
		}
	}
}
