/*
 * Component whose OnGUI immediate-mode callback draws nothing.
 */
using UnityEngine;

public class NicoNicoOnGUI : MonoBehaviour {
		void OnGUI () {
	}
}
