/*
 * Checks for an Android expansion file from OnGUI and destroys its own object when the main file
 * is found, when not running on Android, or when no expansion path exists. When a path is missing,
 * it asks the downloader to fetch and starts ProceedDownload. That coroutine polls every half
 * second for the main path, then loads it from a file URI before finishing.
 */
using System;
using System.Collections;
using System.IO;

using UnityEngine;

using Random = UnityEngine.Random;


public class ObbChecker : MonoBehaviour
{
	/// <summary>
	/// Guards the load, since OnGUI runs many times per frame and may start ProceedDownload more
	/// than once.
	/// </summary>
	private bool downloadStarted = false;


	void OnGUI() 
	{

        if (!GooglePlayDownloader.RunningOnAndroid())
        {             
            Finish();
            return;
        }

        string expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath == null)
        {  
            Finish();
            return;
        }

        string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
       	string patchPath = GooglePlayDownloader.GetPatchOBBPath (expPath);
		
        if (File.Exists(mainPath) )
        {
            GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "File Exist = " + mainPath);
            Finish();
            return;
        }
        
        
        // Reached only when the main file is absent; if both paths are present with no file, the
        // code goes straight to Finish.
        if (mainPath == null || patchPath == null)
        {
            GUI.Label(new Rect(10, 60, Screen.width - 10, 20), "Fetching OBB...");  
            GooglePlayDownloader.FetchOBB();
            
			GUI.Label(new Rect(10, 85, Screen.width - 10, 20), "Kick Coroutine ProceedDownload...");  
            StartCoroutine(ProceedDownload(expPath));
        }
        else
        {
			GUI.Label(new Rect(10, 60, Screen.width - 10, 20), "Shift to Splash...");  
			Finish();
			return;
        }
	}


	protected IEnumerator ProceedDownload( string expPath) 
	{
		string mainPath;

		do {
			Debug.Log("ProceedDownload_01");  
			yield return new WaitForSeconds(0.5f);

			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			Debug.Log("ProceedDownload_02");  
		} while (mainPath == null);

		Debug.Log("ProceedDownload_03");  

		if (!downloadStarted)
		{
			downloadStarted = true;

			// Build the full path to the obb file
			string uri = "file://" + mainPath;
			
			Debug.Log("ProceedDownload_04");  
			WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
			Debug.Log("ProceedDownload_05");  

			do {
				yield return null;
			} while (!www.isDone);

			Debug.Log("ProceedDownload_06");  

			Debug.Log("ProceedDownload_07");  
			Finish();
		}

	}

	private void Finish()
	{
		Destroy (gameObject);
	}
}
