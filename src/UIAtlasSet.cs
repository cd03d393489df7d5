/*
 * A UI view with a serialized view scene; every open starts its asset-setting coroutine.
 */
using UnityEngine;

public class UIAtlasSet: UIBase{
	[SerializeField]
	UIManager.ViewScene ViewScene;

	public override void onFirstStart(){
		base.onFirstStart();
	}

	protected override void onOpen(){
		base.onOpen();
		StartCoroutine(this.assetSetting());
	}

}
