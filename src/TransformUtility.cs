/*
 * Transform helpers: FindWithName finds an object below the given one by its name, at any depth (null when none).
 */
using UnityEngine;

public static class TransformUtility
{
	public static Transform FindWithName(GameObject parent, string name)
	{
		foreach (Transform child in parent.transform) {
			if (child.name == name) {
				return child;
			}
			Transform found = FindWithName(child.gameObject, name);
			if (found != null) {
				return found;
			}
		}
		return null;
	}
}
