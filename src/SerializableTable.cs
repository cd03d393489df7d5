using UnityEngine;

/// <summary>
/// On awake, logs every key and material in the inspector-set effect table.
/// </summary>
public class SerializableTable : MonoBehaviour {
	public EffectTable EffectDict;

	void Awake () {
		foreach (var pair in EffectDict.GetTable()) {
			Debug.Log ("Key : " + pair.Key + "  Value : " + pair.Value );
		}
	}

}
