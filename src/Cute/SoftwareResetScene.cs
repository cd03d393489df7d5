/*
 * Performs a soft reset: it clears the asset bundle cache, destroys the root objects named
 * _Network and _System, clears Toolbox, unloads unused assets, forces a garbage collection, clears
 * the reset flag and reloads the _Boot scene.
 */
using UnityEngine;
using System;

namespace Cute
{
	public class SoftwareResetScene : MonoBehaviour {
		
		// Use this for initialization
		void Start () {
			if( Toolbox.AssetManager != null ) {
				Toolbox.AssetManager.ClearAssetCacheAssetBundle();
			}		
			
			GameObject obj = null;		
			obj = GameObject.Find( "_Network" );		
			if( obj != null ) {
				UnityEngine.Object.Destroy( obj );
			}
			
			obj = GameObject.Find( "_System" );			
			if( obj != null ) {			
				UnityEngine.Object.Destroy( obj  );		
			}

			Toolbox.Clear();

			Resources.UnloadUnusedAssets();		
			GC.Collect();		
			SoftwareResetBase.isSoftwareReset = false;

			UnityEngine.SceneManagement.SceneManager.LoadScene( "_Boot" );
		}//void Start
		
	}//class SoftwareResetScene
}
