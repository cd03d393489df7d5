/*
 * Holds a card detail panel that slides in from the left and back out. Start records the panel's
 * resting position and parks it one move distance to the left, so it begins hidden. Show and Hide
 * tween between these two positions and play a sound. UpdateCardDetail fills the labels for one
 * card id and picks which stat blocks are visible by card type. Both UpdateCardDetail and the end
 * of the Show tween re-lay out the scroll table. m_IsShow makes repeated Show or Hide calls do
 * nothing.
 */
using UnityEngine;
using Wizard;

/// <summary>
/// カード詳細画面.
/// </summary>
public class CardDetailWindow : MonoBehaviour
{
	// ウインドウ移動距離.
	private const float WINDOW_MOVE_DISTANCE_X = 1000f;

	[SerializeField]
	private UIAnchor			m_Anchor			= null;
	[SerializeField]
	private UIPanel				m_MainPanel			= null;
	[SerializeField]
	private GameObject			m_Bg				= null;
	[SerializeField]
	private UILabel				m_NameLabel			= null;
	[SerializeField]
	private UILabel				m_TribeLabel		= null;
	[SerializeField]
	private UIDragScrollView	m_DragScrollView	= null;
	[SerializeField]
	private UIScrollView		m_ScrollView		= null;
	[SerializeField]
	private UITable				m_ScrollTable		= null;
	[SerializeField]
	private GameObject			m_UnitCardObjs		= null;
	[SerializeField]
	private GameObject			m_EvoObjs			= null;
	[SerializeField]
	private UILabel				m_NormalTitleLabel	= null;		
	[SerializeField]
	private UILabel				m_NormalDiscLabel	= null;		
	[SerializeField]
	private UILabel				m_NormalAtkLabel	= null;				
	[SerializeField]
	private UILabel				m_NormalLifeLabel	= null;				
	[SerializeField]
	private UILabel				m_EvoTitleLabel		= null;				
	[SerializeField]
	private UILabel				m_EvoDiscLabel		= null;				
	[SerializeField]
	private UILabel				m_EvoAtkLabel		= null;
	[SerializeField]
	private UILabel				m_EvoLifeLabel		= null;

	/// <summary>
	/// Set by Show and cleared by Hide, so a second call in the same direction returns early
	/// without restarting the tween or replaying the sound.
	/// </summary>
	private bool m_IsShow = false;
	// 移動後の位置.
	private Vector3 m_DefaultPanelPos = Vector3.zero;

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start ()
	{
		// UIEventListenerを使ってイベントを登録
		m_Bg.GetComponent<UIEventListener>().onClick = delegate (GameObject g) {
			// Clicking the background closes the panel with the cancel sound, since Hide's
			// parameter defaults to true.
			Hide (true);
		};

		m_DragScrollView.GetComponent<UIEventListener>().onClick = delegate (GameObject g) {
			Hide (true);					
		};

		// スライド用
		m_DefaultPanelPos = m_MainPanel.transform.localPosition;
		// The resting position must be captured before the move, because both tweens are relative
		// to it; with a resting x of 0 the panel starts at x = -1000.
		m_MainPanel.transform.localPosition = m_DefaultPanelPos + Vector3.left * WINDOW_MOVE_DISTANCE_X;	
	}

	/// <summary>
	/// 説明文の文章を変換.
	/// </summary>
	/// <param name="label"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private string ConvertSkillDisc( UILabel label, string text )
	{
		// Expands the skill text through BattleCardBase with a null second argument, then passes
		// the result and the target label to Global.GetConvertWrapText.
		return Global.GetConvertWrapText( label, BattleCardBase.ConvertSkillDiscText( text, null ) );
	}

	/// <summary>
	/// カード詳細更新.
	/// </summary>
	/// <param name="cardId"></param>
	public void UpdateCardDetail( int cardId)
	{
		SystemText st = Data.SystemText;
		// cardId must be present in DetailBasePrmList; the lookup does no check of its own.
		CardMaster.CardParameter baseCardPrm = UIManager.GetInstance ().getUIBase_CardManager ().DetailBasePrmList [cardId];
        switch (baseCardPrm.CharType)
        {
            // Normal and evolved units both show the base and the evolved attack, life and skill
            // text.
            case CardBasePrm.CharaType.NORMAL:
			case CardBasePrm.CharaType.EVOLUTION:
			{
				m_UnitCardObjs.SetActive (true);
				m_EvoObjs.SetActive (true);
				m_NormalTitleLabel.text = st.Get("Card_0037");
				m_NormalDiscLabel.text = this.ConvertSkillDisc (m_NormalDiscLabel, baseCardPrm.SkillDisc);
				m_NormalAtkLabel.text = baseCardPrm.Atk.ToString ();
				m_NormalLifeLabel.text = baseCardPrm.Life.ToString ();
				m_EvoTitleLabel.text = st.Get("Card_0038");
				m_EvoAtkLabel.text = baseCardPrm.EvoAtk.ToString ();
				m_EvoLifeLabel.text = baseCardPrm.EvoLife.ToString ();
				m_EvoDiscLabel.text = this.ConvertSkillDisc (m_EvoDiscLabel, baseCardPrm.EvoSkillDisc);
			}
			break;
		// Spells and fields hide both stat blocks and differ only in title text; any other type
		// leaves visibility and texts as the previous call set them.
		case CardBasePrm.CharaType.SPELL:
			{
				m_UnitCardObjs.SetActive (false);
				m_EvoObjs.SetActive (false);
				m_NormalTitleLabel.text = st.Get("Card_0045");
				m_NormalDiscLabel.text = this.ConvertSkillDisc (m_NormalDiscLabel, baseCardPrm.SkillDisc);
			}
			break;
		case CardBasePrm.CharaType.FIELD:
		case CardBasePrm.CharaType.CHANT_FIELD:
			{
				m_UnitCardObjs.SetActive (false);
				m_EvoObjs.SetActive (false);
				m_NormalTitleLabel.text = st.Get("Card_0046");
				m_NormalDiscLabel.text = this.ConvertSkillDisc(m_NormalDiscLabel, baseCardPrm.SkillDisc);
			}
			break;
		}
		m_NameLabel.text = baseCardPrm.CardName;
		int clanNo = (int)baseCardPrm.Clan;

        // With no tribe only the clan name shows; otherwise it reads "clan / tribe".
        switch (baseCardPrm.Tribe)
        {
            case CardBasePrm.TribeType.NONE:
				m_TribeLabel.text = GameMgr.GetIns().GetDataMgrIns().GetClanNameByKey(clanNo);
                break;
            default:
				m_TribeLabel.text = GameMgr.GetIns().GetDataMgrIns().GetClanNameByKey(clanNo) + " / " + baseCardPrm.TribeName;
                break;
        }

		// Called directly so the table fits the new text lengths even when the panel is already
		// open and no tween will finish.
		OnCompleteShow();
    }

	/// <summary>
	/// 表示
	/// </summary>
	public void Show()
	{
		if( m_IsShow ){
			return;
		}
		// Snapping to the hidden position first makes every slide start from the left and last 0.1
		// seconds.
		m_MainPanel.transform.localPosition = m_DefaultPanelPos + Vector3.left * WINDOW_MOVE_DISTANCE_X;

		TweenPosition tween = TweenPosition.Begin( m_MainPanel.gameObject, 0.1f, m_DefaultPanelPos ); 
		tween.method = UITweener.Method.EaseOut;
		// Set replaces any earlier finish handler, so repeated shows do not stack callbacks.
		EventDelegate.Set( tween.onFinished, OnCompleteShow );
	
		GameMgr.GetIns ().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_CARD_INFO_SMALL);
		m_IsShow = true;
	}

	/// <summary>
	/// 表示完了コールバック
	/// </summary>
	void OnCompleteShow()
	{
		m_ScrollTable.Reposition();
		m_ScrollView.ResetPosition();	
		m_Anchor.runOnlyOnce = true;
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide(bool isPlaySE = true)
	{
		if( !m_IsShow )
		{
			return;
		}
		if (isPlaySE) 
		{
			GameMgr.GetIns ().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_CARD_INFO_CANCEL);
		}
		// Hide snaps to the resting position before sliding out, so an unfinished show-in is cut
		// short.
		m_MainPanel.transform.localPosition = m_DefaultPanelPos;

		TweenPosition tween = TweenPosition.Begin( m_MainPanel.gameObject, 0.1f, m_DefaultPanelPos - Vector3.right * WINDOW_MOVE_DISTANCE_X ); 
		tween.method = UITweener.Method.EaseOut;
		// Cleared at once rather than when the tween ends, so Show may be called again during the
		// slide-out.
		m_IsShow = false;
	}
	
	/// <summary>
	/// 表示状態かどうか
	/// </summary>
	public bool IsShow()
	{
		return m_IsShow;
	}
}
