/**
 * LoadingDownLoad.cs
 * アセットダウンロード中　ローディングUI
 */
using System.Collections.Generic;
using Cute;
using UnityEngine;
using System.Collections;

public class LoadingDownLoad : LoadingBase 
{
    private enum eSide
    {
        Left,
        Right,
    }

    /// <summary>
    /// Indexes into CardSelectCircle.labels, so the enum order must match the label order in that
    /// object; Start writes labels[4], the EvoName slot, directly.
    /// </summary>
    private enum eCardLabel
    {
        Name,
        NormalDetail,
        NormalParamAtk,
        NormalParamLife,
        EvoName,
        EvoDetail,
        EvoParamAtk,
        EvoParamLife,
    }

    /// <summary>
    /// Parallel per-card tables of seven entries, all read with LoadTextureIndex, so
    /// LoadingTextures must not hold more entries than these arrays. The text fields call
    /// SystemText.Get in their initializers, so an instance must be created after system text is
    /// available, as Start does.
    /// </summary>
    private class LoadSceneCardData
    {
        /*カード名*/
        public string[] CardName = {
                                Wizard.Data.SystemText.Get("LoadCard_0001"), Wizard.Data.SystemText.Get("LoadCard_0002"), Wizard.Data.SystemText.Get("LoadCard_0003"), Wizard.Data.SystemText.Get("LoadCard_0004"), Wizard.Data.SystemText.Get("LoadCard_0005"), Wizard.Data.SystemText.Get("LoadCard_0006"), Wizard.Data.SystemText.Get("LoadCard_0007")
        };

        /*攻撃力_ノーマル*/
        public string[] CardNormalAtk = {
            "2",
            "4",
            "3",
            "8",
            "3",
            "6",
            "4"
        };

        /*HP_ノーマル*/
        public string[] CardNormalLife = {
            "3",
            "3",
            "2",
            "10",
            "3",
            "6",
            "4"
        };

        /*効果詳細_ノーマル*/
        public string[] CardNormalDesc = {
                                Wizard.Data.SystemText.Get("CardDescN_0001"),
                                Wizard.Data.SystemText.Get("CardDescN_0002"),
                                Wizard.Data.SystemText.Get("CardDescN_0003"),
                                Wizard.Data.SystemText.Get("CardDescN_0004"),
                                Wizard.Data.SystemText.Get("CardDescN_0005"),
                                Wizard.Data.SystemText.Get("CardDescN_0006"),
                                Wizard.Data.SystemText.Get("CardDescN_0007")
        };

        /*攻撃力_進化*/
        public string[] CardEvolAtk = {
            "4",
            "6",
            "4",
            "10",
            "5",
            "8",
            "6"
        };

        /*HP_進化*/
        public string[] CardEvolLife = {
            "5",
            "5",
            "3",
            "12",
            "5",
            "8",
            "6"
        };

        /*効果詳細_進化*/
        public string[] CardEvolDesc = {
                                Wizard.Data.SystemText.Get("CardDescE_0001"),
                                Wizard.Data.SystemText.Get("CardDescE_0002"),
                                Wizard.Data.SystemText.Get("CardDescE_0003"),
                                Wizard.Data.SystemText.Get("CardDescE_0004"),
                                Wizard.Data.SystemText.Get("CardDescE_0005"),
                                Wizard.Data.SystemText.Get("CardDescE_0006"),
                                Wizard.Data.SystemText.Get("CardDescE_0007")
        };

        /*パーティクルのカラー*/
        public Color[] CardParColor = {
                                new Color(0.2f,1f,0.8f),
                                new Color(1f,0.9f,0.5f),
                                new Color(0.7f,0.5f,1f),
                                new Color(1f,0.5f,0f),
                                new Color(0.2f,0.1f,1f),
                                new Color(1f,0.2f,0.2f),
                                new Color(0.5f,0.7f,1f)
        };
    }


    /// <summary>
    /// Type starts as CardDetail, the first value; Start switches it to CharacterDetail when the
    /// tutorial step is not 100.
    /// </summary>
    private enum eType
    {
        CardDetail,
        CharacterDetail,
    }

    /// <summary>
    /// Card images in browsing order; the length of this array is where ChangeCardAnm wraps the
    /// index.
    /// </summary>
    [SerializeField]
    private Sprite[] LoadingTextures;

    [SerializeField]
    private NguiObjs        CardSelectCircle;

    [SerializeField]
	protected SpriteRenderer CardSprite;
    /// <summary>
    /// Effects 0 and 1 are recoloured for each card, 2 replays as a card leaves, and 3 and 4 replay
    /// as the next card appears; fadeOutLoading stops and clears all of them.
    /// </summary>
    [SerializeField]
    ParticleSystem[]        LoadingEffects;

    [SerializeField]
    private UIPanel         CardDetailPanel;
    [SerializeField]
    private UILabel         _cardNameLabel;

    private LoadSceneCardData   m_LoadSceneCardData;

    //---------------------------キャラ詳細

    private enum eCharacterObjsIndex
    {
        Character,
    }

    private class ClassDetail
    {
        public Texture TextureBase;
        public string strName;
    }

    /// <summary>
    /// Holds one character's id and its ClassDetail, stored under that id in m_DicPack.
    /// </summary>
    private class ClassPack
    {
        public int ID = -1;

        public ClassDetail Detail = null;
    }

    [SerializeField]
    private NguiObjs CharacterDetailObjs;


    [SerializeField]
    private TweenPosition TweenPosCloseUpTexture;

    //クラス名テキスト
    [SerializeField]
    private TweenAlpha TweenAlphaName;
    //クラス説明テキスト
    [SerializeField]
    private TweenAlpha TweenAlphaDescription;

    //クラス名
    [SerializeField]
    private UILabel LabelClassName;
    //クラス説明
    [SerializeField]
    private UILabel LabelClassDesc;

    [SerializeField]
    private Texture[] CharacterTexture;

    /// <summary>
    /// Rest positions and rotations captured before tweens start, so each slide is offset from them
    /// and returns to them.
    /// </summary>
    private IDictionary<string, Vector3> DefaultPosList = new Dictionary<string, Vector3>();
    private IDictionary<string, Quaternion> DefaultRotList = new Dictionary<string, Quaternion>();

    /// <summary>
    /// The close-up texture slides in from 50 units right for the next character or 50 units left
    /// for the previous one, and ends at the origin.
    /// </summary>
    private Vector3 m_CharacterDefaultPos = new Vector3(0f, 0f, 0f);
    private Vector3 m_CharacterLeftFromPos = new Vector3(-50f, 0f, 0f);
    private Vector3 m_CharacterRightFromPos = new Vector3(50f, 0f, 0f);

    [SerializeField]
    private NguiObjs        CharacterSelectCircle;

    private const    float  CHARACTER_TWEEN_TIME = 0.1f;
    private const    int    CHARACTER_MAX = 8;   //使わない
    private const    int    CHARACTER_ID_START = 1;
    /// <summary>
    /// Evaluates to 7, so ids run from 1 to 7, matching the seven name and description keys and
    /// requiring at least seven CharacterTexture entries.
    /// </summary>
    private const    int    CHARACTER_ID_END = CHARACTER_ID_START + 7 - 1;
    private Dictionary<int, ClassPack> m_DicPack;
    /// <summary>
    /// Current character id, 1-based: it is used directly as the m_DicPack key and, minus one, as
    /// the CharacterSelectCircle.objs index.
    /// </summary>
    private int             m_SelectCharacterIndex;

    /// <summary>
    /// Element 0 is wired to step back (isRight false) and element 1 to step forward.
    /// </summary>
    [SerializeField]
    private UIButton[] CursorButton;

    private eType       Type;

    /// <summary>
    /// Screen position a swipe is measured from; it is reset on press, on release and after each
    /// accepted swipe.
    /// </summary>
    private Vector3 TouchPoint;

    /// <summary>
    /// Allows one swipe per press: cleared when a swipe fires and set again only when the button is
    /// up and no animation runs.
    /// </summary>
    private bool isSlide = true;

    /// <summary>
    /// Set by swipes and cleared at the end of the card or character animation.
    /// </summary>
    private bool isAnimatingNow = false;

    /// <summary>
    /// Names longer than 11 characters get a narrower 300 line width and a position 0.2 to the
    /// right; shorter names use 415 and stay at x 0.
    /// </summary>
    private static readonly Vector3 LONG_NAME_POSITION  = new Vector3( 0.2f, 1.85f, 0 );
    private static readonly Vector3 SHORT_NAME_POSITION = new Vector3( 0.0f, 1.85f, 0 );

    private const int CARD_NAME_LIMIT_LENGTH = 11;
    private const int LONG_NAME_WIDTH  = 300;
    private const int SHORT_NAME_WIDTH = 415;

 //-------------------

    int LoadTextureIndex = 0;

 /// <summary>
 /// Starts this instance.
 /// </summary>
	protected override void Start()
	{
		base.Start ();

        // Any tutorial step other than 100 shows the character browser; at 100, Type keeps its
        // default, CardDetail.
        if (Wizard.Data.Load.data.user_tutorial.tutorial_step != 100)
        {
            Type = eType.CharacterDetail;
        }

		// Stops the base coroutine from overwriting LoadTextLabel with its animated dots, so the
		// fixed text set below stays.
		isLabelUpdate = false;
        LoadTitleLabel.text = Wizard.Data.SystemText.Get("Load_0001");
        LoadTextLabel.text  = Wizard.Data.SystemText.Get("Load_0002");

        if (Type == eType.CardDetail)
        {
            CardSelectCircle.gameObject.SetActive(true);
            CharacterDetailObjs.gameObject.SetActive(false);
            CardSelectCircle.labels[4].text = Wizard.Data.SystemText.Get("Card_0038");

            // The panel's rest position is recorded once, before any tween moves it; ChangeCardAnm
            // offsets from this position and returns to it.
            DefaultPosList["DetailPanel"] = CardDetailPanel.transform.localPosition;

            // Effects 2 to 4 start hidden and are only turned on during a card change.
            LoadingEffects[2].gameObject.SetActive(false);
            LoadingEffects[3].gameObject.SetActive(false);
            LoadingEffects[4].gameObject.SetActive(false);

            // A zero-duration tween makes the card sprite fully opaque at once.
            TweenAlpha.Begin(CardSprite.gameObject, 0f, 1f);

            m_LoadSceneCardData = new LoadSceneCardData();
            ChangeLoadCardInfo();
            // NGUI EventDelegate binds the method by name; setting parameters[0] fixes the isRight
            // argument that each button passes.
            EventDelegate onClickEventLeft = new EventDelegate(this, "CursorButtonClickFromCardDetail");
            onClickEventLeft.parameters[0].value = false;
            CursorButton[0].onClick.Add(onClickEventLeft);
            EventDelegate onClickEventRight = new EventDelegate(this, "CursorButtonClickFromCardDetail");
            onClickEventRight.parameters[0].value = true;
            CursorButton[1].onClick.Add(onClickEventRight);
        }
        else
        {
            CardSelectCircle.gameObject.SetActive(false);
            CharacterDetailObjs.gameObject.SetActive(true);
            // Starts at id 1; the first SetCharacterDisp call below shows pack 1 and relies on
            // this index for its selection marker.
            m_SelectCharacterIndex = CHARACTER_ID_START;

            var idList = new List<int>();
            for( var id = CHARACTER_ID_START; id <= CHARACTER_ID_END; ++id )
            {
                idList.Add( id );
            }

            // Built only when absent: first one pack per id, then a ClassDetail for each, taking
            // its texture from CharacterTexture[id - 1] so that id 1 maps to element 0.
            if (m_DicPack == null)
            {
                m_DicPack = new Dictionary<int, ClassPack>();

                foreach (var id in idList)
                {
                    ClassPack pack = new ClassPack();

                    pack.ID = id;
                    pack.Detail = null;

                    m_DicPack.Add(id, pack);
                }

                foreach (var item in m_DicPack)
                {
                    ClassPack pack = item.Value;
                    ClassDetail detail = new ClassDetail();
                    detail.TextureBase = null;
                    detail.strName = null;

                    int id = item.Key;
                    //对应的资源ID
                    detail.TextureBase = CharacterTexture[ id - 1 ];
                    detail.strName = getTextCharacterName(id);
                    pack.Detail = detail;
                }
            }

            //クラスボタン被せる
            EventDelegate onClickEventLeft = new EventDelegate(this, "CursorButtonClickFromCharacterDetail");
            onClickEventLeft.parameters[0].value = false;
            CursorButton[0].onClick.Add(onClickEventLeft);
            EventDelegate onClickEventRight = new EventDelegate(this, "CursorButtonClickFromCharacterDetail");
            onClickEventRight.parameters[0].value = true;
            CursorButton[1].onClick.Add(onClickEventRight);

            //キャラ選択　初期
            SetCharacterDisp(m_DicPack[1]);
        }
	}

	/// <summary>
	/// Checks for a swipe each time onMove is called, before the base handling runs.
	/// </summary>
	public override void onMove()
	{
        slideMoveUpdate();

		base.onMove ();
	}

    /// <summary>
    /// Fades the out loading.
    /// </summary>
	public override void fadeOutLoading()
	{
		// Fades the card sprite to transparent over one second and stops and clears every loading
		// effect, so no particles stay on screen.
		base.fadeOutLoading ();
		// 各シーン開始時に2D画像のアルファ値を戻しておかないとさくさく通りすぎてしまうので必要
		TweenAlpha.Begin(CardSprite.gameObject, 1f, 0f);

        for (var i = 0; i < LoadingEffects.Length; i++)
		{
		    LoadingEffects[i].Stop();
		    LoadingEffects[i].Clear();
		}
	}

    /// <summary>
    /// スライドさせるやつ
    /// </summary>
    void slideMoveUpdate()
    {
        // Re-arms swiping only when no change animation runs and the button is up, so holding the
        // button after one swipe cannot trigger another.
        if (isAnimatingNow == false && !Input.GetMouseButton(0))
        {
            isSlide = true;
        }

        // Press and release both reset the reference point, so each drag is measured from where it
        // started.
        if (Input.GetMouseButtonDown(0) ||
            Input.GetMouseButtonUp(0))
        {
            TouchPoint = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            // A drag more than 50 pixels to the right steps back, and one more than 50 to the left
            // steps forward: touching at x 200 and dragging to 251 starts the animation with
            // isRight false.
            if (Input.mousePosition.x > TouchPoint.x + 50)
            {
                //右にスライド
                if (LoadTextureIndex >= 0 && isSlide)
                {
                    isAnimatingNow = true;
                    isSlide = false;
                    if (Type == eType.CardDetail)
                    {
                        StartCoroutine(ChangeCardAnm(false));
                    }
                    else
                    {
                        StartCoroutine(ChangeCharacterAnm(false));
                    }
                    // Moves the reference to the current point so any further movement is measured
                    // from here.
                    TouchPoint = Input.mousePosition;
                }
            }
            else if (Input.mousePosition.x < TouchPoint.x - 50)
            {
                //左にスライド
                if (LoadTextureIndex < LoadingTextures.Length && isSlide)
                {
                    isAnimatingNow = true;
                    isSlide = false;
                    if (Type == eType.CardDetail)
                    {
                        StartCoroutine(ChangeCardAnm(true));
                    }
                    else
                    {
                        StartCoroutine(ChangeCharacterAnm(true));
                    }
                    TouchPoint = Input.mousePosition;
                }
            }
        }
    }


	/// <summary>
	/// Applies LoadTextureIndex to everything that depends on the card: sprite, name label layout,
	/// stats, wrapped descriptions, particle colours and selection marker, all read at the same
	/// index.
	/// </summary>
	private void ChangeLoadCardInfo()
    {
        CardSprite.sprite = LoadingTextures[LoadTextureIndex];

        _cardNameLabel.text = m_LoadSceneCardData.CardName[LoadTextureIndex];
        // Example: an 11-character name gets the short layout (x 0, width 415), while a
        // 12-character name gets the long one (x 0.2, width 300).
        if ( _cardNameLabel.text.Length <= CARD_NAME_LIMIT_LENGTH )
        {
            _cardNameLabel.transform.localPosition = SHORT_NAME_POSITION;
            _cardNameLabel.lineWidth = SHORT_NAME_WIDTH;
        }
        else
        {
            _cardNameLabel.transform.localPosition = LONG_NAME_POSITION;
            _cardNameLabel.lineWidth = LONG_NAME_WIDTH;
        }

        CardSelectCircle.labels[(int)eCardLabel.Name].text = m_LoadSceneCardData.CardName[LoadTextureIndex];
        CardSelectCircle.labels[(int)eCardLabel.NormalParamAtk].text = m_LoadSceneCardData.CardNormalAtk[LoadTextureIndex];
        CardSelectCircle.labels[(int)eCardLabel.NormalParamLife].text = m_LoadSceneCardData.CardNormalLife[LoadTextureIndex];

        // Descriptions pass through Global.GetConvertWrapText together with their target label,
        // while the stat numbers are assigned as they are.
        CardSelectCircle.labels[(int)eCardLabel.NormalDetail].text = Global.GetConvertWrapText(CardSelectCircle.labels[(int)eCardLabel.NormalDetail], m_LoadSceneCardData.CardNormalDesc[LoadTextureIndex]);
        CardSelectCircle.labels[(int)eCardLabel.EvoParamAtk].text = m_LoadSceneCardData.CardEvolAtk[LoadTextureIndex];
        CardSelectCircle.labels[(int)eCardLabel.EvoParamLife].text = m_LoadSceneCardData.CardEvolLife[LoadTextureIndex];
        CardSelectCircle.labels[(int)eCardLabel.EvoDetail].text = Global.GetConvertWrapText(CardSelectCircle.labels[(int)eCardLabel.EvoDetail], m_LoadSceneCardData.CardEvolDesc[LoadTextureIndex]);

        // Each particle system under effects 0 and 1 gets the card's colour and is then stopped
        // and replayed, so emission restarts with it.
        var particles = LoadingEffects[0].gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var p in particles)
        {
            p.startColor = m_LoadSceneCardData.CardParColor[LoadTextureIndex];
            p.Stop();
            p.Play();
        }

        var rippleParticles = LoadingEffects[1].gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var p in rippleParticles)
        {
            p.startColor = m_LoadSceneCardData.CardParColor[LoadTextureIndex];
            p.Stop();
            p.Play();
        }

        //選択されているカード表示
        for (var n = 0; n < CardSelectCircle.objs.Count; n++)
        {
            CardSelectCircle.objs[n].SetActive(false);
        }
        // After the loop hides every marker, only the marker for this index is shown, so objs
        // needs one entry per card.
        CardSelectCircle.objs[LoadTextureIndex].SetActive(true);

    }

    /// <summary>
    /// Arrow clicks start the same animation as a swipe; isRight true steps forward.
    /// </summary>
    private void CursorButtonClickFromCardDetail( bool isRight )
    {
        if (isAnimatingNow)
        {
            return;
        }
        isAnimatingNow = true;
        StartCoroutine( ChangeCardAnm( isRight ) );
    }

    /// <summary>
    /// Steps LoadTextureIndex with wrap-around, then plays a 0.2-second exit and a 0.2-second
    /// entry, changing the card content between them while the card is transparent. With seven
    /// cards, stepping back from 0 gives 6 and stepping forward from 6 gives 0. At the end it
    /// re-enables the sprite's own tweens and clears isAnimatingNow.
    /// </summary>
    private IEnumerator ChangeCardAnm(bool isRight)
    {
        if (isRight == false)
        {
//          左矢印（右回り）
            if (LoadTextureIndex > 0)
            {
                LoadTextureIndex--;
            }
            else
            {
                LoadTextureIndex = LoadingTextures.Length-1;
            }
        }
        else
        {
//          右矢印（左回り）
            if (LoadTextureIndex < LoadingTextures.Length-1)
            {
                LoadTextureIndex++;
            }
            else
            {
                LoadTextureIndex = 0;
            }
        }

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SLIDE_BTN);

        //フェード中はアニメを指す値を切り替えると動きがおかしくなるのでフェード中のみ一時的に切る
        var tp = CardSprite.GetComponent<TweenPosition>();
        var tr = CardSprite.GetComponent<TweenRotation>();

        // The rest pose is taken at the start of every change, and the entry tweens return the
        // sprite to it.
        DefaultPosList["CardSprite"] = CardSprite.transform.localPosition;
        DefaultRotList["CardSprite"] = CardSprite.transform.localRotation;

        tp.enabled = false;
        tr.enabled = false;

        // Hides the ripple effect until the new card appears, and toggles effect 2 off and on so
        // its enable logic runs again.
        LoadingEffects[1].gameObject.SetActive(false);
        LoadingEffects[2].gameObject.SetActive(false);
        LoadingEffects[2].gameObject.SetActive(true);
        TweenAlpha.Begin(CardSprite.gameObject, 0.2f, 0f);
        TweenAlpha.Begin(_cardNameLabel.gameObject, 0.2f, 0f);

        // The card leaves against the direction of travel: stepping forward slides it 50 units
        // left, stepping back 50 units right.
        if (isRight == true)
        {
            iTween.MoveTo( CardSprite.gameObject, iTween.Hash(
                "position", DefaultPosList["CardSprite"] + Vector3.left * 50f,
                "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad
                ) );
        }
        else
        {
            iTween.MoveTo( CardSprite.gameObject, iTween.Hash(
                "position", DefaultPosList["CardSprite"] + Vector3.right * 50f,
                "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad
                ) );
        }

        TweenAlpha.Begin(CardDetailPanel.gameObject, 0.2f, 0f);
        // The detail panel fades along with the card and moves the same way, by 20 units.
        if (isRight == true)
        {
            iTween.MoveTo( CardDetailPanel.gameObject, iTween.Hash(
                "position", DefaultPosList["DetailPanel"] + Vector3.left * 20f,
                "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad
                ) );
        }
        else
        {
            iTween.MoveTo( CardDetailPanel.gameObject, iTween.Hash(
                "position", DefaultPosList["DetailPanel"] + Vector3.right * 20f,
                "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad
                ) );
        }

        // Waits for the 0.2-second exit to finish before the content changes.
        yield return new WaitForSeconds(0.2f);

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_DL_CARD_APPEAR);

        LoadingEffects[1].gameObject.SetActive(true);
        // The content changes here, between exit and entry, together with replays of effects 3 and
        // 4.
        ChangeLoadCardInfo();
        LoadingEffects[3].gameObject.SetActive(false);
        LoadingEffects[3].gameObject.SetActive(true);
        LoadingEffects[4].gameObject.SetActive(false);
        LoadingEffects[4].gameObject.SetActive(true);
        TweenAlpha.Begin( CardSprite.gameObject, 0.2f, 1f);
        TweenAlpha.Begin(_cardNameLabel.gameObject, 0.2f, 1f);
        // In both directions the card re-enters from 20 units below, rotated 90 degrees about y
        // and 10 about z, and eases back to its rest pose; only the detail panel's side differs,
        // as it enters from the side opposite to where it left.
        if (isRight == true)
        {
            CardSprite.transform.localPosition = DefaultPosList["CardSprite"] + Vector3.down * 20f;
            CardSprite.transform.localRotation = Quaternion.Euler( new Vector3( 0f, 90f, 10f ) );
            iTween.MoveTo( CardSprite.gameObject, iTween.Hash(
                "position", DefaultPosList["CardSprite"],
                "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad
                ) );
            iTween.RotateTo( CardSprite.gameObject, iTween.Hash(
                "rotation", DefaultRotList["CardSprite"].eulerAngles,
                "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad
                ));

            CardDetailPanel.transform.localPosition = DefaultPosList["DetailPanel"] + Vector3.right * 20f;
            TweenAlpha.Begin(CardDetailPanel.gameObject, 0.2f, 1f);
            iTween.MoveTo( CardDetailPanel.gameObject, iTween.Hash(
                "position", DefaultPosList["DetailPanel"],
                "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad
                ) );
        }
        else
        {
            CardSprite.transform.localPosition = DefaultPosList["CardSprite"] + Vector3.down * 20f;
            CardSprite.transform.localRotation = Quaternion.Euler( new Vector3( 0f, 90f, 10f ) );
            iTween.MoveTo( CardSprite.gameObject, iTween.Hash(
                "position", DefaultPosList["CardSprite"],
                "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad
                ) );
            iTween.RotateTo( CardSprite.gameObject, iTween.Hash(
                "rotation", DefaultRotList["CardSprite"].eulerAngles,
                "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad
                ) );

            CardDetailPanel.transform.localPosition = DefaultPosList["DetailPanel"] + Vector3.left * 20f;
            TweenAlpha.Begin(CardDetailPanel.gameObject, 0.2f, 1f);
            iTween.MoveTo( CardDetailPanel.gameObject, iTween.Hash(
                "position", DefaultPosList["DetailPanel"],
                "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad
                ) );
        }

        // Waits for the entry tweens, then hands control back to the idle tweens and allows the
        // next swipe.
        yield return new WaitForSeconds(0.2f);

        tp.enabled = true;
        tr.enabled = true;
        isAnimatingNow = false;
    }

//------------▼▼▼キャラ切り替え
    private void CursorButtonClickFromCharacterDetail( bool isRight )
    {
        StartCoroutine( ChangeCharacterAnm( isRight ) );
    }

    /// <summary>
    /// Changes the character anm.
    /// </summary>
    /// <returns>The character anm.</returns>
    private IEnumerator ChangeCharacterAnm( bool isRight = true)
    {
        // Steps m_SelectCharacterIndex with wrap-around between 1 and 7 (back from 1 gives 7,
        // forward from 7 gives 1) and shows the new character at once. It then replays the
        // close-up slide and the name and description fades over 0.1 seconds. It waits one frame,
        // then adds up frame time until 0.1 seconds have passed before clearing isAnimatingNow.
        var time = 0f;

        if (isRight == false)
        {
            //右矢印（左回り）
            if (m_SelectCharacterIndex > CHARACTER_ID_START)
            {
                m_SelectCharacterIndex--;
            }
            else
            {
                m_SelectCharacterIndex = CHARACTER_ID_END;
            }
        }
        else
        {
            //左矢印（右回り）
            if (m_SelectCharacterIndex < CHARACTER_ID_END)
            {
                m_SelectCharacterIndex++;
            }
            else
            {
                m_SelectCharacterIndex = CHARACTER_ID_START;
            }
        }

        var pack = m_DicPack[m_SelectCharacterIndex];

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SLIDE_BTN);

        // The content is set immediately; unlike the card path, there is no fade-out first.
        SetCharacterDisp(pack);

        var tweenPos = TweenPosCloseUpTexture;

        if (isRight == true)
        {
            tweenPos.from = m_CharacterRightFromPos;
        }
        else
        {
            tweenPos.from = m_CharacterLeftFromPos;
        }
        
        tweenPos.to = m_CharacterDefaultPos;
        tweenPos.duration = CHARACTER_TWEEN_TIME;
        // ResetToBeginning rewinds the tween to its new from value, so PlayForward replays it even
        // if it has already finished.
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();

        var twAlpha = TweenAlphaName;
        twAlpha.from = 0f;
        twAlpha.to = 1f;
        twAlpha.duration = CHARACTER_TWEEN_TIME;
        twAlpha.ResetToBeginning();
        twAlpha.PlayForward();

        twAlpha = TweenAlphaDescription;
        twAlpha.from = 0f;
        twAlpha.to = 1f;
        twAlpha.duration = CHARACTER_TWEEN_TIME;
        twAlpha.ResetToBeginning();
        twAlpha.PlayForward();
        StartCoroutine( assetSetting() );
        yield return 0;

        while( true )
        {
            time += Time.deltaTime;
            if ( time >= CHARACTER_TWEEN_TIME ) break;
            yield return null;
        }

        isAnimatingNow = false;
    }

    //キャラ詳細画面の設定
    private void SetCharacterDisp(ClassPack in_Pack)
    {
        //アクティブ化
        for(var n = 0; n < CharacterSelectCircle.objs.Count; ++n )
        {
            CharacterSelectCircle.objs[n].SetActive(false);
        }
        // Uses m_SelectCharacterIndex - 1 rather than the pack's ID, so callers must update the
        // index before passing the matching pack.
        CharacterSelectCircle.objs[m_SelectCharacterIndex - 1].SetActive(true);

        //テクスチャを決めてから設定
        Texture tex = in_Pack.Detail.TextureBase;
        var image               = CharacterDetailObjs.textures[(int)eCharacterObjsIndex.Character];
        image.mainTexture       = in_Pack.Detail.TextureBase;

		LabelClassName.text     = in_Pack.Detail.strName;

		LabelClassDesc.text     = Global.GetConvertWrapText( LabelClassDesc, getTextClassDescription( m_SelectCharacterIndex ) );
    }

//------------------▲▲▲緊急処置　キャラ部分


    //クラス説明
    string getTextClassDescription(int classID)
    {
        Wizard.SystemText data = Wizard.Data.SystemText;

        // Maps ids 1 to 7 to description keys; any other id returns null.
        switch (classID)
        {
            case 1:
                return data.Get("Load_0010");
            case 2:
                return data.Get("Load_0011");
            case 3:
                return data.Get("Load_0012");
            case 4:
                return data.Get("Load_0013");
            case 5:
                return data.Get("Load_0014");
            case 6:
                return data.Get("Load_0015");
            case 7:
                return data.Get("Load_0016");
            default:
                return null;
        }
    }



    //キャラ名
    string getTextCharacterName(int classID)
    {
        Wizard.SystemText data = Wizard.Data.SystemText;

        // Maps ids 1 to 7 to name keys; any other id returns null.
        switch (classID)
        {
            case 1:
                return data.Get("Load_0003");
            case 2:
                return data.Get("Load_0004");
            case 3:
                return data.Get("Load_0005");
            case 4:
                return data.Get("Load_0006");
            case 5:
                return data.Get("Load_0007");
            case 6:
                return data.Get("Load_0008");
            case 7:
                return data.Get("Load_0009");
            default:
                return null;
        }
    }

}
