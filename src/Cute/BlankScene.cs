/*
 * Runs one scene change. It stays alive through the load, waits for Toolbox.SceneManager, unloads
 * all assets (unless asked to keep them) and unused resources, and loads the next scene asynchronously. It then hands the
 * requested state to the new scene's state machine and destroys itself. Each yield return
 * StartCoroutine waits for the inner coroutine to finish, so the steps run strictly in order.
 */
using System.Collections;
using UnityEngine;

namespace Cute
{
	/// <summary>
	/// シーン遷移時に挟む真っ黒なシーン。
	/// </summary>
	public class BlankScene : MonoBehaviour {
		/// <summary>
		/// Start this instance.
		/// </summary>
		private IEnumerator Start () {
			// Without this, the scene load this object starts would destroy it, and SetState would
			// never run.
			DontDestroyOnLoad(this.gameObject);
			
			// wait until the Toolbox is created.
			while (Toolbox.SceneManager == null) { yield return 0; }
			
			// Clear the previous scene's data before the loading.
			yield return StartCoroutine(
				ClearResource(Toolbox.SceneManager.SceneChangeParameter.KeepAssets)
			    );
			
			// Start the level.
			yield return StartCoroutine(
				LoadLevel(Toolbox.SceneManager.SceneChangeParameter.NextScene)
			    );
			
			//Statemachine Reset
			SetState(Toolbox.SceneManager.SceneChangeParameter.NextState);
			
			// The object is removed only after the new scene has loaded and the state has been
			// set.
			Destroy(gameObject);
		}
		
		/// <summary>
		/// Clear the previous scene's data before the loading.
		/// </summary>
		/// <returns>The resource.</returns>
		private IEnumerator ClearResource(bool keep_assets) {
			// unload assets.
			if (!keep_assets) {
				Toolbox.AssetManager.UnloadAssetAll();
			}
			
			// unload unused assets.
			yield return Resources.UnloadUnusedAssets();
			
			// garbage collect softmanuall.
			System.GC.Collect();
		}
		
		/// <summary>
		/// Loads the level.
		/// </summary>
		/// <returns>The level.</returns>
		/// <param name="scene"></param>
		private IEnumerator LoadLevel(SceneType scene) {
			// Asynchronous loads the scene file.
			AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene.ToString());
			
			// Yielding 0 waits one frame per check until the scene has fully loaded.
			while (!async.isDone) { yield return 0; }
		}
		
		/// <summary>
		/// Sets the state.
		/// </summary>
		/// <param name="state"></param>
		private void SetState(string state)
		{
			//Statemachine Reset
			if(string.IsNullOrEmpty(state))
			{
				// With an empty state, the new scene's state machine keeps its own starting state.
				return;
			}
			
			//オブジェクトがなかったら何もしねぇ
			GameObject stateMachine = GameObject.Find("StateMachine");
			if(stateMachine == null)
			{
				return;
			}
			
			SceneState sceneState = stateMachine.GetComponent<SceneState>();
			// If this runs before the component's Start, the change is kept, because Start only
			// fills an empty step.
			sceneState.ChangeState(state);
		}
	}
}
