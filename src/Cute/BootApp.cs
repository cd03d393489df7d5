/*
 * Boot coroutine that waits for the Toolbox systems and then waits another half second. It then
 * shows the OBB camera and shifter prefabs until the shifter object is gone, removes them, and
 * moves on to the debug-selected scene or the splash scene.
 */
using System.Collections;
using UnityEngine;

namespace Cute
{
	public class BootApp : MonoBehaviour
	{
		/// <summary>
		/// ブートする際に使用する指定シーン（デバッグメニュー用）.
		/// </summary>
		public static string BootScene;

		// Use this for initialization
		IEnumerator Start()
		{
			// ToolBoxの生成を待つ
			while (Toolbox.BootSystem == null) {
				yield return 0;
			}
			// SaveDataManagerとQualityManagerの生成を待つ
			while (Toolbox.SavedataManager == null || Toolbox.QualityManager == null) {
				yield return 0;
			}

			//ObbDownloadUI無しで起動してくるシーンがあったらassetbundleファイルが見つからないクラッシュが起きるので
			//0.5秒立ってから始める
			yield return new WaitForSeconds(0.5f);

			//ObbDownloadを出してからゲームスタート。
			GameObject ObbCam   = (GameObject)Resources.Load("Prefab/ObbCamera");
			GameObject ObbShift = (GameObject)Resources.Load("Prefab/ObbShifter");
			GameObject CamObj = (GameObject)Instantiate (ObbCam);
			GameObject shiftObj = (GameObject)Instantiate (ObbShift);
			// Unity names the instance "ObbShifter(Clone)", so booting continues only once no
			// object with that name exists.
			while((bool)GameObject.Find("ObbShifter(Clone)"))
			{
				yield return null;
			}
			Destroy(CamObj);
			Destroy(shiftObj);

			// 指定シーンが存在する場合、指定シーンへ遷移
			if (BootScene != null) {
				Toolbox.DebugManager.isEnable = true;
				Toolbox.SceneManager.ChangeScene(BootScene);
			} else {
				Toolbox.SceneManager.ChangeScene(SceneType._Splash, string.Empty);
			}
		}
	}
}
