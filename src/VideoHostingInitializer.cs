/*
 * A MonoBehaviour with empty Start and Update, so it has no effect.
 */
using UnityEngine;

public class VideoHostingInitializer : MonoBehaviour 
{
	void Start () 
	{
	
	}

	void Update () 
	{

	}
}
