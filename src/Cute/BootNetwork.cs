/*
 * Starts the network layer once the boot system and network manager exist. The object survives
 * scene loads and registers itself in Toolbox. With auto setup on, it runs the login coroutine and
 * waits until IsDoneGameStartCheck turns true. SetupNetworkCertification does the same wait and
 * only then initializes the asset manifest, so the manifest step always follows the start check.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using System.Collections;

using Random = UnityEngine.Random;


using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Cute
{
	public class BootNetwork : MonoBehaviour {
		public bool _autoSetup;

		private void Awake () 
		{
			DontDestroyOnLoad(gameObject);
		}

		IEnumerator Start ()	
		{
			// Each yield return 0 resumes on the next frame, so both loops poll until the Toolbox
			// entries are set, and Toolbox.BootNetwork is assigned only after that.
			while(Toolbox.BootSystem == null) { 
				yield return 0;
			}
			while(Toolbox.NetworkManager == null) {
				yield return 0;
			}

			Toolbox.BootNetwork = this;

			Debug.Log ("_autoSetup:" + _autoSetup);

			if(_autoSetup == true) {
				SetupNetwork ();

				Debug.Log ("IsDoneSetupNetwork:" + IsDoneGameStartCheck);

				while(IsDoneGameStartCheck == false) {
					yield return 0;
				}

				Debug.Log ("IsDoneSetupNetwork:" + IsDoneGameStartCheck);
			}

			Debug.Log("_Network: [ALL OK]\n");
		}

		void OnDestroy() {
			Debug.Log("Network OnDestroy");
		}

		// ==============================================================================================
		// 	INITIALIZE PROCESS
		// ==============================================================================================

		// getter, setter
		public bool IsDoneGameStartCheck {get; set;}

		public void SetupNetwork () 
		{
			// 이미 체크 됏으면 그냥 강제 종료시킨다.
			if(IsDoneGameStartCheck == false) {
				StartCoroutine (SetupNetworkCoroutine ());
			}
		}

		IEnumerator SetupNetworkCoroutine () 
		{
			if(IsDoneGameStartCheck == true) yield break;

			Debug.Log ("Network Boot ...");
			// login
			yield return StartCoroutine(Toolbox.NetworkManager._certification.Login());
		}

		/// <summary>
		/// Callers can yield on this; when the check is already done, SetupNetwork starts nothing
		/// and the wait ends at once.
		/// </summary>
		public IEnumerator SetupNetworkCertification () 
		{
			SetupNetwork ();
			while(IsDoneGameStartCheck == false) {
				yield return 0;
			}
			yield return StartCoroutine(Toolbox.AssetManager.InitializeManifest(null));
		}
	}
}
