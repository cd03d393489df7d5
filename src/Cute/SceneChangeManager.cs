/*
 * Toolbox's scene manager. ChangeScene records the target in SceneChangeParameter and loads the
 * blank transition scene; that scene's BlankScene component unloads assets, loads the target
 * scene and sets the requested state. Every change therefore passes through the blank scene.
 */
using System;
using UnityEngine;

namespace Cute
{
	public class SceneChangeManager : MonoBehaviour, IManager
	{
		/// <summary>
		/// The transition scene; its root carries Cute.BlankScene.
		/// </summary>
		public const string BlankSceneName = "_Blank";

		public SceneChangeParameter SceneChangeParameter { get; private set; }

		private void Awake()
		{
			SceneChangeParameter = new SceneChangeParameter();
			Toolbox.SceneManager = this;
		}

		public void ChangeScene(SceneType scene, string state = null, bool keepAssets = false)
		{
			Debug.Log("ChangeScene: " + scene + (string.IsNullOrEmpty(state) ? string.Empty : " (" + state + ")"));
			SceneChangeParameter.NextScene = scene;
			SceneChangeParameter.NextState = state;
			SceneChangeParameter.KeepAssets = keepAssets;
			UnityEngine.SceneManagement.SceneManager.LoadScene(BlankSceneName);
		}

		/// <summary>
		/// Takes a scene by name, e.g. a debug boot target; the name must be a SceneType value.
		/// </summary>
		public void ChangeScene(string scene)
		{
			ChangeScene((SceneType)Enum.Parse(typeof(SceneType), scene));
		}
	}
}
