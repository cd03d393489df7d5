/*
 * Builds the persistent UI containers under the game manager object and places new objects under
 * them, under the battle UI container, under the camera container or under the UI manager. Objects
 * that AddUIContainerChildPrefab creates are recorded so DisposeUIGameObj can destroy them later;
 * the other add methods leave the created objects to the caller. CreateUIContainer must run before
 * the UI container add methods, since they parent into the fields it fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjMgr 
{
	GameObject 	m_GameObj;
	GameObject	m_UIContainer;
	Camera		m_UIContainerCamera;
	GameObject 	m_SubUIContainer;
	Camera		m_SubUICam;

	/// <summary>
	/// Filled only by the two AddUIContainerChildPrefab overloads and emptied by DisposeUIGameObj.
	/// AddUIContainerChild and the sub container methods do not record their objects.
	/// </summary>
	IList<GameObject> m_AddedUIGameObj = new List<GameObject>();
	
	GameObject	m_CameraContainer;

	public GameObjMgr (GameObject GameObj) 
	{
		m_GameObj = GameObj;
	}
	
	/// <summary>
	/// Each container is built only while its field is null, so repeat calls keep the existing
	/// objects. Each prefab is loaded into PrefabMgr before it is instantiated, and both containers
	/// are parented under GameMgr's m_GameManagerObj.
	/// </summary>
	public void CreateUIContainer() 
	{
		if (m_UIContainer == null) 
		{
			GameMgr.PrefabMgrIns().Load("Prefab/Container/_UIContainer");
			m_UIContainer = GameMgr.PrefabMgrIns().CreateIns("Prefab/Container/_UIContainer");
			m_UIContainer.transform.parent = GameMgr.GetIns().m_GameManagerObj.transform;
		}
		
		if (m_SubUIContainer == null) 
		{
			GameMgr.PrefabMgrIns().Load("Prefab/Container/_SubUIContainer");
			m_SubUIContainer = GameMgr.PrefabMgrIns().CreateIns("Prefab/Container/_SubUIContainer");
			m_SubUIContainer.transform.parent = GameMgr.GetIns().m_GameManagerObj.transform;
			m_SubUICam = m_SubUIContainer.transform.FindChild("Camera").GetComponent<Camera>();
			// Only the sub container is kept across scene loads, and the Camera component of its
			// child named Camera is cached in m_SubUICam.
			Object.DontDestroyOnLoad(m_SubUIContainer);
		}
	}

	/// <summary>
	/// Null entries, including objects already destroyed elsewhere, are skipped. A Renderer's
	/// material is destroyed along with its object. The list is cleared afterward, so a second call
	/// does nothing.
	/// </summary>
	public void DisposeUIGameObj()
	{
		for( int i = 0; i < m_AddedUIGameObj.Count; i++)
		{
			if (m_AddedUIGameObj[i] != null)
			{
				if (m_AddedUIGameObj[i].GetComponent<Renderer>() != null)
				{
					Object.Destroy(m_AddedUIGameObj[i].GetComponent<Renderer>().material);
				}
				
				Object.Destroy(m_AddedUIGameObj[i]);
			}
		}
		
		m_AddedUIGameObj.Clear();
	}
	
	public GameObject AddBattleUIContainerChild(GameObject g)
	{
		// Needs a live battle manager, since the parent comes from BattleMgrBase.GetIns().
		return NGUITools.AddChild(BattleMgrBase.GetIns().m_BtlUIContainer, g);
	}

	public GameObject AddUIContainerChild(GameObject GameObj) 
	{
		return NGUITools.AddChild(m_UIContainer, GameObj);
	}
	
	public GameObject AddUIContainerChildPrefab(string str)
	{
		GameObject targetGameobj = NGUITools.AddChild(m_UIContainer, GameMgr.PrefabMgrIns().Get(str));
		m_AddedUIGameObj.Add(targetGameobj);
		return targetGameobj;
	}
	
	public GameObject AddUIContainerChildPrefab(GameObject GameObj)
	{
		GameObject targetGameobj = NGUITools.AddChild(m_UIContainer, GameObj);
		m_AddedUIGameObj.Add(targetGameobj);
		return targetGameobj;
	}

	public GameObject AddSubUIContainerChild(GameObject GameObj) 
	{
		return NGUITools.AddChild(m_SubUIContainer, GameObj);
	}
	
	public GameObject AddSubUIContainerChildPrefab(string str)
	{
		GameObject targetGameobj = NGUITools.AddChild(m_SubUIContainer, GameMgr.PrefabMgrIns().Get(str));
		return targetGameobj;
	}
	
	public GameObject AddSubUIContainerChildPrefab(GameObject GameObj)	
	{
		return NGUITools.AddChild(m_SubUIContainer, GameObj);
	}

	public GameObject AddCameraContainerChild(GameObject GameObj) 
	{
		// Uses Instantiate and a parent assignment rather than NGUITools.AddChild, unlike the UI
		// container methods.
		GameObject targetGameobj = Object.Instantiate<GameObject>(GameObj);
		targetGameobj.transform.parent = m_CameraContainer.transform;
		return targetGameobj;
	}
	
	public GameObject AddCameraContainerChildPrefab(string str)
	{
		GameObject targetGameobj = Object.Instantiate<GameObject>(GameMgr.PrefabMgrIns().Get(str));
		targetGameobj.transform.parent = m_CameraContainer.transform;
		return targetGameobj;
	}
	
	public GameObject AddUIManagerChildPrefab(GameObject gobj)
	{
		GameObject targetGameobj = NGUITools.AddChild(Wizard.ToolboxGame.UIManager.gameObject, gobj);
		return targetGameobj;
	}
	
	public GameObject AddUIManagerChildPrefab(string str)
	{
		GameObject targetGameobj = NGUITools.AddChild(Wizard.ToolboxGame.UIManager.gameObject, GameMgr.PrefabMgrIns().Get(str));
		return targetGameobj;
	}
	
	public NguiObjs AddUIManagerChildPrefab(NguiObjs gobj)
	{
		GameObject targetGameobj = NGUITools.AddChild(Wizard.ToolboxGame.UIManager.gameObject, gobj.gameObject);
		// Returns the NguiObjs component on the clone, not the one passed in.
		return targetGameobj.GetComponent<NguiObjs>();
	}
	
	public GameObject AddUIManagerRootChildPrefab(GameObject gobj)
	{
		GameObject targetGameobj = NGUITools.AddChild(Wizard.ToolboxGame.UIManager.UIManagerRoot.gameObject, gobj);
		return targetGameobj;
	}
	
	public GameObject AddUIManagerRootChildPrefab(string str)
	{
		GameObject targetGameobj = NGUITools.AddChild(Wizard.ToolboxGame.UIManager.UIManagerRoot.gameObject, GameMgr.PrefabMgrIns().Get(str));
		return targetGameobj;
	}

	public GameObject GetGameObj() 
	{
		return m_GameObj;
	}
	
	public GameObject GetUIContainer() 
	{
		return m_UIContainer;
	}
	
	public Camera GetUIContainerCam() 
	{
		return m_UIContainerCamera;
	}
	
	public GameObject GetSubUIContainer() 
	{
		return m_SubUIContainer;
	}
	
	public Camera GetSubUICamera() 
	{
		return m_SubUICam;
	}
	
	public GameObject GetCameraContainer() 
	{
		return m_CameraContainer;
	}
}
