/*
 * Shows the logo splash, then hands over to the title scene. The logo and background are hidden
 * and blacked out at once, the logo fades in for half a second, and the 2.5-second wait includes
 * that fade. It then fades out, and the splash view is destroyed and hidden before the title scene
 * loads.
 */
using UnityEngine;
using static Cute.Toolbox;
using System.Collections;
using System.Collections.Generic;

public class SplashUI : UIBase 
{
	[SerializeField]
	UITexture DortedorLogo;
	[SerializeField]
	UISprite BG;
	
	public override void onFirstStart()
	{
		base.onFirstStart();
		// A zero-duration tween applies the start state at once, so the logo is invisible before
		// the coroutine's first fade begins.
		TweenAlpha.Begin(DortedorLogo.gameObject, 0.0f, 0);
		TweenColor.Begin(BG.gameObject, 0.0f, Color.black);
		StartCoroutine(this.RunSplash());
	}
	
	void StateGotoTitle()
	{
		Wizard.ToolboxGame.UIManager.DestroyView(UIManager.ViewScene.Splash);
		Wizard.ToolboxGame.UIManager.OffView( UIManager.ViewScene.Splash);
		Cute.Toolbox.SceneManager.ChangeScene(Cute.SceneType.Title,string.Empty);
	 	
	}
	
	private IEnumerator RunSplash()
	{
		TweenAlpha.Begin(DortedorLogo.gameObject, 0.5f, 1);
		yield return new WaitForSeconds(2.5f);
		TweenAlpha.Begin(DortedorLogo.gameObject, 0.5f, 0);
		yield return new WaitForSeconds(0.5f);
		
		StateGotoTitle();
	}
}
