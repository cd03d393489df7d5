/*
 * Runs once on start: it fades the screen closed, switches the UI to the title view with a simple
 * change, and then destroys its own object.
 */
using Cute;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TitleController : MonoBehaviour {
	private void Start() {
		StartCoroutine(WaitForDownLoad());
	}

	IEnumerator WaitForDownLoad() {
		UIManager.GetInstance().CreatFadeClose(null);
		var param = new UIManager.ChangeViewSceneParam();
		param.IsSimpleChange = true;
		UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Title, param);
		Destroy(gameObject);
		yield break;
	}
}
