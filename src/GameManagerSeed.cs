/*
 * When no GameObject named "GameMgr" exists, this loads the GameMgr scene additively. Unity runs
 * Start as a coroutine here, and it checks load progress at the end of each frame until loading is
 * done. The seed object then destroys itself, whether or not a load was needed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManagerSeed : MonoBehaviour
{
    private IEnumerator Start()
    {
        if (GameObject.Find("GameMgr") == null)
        {
            AsyncOperation async = SceneManager.LoadSceneAsync("GameMgr", LoadSceneMode.Additive);

            // シーンを開き終わるまで待つ
            do
            {
                Debug.Log("GameMgr load progress: " + async.progress + " isDone: " + async.isDone, null);
                yield return new WaitForEndOfFrame();
            } while (!async.isDone);

            Debug.Log("GameMgr Loading complete", null);
            Debug.Log("final progress: " + async.progress + "isDone: " + async.isDone, null);
        }
        Destroy(gameObject);
    }
}
