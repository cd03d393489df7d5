// Creation helper for the leader (class) card: holds the leader's centre-character prefab.
using UnityEngine;

public class ClassCardCreator : CardCreatorBase
{
	private readonly GameObject _rootPrefab;

	public ClassCardCreator(GameObject rootPrefab)
	{
		_rootPrefab = rootPrefab;
	}

	// The prefab to clone for the leader; when it is missing, a plain one with the ClassObj/Class and Collider parts the callers look up.
	public GameObject LoadRootObject()
	{
		if (_rootPrefab != null)
		{
			return _rootPrefab;
		}
		var root = new GameObject("ClassRoot");
		var classObj = new GameObject("ClassObj");
		classObj.transform.parent = root.transform;
		foreach (var name in new[] { "Class", "Shield" })
		{
			var part = new GameObject(name);
			part.transform.parent = classObj.transform;
			part.AddComponent<MeshFilter>();
			part.AddComponent<MeshRenderer>();
		}
		var collider = new GameObject("Collider");
		collider.transform.parent = root.transform;
		collider.AddComponent<BoxCollider>();
		return root;
	}
}
