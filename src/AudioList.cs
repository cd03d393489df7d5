/*
 * Holds sound effect names set in the Inspector for other code.
 */
using UnityEngine;

public class AudioList : MonoBehaviour {

	[SerializeField]
	public string[] GimicAudioList;
}
