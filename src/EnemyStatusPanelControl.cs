/*
 * Drives the opponent's status panel: deck, discard and hand counts, PP and EP. Start records each
 * panel's home position and parks the PP and EP panels 300 units above it, hidden; ShowPpEp later
 * slides them in and HideUI slides them back out. Start must run before either, since both read
 * DefaultPosDict. SetEp relies on ShowPpEp's first-turn layout, which deactivates the third EP pip
 * so that SetEp skips it.
 */
using System.Collections.Generic;

using UnityEngine;
using Wizard;

/// <summary>
/// 右上の敵情報をまとめて管理するよ。
/// 左上のアレ
/// </summary>
public class EnemyStatusPanelControl : MonoBehaviour, IStatusPanelControl {
	/// <summary>
	/// エフェクトマネージャ
	/// </summary>
	private EffectMgr m_EfcMgrIns;

	[SerializeField]
	private GameObject	StatusPanel;	// 右上ステータス情報の親オブジェクト
	[SerializeField]
	private GameObject	PPPanel;		// PP情報の親オブジェクト
	[SerializeField]
	private UISprite	EpPanel;		// EP情報の親オブジェクト
	[SerializeField]
	private UISprite	DeckIconSprite;
	[SerializeField]
	private UISprite	GraveIconSprite;
	[SerializeField]
	private UILabel		DeckLabel;		// 山札枚数
	[SerializeField]
	private UILabel		GraveLabel;		// 退避枚数
	[SerializeField]
	private UILabel		PPLabel;		// 自分のPP
	[SerializeField]
	private UILabel		PPMaxLabel;		// 自分のMAXPP
	[SerializeField]
	private UILabel		EpLabel;
	[SerializeField]
	private UISprite[]	EpList;
	[SerializeField]
	private UISprite	EpIcon;
	[SerializeField]
	private UILabel		HandCountLabel;	// 敵:裏返っているカードの枚数,味方:表向きのカードの枚数
	private ParticleSystem[]	GaugeShiftEfcChild;	// ゲージが動くエフェクトの子要素

	private bool		isPlayer;
	private int			lifeNum;			// プレイヤーの体力(消滅ポイント)
	/// <summary>
	/// Written by SetPp with the last PP value shown.
	/// </summary>
	private int			m_beforePpNum;		// PP表示を数字的に増減させている時の保険用

	private float		barAnimTime;
	
	//上下に隠しておく場所を格納しておくぺぇ
	IDictionary<string,Vector3> DefaultPosDict;

	void Start () {
		PPPanel.transform.FindChild( "PPIcon/PPSprite" ).gameObject.SetActive( false );

		// エフェクトマネージャの取得
		m_EfcMgrIns = GameMgr.GetIns().GetEffectMgrIns();

		// エフェクトの親を格納
		PPPanel.transform.parent					= BattleMgrBase.GetIns().m_Battle3DContainer.transform;
		
		
		DefaultPosDict = new Dictionary<string,Vector3>();
		DefaultPosDict["StatusPanel"] = StatusPanel.transform.localPosition;
		// The PP home keeps its current x and z but uses y 460; the EP home is a fixed point.
		DefaultPosDict["PPPanel"] = new Vector3(PPPanel.transform.localPosition.x,460,PPPanel.transform.localPosition.z);
		DefaultPosDict["EpPanel"] = new Vector3(234.5f,375,0);

		barAnimTime = 2f;
		lifeNum = 0;
		m_beforePpNum = 0;
		
		SetPp( 0, 0 );
		SetDeck( 0 );
		SetGrave( 0 );
		
		// Both panels start 300 units above home, so the first ShowPpEp slides them down into
		// place.
		PPPanel.transform.localPosition = DefaultPosDict["PPPanel"] + Vector3.up * 300;
		EpPanel.transform.localPosition = DefaultPosDict["EpPanel"] + Vector3.up * 300;
		PPPanel.SetActive(false);
		EpPanel.gameObject.SetActive(false);
		
		

		PPPanel.SetActive(	false );
		EpPanel.gameObject.SetActive(	false );
		
		//atlas
		var listGo = new List<GameObject>();
		listGo.Add(this.gameObject);
		listGo.Add(this.PPPanel);
		listGo.Add(this.EpPanel.gameObject);
		// PPPanel is passed separately because it was reparented away from this object above.
		UIManager.GetInstance().AttachAtlas(listGo,null);
	}
	
	
	/**
	 * StatusPanelを出現
	 */
	public void ShowStatus(){
		StatusPanel.SetActive(true);
	}
	//Pp/Epだけを現した時のアニメーション
	public void ShowPpEp(bool isFirstTurn){
		//先攻か後攻かでepの見た目を調整する
		if (isFirstTurn)
		{
			EpIcon.transform.localPosition = new Vector3(-10.5f,-3.6f,0f);
			EpPanel.spriteName = "battle_evo_base_02";
			EpList[0].spriteName = "battle_icon_evo_off_mini";
			EpList[1].spriteName = "battle_icon_evo_off_mini";
			EpList[2].spriteName = "battle_icon_evo_off_mini";
			EpList[0].transform.localPosition = new Vector3(8.1f,-59.2f,0f);
			EpList[1].transform.localPosition = new Vector3(26.8f,-59.2f,0f);
			EpList[2].gameObject.SetActive(false);
		}
		else
		{
			EpIcon.transform.localPosition = new Vector3(10f,-3.6f,0f);
			EpPanel.spriteName = "battle_evo_base_01";
			EpList[0].spriteName = "battle_icon_evo_off_mini";
			EpList[1].spriteName = "battle_icon_evo_off_mini";
			EpList[2].spriteName = "battle_icon_evo_off_mini";
			EpList[0].transform.localPosition = new Vector3(15.1f,-59.2f,0f);
			EpList[1].transform.localPosition = new Vector3(-3.6f,-59.2f,0f);
			EpList[2].transform.localPosition = new Vector3(-22.2f,-59.2f,0f);
			EpPanel.transform.localScale = new Vector3(-Mathf.Abs(EpPanel.transform.localScale.x), EpPanel.transform.localScale.y, EpPanel.transform.localScale.z);
			EpIcon.transform.localScale = new Vector3(-Mathf.Abs(EpIcon.transform.localScale.x), EpIcon.transform.localScale.y, EpIcon.transform.localScale.z);
		}
		
		// Resets both panels to the off-screen start, so the slide always begins 300 units above
		// home, even after HideUI.
		PPPanel.transform.localPosition = DefaultPosDict["PPPanel"] + Vector3.up * 300;
		EpPanel.transform.localPosition = DefaultPosDict["EpPanel"] + Vector3.up * 300;
		
		iTween.MoveTo(
			PPPanel,
			iTween.Hash(
				"position", DefaultPosDict["PPPanel"],
				"time", 0.5f,
				"islocal",true,
				"easetype", iTween.EaseType.easeInOutExpo
			)
		);
		// Starts 0.1 seconds after the PP slide, so the EP panel trails it.
		iTween.MoveTo(
			EpPanel.gameObject,
			iTween.Hash(
				"position", DefaultPosDict["EpPanel"],
				"time", 0.5f,
				"delay",0.1f,
				"islocal",true,
				"easetype", iTween.EaseType.easeInOutExpo
			)
		);
		
		PPPanel.SetActive(	true );
		EpPanel.gameObject.SetActive(	true );
	}
	//Pp/Epを隠した時のアニメーション
	public void HideUI(){
		// Slides both panels back up over 0.5 seconds without deactivating them; the EP panel goes
		// up 350 units instead of 300.
		iTween.MoveTo(
			PPPanel,
			iTween.Hash(
				"position", DefaultPosDict["PPPanel"]+Vector3.up * 300,
				"time", 0.5f,
				"islocal",true,
				"easetype", iTween.EaseType.easeInOutExpo
			)
		);
		iTween.MoveTo(
			EpPanel.gameObject,
			iTween.Hash(
				"position", DefaultPosDict["EpPanel"]+Vector3.up * 350,
				"time", 0.5f,
				"islocal",true,
				"easetype", iTween.EaseType.easeInOutExpo
			)
		);
	}

	/// <summary>
	/// デッキの枚数をセットする
	/// </summary>
	public void SetDeck( int num )
	{
		DeckLabel.text = num.ToString();
	}

	/// <summary>
	/// 退避の枚数をセットする
	/// </summary>
	public void SetGrave( int num )
	{
		GraveLabel.text = num.ToString();
	}

	/// <summary>
	/// PP情報をセットする
	/// </summary>
	public void SetPp( int num, int max )
	{ 
		PPLabel.text	= num.ToString();
		PPMaxLabel.text	= max.ToString();
		
		m_beforePpNum = num;
	}
	
	/// <summary>
	/// Leaves the labels as they are; the maximum shown changes only through SetPp.
	/// </summary>
	public void PlayIncreaseMaxPpAnimation(int oldMaxPp, int newMaxPp) {
	}
	

	/// <summary>
	/// EP情報をセットする。evoはEPキャラのHP、cnt溜まっているゲージの量
	/// </summary>
	public void SetEp( int evo, int cnt )
	{
		//キャラがある場合
		if(evo > 0){
			EpIcon.spriteName = "battle_icon_evo_off";
			EpLabel.gameObject.SetActive( true );
			EpLabel.text	= evo.ToString();
		} else {
			EpIcon.spriteName = "battle_icon_evo_on";
			EpLabel.gameObject.SetActive( false );
			for( int i = 0; i < 3; i ++ ) {
				// Skipping inactive pips leaves the hidden third pip of the first-turn layout
				// unchanged.
				if(EpList[i] != null && EpList[i].gameObject.activeSelf){
					if( i < cnt ) {
						EpList[i].spriteName = "battle_icon_evo_on_mini";
					// 溜まっていないゲージ
					} else {
						EpList[i].spriteName = "battle_icon_evo_off_mini";
					}
				}
			}
			// With no gauge filled, the large icon shows off instead of on.
			if( cnt <= 0 ) {
				EpIcon.spriteName = "battle_icon_evo_off";
			}
		}
	}

	/// <summary>
	/// パネル全体の色を変更する
	/// </summary>
	/// <param name="color">色。R,G,B,Aの順</param>
	/// <param name="time">変更にかかる時間</param>
	public void ChangeColor( Color color, float time ) {
		// Tweens only the status panel and the deck and discard labels and icons; the PP and EP
		// panels keep their color.
		TweenColor.Begin( StatusPanel, time, color );

		TweenColor.Begin( DeckLabel.gameObject, time, color );
		TweenColor.Begin( GraveLabel.gameObject, time, color );

		TweenColor.Begin( DeckIconSprite.gameObject, time, color );
		TweenColor.Begin( GraveIconSprite.gameObject, time, color );
	}

	/// <summary>
	/// アンカーポジション指定用の取得メソッド
	/// </summary>
	public Transform GetClassInfoAncho() {
		// Returns null when no child named AnchorTR exists.
		return gameObject.transform.FindChild( "AnchorTR" );
	}
	
	public GameObject GetPPPanel() {
		return PPPanel;
	}
}
