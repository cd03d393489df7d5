/*
 * Plays a timed ending title on a panel that stays hidden until PlayEnding is called. PlayEnding
 * resets the sprites and starts a coroutine that triggers effects, then fades and shrinks the back
 * sprite. Next, an iTween value tween fills the front sprite through UpdateTitleAmount. The
 * coroutine then restarts the typewriter label and fades the title parts out. The waits add up to
 * 9.3 seconds (3 + 0.5 + 0.5 + 1 + 2 + 0.3 + 2). At the end the panel is hidden and m_onAllEnd is
 * invoked if set.
 */
using UnityEngine;
using System.Collections;

public class EndingTitleUI : MonoBehaviour {
	[SerializeField] UIPanel			MainPanel;
	[SerializeField] UISprite			TitleBack;
	[SerializeField] UISprite			TitleFront;
	[SerializeField] UILabel			TobeLabel;
	[SerializeField] TypewriterEffect	TobeTypewriter;

	/// <summary>
	/// Invoked once, only after the panel has been hidden; when null, nothing is called.
	/// </summary>
	public System.Action				m_onAllEnd	= null;

	void Start() {
		MainPanel.alpha	= 0.0f;
	}

	public void PlayEnding() {
		MainPanel.alpha		= 1.0f;
		TitleBack.alpha		= 0.0f;
		TitleFront.alpha	= 1.0f;

		// Starts empty so the fill tween can grow it from 0 to 1.
		TitleFront.fillAmount	= 0.0f;
		TobeLabel.alpha			= 0.0f;

		StartCoroutine( RunEnding() );
	}

	IEnumerator RunEnding() {
		// 「ガタッ」
		GameMgr.GetIns().GetEffectMgrIns().Start( EffectMgr.EffectType.CMN_ENDING_IN_1 );

		// 間.
		yield return new WaitForSeconds( 3.0f );

		// 軽い響き
		GameMgr.GetIns().GetEffectMgrIns().Start( EffectMgr.EffectType.CMN_ENDING_LOGO_1 );

		yield return new WaitForSeconds( 0.5f );

		// 背景の小瓶
		TweenAlpha.Begin( TitleBack.gameObject, 0.5f, 1.0f );
		// Starts at double size and shrinks to normal over 0.5 seconds, the same time as its
		// fade-in.
		TitleBack.transform.localScale	= Vector3.one * 2.0f;
		iTween.ScaleTo( TitleBack.gameObject, iTween.Hash(
			"scale",		Vector3.one,
			"time",			0.5f,
			"easetype",		iTween.EaseType.easeOutExpo
		));

		yield return new WaitForSeconds( 0.5f );

		// T o B e - Again
		iTween.ValueTo( gameObject, iTween.Hash(
            "from",         0.0f,
            "to",           1.0f,
            "time",         0.7f,
			"onupdate",		"UpdateTitleAmount",
			"easetype",		iTween.EaseType.easeInQuad
        ));

		yield return new WaitForSeconds( 1.0f );

		GameMgr.GetIns().GetEffectMgrIns().Start( EffectMgr.EffectType.CMN_ENDING_TEXT_1, TobeTypewriter.transform.position );
		TobeLabel.alpha		= 1.0f;
		TobeTypewriter.ResetToBeginning();

		yield return new WaitForSeconds( 2.0f );

		// フェードアウト
		TweenAlpha.Begin( TitleFront.gameObject,	0.5f, 0.0f );
		TweenAlpha.Begin( TobeTypewriter.gameObject,	0.5f, 0.0f );

		yield return new WaitForSeconds( 0.3f );

		// A g a i n - New Age..!
		GameMgr.GetIns().GetEffectMgrIns().Start( EffectMgr.EffectType.CMN_ENDING_LOGO_2 );
		TitleBack.alpha		= 0.0f;

		yield return new WaitForSeconds( 2.0f );

		// フェードアウト
		MainPanel.alpha		= 0.0f;

		if( m_onAllEnd != null ) {
			m_onAllEnd();
		}
	}

	/// <summary>
	/// iTween finds this method by its name string, so renaming it stops the fill without any
	/// error.
	/// </summary>
	void UpdateTitleAmount( float value ) {
		TitleFront.fillAmount	= value;
	}
}
