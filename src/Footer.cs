/*
 * The home tab bar under the views: one button per home menu (index = Constant.BattleType). It is shown
 * while at least one object asks for it, and a button opens that home menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Wizard;

public class Footer : MonoBehaviour
{
	[SerializeField]
	public GameObject _footerMenuObj;
	[SerializeField]
	public UIButton[] _underButtons;

	private List<GameObject> m_UseObjList = new List<GameObject>();

	public int CurrentIndex { get; private set; }

	private void Awake()
	{
		if (_underButtons == null)
		{
			_underButtons = new UIButton[0];
		}
		for (int i = 0; i < _underButtons.Length; i++)
		{
			int index = i;
			_underButtons[i].onClick.Add(new EventDelegate(() => OnClickMenu(index)));
		}
	}

	private void OnClickMenu(int index)
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		UIManager uiManager = UIManager.GetInstance();
		if (uiManager.IsCurrentScene(UIManager.ViewScene.MyPage) && MyPageUINew.GetInstance() != null)
		{
			MyPageUINew.GetInstance().ChangeMenu(index);
			return;
		}
		UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
		param.MyPageMenuIndex = index;
		uiManager.ChangeViewScene(UIManager.ViewScene.MyPage, param);
	}

	/// <summary>
	/// Marks the button of the current home menu as selected.
	/// </summary>
	public void UpdateCurrentIndex(int index)
	{
		CurrentIndex = index;
		for (int i = 0; i < _underButtons.Length; i++)
		{
			if (_underButtons[i].isEnabled)
			{
				_underButtons[i].SetState(i == index ? UIButtonColor.State.Pressed : UIButtonColor.State.Normal, true);
			}
		}
	}

	public void SetButtonEnable(int index, bool isEnable)
	{
		_underButtons[index].isEnabled = isEnable;
		UIManager.SetObjectToGrey(_underButtons[index].gameObject, !isEnable);
	}

	/// <summary>
	/// useObj asks for the bar (isShow) or gives up its request; the bar shows while any request is left.
	/// </summary>
	public void ShowFooterMenu(bool isShow, GameObject useObj)
	{
		m_UseObjList.RemoveAll(o => o == null || o == useObj);
		if (isShow)
		{
			m_UseObjList.Add(useObj);
		}
		UpdateShow();
	}

	public void ResetFooterMenu(GameObject useObj)
	{
		ShowFooterMenu(false, useObj);
	}

	public void ClearFooterMenuUseObjList()
	{
		m_UseObjList.Clear();
		UpdateShow();
	}

	private void UpdateShow()
	{
		_footerMenuObj.SetActive(m_UseObjList.Count > 0);
		UIManager.GetInstance().EnableMyPageCamera();
	}
}
