/*
 * Shows the battle card detail panel and handles its input. Show queues StartShow on the shared
 * BattleCoroutine runner; StartShow stores the battle manager, operate manager and card, fills the
 * normal and evolved stat panels, sets the evolution controls through EvolutionConfigSetup, fills
 * the buff rows through AddBuffInfo, and then fades and slides MainPanel in. Hide queues
 * StartHide, which parks the panel off screen, raises OnHide and drops the card one frame later.
 * While a unit card is shown, its destroy and return events are hooked so that OnDestroyCard hides
 * the panel when that card leaves. Start must run first: it caches the default positions and
 * colliders, and it wires the evolve button, which reads the fields that StartShow sets.
 */
using Cute;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wizard;
using Wizard.Battle;
using Wizard.Battle.UI;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

/// <summary>
/// カード詳細画面の表示及び各あらゆるイベントのハンドリングを行うクラス
/// </summary>
public class DetailPanelControl : UIBase
{
	private const float BUFF_Y_SIZE = 140f;

	private const int LabelTextMinLine = 0;

	private const int LabelTextMaxLine = 4;

	private const int LabelTextWidth = 370;

	private const int LabelTextHeight = 116;

	/// <summary>
	/// Z depth given to every box collider sized here (description labels, normal, evolved and buff
	/// panels), so taps register regardless of their depth.
	/// </summary>
	private const float LabelColliderSizeZ = 500f;

	/// <summary>
	/// Class ids below this get a zero-padded file name: 3 gives "log_class_03", 12 gives
	/// "log_class_12".
	/// </summary>
	private const int ClassIdUpperLimit = 10;

	/// <summary> 進化確認ポップアップを強制的に表示する場合 </summary>
	public bool forceEvolutionConfirm = false;

    [SerializeField]
    private BattleButtonControl battleButtonControl;

    [SerializeField]
    private UIPanel MainPanel;

    [SerializeField]
    private UILabel NameLabel;

    [SerializeField]
    private UILabel TribeLabel;

    [SerializeField]
    private GameObject Window;

    [SerializeField]
    private GameObject NorPanel;

    [SerializeField]
    private UISprite NorAtkIcon;

    [SerializeField]
    private UILabel NorAtkLabel;

    [SerializeField]
    private UISprite NorLifeIcon;

    [SerializeField]
    private UILabel NorLifeLabel;

    [SerializeField]
    private UISprite NorCostIcon;

    [SerializeField]
    private UILabel NorCostLabel;

    [SerializeField]
    private UILabel NorDiscLabel;

    [SerializeField]
    private GameObject EvoPanel;

	[SerializeField]
	private GameObject EvoPanelEvolvePosObj;

    [SerializeField]
    private UILabel EvoTitleLabel;

    [SerializeField]
    private UISprite EvoAtkIcon;

    [SerializeField]
    private UILabel EvoAtkLabel;

    [SerializeField]
    private UISprite EvoLifeIcon;

    [SerializeField]
    private UILabel EvoLifeLabel;

    [SerializeField]
    private UILabel EvoDiscLabel;

    [SerializeField]
    private UISprite Underline;

    [SerializeField]
    private UIButton EvolutionButton;

    [SerializeField]
    private UILabel EvolutionComment;

    [SerializeField]
    private UISprite BuffPanel;

    [SerializeField]
    private UITable BuffTable;

    [SerializeField]
    private DetailPanelBuffInfo BuffInfo;

    [SerializeField]
    private GameObject SubPanel;

    [SerializeField]
    private GameObject SubPage;

    [SerializeField]
    private UIScrollView SubPageScrView;

    [SerializeField]
    private UITable SubPageTable;

    [SerializeField]
    private NguiObjs BufPanel;

    [SerializeField]
    private UISprite BgPanel;

	[SerializeField]
	private UITexture CardNameBg;

	[SerializeField]
	private UISprite ParameterBg;

	[SerializeField]
	private GameObject EvoTargetPanel;

    /// <summary>
    /// Highlight frames that mark which form of the card is active; both are found under a
    /// "LightFrame" child in Start.
    /// </summary>
    private GameObject _normalLightFrame;

    private GameObject _evoLightFrame;

    /// <summary>
    /// Resting local position of MainPanel, cached in Start. Hidden is this plus 1000 units left;
    /// shown is this plus showPosition, plus a Z offset during mulligan.
    /// </summary>
    private Vector3 DefaultPanelPos;

    private Vector3 DefaultNorPanelPos;

    private Vector3 DefaultEvoPanelPos;

	public event Action OnHide;

    private BoxCollider _normalPanelColider;

    private BoxCollider _evolutionPanelColider;

    private BoxCollider _buffPanelColider;

	private IList<NguiObjs> BuffScrollObjList = new List<NguiObjs>();

	private IList<string> BufNameList = new List<string>();

    private IList<string> BufDiscList = new List<string>();

    /// <summary>
    /// Pool of buff rows. Element 0 is the serialized BuffInfo template; AddBuffInfo appends
    /// clones. Rows are hidden but never removed, so the pool only grows.
    /// </summary>
    private List<DetailPanelBuffInfo> buffList = new List<DetailPanelBuffInfo>();

    private static Dictionary<string, int> but;

    private BattleMgrBase _battleMgr;

    private OperateMgr _operateMgr;
	
	private SystemText _text;

	public BattleCardBase Card
	{
		get;
		private set;
	}
	
	public bool IsShow 
	{
		get;
		private set;
	}

	public UIButton EvolveButton
	{
		get
		{
			return EvolutionButton;
		}
	}

	public EvolutionConfirmation _evolutionConfirmation
	{
		get;
		private set;
	}

	/// <summary>
	/// Card currently displayed. StartShow sets it, and StartHide clears it one frame after hiding.
	/// The evolve button and OnDestroyCard compare against it.
	/// </summary>
	public BattleCardBase _card 
	{
		get;
		private set;
	}

	private void Start()
	{
		// The template row becomes the first pool entry, so AddBuffInfo reuses it before it clones
		// any row.
		buffList.Add(BuffInfo);

		_evolutionConfirmation = new EvolutionConfirmation(transform);

		EvolutionButton.transform.FindChild("Label").GetComponent<UILabel>().text = Wizard.Data.SystemText.Get("Battle_0117");
		EvolutionButton.onClick.Clear();
		// Does nothing until StartShow has supplied both managers and a card. _card is copied to
		// evoCard so the confirmation callback evolves the card that was shown at click time, even
		// if _card changes while the dialog is open.
		EvolutionButton.onClick.Add(new EventDelegate(delegate
		{
			if (_battleMgr == null || _operateMgr == null || _card == null)
			{
				return;
			}
			BattleCardBase evoCard = _card;
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			// With the preference set or forced, evolution waits for the dialog's first button.
			// Otherwise it runs at once. Both paths hide the panel, set _isEvolutionSkillSelect,
			// and then queue the evolution vfx in sequence.
			if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.CONFIRM_EVOLVE) || forceEvolutionConfirm)
			{
				_battleMgr.BattlePlayer.PlayerBattleView.CallOnOpenEvolveDialoguePanel();

				DialogBase dialog = _evolutionConfirmation.Show(_battleMgr.BattlePlayer);
				dialog.onPushButton1 = delegate
				{
					Hide();
					_battleMgr.BattlePlayer.PlayerBattleView._isEvolutionSkillSelect = true;
					_battleMgr.VfxMgr.RegisterSequentialVfx(_operateMgr.Evolution(evoCard, evoCard.IsPlayer, true));
				};
			}
			else
			{
				Hide();
				_battleMgr.BattlePlayer.PlayerBattleView._isEvolutionSkillSelect = true;
				_battleMgr.VfxMgr.RegisterSequentialVfx(_operateMgr.Evolution(evoCard, evoCard.IsPlayer, true));
			}
		}));
		_normalLightFrame = NorPanel.transform.FindChild("LightFrame").gameObject;
		_evoLightFrame = EvoPanel.transform.FindChild("LightFrame").gameObject;
		// Start in the same parked, transparent state that StartHide produces, so the first
		// StartShow takes the fade-in path.
		DefaultPanelPos = MainPanel.transform.localPosition;
		MainPanel.transform.localPosition = DefaultPanelPos + Vector3.left * 1000f;
		MainPanel.alpha = 0f;
		IsShow = false;
		DefaultNorPanelPos = NorPanel.transform.localPosition;
		DefaultEvoPanelPos = EvoPanel.transform.localPosition;
		SystemText text = Wizard.Data.SystemText;
		_normalPanelColider = NorPanel.GetComponent<BoxCollider>();
		_evolutionPanelColider = EvoPanel.GetComponent<BoxCollider>();
		_buffPanelColider = BuffPanel.GetComponent<BoxCollider>();
		EvoTargetPanel.transform.FindChild("Label").GetComponent<UILabel>().text = text.Get("Battle_0117");
		// EvoTargetPanel gets its atlas here, while it is still under this object, because
		// ShowEvolutionButton later moves it under a card view.
		List<GameObject> objList = new List<GameObject>();
		objList.Add(base.gameObject);
		objList.Add(NorPanel);
		objList.Add(EvoPanel);
		objList.Add(BuffPanel.gameObject);
		objList.Add(EvoTargetPanel);
		UIManager.GetInstance().AttachAtlas(objList);
	}

    /// <summary>
	/// カード詳細画面の表示を開始します。
    /// </summary>
    /// <param name="battleMgrBase">ゲーム内の情報を参照するためにBattleMgrのインスタンスが必要。</param>
    /// <param name="operateMgr">進化などの実際のゲーム内の操作を実行するためにOperateMgrのインスタンスが必要。</param>
    /// <param name="card">表示するカードを指定してください。</param>
    /// <param name="showPosition">カード詳細の表示座標を指定してください。表示位置は、表示位置はBattleCardView.ShowDetailMenuPosLeft及びBattleCardView.ShowDetailMenuPosRightに準じます。</param>
    /// <param name="isEvolutionSelect">進化先を選択できるような状態で表示するか指定してください。</param>
    public void Show(BattleMgrBase battleMgrBase, OperateMgr operateMgr, BattleCardBase card, Vector3 showPosition, bool isMulligan = false, bool isEvolutionSelect = false)
    {
        // Show and Hide queue their coroutines on the same runner. A Hide issued in the frame
        // after Show sets IsShow false, and StartShow checks this after its one-frame wait and
        // skips the fade-in.
        BattleCoroutine.GetInstance().StartCoroutine(StartShow(battleMgrBase, operateMgr, card, showPosition, isMulligan, isEvolutionSelect));
    }

	private IEnumerator StartShow(BattleMgrBase battleMgrBase, OperateMgr operateMgr, BattleCardBase card, Vector3 showPosition, bool isMulligan, bool isEvolutionSelect)
	{
		// Unhooks the previously shown card before replacing it, so that card can no longer hide
		// the panel. Only unit cards are re-hooked below.
		RemoveCardEvent(_card);

		_battleMgr = battleMgrBase;
		_operateMgr = operateMgr;
		_card = card;
		_text = Wizard.Data.SystemText;
		CardMaster.CardParameter baseParameter = card.BaseParameter;

		int clanId = (int)card.BaseParameter.Clan;
		// Background sprite is chosen by clan number with two digits: clan 3 gives
		// "battle_card_info_03". It is reassigned only when it differs.
		string clanBgPath = string.Format("battle_card_info_{0}", clanId.ToString("00"));
		if (ParameterBg.spriteName != clanBgPath)
		{
			ParameterBg.spriteName = clanBgPath;
		}
		// Passes IsEvolution so an evolved unit gets its evolved header art.
		LoadCardHeaderTexture(card.BaseParameter.BaseCardId, card.IsUnit, CardNameBg, card.IsEvolution);

		ResetDetailPosition();

		if (!card.IsUnit)
		{
			// スペルカードの場合
			NorPanel.SetActive(true);
			// Spells show only cost and description. EvoPanel is hidden, and no destroy or return
			// handlers are attached.
			EvoPanel.SetActive(false);
			NorCostIcon.gameObject.SetActive(true);
			NorCostLabel.gameObject.SetActive(true);
			NorCostLabel.text = baseParameter.Cost.ToString();
			NorAtkIcon.gameObject.SetActive(false);
			NorAtkLabel.gameObject.SetActive(false);
			NorLifeIcon.gameObject.SetActive(false);
			NorLifeLabel.gameObject.SetActive(false);
			StartCoroutine(Coroutine_ChangeLabelSetTextByLines(NorDiscLabel, card.SkillDisc));
			_normalLightFrame.SetActive(true);
		}
		else
		{
			// ユニットカードの場合
			NorPanel.SetActive(true);
			NorCostIcon.gameObject.SetActive(true);
			NorCostLabel.gameObject.SetActive(true);
			NorAtkIcon.gameObject.SetActive(true);
			NorAtkLabel.gameObject.SetActive(true);
			NorLifeIcon.gameObject.SetActive(true);
			NorLifeLabel.gameObject.SetActive(true);
			NorCostLabel.text = baseParameter.Cost.ToString();
			NorAtkLabel.text = baseParameter.Atk.ToString();
			NorLifeLabel.text = baseParameter.Life.ToString();
			StartCoroutine(Coroutine_ChangeLabelSetTextByLines(NorDiscLabel, card.SkillDisc));
			EvoPanel.SetActive(true);
			EvoTitleLabel.text = _text.Get("Card_0038");
			EvoAtkLabel.text = baseParameter.EvoAtk.ToString();
			EvoLifeLabel.text = baseParameter.EvoLife.ToString();
			StartCoroutine(Coroutine_ChangeLabelSetTextByLines(EvoDiscLabel, card.EvoSkillDisc));

			// Exactly one light frame is lit, matching the card's current form.
			_normalLightFrame.SetActive(!card.IsEvolution);
			_evoLightFrame.SetActive(card.IsEvolution);

			// Subscribes the new card's destroy and return events. Because the previous card was
			// removed first, showing the same card again still leaves a single subscription.
			AddCardEvent(card);
		}

		// A positive showPosition.x is passed as isBattleLog, and that hides all evolution
		// controls. Panels shown on the left get the full evolution logic.
		EvolutionConfigSetup(card, _text, isEvolutionSelect, showPosition.x > 0);

		UISprite evoPanelAnchor = EvoPanel.GetComponent<UISprite>();
		// In evolution selection, EvoPanel's top anchors to EvoPanelEvolvePosObj and NorPanel is
		// hidden, so only the evolved side shows. Otherwise EvoPanel hangs below NorPanel.
		if (isEvolutionSelect)
		{
			evoPanelAnchor.topAnchor.target = EvoPanelEvolvePosObj.transform;
			evoPanelAnchor.ResetAnchors();
			evoPanelAnchor.UpdateAnchors();

			NorPanel.SetActive(false);
			EvoPanel.SetActive(true);
		}
		else
		{
			evoPanelAnchor.topAnchor.target = NorPanel.transform;
			evoPanelAnchor.ResetAnchors();
			evoPanelAnchor.UpdateAnchors();
		}

		// カードの名前の設定
		NameLabel.text = baseParameter.CardName;
		int ClanTypeInt = (int)baseParameter.Clan;
		// The tribe "ALL" shows only the clan name. Any other tribe gives "Clan / Tribe".
		switch (baseParameter.TribeName)
		{
		case "ALL":
			TribeLabel.text = GameMgr.GetIns().GetDataMgrIns().GetClanNameByKey(ClanTypeInt);
			break;
		default:
			TribeLabel.text = GameMgr.GetIns().GetDataMgrIns().GetClanNameByKey(ClanTypeInt) + " / " + baseParameter.TribeName;
			break;
		}

		// 詳細の表示
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CARD_INFO_SMALL);
		// The slide and fade run only when the panel was hidden. If it is already shown, the
		// contents are swapped in place and the position stays.
		if (!IsShow)
		{
			IsShow = true;
			// Mulligan pulls the panel 350 units toward the camera. For example, showPosition
			// (200,0,0) during mulligan places it at DefaultPanelPos + (200,0,-350).
			Vector3 PositionToBeShown = DefaultPanelPos + new Vector3(0, 0, isMulligan ? -350 : 0) + showPosition;
			MainPanel.transform.localPosition = PositionToBeShown;
			iTween.Stop(MainPanel.gameObject);

			// Waits one frame. If Hide ran in the meantime, IsShow is false and the animation
			// below is skipped.
			yield return null;

			// コルーチンが停止されたときは以降の処理は行わない。
			if (IsShow)
			{
				// アニメーション表示
				MainPanel.alpha = 0f;
				TweenAlpha.Begin(MainPanel.gameObject, 0.1f, 1);
				// MoveFrom starts the panel 5 units below its target and eases it up over 0.1 s
				// while the alpha goes from 0 to 1.
				iTween.MoveFrom(MainPanel.gameObject, iTween.Hash("x", PositionToBeShown.x, "y", PositionToBeShown.y - 5f, "z", PositionToBeShown.z, "islocal", true, "time", 0.1f, "easetype", iTween.EaseType.easeOutCubic));
			}
		}

		if (IsShow)
		{
			// The buff panel is hidden when the card has no buffs or when an evolution target is
			// being chosen.
			if (card.m_buffInfoList.Count <= 0 || isEvolutionSelect)
			{
				BuffPanel.gameObject.SetActive(false);
			}
			else
			{
				BuffPanel.gameObject.SetActive(true);
				AddBuffInfo(card.m_buffInfoList);
				// The collider is sized after AddBuffInfo has re-anchored the panel, so it matches
				// the resized sprite.
				_buffPanelColider.size = new Vector3(BuffPanel.GetComponent<UISprite>().localSize.x, BuffPanel.GetComponent<UISprite>().localSize.y, LabelColliderSizeZ);
			}
		}

		// The colliders copy each sprite's size. Their center is moved down by half the height, so
		// each box spans from the pivot down by the full height.
		_normalPanelColider.size = new Vector3(NorPanel.GetComponent<UISprite>().localSize.x, NorPanel.GetComponent<UISprite>().localSize.y, LabelColliderSizeZ);
		_normalPanelColider.center = new Vector3(0, NorPanel.GetComponent<UISprite>().localSize.y / 2f * -1, 0);
		_evolutionPanelColider.size = new Vector3(EvoPanel.GetComponent<UISprite>().localSize.x, EvoPanel.GetComponent<UISprite>().localSize.y, LabelColliderSizeZ);
		_evolutionPanelColider.center = new Vector3(0, EvoPanel.GetComponent<UISprite>().localSize.y / 2f * -1, 0);

		// Clears the handlers first so they never carry over from the previous card. A description
		// of a single space counts as empty and gets no handler.
		UIEventListener.Get(NorDiscLabel.gameObject).onClick = null;
		UIEventListener.Get(EvoDiscLabel.gameObject).onClick = null;
		if (card.SkillDisc != " ")
		{
			UIEventListener.Get(NorDiscLabel.gameObject).onClick = battleButtonControl.OnPressKeyBtn;
		}
		if (card.EvoSkillDisc != " ")
		{
			UIEventListener.Get(EvoDiscLabel.gameObject).onClick = battleButtonControl.OnPressKeyBtn;
		}
		UIEventListener.Get(BuffPanel.gameObject).onClick = battleButtonControl.OnPressBuffBtn;

		// Turning Window off and on runs the disable and enable callbacks of Window and its
		// children after all the changes above.
		Window.SetActive(false);
		Window.SetActive(true);
	}

	/// <summary>
	/// カード詳細に選択ボタンを表示します。
	/// </summary>
	/// <param name="card"></param>
	/// <returns></returns>
	public VfxBase ShowEvolutionButton(BattleCardBase card)
	{
		// Returns a vfx instead of acting now, so the button appears in vfx order. When it runs,
		// it moves EvoTargetPanel onto the card view at Z -1, scales it to 1.6 and starts the
		// frame effect. This collider center also shifts right by half the width.
		return InstantVfx.Create(delegate
		{
			EvoTargetPanel.transform.parent = card.BattleCardView.Transform;
			EvoTargetPanel.transform.localPosition = new Vector3(0f, 0f, -1f);
			EvoTargetPanel.SetActive(true);
			GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.CMN_FRAME_BTN_2, EvoTargetPanel);
			_evolutionPanelColider.size = new Vector3(EvoPanel.GetComponent<UISprite>().localSize.x, EvoPanel.GetComponent<UISprite>().localSize.y, LabelColliderSizeZ);
			_evolutionPanelColider.center = new Vector3(EvoPanel.GetComponent<UISprite>().localSize.x / 2f, EvoPanel.GetComponent<UISprite>().localSize.y / 2f * -1, 0f);
			EvoTargetPanel.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			EvoTargetPanel.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		});
	}

	/// <summary>
	/// Sizes a description label by its wrapped line count. The count starts at 1 and adds one for
	/// each newline, so text that wraps to three lines gives 3. Four or more lines use
	/// ShrinkContent inside a fixed 370×116 box; fewer lines keep width 370 and grow in height.
	/// </summary>
	private IEnumerator Coroutine_ChangeLabelSetTextByLines(UILabel discLabel, string discText)
	{
		// A maxLineCount of 0 lifts NGUI's line cap, so Wrap reports every line.
		discLabel.maxLineCount = 0;
		discLabel.autoResizeBoxCollider = true;
		string wrapStr = string.Empty;
		int cnt = 1;
		discLabel.Wrap(discText, out wrapStr);
		for (int i = 0; i < wrapStr.Length; ++i)
		{
			if (wrapStr[i] == '\n')
			{
				++cnt;
			}
		}

		if (cnt >= 4)
		{
			discLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
			discLabel.height = LabelTextHeight;
			discLabel.width = LabelTextWidth;
		}
		else
		{
			discLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
			discLabel.width = LabelTextWidth;
		}		

		// Waits one frame so the auto-resizing box collider fits the new label size. It is then
		// frozen, and only its depth is changed.
		yield return null;

		// ラベルの大きさに合わせてコライダーが調整される
		discLabel.autoResizeBoxCollider = false;
		BoxCollider collider = discLabel.GetComponent<BoxCollider>();
		collider.size = new Vector3(collider.size.x, collider.size.y, LabelColliderSizeZ);
	
		// The visible text is assigned only after the layout is settled, in the converted wrapped
		// form.
		discLabel.text = Global.GetConvertWrapText(discLabel, discText);
	}

    /// <summary>
    /// Precondition: _battleMgr must be set, because the fourth branch reads IsStopOperate. Each
    /// branch anchors EvoPanel's bottom to the last visible element (description, button or
    /// comment), so the panel's height follows which controls show.
    /// </summary>
    private void EvolutionConfigSetup(BattleCardBase targetCard, SystemText text, bool isEvolutionSelect, bool isBattleLog)
    {
        UISprite evoPanelAnchor = EvoPanel.GetComponent<UISprite>();
        if (isEvolutionSelect || isBattleLog || targetCard.IsEvolution || !targetCard.IsUnit || !targetCard.IsOnField || !targetCard.SelfBattlePlayer.IsSelfTurn || !targetCard.IsPlayer)
        {
            // 戦闘ログ、もしくは表示対象のカードが自分のカードでない場合
            // またはキャストカードの場合
            // または表示対象のカードが進化カードの場合
            Underline.gameObject.SetActive(false);
            EvolutionButton.gameObject.SetActive(false);
            EvolutionComment.gameObject.SetActive(false);
            evoPanelAnchor.bottomAnchor.target = EvoDiscLabel.transform;
        }
        else if (!targetCard.SelfBattlePlayer.NowTurnEvol)
        {
            // 進化権を使用済みの場合
            Underline.gameObject.SetActive(true);
            // The button stays visible but disabled, and UpdateColor(true) applies the disabled
            // tint immediately.
            EvolutionButton.isEnabled = false;
            EvolutionButton.UpdateColor(true);
            EvolutionButton.gameObject.SetActive(true);
            EvolutionComment.gameObject.SetActive(false);
            evoPanelAnchor.bottomAnchor.target = EvolutionButton.transform;
        }
        else if (targetCard.SelfBattlePlayer.EvolveWaitTurnCount > 0)
        {
            // 進化までの待機ターン数が存在する場合
            Underline.gameObject.SetActive(true);
            // Battle_0114 is filled with the remaining wait-turn count as its only argument.
            EvolutionComment.text = text.Get("Battle_0114", new string[]{targetCard.SelfBattlePlayer.EvolveWaitTurnCount.ToString()});
            EvolutionComment.gameObject.SetActive(true);
            EvolutionButton.gameObject.SetActive(false);
            evoPanelAnchor.bottomAnchor.target = EvolutionComment.transform;
        }
        else if (targetCard.SelfBattlePlayer.NowTurnEvol
            && (targetCard.SelfBattlePlayer.EvolCount - targetCard.ConsumEp >= 0)
            && _battleMgr.IsStopOperate == false)
        {
            // 上の条件にいなくて進化権が使用できる場合
            Underline.gameObject.SetActive(true);
            // Even with evolve points available, the button is enabled only when the card's own
            // evolve conditions are met.
            if (targetCard.AreCanEvolveConditionsFulfilled)
            {
                EvolutionButton.isEnabled = true;
            }
            else
            {
                EvolutionButton.isEnabled = false;
            }
            EvolutionButton.UpdateColor(true);
            EvolutionButton.gameObject.SetActive(true);
            EvolutionComment.gameObject.SetActive(false);
            evoPanelAnchor.bottomAnchor.target = EvolutionButton.transform;
        }
        else
        {
            // 進化が出来ない場合
            Underline.gameObject.SetActive(true);
            // Reached when the points fall short or operation is stopped. For example, EvolCount 1
            // with ConsumEp 2 gives -1 and lands here with a disabled button.
            EvolutionButton.isEnabled = false;
            EvolutionButton.UpdateColor(true);
            EvolutionButton.gameObject.SetActive(true);
            EvolutionComment.gameObject.SetActive(false);
            evoPanelAnchor.bottomAnchor.target = EvolutionButton.transform;
        }

        // Resetting and then updating the anchors applies the new bottom target in this frame.
        evoPanelAnchor.ResetAnchors();
        evoPanelAnchor.UpdateAnchors();
    }

	/// <summary>
	/// 非表示にする
	/// </summary>
	public void Hide()
	{
		BattleCoroutine.GetInstance().StartCoroutine(StartHide());
	}

	/// <summary>
	/// 破棄された場合に非表示にする
	/// </summary>
	private IEnumerator StartHide()
	{
		// Cleared first so a StartShow still waiting its frame skips the fade-in.
		IsShow = false;

		EventExtension.Call(OnHide);

		BgPanel.gameObject.SetActive(false);
		EvoTargetPanel.SetActive(false);
		GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_FRAME_BTN_2);

		MainPanel.alpha = 0f;
		// Same parked position and zero alpha as Start, so the next Show animates in again.
		MainPanel.transform.localPosition = DefaultPanelPos + Vector3.left * 1000f;
		iTween.Stop(MainPanel.gameObject);

		// The card is unhooked one frame later. Until then, _card still refers to the hidden card.
		yield return null;
		
		RemoveCardEvent(_card);
		_card = null;
	}

	/// <summary>
	/// デフォルトのカード詳細の座標を設定します。
	/// </summary>
    private void ResetDetailPosition()
    {
        NorPanel.transform.localPosition = DefaultNorPanelPos;
        EvoPanel.transform.localPosition = DefaultEvoPanelPos;
    }

	/// <summary>
	/// 付与中のバフ及びデバフ情報の表示
	/// </summary>
	/// <param  name="buff">付与中のバフ及びデバフ情報</param>
	private void AddBuffInfo(List<BuffInfo> buff)
	{
		// カード詳細に表示される最大分の数が確保されているか
		if (BuffTable.transform.childCount < buff.Count)
		{
			// 確保されていない場合は、表示中のバフ及びデバフの数だけ確保する
			int bufNum = buff.Count - BuffTable.transform.childCount;

			// Clones the template for each missing slot. With 1 child and 3 buffs, 2 rows are
			// added to BuffTable and to buffList.
			for (int i = 0; i < bufNum; i++)
			{
				GameObject buffInfoObj = UnityEngine.Object.Instantiate(this.BuffInfo.gameObject) as GameObject;
				buffInfoObj.transform.parent = BuffTable.transform;
				buffInfoObj.transform.localScale = new Vector3(1, 1, 1);
				buffList.Add(buffInfoObj.GetComponent<DetailPanelBuffInfo>());
				BuffTable.Reposition();
			}
		}

		// Rows beyond buff.Count are deactivated, not destroyed, so a later card with more buffs
		// reuses them.
		for (int i = 0; i < buffList.Count; i++)
		{
			// 受け取ったBuffInfoの数だけ付与中のバフ及びデバフ情報を表示する
			if (i < buff.Count)
			{
				buffList[i].SetLabel(buff[i].m_atachChara, buff[i].m_atachBuff);
				buffList[i].gameObject.SetActive(true);
			}
			else
			{
				// 表示対象外のデバフ及びバフの情報を非表示にする
				buffList[i].gameObject.SetActive(false);
			}

		}

		BuffTable.Reposition();

		BuffPanel.transform.FindChild("TitleLabel").GetComponent<UILabel>().text = Wizard.Data.SystemText.Get("Battle_0443");
		if (buff.Count > 0)
		{
			// Anchoring the panel's bottom to the last visible row's label makes the panel grow or
			// shrink with the number of buffs. With an empty list, the anchor is left as it was.
			BuffPanel.bottomAnchor.target = buffList[buff.Count - 1].GetLabel().transform;
			BuffPanel.ResetAnchors();
		}
	}

	private void AddCardEvent(BattleCardBase card)
	{
		// Destroy and return both route to OnDestroyCard, so either one hides the panel for the
		// displayed card.
		if (card != null)
		{
			card.OnDestroy += OnDestroyCard;
			card.OnReturnCard += OnDestroyCard;
		}
	}

	private void RemoveCardEvent(BattleCardBase card)
	{
		if (card != null)
		{
			card.OnDestroy -= OnDestroyCard;
			card.OnReturnCard -= OnDestroyCard;
		}
	}

	/// <summary>
	/// Only the displayed card produces a vfx that hides the panel. Events from any other card
	/// return the shared NullVfx and do nothing.
	/// </summary>
	private VfxBase OnDestroyCard(BattleCardBase card, SkillProcessor skill)
	{
		if (_card == card)
		{
			return InstantVfx.Create(Hide);
		}
		else
		{
			return NullVfx.GetInstance();
		}
	}

	public void ShowKeySubPanel(int page)
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
	}

	public void HideKeySubPanel()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
	}

	public void OnClickBg()
	{
		// Background taps clear the player's battle view only while a mulligan manager exists and
		// the panel is shown.
		if (BattleMgrBase.GetIns().m_MulliganMgr != null && IsShow)
		{
			BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView.AllClear(false);
		}
	}

	public void SetKeyBtnActive(bool hasKeyword)
	{
		// Both description labels' colliders switch together, enabling or disabling keyword taps
		// on the normal and evolved text.
		NorDiscLabel.GetComponent<BoxCollider>().enabled = hasKeyword;
		EvoDiscLabel.GetComponent<BoxCollider>().enabled = hasKeyword;
	}

    /// <summary>
    /// Builds the header name from "log_" plus the card id and a form digit. A unit uses 1 when
    /// evolved and 0 otherwise, and a spell always uses 0. For example, unit 100 evolved gives
    /// "log_1001". If the card's material bundle is not loaded yet, it is loaded asynchronously
    /// first, so the texture can be assigned in a later frame.
    /// </summary>
    public static void LoadCardHeaderTexture(int cardId, bool isUnit, UITexture headerUITexture, bool isEvolution = false)
    {
        ResourcesManager resMgr = Toolbox.ResourcesManager;
        string cardNameBgPath = "log_" + cardId;

        // These defaults are overwritten in both branches below.
        ResourcesManager.AssetLoadPathType resourceType = ResourcesManager.AssetLoadPathType.UnitHeader;
        ResourcesManager.AssetLoadPathType textureBundlePathType = ResourcesManager.AssetLoadPathType.UnitCardMaterial;
        if (isUnit)
        {
            resourceType = ResourcesManager.AssetLoadPathType.UnitHeader;
            cardNameBgPath = (isEvolution == true) ? (cardNameBgPath + "1") : (cardNameBgPath + "0");
            textureBundlePathType = ResourcesManager.AssetLoadPathType.UnitCardMaterial;
        }
        else
        {
            resourceType = ResourcesManager.AssetLoadPathType.OtherHeader;
            cardNameBgPath = cardNameBgPath + "0";
            textureBundlePathType = ResourcesManager.AssetLoadPathType.SpellCardMaterial;
        }

        // ロード済みかどうかを確認するためのカードIDのバンドル
        string cardMaterialBundlePath = resMgr.GetAssetTypePath(cardId.ToString(), textureBundlePathType, false);

        // Checks the card's material bundle, not the header path itself, to decide between a
        // direct load and an asynchronous one.
        if (resMgr.IsLoadedAssetBundle(cardMaterialBundlePath))
        {
            Texture texture = resMgr.LoadObject<Texture>(resMgr.GetAssetTypePath(cardNameBgPath, resourceType, true), true, false);
            headerUITexture.mainTexture = texture;
        }
        else
        {
            BattleCoroutine.GetInstance().StartCoroutine(
                resMgr.LoadAssetAsync(cardMaterialBundlePath, delegate
                    {
                        Texture texture = resMgr.LoadObject<Texture>(resMgr.GetAssetTypePath(cardNameBgPath, resourceType, true), true, false);
                        headerUITexture.mainTexture = texture;
                    }));
        }
    }

    /// <summary>
    /// Unlike the card version, this always loads the class header bundle asynchronously, with no
    /// check for an already loaded bundle. The texture is assigned in the callback.
    /// </summary>
    public static void LoadClassHeaderTexture(int cardId, UITexture headerUITexture)
    {
        ResourcesManager resMgr = Toolbox.ResourcesManager;
        ResourcesManager.AssetLoadPathType resourceType = ResourcesManager.AssetLoadPathType.UnitHeader;
        resourceType = ResourcesManager.AssetLoadPathType.ClassCharaHeader;
        string cardNameBgPath = (cardId < ClassIdUpperLimit ? "log_class_0" : "log_class_") + cardId;

        BattleCoroutine.GetInstance().StartCoroutine(
            resMgr.LoadAssetAsync(resMgr.GetAssetTypePath(cardNameBgPath, resourceType, false), delegate
                {
                    Texture texture = resMgr.LoadObject<Texture>(resMgr.GetAssetTypePath(cardNameBgPath, resourceType, true), true, false);
                    headerUITexture.mainTexture = texture;
                }));
    }
}
