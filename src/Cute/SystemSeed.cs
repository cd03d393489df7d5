/*
 * Loads the _System scene additively unless an object named _System already exists, logging
 * progress each frame until loading is done. It destroys itself in either case, so only one
 * _System is ever added.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Cute
{
	public class SystemSeed : MonoBehaviour {
		#region Coroutine
		private IEnumerator Start()
		{
			if( GameObject.Find( "_System" ) == null ) {
				AsyncOperation loading = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync( "_System", UnityEngine.SceneManagement.LoadSceneMode.Additive );
				do {
					Debug.Log( "_System load progress: " + loading.progress + "isDone: " + loading.isDone );
					yield return new WaitForEndOfFrame();
				} while( !loading.isDone );
				Debug.Log( "_System Loading complete" );
				Debug.Log( "final progress: " + loading.progress + "isDone: " + loading.isDone );
			}
			UnityEngine.Object.Destroy( gameObject );
		}
		#endregion // Coroutine
	}
}
