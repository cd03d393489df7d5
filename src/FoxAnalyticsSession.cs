/*
 * Starts an analytics session on Awake and again each time the app resumes.
 */
using UnityEngine;

public class FoxAnalyticsSession : MonoBehaviour 
{
    private void Awake()
    {
        FoxPlugin.sendStartSession();
    }
    
    void OnApplicationPause( bool pause )
    {
		if (!pause) {
            FoxPlugin.sendStartSession();
		}
	}
}
