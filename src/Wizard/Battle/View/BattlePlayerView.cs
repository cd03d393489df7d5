/*
 * Drives the local player's side of the battle screen, turning input events into queued visual
 * effects and UI changes. Drag arrows, card moves, skill target selection and card detail panels
 * are each started here and build effect players that go to BattleMgr.VfxMgr. Several pieces of
 * shared state connect these calls: a counter that locks touch input, the card whose detail panel
 * is open, the current lock-on target, and one-shot callbacks that the matching stop or cancel
 * call runs and clears. Popup dialogs are tracked in a list so they can be closed all at once or
 * selectively, and the Recovery methods rebuild the hand and buttons after a reconnect.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Cute;
//using Dialog;
using Wizard;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.View
{
	/// <summary>
	/// Battle player view.
	/// </summary>
	public class BattlePlayerView : BattlePlayerViewBase
	{
		/// <summary>
		/// Built once per type from the master keyword dictionary's values. HasKeyword,
		/// ShowDetailPanel and CreateKeyPanel compare card text against this list.
		/// </summary>
		private static List<string> keywords = Data.Master.BattleKeyWordDic.Values.ToList();
		/// <summary>
		/// Holds the card whose detail panel is open, or null when none is open. ShowDetailPanel
		/// and OpenCardDetail set it; HideDetailPanel clears it. The key and buff panels read it.
		/// </summary>
		public BattleCardBase m_DetailOpenCard = null;
		public GameObject CardMoveEffect;

		public bool moveSeFirst = false;

		/// <summary>
		/// Set to true by ReverseDetailCard and back to false by DetailReverseOver once the flip
		/// finishes.
		/// </summary>
		public bool isDetailRotating = false;

		public Vector3 firstHitPoint = new Vector3(0.0f, 0.0f, 0.0f);
		/// <summary>
		/// Holds the dialogs opened through AddPopUpPanel. Each entry removes itself when its
		/// dialog closes, so the list only contains dialogs that are still open.
		/// </summary>
		private IList<BattleDialog> PopUpPanelList = new List<BattleDialog>();
		private Material[] MaterialArray = new Material[2];

		/// <summary>
		/// Set to true at the end of StartShowSelect and to false in StopShowSelect. isSpellSelect
		/// exposes it so OpenDetailPanel can refuse detail panels during target selection.
		/// </summary>
		private bool isSelecting = false;

		/// <summary>
		/// Counts input locks. SetTouchable(false) adds one and SetTouchable(true) removes one,
		/// with a floor of zero. Input is allowed only at zero.
		/// </summary>
		private int Touchable = 0;

		/// <summary>
		/// Collects the undo steps registered by StartShowSelect for a card played from hand.
		/// CancelSkillTargetSelect runs them once and then clears them.
		/// </summary>
		public Action OnCancelSkillTargetSelect;

		public BattlePlayerView(BattlePlayer battlePlayer) : base(battlePlayer)
		{
		}

		/// <summary>
		/// Occurs when on open detail panel.
		/// </summary>
		public event Action OnOpenDetailPanel;

		/// <summary>
		/// Occurs when on open evolve dialogue panel.
		/// </summary>
		public event Action OnOpenEvolveDialoguePanel;

		/// <summary>
		/// Occurs when on start move card.
		/// </summary>
		public event Action OnStartMoveCard;
		/// <summary>
		/// Occurs when on cancel move card.
		/// </summary>
		public event Action OnCancelMoveCard;

		/// <summary>
		/// Occurs when on lock on.
		/// </summary>
		public event Action OnLockOn;

		/// <summary>
		/// Occurs when on release lock on.
		/// </summary>
		public event Action OnReleaseLockOn;

		/// <summary>
		/// Occurs when on retire.
		/// </summary>
		public event Action OnRetire;

		/// <summary>
		/// Occurs when on check immediate turn end.
		/// </summary>
		public event Func<bool> OnCheckImmediateTurnEnd;

		/// <summary>
		/// Occurs when on select.
		/// </summary>
		public event Action<BattleCardBase> OnSelect;

		/// <summary>
		/// Collects cleanup actions from the card version of DragArrowStart. DragArrowStop runs
		/// them once and then resets the event to null.
		/// </summary>
		private event Action OnStopDragArrow;

		protected override string HandDeckObjectName
		{
			get
			{
				return "HandDeck";
			}
		}

		protected override string InPlayCardObjectName
		{
			get
			{
				return "FieldCard";
			}
		}

		protected override string CemetaryObjectName
		{
			get
			{
				return "PlayerSemetary";
			}
		}

		protected override string BanishObjectName
		{
			get
			{
				return "PlayerBanish";
			}
		}

		public override GameObject PpIcon
		{
			get
			{
				return m_battle3DContainer.transform.FindChild("PPPanel")
				.FindChild("PPIcon").gameObject;
			}
		}

		public override GameObject PpMaxIcon
		{
			get
			{
				return m_battle3DContainer.transform.FindChild("PPPanel")
				.FindChild("PPMaxLabel").gameObject;
			}
		}

		private ArrowControl ArrowCtrl
		{
			get
			{
				return BattleMgr.m_ArrowControl;
			}
		}

		private PanelMgr PanelMgr
		{
			get
			{
				return BattleMgr.m_PanelMgr;
			}
		}

		private SoundMgr SoundMgr
		{
			get
			{
				return GameMgr.GetIns().GetSoundMgrIns();
			}
		}

		public BattleCardBase m_CurrentTarget
		{
			get; private set;
		}

		/// <summary>
		/// Gets the turn end button.
		/// </summary>
		/// <value>The turn end button.</value>
		public GameObject TurnEndBtn
		{
			get; private set;
		}

		/// <summary>
		/// Gets the turn end button UI.
		/// </summary>
		/// <value>The turn end button UI.</value>
		public TurnEndButtonUI TurnEndButtonUI
		{
			get
			{
				return TurnEndBtn.GetComponent<TurnEndButtonUI>();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Wizard.Battle.View.BattlePlayerView"/> can player immediately ends turn.
		/// </summary>
		/// <value><c>true</c> if can player immediately ends turn; otherwise, <c>false</c>.</value>
		public bool CanPlayerEndTurnImmediately
		{
			get
			{
				// Returns true only when every result produced by GetAllFuncCallResults is true.
				// If there are no results, All also returns true.
				return OnCheckImmediateTurnEnd.GetAllFuncCallResults().All(condition => condition);
			}
		}

		public bool _isEvolutionSkillSelect { get; set; }

		/// <summary>
		/// Setup the specified statusPanel, uiContainer, btlContainer and battle3DContainer.
		/// </summary>
		/// <param name="statusPanel">Status panel.</param>
		/// <param name="uiContainer">User interface container.</param>
		/// <param name="btlContainer">Btl container.</param>
		/// <param name="battle3DContainer">Battle3 d container.</param>
		public override void Setup(GameObject statusPanel, GameObject uiContainer
		                           , GameObject btlContainer, GameObject battle3DContainer)
		{
			// Runs the base setup first, because the lines below use HandDeck and CommonPanel.
			// With center (500, 60) and size (610, 200), the hand collider covers x from 195 to
			// 805 and y from -40 to 160 in local space.
			base.Setup(statusPanel, uiContainer, btlContainer, battle3DContainer);

			//Player用手札の設定
			HandDeck.GetComponent<BoxCollider>().center = new Vector3(500f, 60f, 0);
			HandDeck.GetComponent<BoxCollider>().size = new Vector3(610f, 200f, 0);

			TurnEndBtn = uiContainer.transform.FindChild("TurnEndBtn").gameObject;
			TurnEndBtn.transform.localPosition = new Vector3(551.5f, -7.5f, 0.0f);

			//共通ステータスが別カメラなので、数値を後からいじって寄せてる
			CommonPanel.transform.localPosition = new Vector3(-140.0f, -160.0f, 0.0f);
		}
		public override void ShowCommonPanel()
		{
			CommonPanel.SetActive(true);
		}
		/// <summary>
		/// Starts the show select.
		/// </summary>
		/// <returns>The show select.</returns>
		/// <param name="isOnField">If set to <c>true</c> is on field.</param>
		/// <param name="actCard">Act card.</param>
		public override VfxBase StartShowSelect(bool isOnField, BattleCardBase actCard, SkillBase skill, IEnumerable<BattleCardBase> selectableCards, bool isEvol)
		{
			// Locks input before the selection effect plays. The vfx.OnStart handler releases this
			// lock, so input returns only once selection is actually shown.
			OnSelect.Call(actCard);
			TurnEndButtonUI.HideBtn();
			SetTouchable(false);
			// A card played from hand is hidden while its targets are picked. The cancel handler
			// registered here removes it from the play queue view and shows it in the hand again.
			if(actCard.IsInHand)
			{
				HandView.HideCardFromView(actCard.BattleCardView, 0.3f);

				OnCancelSkillTargetSelect += () =>
				{
					PlayQueueView.RemoveCardFromView(actCard.BattleCardView);
					HandView.UnhideCardFromView(actCard.BattleCardView, 0.3f);
				};
			}
			// When the skill targets cards in hand, the start effect is told so through
			// isHandSelect.
			bool isHandSelect = skill.ApplyingTargetFilter is SkillTargetHandFilter || skill.ApplyingTargetFilter is SkillTargetHandOtherSelfFilter;
			SelectCardList = selectableCards.ToList();
			// All registered effects run in parallel: the selection effect, an immediate hand
			// playability update, pulling the hand in, and a 0.1 second wait.
			ParallelVfxPlayer player = ParallelVfxPlayer.Create();
			StartSkillSelectVfx vfx = new StartSkillSelectVfx(SelectCardList, isHandSelect);
			vfx.OnStart += () =>
			{
				SetTouchable(true);
				// Chooses the evolve skill text or the normal skill text for the side log,
				// depending on isEvol.
				string skillNameText = isEvol ? actCard.EvoSkillDisc : actCard.SkillDisc;
				BattleMgr.VfxMgr.RegisterImmediateVfx(new ShowSideLogVfx(actCard, skillNameText, 0, isEvol));
			};
			player.Register(vfx);
			player.Register(InstantVfx.Create(() =>
			{
				m_battlePlayer.UpdateHandCardsPlayability(true);
			}));
			player.Register(HandView.PullHandIn());
			player.Register(WaitVfx.Create(0.1f));
			// Selection is marked as active as soon as this method returns, even though the
			// returned player has not run yet.
			isSelecting = true;
			return player;
		}

		/// <summary>
		/// スキルの選択を終了する
		/// </summary>
		/// <param name="actCard">発動カード</param>
		/// <param name="isAct">発動判定</param>
		public void StopShowSelect(BattleCardBase actCard, bool isAct, bool isTurnEnd)
		{
			// At turn end the turn end button stays hidden. Otherwise it is shown, with its state
			// taken from CanPlayerEndTurnImmediately.
			if(!isTurnEnd)
			{
				TurnEndButtonUI.ShowBtn(CanPlayerEndTurnImmediately);
			}
			SequentialVfxPlayer player = SequentialVfxPlayer.Create();
			StopSkillSelectVfx vfx = new StopSkillSelectVfx(SelectCardList, actCard, HandView, isTurnEnd);
			player.Register(vfx);
			// When the skill was not activated, an extra step after the stop effect lets every
			// hand card show its arrows again and recomputes whether it can move.
			if(!isAct)
			{
				player.Register(InstantVfx.Create(() =>
				{
					foreach(var handCard in m_battlePlayer.HandCardList)
					{
						handCard.BattleCardView.areArrowsForcedOff = false;
						handCard.BattleCardView.UpdateMovability();
					}
				}));
			}
			BattleMgr.VfxMgr.RegisterSequentialVfx(player);
			isSelecting = false;
		}

		/// <summary>
		/// スキル対象選択処理のキャンセル
		/// </summary>
		public void CancelSkillTargetSelect()
		{
			// Runs the queued undo steps once and then clears them. Without the reset, a later
			// cancel would undo the same card again.
			if(OnCancelSkillTargetSelect != null)
			{
				OnCancelSkillTargetSelect();
				OnCancelSkillTargetSelect = null;
			}
		}

		/// <summary>
		/// 手札表示
		/// </summary>
		public VfxBase ZoomHandDeck()
		{
			return HandView.PullHandOut();
		}

		/// <summary>
		/// 手札非表示
		/// </summary>
		public VfxBase HideHandDeck()
		{
			return HandView.PullHandIn();
		}

		/// <summary>
		/// 詳細データPanelの表示
		/// </summary>
		/// <param name="battleMgr"></param>
		/// <param name="operateMgr"></param>
		/// <param name="card"></param>
		/// <param name="isPlayer"></param>
		public void OpenDetailPanel(BattleMgrBase battleMgr, OperateMgr operateMgr, BattleCardBase card, bool isPlayer)
		{
			// A detail panel opens only if three checks pass: the card may show details, no skill
			// target selection is in progress, and the touch lock counter is zero.
			if(isDetailAble(card, isPlayer) && !isSpellSelect() && IsTouchable())
			{
				OnOpenDetailPanel.Call();
				ShowDetailPanel(battleMgr, operateMgr, card, new Vector3(0, 0, 0));
			}
		}

		/// <summary>
		/// ターン開始時に呼ばれる
		/// </summary>
		public void AllClear(bool popUpClose = false)
		{
			// Resets detail state, alerts, the drag arrow, attack selection and lock-on. Tracked
			// popups are closed only when popUpClose is true. Both side logs are always cleared.
			BattleMgr.TouchControl.ResetDetail();
			HideAlertDialogue();
			DragArrowStop(BattleMgr);
			AttackSelectControl.CancelAttackSelect(false, BattleMgr.BattleEnemy);
			ReleaseLockOnTarget();

			if(popUpClose)
			{
				if(PopUpPanelList.Count > 0)
				{
					for(int i = 0; i < PopUpPanelList.Count; i++)
					{
						PopUpPanelList[i].dialog.CloseWithoutSelect();
					}
				}
			}
			BattleMgr.m_PSideLogControl.RemoveAllLog();
			BattleMgr.m_ESideLogControl.RemoveAllLog();
		}

		/// <summary>
		/// 指定したポップアップ以外を閉じる
		/// </summary>
		/// <param name="deselectionItem"></param>
		public void ClearDifferentiatePopUp(List<BattleDialogItem> deselectionItem)
		{
			// Closes each tracked popup whose category is not in deselectionItem. An empty list
			// closes every tracked popup. For example, passing [Menu] keeps menu and battle log
			// dialogs open and closes the rest.
			if(PopUpPanelList.Count > 0)
			{
				for(int i = 0; i < PopUpPanelList.Count; i++)
				{
					bool isAllClear = false;
					foreach(var item in deselectionItem)
					{
						if(PopUpPanelList[i].item == item)
							isAllClear = true;
					}
					if(!isAllClear)
						PopUpPanelList[i].dialog.CloseWithoutSelect();
				}
			}
		}

		/// <summary>
		/// 対象カードにアタックの矢印が当たった
		/// </summary>
		/// <param name="Target">対象カード</param>
		public void LockOnAttackTarget(BattleCardBase Attacker, BattleCardBase Target)
		{
			// The selection sound plays only when the target changes, so dragging across the same
			// card repeatedly stays silent.
			if(Target != m_CurrentTarget)
			{
				GameMgr.SoundMgrIns().PlaySe(Se.TYPE.SYS_ARROW_SELECT);
			}

			m_CurrentTarget = Target;

			// A null target clears m_CurrentTarget and returns before any effect, death mark or
			// OnLockOn event. Effects shown earlier remain until ReleaseLockOnTarget runs.
			if(m_CurrentTarget == null)
				return;

			LockOnEffectOn(Target);
			DeathMarkEnable(Attacker, Target);
			OnLockOn.Call();
		}

		/// <summary>
		/// ロックオン状態を解除する
		/// </summary>
		public void ReleaseLockOnTarget()
		{
			OnReleaseLockOn.Call();

			m_CurrentTarget = null;

			LockOnEffectOff();

			HideDeathIconAll();
		}

		/// <summary>
		/// カード情報パネルを裏返す
		/// </summary>
		public void ReverseDetailCard()
		{
			GameObject reverseCard = null;

			// Flips whichever detail panel is active, checking the normal panel first and then the
			// skill panel. If neither is active, the field panel is flipped.
			if(BattleMgr.m_DetailMgr.m_DetailNormal.activeSelf)
			{
				reverseCard = BattleMgr.m_DetailMgr.m_DetailNormal;
			}

			else if(BattleMgr.m_DetailMgr.m_DetailSkill.activeSelf)
			{
				reverseCard = BattleMgr.m_DetailMgr.m_DetailSkill;
			}

			else
			{
				reverseCard = BattleMgr.m_DetailMgr.m_DetailField;
			}

			isDetailRotating = true;

			VfxBase vfx = new ReverseCardVfx(reverseCard);
			BattleMgr.VfxMgr.RegisterImmediateVfx(vfx);
		}

		/// <summary>
		/// カード裏返し完了
		/// </summary>
		public void DetailReverseOver()
		{
			isDetailRotating = false;
		}

		/// <summary>
		/// カードのDetailPanelを表示
		/// </summary>
		public void ShowDetailPanel(BattleMgrBase battleMgrBase, OperateMgr operateMgr, BattleCardBase card, Vector3 showPosition, bool isEvolutionSelect = false)
		{
			m_DetailOpenCard = card;
			OpenCardDetail(battleMgrBase, operateMgr, card, showPosition, isEvolutionSelect);
			// The key button is enabled only if some keyword taken from the open card's skill text
			// also appears in the master keyword list.
			IList<String> cardKeywords = GetKeywords();
			bool hasKeyword = false;
			foreach(var keyword in cardKeywords)
			{
				if(keywords.IndexOf(keyword) >= 0)
				{
					hasKeyword = true;
					break;
				}
			}
			BattleMgr.m_DetailMgr.m_DetailPanelControl.SetKeyBtnActive(hasKeyword);
			// When the panel hides, the CMN_CARD_TARGET_3 highlight started in OpenCardDetail is
			// stopped.
			BattleMgr.m_DetailMgr.m_DetailPanelControl.OnHide += DetailPanelSelectEffectOff;

			OnOpenDetailPanel.Call();
		}
		/// <summary>
		/// 進化ダイアログ表示
		/// </summary>
		public void CallOnOpenEvolveDialoguePanel()
		{
			OnOpenEvolveDialoguePanel.Call();
		}

		/// <summary>Checks if card has any special keyword</summary>
		/// <returns>true if has some keyword, false otherwise</returns>
		/// <param name="cardParameter">CardParameter.</param>
		public static bool HasKeyword(CardMaster.CardParameter cardParameter)
		{
			// Uses the same keyword match as ShowDetailPanel, but works from a card parameter, so
			// it needs no open detail panel.
			IList<String> cardKeywords = GetKeywords(cardParameter);
			bool hasKeyword = false;
			foreach(var keyword in cardKeywords)
			{
				if(keywords.IndexOf(keyword) >= 0)
				{
					hasKeyword = true;
					break;
				}
			}
			return hasKeyword;
		}

		/// <summary>
		/// 詳細データパネルを非表示
		/// </summary>
		public void HideDetailPanel()
		{
			// Deactivates the panel that matches the card type (spell gets the skill panel, field
			// gets the field panel, anything else gets the normal panel), hides the panel control,
			// and forgets the card. Nothing happens if no panel is open.
			if(m_DetailOpenCard != null)
			{
				if(m_DetailOpenCard.IsSpell)
				{
					BattleMgr.m_DetailMgr.m_DetailSkill.SetActive(false);
				}
				else if(m_DetailOpenCard.IsField)
				{
					BattleMgr.m_DetailMgr.m_DetailField.SetActive(false);
				}
				else
				{
					BattleMgr.m_DetailMgr.m_DetailNormal.SetActive(false);
				}
				HideCardDetail(m_DetailOpenCard);
				m_DetailOpenCard = null;
			}
		}

		/// <summary>
		/// 詳細表示中のカード
		/// </summary>
		/// <returns>The detail card.</returns>
		public BattleCardBase GetDetailCard()
		{
			return m_DetailOpenCard;
		}

		/// <summary>
		/// カード詳細を隠す
		/// </summary>
		/// <param name="targetCard">対象カード</param>
		private void HideCardDetail(BattleCardBase targetCard)
		{
			BattleMgr.m_DetailMgr.m_DetailPanelControl.Hide();
		}

		/// <summary>
		/// カードの詳細表示
		/// </summary>
		/// <param name="targetCard">対象カード</param>
		private void OpenCardDetail(BattleMgrBase battleMgrBase, OperateMgr operateMgr, BattleCardBase targetCard, Vector3 showPosition, bool isEvolutionSelect = false)
		{
			m_DetailOpenCard = targetCard;

			// Passes whether a mulligan manager exists, so the panel control can behave
			// differently during the mulligan.
			BattleMgr.m_DetailMgr.m_DetailPanelControl.Show(battleMgrBase, operateMgr, targetCard, showPosition, BattleMgr.m_MulliganMgr != null, isEvolutionSelect);
			// For normal opens, any earlier highlight is stopped before the new card is
			// highlighted. During evolution selection the highlight is left unchanged.
			if(!isEvolutionSelect)
			{
				DetailPanelSelectEffectOff();
				DetailPanelSelectEffectOn(targetCard);
			}
		}

		#region TradingCardGame.Battle.View.Vfx
		/// <summary>
		/// 矢印をドラッグ開始する
		/// </summary>
		public void DragArrowStart(BattleMgrBase battleMgr, BattleCardBase attackCard, GameObject arrowHead)
		{
			BattleCardView view = attackCard.BattleCardView;
			VfxBase startArrowMove = new StartArrowMoveVfx(battleMgr, attackCard.BattleCardView.CardWrapObject, arrowHead);
			// The attack voice resource is loaded before it plays. That sequence runs in parallel
			// with the arrow start effect.
			SequentialVfxPlayer loadAndPlayDragStartVoice = SequentialVfxPlayer.Create
			(
				new WaitLoadVoiceResourceVfx(view, attackCard.CardId.ToString()),
				new PlayCRISoundVfx(view, view.VoiceInfo.AtkVoice)
			);
			BattleMgr.VfxMgr.RegisterImmediateVfx
			(
				ParallelVfxPlayer.Create
				(
					startArrowMove,
					loadAndPlayDragStartVoice
				)
			);
			view.BattleCardIconAnimations.ShowAttackSelectionEffect();
			// The attack selection effect shown on this card is hidden by the next DragArrowStop.
			OnStopDragArrow += () => view.BattleCardIconAnimations.HideAttackSelectionEffect();
		}

		/// <summary>
		/// 矢印をドラッグ開始する
		/// </summary>
		public void DragArrowStart(BattleMgrBase battleMgr, GameObject startObject, GameObject arrowHead)
		{

			VfxBase vfx = new StartArrowMoveVfx(battleMgr, startObject, arrowHead);
			BattleMgr.VfxMgr.RegisterImmediateVfx(vfx);
		}

		/// <summary>
		/// 矢印をドラッグ中に続ける
		/// </summary>
		public void DragArrow(BattleMgrBase battleMgr, GameObject arrowHead, Vector3 pos)
		{
			VfxBase vfx = new AttackArrowMoveVfx(battleMgr, arrowHead, pos);
			BattleMgr.VfxMgr.RegisterImmediateVfx(vfx);
		}

		/// <summary>
		/// 矢印をドラッグ終了する
		/// </summary>
		public void DragArrowStop(BattleMgrBase battleMgr)
		{
			// The arrow stop effect is queued first. Then any pending cleanup runs, and the event
			// is cleared so the cleanup does not run on a later stop.
			VfxBase vfx = new StopArrowMoveVfx(battleMgr);
			BattleMgr.VfxMgr.RegisterImmediateVfx(vfx);

			if(OnStopDragArrow != null)
			{
				OnStopDragArrow();
				OnStopDragArrow = null;
			}
		}

		/// <summary>
		/// カードをドラッグ開始する
		/// </summary>
		public void MoveCardStart(BattleCardBase moveCard, bool isEffectAndSoundOn)
		{
			ParallelVfxPlayer player = ParallelVfxPlayer.Create();
			player.Register(new StartCardMoveVfx(moveCard, (BattlePlayer)m_battlePlayer, isEffectAndSoundOn));
			BattleMgr.VfxMgr.RegisterImmediateVfx(player);
			OnStartMoveCard.Call();
		}

		/// <summary>
		/// カードをドラッグ中に移動させる
		/// </summary>
		/// <param name="hitCard">Hit card.</param>
		/// <param name="pos">Position.</param>
		public void MoveCard(BattleCardBase hitCard, Vector3 pos)
		{
			// The card itself builds the effect that moves it toward pos. This method only queues
			// that effect.
			BattleMgr.VfxMgr.RegisterImmediateVfx(hitCard.Moving(pos));
		}

		/// <summary>
		/// 移動をキャンセルしたとき
		/// </summary>
		/// <param name="hitCard">Hit card.</param>
		/// <param name="position">Position.</param>
		/// <param name="rotation">Rotation.</param>
		public void MoveCardCancel(BattleCardBase hitCard, Vector3 position, Quaternion rotation, bool IsPress = true)
		{
			ParallelVfxPlayer player = ParallelVfxPlayer.Create();
			player.Register(new StopCardMoveVfx(hitCard, position, rotation));
			// Only when IsPress is true does the hand playability get refreshed and
			// OnCancelMoveCard get raised. With false, the card is just moved back.
			if(IsPress)
			{
				player.Register(InstantVfx.Create(() =>
				{
					m_battlePlayer.UpdateHandCardsPlayability(false);
				}));
				OnCancelMoveCard.Call();
			}
			BattleMgr.VfxMgr.RegisterImmediateVfx(player);
		}

		/// <summary>
		/// ドラッグ状態の手札を戻す
		/// </summary>
		public void CancelCardDrag()
		{
			// Each hand card, identified by its index, is sent back to the position and rotation
			// HandControl gives for that index. The cancel path with IsPress true is used for
			// every card.
			BattlePlayer battlePlayer = BattleMgrBase.GetIns().BattlePlayer;
			//移動させている手札を手札に戻す
			for(int idx = 0 ; idx < battlePlayer.HandCardList.Count ; idx++)
			{
				var handPos = HandControl.GetHandCardPos(idx);
				var handRot = Quaternion.Euler(HandControl.GetHandCardRot(idx));
				MoveCardCancel(battlePlayer.HandCardList[idx], handPos, handRot, true);
			}
		}

		/// <summary>
		/// カードを掴んでいる間のエフェクトのON、OFF
		/// </summary>
		/// <param name="on">If set to <c>true</c> on.</param>
		public void CardMoveEffectSwitch(bool on)
		{
			if(on)
			{
				// Keeps the started effect's game object so HideModeEffect can toggle it later.
				// Switching off clears the reference and stops the effect type.
				CardMoveEffect = GameMgr.EffectMgrIns().Start(EffectMgr.EffectType.CMN_CARD_MOVE_1).GetGameObjIns();
			}
			else
			{
				CardMoveEffect = null;

				GameMgr.EffectMgrIns().Stop(EffectMgr.EffectType.CMN_CARD_MOVE_1);
			}
		}

		/// <summary>
		/// カードを掴んでいる間のエフェクトの非表示
		/// </summary>
		/// <param name="on">If set to <c>true</c> on.</param>
		public void HideModeEffect(bool on)
		{
			CardMoveEffect.SetActive(on);
		}

		/// <summary>
		/// 移動中の手札があるか
		/// </summary>
		/// <returns>有無</returns>
		public bool IsMoving()
		{
			// Returns true as soon as any hand card reports that it is moving.
			foreach(var card in m_battlePlayer.HandCardList)
			{
				if(card.BattleCardView.GetIsOnMove())
					return true;
			}
			return false;
		}
		#endregion
		/// <summary>
		/// 警告表示
		/// </summary>
		public void ShowAlert(PanelMgr.BattleAlertType AlertType, bool isClass ,string text = null)
		{
			int displayNum = 0;
			bool isEnemyAble = true;

			//上から順に
			switch(AlertType)
			{
			case PanelMgr.BattleAlertType.CannotAttackClass:
			case PanelMgr.BattleAlertType.EvoButDrunk:
				displayNum = 800;
				break;
			case PanelMgr.BattleAlertType.NotEnoughPp:
			case PanelMgr.BattleAlertType.GuardExisted:
			case PanelMgr.BattleAlertType.CannotAttack:
			case PanelMgr.BattleAlertType.CanOnlyAttackClass:
			case PanelMgr.BattleAlertType.TargetCannotBeAttacked:
				displayNum = 600;
				break;
			case PanelMgr.BattleAlertType.CannotPlay:
			case PanelMgr.BattleAlertType.NoInPlayTarget:
			case PanelMgr.BattleAlertType.SelectedEmotionIcon:
				displayNum = 800;
				break;
			case PanelMgr.BattleAlertType.InPlayIsFull:
				displayNum = 700;
				isEnemyAble = false;
				break;
			case PanelMgr.BattleAlertType.EmoteLimit:
			case PanelMgr.BattleAlertType.ContainRandomElement:
			case PanelMgr.BattleAlertType.NoSelectedEvolutionTarget:
			case PanelMgr.BattleAlertType.NoSelectedEmotionIcon:
				displayNum = 1000;
				break;
			}
			PanelMgr.InfoAlertDialogueAction(AlertType, displayNum, isEnemyAble, isClass, text);
		}

		/// <summary>
		/// 警告表示を消す
		/// </summary>
		public void HideAlertDialogue()
		{
			// PanelMgr is called only while the alert dialogue object is active. Both overloads
			// work this way.
			if(BattleMgr.m_AlertDialogue.gameObject.activeSelf)
			{
				PanelMgr.AlertActionFalse();
			}
		}
		/// <summary>
		/// 指定した警告を消す
		/// </summary>
		public void HideAlertDialogue(PanelMgr.BattleAlertType alertType)
		{
			if(BattleMgr.m_AlertDialogue.gameObject.activeSelf)
			{
				PanelMgr.Hide(alertType);
			}
		}


		/// <summary>
		/// 攻撃対象に矢印が当たっているときのエフェクトON
		/// </summary>
		/// <param name="SelectCard">Select card.</param>
		public void LockOnEffectOn(BattleCardBase SelectCard)
		{
			// An open alert is dismissed before the target effect starts on the card wrapper's
			// position.
			if(BattleMgr.m_AlertDialogue.gameObject.activeSelf)
			{
				PanelMgr.AlertActionFalse();
			}
			GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CARD_TARGET_1,
			                                         SelectCard.BattleCardView.CardWrapObject.transform.position,
			                                         SelectCard.BattleCardView.CardWrapObject);

		}

		/// <summary>
		/// 攻撃対象に矢印が当たっているときのエフェクトOFF
		/// </summary>
		public void LockOnEffectOff()
		{
			GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_CARD_TARGET_1);
		}

		/// <summary>
		/// 詳細カード詳細表示中のエフェクトON
		/// </summary>
		/// <param name="selectedCard">Selected card.</param>
		public void DetailPanelSelectEffectOn(BattleCardBase selectedCard)
		{
			// The highlight is shown only for cards that have a wrapper object and are on the
			// field or in hand.
			if(selectedCard.BattleCardView.CardWrapObject != null)
			{
				if(selectedCard.IsOnField || selectedCard.IsInHand)
				{
					GameMgr.GetIns().GetEffectMgrIns().Start
					(
						EffectMgr.EffectType.CMN_CARD_TARGET_3,
						selectedCard.BattleCardView.CardWrapObject.transform.position,
						selectedCard.BattleCardView.CardWrapObject
					);
				}
			}
		}

		/// <summary>
		/// 詳細カード詳細表示中のエフェクトOFF
		/// </summary>
		public void DetailPanelSelectEffectOff()
		{
			GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_CARD_TARGET_3);
		}

		/// <summary>
		/// 詳細表示できるかを判定する
		/// </summary>
		/// <param name="card"></param>
		/// <param name="isPlayer"></param>
		/// <returns></returns>
		public bool isDetailAble(BattleCardBase card, bool isPlayer)
		{
			bool isAble = false;

			// Field cards qualify only when no detail panel is already showing. Hand cards qualify
			// only when they belong to the player. Cards anywhere else never qualify. The card's
			// own conditions must also be fulfilled.
			if(card.IsOnField)
			{
				if(!BattleMgr.m_DetailMgr.m_DetailPanelControl.IsShow)
				{
					isAble = true;
				}
			}
			else if(card.IsInHand)
			{
				if(card.IsPlayer)
					isAble = true;
			}

			return isAble && card.AreCanShowDetailConditionsFulfilled;
		}

		/// <summary>
		/// クリックできるかを判定する
		/// </summary>
		/// <returns>The click able.</returns>
		public bool isClickAble()
		{
			bool isAble = true;
			if(!IsTouchable())
			{
				isAble = false;
			}
			return isAble;
		}

		/// <summary>
		/// 詳細データパネルが表示されているかを判定する
		/// </summary>
		/// <returns></returns>
		public bool isDetailOn()
		{
			// Returns false when the detail panel control has not been created.
			if(BattleMgr.m_DetailMgr.m_DetailPanelControl == null)
			{
				return false;
			}
			return BattleMgr.m_DetailMgr.m_DetailPanelControl.IsShow;
		}

		/// <summary>
		/// スキルの参照カード選択中かを判定する
		/// </summary>
		/// <returns></returns>
		public bool isSpellSelect()
		{
			return isSelecting;
		}
		/// <summary>
		/// フィールドのカードの詳細データパネルが表示されているかを判定する
		/// </summary>
		/// <returns></returns>
		public bool isFieldDetailOn()
		{
			bool isOn = false;
			if(m_DetailOpenCard != null)
			{
				if(m_DetailOpenCard.IsOnField)
				{
					isOn = true;
				}
			}
			return isOn;
		}

		/// <summary>
		/// 手札のカードの詳細データパネルが表示されているかを判定する
		/// </summary>
		/// <returns></returns>
		public bool isHandDetailOn()
		{
			bool isOn = false;
			if(m_DetailOpenCard != null)
			{
				if(m_DetailOpenCard.IsInHand)
				{
					isOn = true;
				}
			}
			return isOn;
		}
		#region Battle.View.Vfx
		/// <summary>
		/// 攻撃判定を表示する
		/// </summary>
		public void ShowDeathIcon(BattleCardBase card, int afterLife)
		{
			// Shields never get a death icon. For other cards the icon is shown only when the
			// projected life is zero or less.
			if(card.IsShield)
				return;
			if(afterLife <= 0)
			{
				//Death表示
				var vfx = card.ShowDeathIcon();
				BattleMgr.VfxMgr.RegisterImmediateVfx(vfx);
			}
		}

		/// <summary>
		/// 攻撃判定を非表示にする
		/// </summary>
		public void HideDeathIcon(BattleCardBase card)
		{
			var vfx = card.HideDeathIcon();
			BattleMgr.VfxMgr.RegisterImmediateVfx(vfx);
		}

		/// <summary>
		/// Death表示を有効化する
		/// </summary>
		public void DeathMarkEnable(BattleCardBase Attacker, BattleCardBase Target)
		{
			if(Attacker != null && Target != null)
			{
				// Projects each side's life after a mutual attack. Incoming attack is reduced by
				// the receiver's damage cut. For example, an attacker with Life 3 and
				// damageCutAmount 1 against a target with attack 4 gets 3 - (4 - 1) = 0, so it is
				// marked for death.
				int attackerLife = Attacker.Life - (Target.DamageCalculationAtk - Attacker.damageCutAmount);
				int targetLife = Target.Life - (Attacker.DamageCalculationAtk - Target.damageCutAmount);
				// Old icons are cleared before new ones are shown. Spell attackers get no icons at
				// all.
				HideDeathIconAll();
				if(!Attacker.IsSpell)
				{
					ShowDeathIcon(Target, targetLife);
					ShowDeathIcon(Attacker, attackerLife);
				}
			}
		}

		public void HideDeathIconAll()
		{
			// Hides the death icon on every in-play card of both players.
			foreach(var card in BattleMgr.BattlePlayer.InPlayCards)
			{
				HideDeathIcon(card);
			}
			foreach(var card in BattleMgr.BattleEnemy.InPlayCards)
			{
				HideDeathIcon(card);
			}
		}
		#endregion

		/// <summary>
		/// ターン終了確認
		/// </summary>
		/// <param name="return_obj">Return object.</param>
		public void ShowTurnEndDialoge(GameObject return_obj = null)
		{
			SystemText dialogText = Data.SystemText;
			string bodyText = dialogText.Get("Battle_0110");
			// The first attackable card decides the outcome. In one case the dialog is skipped
			// entirely: that card cannot attack the class, the enemy has no in-play cards, and
			// every player card is either unable to attack or cannot attack the class. Any other
			// attackable card switches the body text and stops the loop.
			foreach(var card in BattleMgrBase.GetIns().BattlePlayer.InPlayCards)
			{
				if(card.Attackable)
				{
					if(card.IsCantAttackClass
					   && BattleMgr.BattleEnemy.InPlayCards.Count() == 0
					   && BattleMgrBase.GetIns().BattlePlayer.InPlayCards.All(c => !c.Attackable || c.IsCantAttackClass))
					{
						// This path skips the dialog, so it releases one touch lock here and sends
						// the confirm message directly. In the other path the dialog's close
						// handler releases the lock.
						SetTouchable(true);
						return_obj.SendMessage("TurnEndConfirm");
						return;
					}
					else
					{
						bodyText = dialogText.Get("Battle_0132");
						break;
					}
				}
			}
			SoundMgr.PlaySe(Se.TYPE.SYS_TURN_END_CONFIRM);
			DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
			dialog.SetTitleLabel(dialogText.Get("Dia_Battle_001_Title"));
			dialog.SetText(bodyText);
			dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
			dialog.SetButtonText(dialogText.Get("Dia_Battle_001_Button"));
			dialog.SetReturnMsg(return_obj, "TurnEndConfirm");
			dialog.OnClose += ()=>
			{
				SetTouchable(true);
			};
			// The first button plays no click sound. The dialog is tracked under TurnEnd so
			// ClearDifferentiatePopUp can spare it or close it.
			dialog.ClickSe_Btn1 = Se.TYPE.NONE;
			AddPopUpPanel(dialog, BattleDialogItem.TurnEnd);
		}

		/// <summary>
		/// ターン終了時の演出
		/// </summary>
		/// <param name="isAuto">自動処理か</param>
		public void ShowPlayerTurnEnd(bool isAuto = false)
		{
			// A manual turn end uses one effect at the button and an automatic turn end uses
			// another. The button is hidden in both cases.
			if(!isAuto)
				GameMgr.EffectMgrIns().Start(EffectMgr.EffectType.CMN_UI_TURN_1, TurnEndButtonUI.GetBtnPosition());
			else
				GameMgr.EffectMgrIns().Start(EffectMgr.EffectType.CMN_UI_TURN_4, TurnEndButtonUI.GetBtnPosition());
			SoundMgr.PlaySe(Se.TYPE.SYS_TURN_END);
			TurnEndButtonUI.HideBtn();
		}

		/// <summary>
		/// ターン終了ボタンを自身のターンの時には押させるようにするためにエフェクトを付ける
		/// </summary>
		public virtual void ShowTurnEndPulseEffect()
		{
			TurnEndButtonUI.EnableEndTurnPulsateEffect();
		}

		/// <summary>
		/// ターン終了ボタンを押させようとしていないのでエフェクトを外す
		/// </summary>
		public virtual VfxBase HideTurnEndPulseEffect()
		{
			TurnEndButtonUI.DisableEndTurnPulsateEffect();
			// Returns an empty effect so callers can queue this step like any other effect.
			return NullVfx.GetInstance();
		}

		public virtual void HideTurnEndButton()
		{
			TurnEndButtonUI.HideBtn();
		}

		/// <summary>
		/// 即時ターン終了時だけ、ターン終了ボタンのエフェクトを表示する
		/// </summary>
		public void UpdateTurnEndPulseEffect()
		{
			if(CanPlayerEndTurnImmediately)
			{
				ShowTurnEndPulseEffect();
			}
			else
			{
				HideTurnEndPulseEffect();
			}
		}

		/// <summary>
		/// カード効果Panelを表示する
		/// </summary>
		public void ShowKeyPanel(int page)
		{
			DetailPanelControl detaiPanelControl = BattleMgr.m_DetailMgr.m_DetailPanelControl;
			detaiPanelControl.ShowKeySubPanel(page);
		}

		/// <summary>
		/// カード効果Panelを隠す
		/// </summary>
		public void HideKeyPanel()
		{
			DetailPanelControl detaiPanelControl = BattleMgr.m_DetailMgr.m_DetailPanelControl;
			detaiPanelControl.HideKeySubPanel();
		}

		public DialogBase CreateKeyPanel()
		{
			// Returns null when no detail panel is open. Otherwise the dialog is built from the
			// open card and tracked under the Skill category.
			if(m_DetailOpenCard != null)
			{
				var dialog = CreateKeyPanel(m_DetailOpenCard.BaseParameter);
				AddPopUpPanel(dialog, BattleDialogItem.Skill);
				return dialog;
			}
			return null;
		}

		public DialogBase CreateBuffPanel()
		{
			if(m_DetailOpenCard != null)
			{
				var dialog = CreateBuffPanel(m_DetailOpenCard.m_buffInfoList);
				AddPopUpPanel(dialog, BattleDialogItem.Skill);
				return dialog;
			}
			return null;
		}

        public static DialogBase CreateKeyPanel(CardMaster.CardParameter cardParameter)
        {
			SystemText dialogText = Data.SystemText;
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
            IList<string> cardKeywords = GetKeywords(cardParameter);
            // The prefab is loaded before Get is called for it, and is then added as a child of
            // the dialog. The list receives the full master keyword list together with the
            // keywords found on this card.
            GameMgr.PrefabMgrIns().Load("Prefab/UI/SkillInfo/SkillInfoList");
            GameObject listPrefab = NGUITools.AddChild(dialog.gameObject, GameMgr.PrefabMgrIns().Get("Prefab/UI/SkillInfo/SkillInfoList"));
            BattleKeywordInfoListMgr infoListMgr = listPrefab.GetComponent<BattleKeywordInfoListMgr>();
            infoListMgr.SetKeywordInfos(keywords, cardKeywords);
            dialog.SetObj(listPrefab);
            infoListMgr.SetScrollView(dialog);
			dialog.SetTitleLabel(dialogText.Get("Common_0119"));
            dialog.SetButtonLayout(DialogBase.ButtonLayout.NONE);
            return dialog;
        }

        /// <summary>
        /// バフ一覧
        /// </summary>
        public static DialogBase CreateBuffPanel(List<BuffInfo> buffInfo)
        {
			SystemText dialogText = Data.SystemText;
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
            // Builds two lists in the same order, one with the attached character entries and one
            // with the attached buffs. SetBuffInfos receives them as a matching pair.
            var effectKeyList = buffInfo.Select(s => s.m_atachChara);
            var effects = buffInfo.Select(s => s.m_atachBuff);
            GameMgr.PrefabMgrIns().Load("Prefab/UI/SkillInfo/SkillInfoList");
            GameObject listPrefab = NGUITools.AddChild(dialog.gameObject, GameMgr.PrefabMgrIns().Get("Prefab/UI/SkillInfo/SkillInfoList"));
            BattleKeywordInfoListMgr infoListMgr = listPrefab.GetComponent<BattleKeywordInfoListMgr>();
            infoListMgr.SetBuffInfos(effectKeyList.ToList(), effects.ToList());
            dialog.SetObj(listPrefab);
            infoListMgr.SetScrollView(dialog);
			dialog.SetTitleLabel(dialogText.Get("Battle_0443"));
            dialog.SetButtonLayout(DialogBase.ButtonLayout.NONE);
            return dialog;
        }

		private IList<string> GetKeywords()
		{
			return GetKeywords(m_DetailOpenCard.BaseParameter);
		}
		
		/// <summary>
		/// カード効果のKeyを所得
		/// </summary>
		/// <returns></returns>
		private static IList<string> GetKeywords(CardMaster.CardParameter cardParameter)
		{
			// Skill and evolve text are searched as one string. Each match is an opening tag, text
			// up to the next '[', and then '[/b]'. Group 1 is the keyword. For "[b]A[/b] x
			// [b]A[/b]" the first pass adds "A" and removes both copies of the tag, so each
			// keyword appears once. The loop ends because every match removes text.
			IList<string> effectKeyList = new List<string>();
			var text = cardParameter.SkillDisc + cardParameter.EvoSkillDisc;
			while(true)
			{
				Match result = Regex.Match(text, @"\[[\w\d]+\]([^[]*)\[/b\]");
				if(!result.Success)
				{
					break;
				}
				effectKeyList.Add(result.Groups[1].Value);
				string word = result.Groups[0].Value;
				text = text.Replace(word, string.Empty);
			}
			return effectKeyList;
		}

		/// <summary>
		/// 戦闘ログを作成
		/// </summary>
		/// <returns>The battle log.</returns>
		public DialogBase CreateBattleLog()
		{
			// Any open dialogs are cleared first. The log is tracked under Menu.
			UIManager.GetInstance().dialogAllClear();

			SystemText dialogText = Data.SystemText;
			DialogBase dialog = UIManager.GetInstance().CreateDialogClose();

			dialog.SetSize(DialogBase.Size.BATTLE_LOG);
			dialog.SetWindowFrameVisible(false, false);
			dialog.SetWindowSprite("Battle", "frame_battle_log");

			dialog.transform.localPosition = DialogBase.BATTLELOG_WINDOWSPRITE_POS;

			dialog.SetTitleLabel(dialogText.Get("Battle_0407"));
			dialog.SetTitleLabelPosition(DialogBase.BATTLELOG_TITLELABEL_POS);
			dialog.SetTitleLineVisible(true);

			dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);
			dialog.SetButtonLineVisible(true);

			AddPopUpPanel(dialog, BattleDialogItem.Menu);
			return dialog;
		}

		/// <summary>
		/// バトルメニューを作成
		/// </summary>
		/// <returns>The battle menu.</returns>
		public DialogBase CreateBattleMenu()
		{
			// Any open dialogs are cleared first, as with the battle log. The menu is tracked
			// under Menu.
			UIManager.GetInstance().dialogAllClear();

			SystemText dialogText = Data.SystemText;
			DialogBase dialog = UIManager.GetInstance().CreateDialogClose();

			dialog.SetSize(DialogBase.Size.BATTLE_MENU);
			dialog.SetWindowFrameVisible(true, true);
			dialog.SetWindowSpritePosition(DialogBase.BATTLEMENU_WINDOWSPRITE_POS);

			dialog.SetTitleLabel(dialogText.Get("Battle_0407"));
			dialog.SetTitleLabelPosition(DialogBase.BATTLEMENU_TITLELABEL_POS);
			dialog.SetTitleLabelFontSize(DialogBase.BATTLEMENU_TITLELABEL_FONT_SIZE);
			dialog.SetTitleLineVisible(true);

			dialog.SetCloseButtonAnchors(DialogBase.BATTLEMENU_CLOSE_BUTTON_POS);

			dialog.SetButtonLayout(DialogBase.ButtonLayout.BATTLE_MENU);
			dialog.SetButtonLineVisible(true);

			AddPopUpPanel(dialog, BattleDialogItem.Menu);
			return dialog;
		}

		/// <summary>
		/// 降参確認ダイアログを表示
		/// </summary>
		/// <returns>The retire confirm panel.</returns>
		public DialogBase ShowRetireConfirmPanel()
		{
			SystemText dialogText = Data.SystemText;
			DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
			// This copies the current OnRetire invocation list onto the button. Handlers added to
			// OnRetire afterwards are not called by this dialog.
			dialog.onPushButton1 += OnRetire;
			dialog.SetTitleLabel(dialogText.Get("Battle_0099"));
			dialog.SetText(dialogText.Get("Battle_0100"));
			dialog.SetButtonLayout(DialogBase.ButtonLayout.RedBtn);
			dialog.SetButtonText(dialogText.Get("Dia_Battle_003_Button"));
			AddPopUpPanel(dialog, BattleDialogItem.Retire);
			return dialog;
		}
		/// <summary>
		/// バトル設定ダイアログを作成
		/// </summary>
		/// <returns>The battle setting.</returns>
		public DialogBase CreateBattleSetting()
		{
			// Clears open dialogs and opens a normal settings dialog. This dialog is not added to
			// the tracked popup list.
			UIManager.GetInstance().dialogAllClear();
			return UIManager.GetInstance().createSetting(Wizard.Dialog.Setting.SettingBase.Type.NORMAL);
		}
		/// <summary>
		/// タッチの管理
		/// </summary>
		/// <returns></returns>
		public override bool IsTouchable()
		{
			return Touchable <= 0;
		}
		/// <summary>
		/// タッチするかの設定
		/// </summary>
		/// <param name="able"></param>
		public void SetTouchable(bool able)
		{
			// Because of the floor at zero, extra release calls cannot build up a surplus. For
			// example, two locks followed by one release leave the counter at 1, so input is still
			// blocked.
			Touchable += able ? -1: 1;
			if(Touchable < 0)
				Touchable = 0;
			m_battlePlayer.UpdateHandCardsPlayability(false);
		}

		/// <summary>
		/// Wraps the dialog with its category and registers removal on close, so PopUpPanelList
		/// only holds dialogs that are still open.
		/// </summary>
		private void AddPopUpPanel(DialogBase dia, BattleDialogItem diaItem)
		{
			//リストにダイアログを登録
			BattleDialog dialogObj = new BattleDialog();
			dialogObj.dialog = dia;
			dialogObj.item = diaItem;
			PopUpPanelList.Add(dialogObj);

			//閉じられた時に外す
			dia.OnClose += () =>
			{
				PopUpPanelList.Remove(dialogObj);
			};
		}

		/// <summary>
		/// 描画を再構築する
		/// </summary>
		public override VfxBase Recovery(bool doseFirst)
		{
			var vfx = base.Recovery(doseFirst);
			ParallelVfxPlayer player = ParallelVfxPlayer.Create();
			player.Register(vfx);
			// Each hand card gets its own sequence: recover in hand, re-parent its view, then add
			// it to the hand view and attach it to HandControl. All these sequences run in
			// parallel with the base recovery.
			foreach(var card in m_battlePlayer.HandCardList)
			{
				card.SetOnDraw(false);
				BattleCardView cardView = card.BattleCardView;
				SequentialVfxPlayer seq = SequentialVfxPlayer.Create();
				seq.Register(card.RecoveryInHand());
				seq.Register(new PlayerDrawCardToHandVfx.ChangePlayerHandCardParentVfx(cardView));
				seq.Register(InstantVfx.Create(() =>
				{
					HandView.AddCardToView(cardView, 0.0f);
					m_battlePlayer.HandControl.AttachCardView(cardView);
				}));
				player.Register(seq);
			}

			player.Register(InstantVfx.Create(() =>
			{
				//StartActionConfirmすると再構築中にタッチ可能状態になってしまうので抑止
				while(!IsTouchable())
				{
					SetTouchable(true);
				}
				TurnEndBtn.gameObject.SetActive(true);
				TurnEndButtonUI.ShowBtn(false);
			}));

			// The hand is pulled out only after every parallel recovery step has finished.
			return SequentialVfxPlayer.Create(player, HandView.PullHandOut());
		}

		/// <summary>
		/// 描画を再構築する
		/// </summary>
		public override VfxBase RecoveryMulligan()
		{
			ParallelVfxPlayer player = ParallelVfxPlayer.Create();
			// During mulligan recovery, each hand card's resources are only reloaded. No views are
			// re-parented and no buttons are touched.
			foreach(var card in m_battlePlayer.HandCardList)
			{
				card.SetOnDraw(false);
				player.Register(card.BattleCardView.LoadResource());
			}
			return player;
		}

		/// <summary>
		/// フェイズ開始演出
		/// </summary>
		public override VfxBase RecoveryTurnStart()
		{
			var vfx = base.RecoveryTurnStart();
			return SequentialVfxPlayer.Create(
				vfx,
				InstantVfx.Create(() =>
				{
					// The turn end button is shown only after the base turn start effect has
					// finished.
					TurnEndButtonUI.ShowBtn(CanPlayerEndTurnImmediately);
				})
			);
		}

		protected override HandViewBase CreateHandView(GameObject gameObject, BattleCamera battleCamera)
		{
			return new PlayerHandView(gameObject, battleCamera);
		}

		protected override PlayQueueViewBase CreatePlayQueueView()
		{
			return new PlayerPlayQueueView(m_battlePlayer.m_BattleCamera);
		}

		protected override InPlayViewBase CreateInPlayView(GameObject gameObject)
		{
			return new PlayerInplayView(gameObject);
		}

		/// <summary>
		/// 管理用のダイアログ
		/// </summary>
		public class BattleDialog
		{
			public DialogBase dialog;
			public BattleDialogItem item;
		}

		/// <summary>
		/// 管理用のダイアログのタイプ
		/// </summary>
		public enum BattleDialogItem
		{
			Menu,
			TurnEnd,
			Evol,
			Skill,
			Retire
		}
	}
}
