/*
 * Waits one frame at a time until Toolbox.BootSystem is set, then switches the UI to the Splash
 * view scene as a simple change.
 */
using System.Collections;
using System.Collections.Generic;
using Wizard;
using UnityEngine;

namespace Cute
{
public class GameTitleController : MonoBehaviour {
	IEnumerator Start () {
		while(Toolbox.BootSystem==null){ yield return 0; }
		{
			var param = new UIManager.ChangeViewSceneParam();
			param.IsSimpleChange = true;
			Wizard.ToolboxGame.UIManager.ChangeViewScene(UIManager.ViewScene.Splash, param); 
		}
	}
}

}
