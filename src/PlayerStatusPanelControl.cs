/*
 * Drives the player's status panel. Start records where the panels rest, zeroes the counters and
 * parks the play-point and evolution panels off screen, so that ShowPpEp can slide them back into
 * place and HideUI can push them out again. SetPp compares each new value with the one kept from
 * its previous call to decide which pips play a gain or spend effect, so play-point changes must
 * all pass through it in order. SetEp fills the evolution pips that ShowPpEp lays out, and
 * ChangeColor tints the deck and discard parts together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerStatusPanelControl : MonoBehaviour, IStatusPanelControl
{
	/// <summary>
	/// Assigned in Start. SetPp and PlayIncreaseMaxPpAnimation start effects through it, so they
	/// depend on Start having run first.
	/// </summary>
	private EffectMgr m_EfcMgrIns;
    [SerializeField]
    private GameObject StatusPanel;
    [SerializeField]
    private GameObject PPPanel;
    [SerializeField]
    private UISprite EpPanel;
    [SerializeField]
    private UISprite DeckIconSprite;
    [SerializeField]
    private UISprite GraveIconSprite;
    [SerializeField]
    private UILabel DeckLabel;
    [SerializeField]
    private UILabel GraveLabel;
    [SerializeField]
    private UILabel PPLabel;
    [SerializeField]
    private UILabel PPMaxLabel;
    /// <summary>
    /// SetPp always reads indices 0 to 9, so this array needs at least ten sprites.
    /// PlayIncreaseMaxPpAnimation reads up to newMaxPp - 1.
    /// </summary>
    [SerializeField]
    private UISprite[] PPList;

    [SerializeField]
    private UILabel EpLabel;
    /// <summary>
    /// ShowPpEp writes indices 0 to 2, so three entries are expected.
    /// </summary>
    [SerializeField]
    private UISprite[] EpList;

    [SerializeField]
    private UISprite EpIcon;
    [SerializeField]
    private UILabel HandCountLabel;
    [SerializeField]
    private GameObject ClassInfoMation;

	private ParticleSystem[] GaugeShiftEfcChild;
    private bool isPlayer;
    private int lifeNum;
	/// <summary>
	/// Holds the play points from the previous SetPp call and is compared against the next one.
	/// </summary>
	private int m_beforePpNum;
	private float barAnimTime;

	private IDictionary<string, Vector3> DefaultPosDict;
    
    void Start()
    {
        PPPanel.transform.FindChild( "PPIcon/PPSprite" ).gameObject.SetActive( false );
        
        m_EfcMgrIns = GameMgr.GetIns().GetEffectMgrIns();

		// 指定表示位置を変更する場合に備え、初期の表示位置を記録しておく
		DefaultPosDict = new Dictionary<string, Vector3>();
		DefaultPosDict["StatusPanel"] = this.StatusPanel.transform.localPosition;
		DefaultPosDict["PPPanel"] = this.PPPanel.transform.localPosition;
		// Unlike the PP panel, the evolution panel's resting position is a fixed value rather than
		// one read from the scene.
		DefaultPosDict["EpPanel"] = new Vector3(-229.0f, -470.0f, 0.0f);
		
		this.barAnimTime = 2.0f;
        this.lifeNum = 0;
		this.m_beforePpNum = 0;

        // Both the previous and new values are 0 here, so no effects play and every pip is hidden
        // because max is 0.
        SetPp(0, 0);
        SetDeck(0);
		SetGrave(0);
		
		// 初期位置を画面外にしておく
		PPPanel.transform.localPosition = DefaultPosDict["PPPanel"] + Vector3.right * 300.0f;
		EpPanel.transform.localPosition = DefaultPosDict["EpPanel"] + Vector3.down * 300.0f;
		PPPanel.SetActive(false);
		EpPanel.gameObject.SetActive(false);
		
		List<GameObject> targetList = new List<GameObject>();
		targetList.Add( gameObject );
		targetList.Add( PPPanel );
		targetList.Add( EpPanel.gameObject );
		
		UIManager.GetInstance().AttachAtlas( targetList );
    }

	// ステータスを表示する
	public void ShowStatus()
	{
		StatusPanel.SetActive(true);
	}

	// コストと進化ステップを表示する
	public void ShowPpEp(bool isFirstTurn)
	{
		// The first-turn layout shows only two pips and mirrors the panel and icon.
		if (isFirstTurn) {
			EpIcon.transform.localPosition = new Vector3(-10.7f, 58.0f, 0.0f);
			EpPanel.spriteName = "battle_evo_base_02";
			EpList[0].spriteName = "battle_icon_evo_off_mini";
			EpList[1].spriteName = "battle_icon_evo_off_mini";
			EpList[2].spriteName = "battle_icon_evo_off_mini";
			EpList[0].transform.localPosition = new Vector3(-2.0f, -0.8f, 0.0f);
			EpList[1].transform.localPosition = new Vector3(-20.4f, -0.8f, 0.0f);
			EpList[2].gameObject.SetActive(false);
			EpPanel.transform.localScale = new Vector3(-Mathf.Abs(EpPanel.transform.localScale.x), EpPanel.transform.localScale.y, EpPanel.transform.localScale.z);
			EpIcon.transform.localScale = new Vector3(-Mathf.Abs(EpIcon.transform.localScale.x), EpIcon.transform.localScale.y, EpIcon.transform.localScale.z);
		} else {
			EpIcon.transform.localPosition = new Vector3(9.6f, 58.0f, 0.0f);
	   		EpPanel.spriteName = "battle_evo_base_01";
			EpList[0].spriteName = "battle_icon_evo_off_mini";
			EpList[1].spriteName = "battle_icon_evo_off_mini";
			EpList[2].spriteName = "battle_icon_evo_off_mini";
			EpList[0].transform.localPosition = new Vector3(-9.0f, -0.8f, 0.0f);
			EpList[1].transform.localPosition = new Vector3(9.5f, -0.8f, 0.0f);
			EpList[2].transform.localPosition = new Vector3(28.3f, -0.8f, 0.0f);
		}
		
		// 表示位置を調整
		PPPanel.transform.localPosition = DefaultPosDict["PPPanel"] + Vector3.right * 300.0f;
		EpPanel.transform.localPosition = DefaultPosDict["EpPanel"] + Vector3.down * 300.0f;

		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_APPEAR_MANA);
		iTween.MoveTo(PPPanel, iTween.Hash("position", DefaultPosDict["PPPanel"], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
		// The evolution panel starts 0.1 s after the PP panel.
		iTween.MoveTo(EpPanel.gameObject, iTween.Hash("position", DefaultPosDict["EpPanel"], "time", 0.5f, "delay", 0.1f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
		PPPanel.SetActive(true);
		EpPanel.gameObject.SetActive(true);
	}

	// UIを隠す
	public void HideUI()
	{
		// The PP panel moves 100 units right while the evolution panel moves 300 down.
		iTween.MoveTo(PPPanel,    iTween.Hash("position", DefaultPosDict["PPPanel"] + Vector3.right * 100.0f, 
											  "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
		iTween.MoveTo(EpPanel.gameObject, iTween.Hash("position", DefaultPosDict["EpPanel"] + Vector3.down * 300.0f,
											  "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
	}
	
    public void SetDeck( int num )
    {
        DeckLabel.text = num.ToString();
    }

	public void SetGrave( int num )
	{
		GraveLabel.text = num.ToString();
	}

    public void SetPp( int num, int max )
    {
        PPLabel.text = num.ToString();
        PPMaxLabel.text = max.ToString();
        // Example with a previous value of 3, num 5 and max 7: pips 0-2 are lit with no effect,
        // pips 3-4 are lit and play the gain effect, pips 5-6 are unlit, and pips 7-9 are
        // transparent. If num then drops to 2, pips 2-4 play the spend effect.
        for ( int i = 0; i < 10; ++i )
        {
            if ( i < max )
            {
                PPList[i].alpha = 1;
                if ( i < num )
                {
                    PPList[i].spriteName = "battle_icon_cost_on";

					// 回復アニメーション
					if (i >= m_beforePpNum) {
						m_EfcMgrIns.Start ( EffectMgr.EffectType.CMN_UI_COST_2, PPList[i].transform.position );
					}
                }
                else
                {
                    PPList[i].spriteName = "battle_icon_cost_off";

					// 消費アニメーション
					if (i < m_beforePpNum) {
						m_EfcMgrIns.Start ( EffectMgr.EffectType.CMN_UI_COST_3, PPList[i].transform.position );
					}
                }
            }
            else
            {
                PPList[i].alpha = 0;
            }
        }
		this.m_beforePpNum = num;
    }

	// コスト上限が増えた時のアニメーションを再生する
	public void PlayIncreaseMaxPpAnimation( int oldMaxPp, int newMaxPp )
	{
		// The effect only plays when the cap rises, so equal or lower values do nothing.
		if ( newMaxPp <= oldMaxPp )
		{
			return;
		}
		// Example: going from 3 to 5 plays the effect on pips 3 and 4.
		for ( int i = oldMaxPp; i < newMaxPp; ++i )
		{
			m_EfcMgrIns.Start( EffectMgr.EffectType.CMN_UI_COST_4, PPList[i].transform.position );
		}
	}

    public void SetEp( int evo, int cnt )
    {
        // While evo is positive, only the number is shown and the pips are left untouched.
        // Otherwise the first cnt visible pips are lit, and the large icon stays off when cnt is 0
        // or less.
        if ( evo > 0 )
        {
            EpIcon.spriteName = "battle_icon_evo_off";
            EpLabel.gameObject.SetActive(true);
            EpLabel.text = evo.ToString();
        }
        else
        {
            EpIcon.spriteName = "battle_icon_evo_on";
            EpLabel.gameObject.SetActive( false );
            for ( int i = 0; i < 3; ++i )
            {
                // Inactive pips are skipped, so the third pip hidden in the first-turn layout
                // keeps its sprite.
                if ( EpList[i] != null && EpList[i].gameObject.activeSelf )
                {
                    if ( i < cnt )
                    {
                        EpList[i].spriteName = "battle_icon_evo_on_mini";
                    }
                    else
                    {
                        EpList[i].spriteName = "battle_icon_evo_off_mini";
                    }
                }
            }
            if ( cnt <= 0 )
            {
                EpIcon.spriteName = "battle_icon_evo_off";
            }
        }
    }

    /// <summary>
    /// Only the status panel and the deck and discard parts are tinted. The PP and evolution panels
    /// keep their colour.
    /// </summary>
    public void ChangeColor( Color color, float time )
    {
        TweenColor.Begin( StatusPanel, time, color );
        TweenColor.Begin( DeckLabel.gameObject, time, color );
        TweenColor.Begin( GraveLabel.gameObject, time, color );
        TweenColor.Begin( DeckIconSprite.gameObject, time, color );
        TweenColor.Begin( GraveIconSprite.gameObject, time, color );
    }

    public Transform GetClassInfoAncho()
    {
        // FindChild returns null when no direct child has this name.
        return this.gameObject.transform.FindChild( "AnchorBL" );
    }

	public GameObject GetPPPanel()
	{
		return PPPanel;
	}

	public Vector3 PPLabelPosition
	{
		get
		{
			// Returns the label's world position, or zero when no label is assigned.
			return PPLabel != null ? PPLabel.transform.position : Vector3.zero;
		}
	}

   }
