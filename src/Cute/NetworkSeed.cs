/*
 * Adds the _Network scene additively unless a _Network object already exists, waits for the load
 * at each frame end, then destroys itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace Cute
{
	public class NetworkSeed : MonoBehaviour 
	{
		/// <summary>
		/// Static, so the running load is shared by all NetworkSeed instances.
		/// </summary>
		static AsyncOperation async;

		 IEnumerator Start() 
		 {
		 	if( GameObject.Find( "_Network" ) == null ) {
				// load the real level
				async = SceneManager.LoadSceneAsync( "_Network", LoadSceneMode.Additive );
				do {
					// wait for loader
					Debug.Log("NetworkSeed load progress: "+async.progress + "isDone: " + async.isDone);
					yield return new WaitForEndOfFrame();
				} while(async.isDone == false);
				Debug.Log( "_Network Loading complete" );
				Debug.Log("final progress: "+async.progress+"isDone: "+async.isDone);
			}

			Destroy (this.gameObject);
		}
	}
}
