/*
 * Holds inspector-assigned groups of NGUI widgets, colliders and tweens, so other scripts can
 * reach them through one component without searching the hierarchy. flag is not saved with the
 * object and starts false on each load.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NGUIオブジェクトをインスペクタ上で結びつけ、
/// スクリプトからシームレスに利用するための拡張クラスです。
/// </summary>
public class NguiObjs : MonoBehaviour {
	[SerializeField]
	public List<GameObject> objs;
	[SerializeField]
	public UISprite[] sprites;
	[SerializeField]
	public UITexture[] textures;
	[SerializeField]
	public UILabel[] labels;
	[SerializeField]
	public UIButton[] buttons;
	[SerializeField]
	public BoxCollider[] Boxs;
	[SerializeField]
	public UIToggle[] toggles;
	[SerializeField]
	public UIPanel[] panels;
	[SerializeField]
	public UIProgressBar[] progressBars;
	[SerializeField]
	public TweenPosition tweenPosition;
	[SerializeField]
	public TweenScale tweenScale;
	[SerializeField]
	public TweenAlpha tweenAlpha;
	
	[System.NonSerialized]
	public bool flag = false;
}
