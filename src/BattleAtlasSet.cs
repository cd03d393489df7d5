/*
 * Once the asset bundle is ready, runs base handling and then starts the assetSetting coroutine.
 */
using UnityEngine;

public class BattleAtlasSet : UIBase {

	public override void onFirstStart ()
	{
		base.onFirstStart ();
	}
	
	public override void assetBundleEnd ()
	{
		base.assetBundleEnd ();
		StartCoroutine(assetSetting());
	}
	
	
}
