/*
 * Slides the "other" menu buttons in from the left while fading them in. _Init asks
 * MyPageOtherButtons to build its button list, then records each button's current local position
 * as its resting point. FadeInOtherBtns moves every button 100 units left of that point and tweens
 * it back with a short stagger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wizard;

/// <summary>
/// マイページのその他ボタンの表示演出用スクリプト
/// </summary>
public class MyPageOtherButtonMove : MonoBehaviour
{
    // 変数

    // Inspectorから設定する値
	[SerializeField]
	private MyPageOtherButtons _myPageOtherBtns;

    // ボタン
    private IList<Vector3> OtherBtnPosList = new List<Vector3>();
    /// <summary>
    /// After _Init this holds the same list object as _myPageOtherBtns._enableOtherButtons. Index i
    /// here matches index i in OtherBtnPosList.
    /// </summary>
    private List<UIButton> _otherBtns = new List<UIButton>();
    private bool _isInit = false;

    // 関数
    // ===============================================================================
    // CALLBACK:

    // 初期化
    private void Start()
    {
        _Init();
    }

    // ===============================================================================
    // protected:

    // サブ画面のボタンFadeIn
    public void FadeInOtherBtns()
    {
        // Initialises lazily in case this is called before Start has run.
        if (!_isInit)
        {
            _Init();
        }

        // 各ボタンを左からずらしてきて表示
        for (int i = 0; i < _otherBtns.Count; i++)
        {
            // The move lasts 0.3 s and the delay is i * 0.02 + 0.01. For example, button i = 2
            // starts 100 units left and begins moving after 0.05 s.
            _otherBtns[i].transform.localPosition = OtherBtnPosList[i] + Vector3.left * 100;
            // Stops any tween still running on this button so that repeated calls do not fight
            // over the position.
            iTween.Stop(_otherBtns[i].gameObject);
            iTween.MoveTo(_otherBtns[i].gameObject, iTween.Hash(
                "position", OtherBtnPosList[i],
                "time", 0.3f,
                "delay", i * 0.02f + 0.01f,
                "islocal", true,
                "easetype", iTween.EaseType.easeOutExpo)
            );
            // A zero-duration tween makes the button transparent at once, so it stays hidden
            // during the delay before the 0.2 s fade starts.
            TweenAlpha.Begin(_otherBtns[i].gameObject, 0f, 0f);
            TweenAlpha.Begin(_otherBtns[i].gameObject, 0.2f, 1f).delay = i * 0.02f + 0.01f;
        }
    }

    // ===============================================================================
    // private:

    // 初期化
    private void _Init() {
        if (_isInit)
        {
            return;
        }

        // If no MyPageOtherButtons is assigned, both lists stay empty and the flag is still set,
        // so the fade does nothing.
        if (_myPageOtherBtns != null) {
			_myPageOtherBtns.Init();
			_otherBtns = _myPageOtherBtns._enableOtherButtons;

            for (int i = 0; i < _otherBtns.Count; i++)
            {
                OtherBtnPosList.Add(_otherBtns[i].transform.localPosition);
            }
        }
        _isInit = true;
    }
}
