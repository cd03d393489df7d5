/*
 * Sub-story view that tells the UI manager the view scene is ready when it opens. After asset
 * bundles end, it starts a coroutine that checks once per frame until the global load-done flag is
 * set.
 */
using UnityEngine;
using System.Collections;

public class SubStoryUI : UIBase 
{
	[SerializeField]
	private UIButton			returnButton		=	null;
	[SerializeField]
	private UIButton MenuButton = null;

	public override void onFirstStart()
	{
		base.onFirstStart();
	}
	protected override void onOpen()
	{
		UIManager.GetInstance().OnReadyViewScene(true);
		base.onOpen();
	}
	
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
	
	
	public override void assetBundleEnd()
	{
		StartCoroutine(WaitForSetup());
		base.assetBundleEnd();
	}
	
	private IEnumerator WaitForSetup()
	{
		while(!Global.IS_LOAD_ALLDONE)
		{
			yield return null;
		}
	}
}
