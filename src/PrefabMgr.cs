/*
 * A cache of prefabs loaded from Resources by path: Load/LoadAync fill it, Get/GetObj read it,
 * CreateIns and CloneObjectToParent instantiate, UnLoad forgets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrefabMgr
{
	private Dictionary<string, Object> m_PrefabDict = new Dictionary<string, Object>();

	public void Load(string path)
	{
		if (!m_PrefabDict.ContainsKey(path) || m_PrefabDict[path] == null)
		{
			m_PrefabDict[path] = Resources.Load(path);
		}
	}

	/// <summary>
	/// Loads over a frame, for callers that yield on it.
	/// </summary>
	public IEnumerator LoadAync(string path)
	{
		yield return null;
		Load(path);
	}

	public Object GetObj(string path)
	{
		Load(path);
		return m_PrefabDict[path];
	}

	public GameObject Get(string path)
	{
		return GetObj(path) as GameObject;
	}

	public GameObject CreateIns(string path)
	{
		GameObject prefab = Get(path);
		return prefab == null ? null : Object.Instantiate(prefab);
	}

	/// <summary>
	/// An instance of prefab under parent, keeping the prefab's local position, rotation and scale.
	/// </summary>
	public GameObject CloneObjectToParent(GameObject prefab, GameObject parent)
	{
		GameObject obj = Object.Instantiate(prefab);
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = prefab.transform.localPosition;
		obj.transform.localRotation = prefab.transform.localRotation;
		obj.transform.localScale = prefab.transform.localScale;
		return obj;
	}

	public void UnLoad(string path)
	{
		m_PrefabDict.Remove(path);
	}
}
