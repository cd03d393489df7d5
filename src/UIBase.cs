/*
 * Base of every UIManager view (Resources/UI/<ViewScene>). The first Start runs onFirstStart once and then
 * opens the view; UIManager re-opens a kept view with Open and hides it with Close. Update drives onMove
 * each frame, and each open waits for UIManager's UI asset bundles before calling assetBundleEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBase : MonoBehaviour
{
	// Views that want the footer tab bar while they are open set this in onFirstStart.
	public bool IsShowFooterMenu = false;

	private UIManager.ViewScene backScene = UIManager.ViewScene.None;
	private bool isFirstStarted = false;
	private bool isOpen = false;
	private Coroutine waitAssetBundleCoroutine = null;

	private void Start()
	{
		if (isFirstStarted)
		{
			return;
		}
		isFirstStarted = true;
		onFirstStart();
		Open();
	}

	private void Update()
	{
		// A view that declares its own Start (LoadingBase) hides this one and still moves each frame.
		onMove();
	}

	public void Open()
	{
		// Before the first Start the view is opened by Start itself, after onFirstStart.
		if (!isFirstStarted)
		{
			return;
		}
		isOpen = true;
		onOpen();
		if (waitAssetBundleCoroutine != null)
		{
			StopCoroutine(waitAssetBundleCoroutine);
		}
		if (gameObject.activeInHierarchy)
		{
			waitAssetBundleCoroutine = StartCoroutine(WaitAssetBundle());
		}
	}

	public void Close()
	{
		if (!isOpen)
		{
			return;
		}
		isOpen = false;
		if (waitAssetBundleCoroutine != null)
		{
			StopCoroutine(waitAssetBundleCoroutine);
			waitAssetBundleCoroutine = null;
		}
		onClose();
	}

	private IEnumerator WaitAssetBundle()
	{
		while (!UIManager.GetInstance().getAssetBundleEnd())
		{
			yield return null;
		}
		waitAssetBundleCoroutine = null;
		assetBundleEnd();
	}

	/// <summary>
	/// Runs once, on the first Start of the view object.
	/// </summary>
	public virtual void onFirstStart()
	{
	}

	protected virtual void onOpen()
	{
		if (IsShowFooterMenu)
		{
			UIManager.GetInstance().ShowFooterMenu(true, gameObject);
		}
	}

	protected virtual void onClose()
	{
		if (IsShowFooterMenu)
		{
			UIManager.GetInstance().ResetFooterMenu(gameObject);
		}
	}

	/// <summary>
	/// Per-frame work of the view.
	/// </summary>
	public virtual void onMove()
	{
	}

	/// <summary>
	/// Called after each open once UIManager's UI asset bundles are loaded.
	/// </summary>
	public virtual void assetBundleEnd()
	{
	}

	/// <summary>
	/// Called by UIManager.DestroyView before Close, to drop static references to this view.
	/// </summary>
	public virtual void deleteAction()
	{
	}

	/// <summary>
	/// True when the view is drawn over the home page, which UIManager then opens under it.
	/// </summary>
	public virtual bool IsUseCommonBackground()
	{
		return false;
	}

	/// <summary>
	/// Asked by the top bar's back button. True leaves at once; a view that must confirm first returns
	/// false and calls backupExec itself when the player agrees.
	/// </summary>
	public virtual bool IsGetOutOfScene(Action backupExec)
	{
		return true;
	}

	/// <summary>
	/// Button groups of a menu view (index = Constant.BattleType), used to mark maintenance.
	/// </summary>
	public virtual List<NguiObjs> GetButtonList()
	{
		return null;
	}

	/// <summary>
	/// Re-links the view's sprites to the loaded UI atlases once the asset bundles are ready.
	/// </summary>
	public IEnumerator assetSetting()
	{
		UIManager uiManager = UIManager.GetInstance();
		while (!uiManager.getAssetBundleEnd())
		{
			yield return null;
		}
		uiManager.SetAssetName(gameObject);
	}

	public void setBackScene(UIManager.ViewScene scene)
	{
		backScene = scene;
	}

	public UIManager.ViewScene getBackScene()
	{
		return backScene;
	}

	/// <summary>
	/// Back button of a top bar that names no back scene: return to the home page.
	/// </summary>
	public void PushTurnButton()
	{
		UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage);
	}
}
