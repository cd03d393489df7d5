/*
 * Waits until Toolbox.BootSystem exists, then switches to the title scene.
 */
using UnityEngine;
using System.Collections;

namespace Cute
{
	public class SplashController : MonoBehaviour {
	    #region Coroutine
	    private IEnumerator Start()
	    {
			while( Toolbox.BootSystem == null ) {
				yield return 0;
			}
	    	Toolbox.SceneManager.ChangeScene( SceneType.GameTitle );
	    }
	    #endregion // Coroutine
	}
}
