/*
 * Runs a scripted tutorial battle on top of the normal battle manager. The constructor loads the
 * popup images and effect assets listed in the tutorial master data, and only once that load
 * finishes does it wire input events and load both decks. Each player turn dequeues a
 * TutorialSingleTurnActions script, and the current TutorialAction decides which card may be
 * played, attacked, selected or evolved. Player input events call ExecuteTutorialAction, which
 * completes the matching action and activates the next one. Arrow, finger and "nice" effects hang
 * off each action's become-current, start, cancel and success events. Setting
 * wasTutorialMissionFailed (by retiring or skipping) ends the battle and suppresses further popups
 * and guide effects.
 */
using Cute;
namespace Wizard.Battle.Tutorial
{
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using UnityEngine;
	using Wizard.BattleMgr;
	using Wizard.Battle.View;
	using Wizard.Battle.View.Vfx;
	
	/// <summary>
	/// Tutorial battle base class; subclasses supply the tutorial number, characters, decks,
	/// initial hands and the per-turn player and enemy action scripts.
	/// </summary>
	public abstract class TutorialBattleMgrBase : BattleMgrBase
	{
        /// <summary>
        /// Tutorial numbers up to this value are regular tutorials; higher numbers are story
        /// tutorials, whose asset names are numbered from 1 by subtracting this count.
        /// </summary>
        private const int REGULAR_TUTORIALS_COUNT = 3;

        /// <summary>
        /// Queue wrapper whose Enqueue returns the item, so a subclass can create an action,
        /// enqueue it and keep a reference to it in one expression.
        /// </summary>
        protected class CustomQueue<T>
        {
            public Queue<T> Queue
            {
                get;
                private set;
            }

            public CustomQueue()
            {
                this.Queue = new Queue<T>();
            }

            //I can't believe this doesn't already exist in .Net.
            public T Enqueue(T item)
            {
                this.Queue.Enqueue(item);
                return item;
            }
        }

        /// <summary>
        /// Fixed card and class identifiers for the tutorial subclasses; being a protected nested
        /// class, it is reachable only from this class and types derived from it.
        /// </summary>
        protected static class TutorialConstants
        {
            //萌えっ子クラス[いじわる]
            public const int ALLY_CLASS = 0;

            //初心者クラス[いじめっこ]
            public const int ENEMY_CLASS = 0;

            //【初心者専用】ゴブリン
            public const int GOBLIN = 100011010;

            //戦士
            public const int FIGHTER = 100011020;

            //傭兵
            public const int MERCENARY_DRIFTER = 100011030;

			//Angelic sword meiden
			public const int ANGELIC_SWORD_MAIDEN = 100011050;

			//ゴリアテ
			public const int GOLIATH = 100011040;

			//フェアリー
			public const int FAIRY = 900111010;

			//リザードマン
			public const int LIZARD_MAN = 101021020;

			//ゴブリンキング
			public const int GOBLIN_KING = 900031010;

			//神託の泉
			public const int WELL_OF_DESTINY = 100012010;

			//【超初心者】エルフトラッカー
			public const int ELF_TRACKER = 100111070;

			//デーモンストーム [悪魔のラッシュ]
			public const int DEMON_STORM = 100624010;

			//魔智王イビルロード・古代竜王を討った闇将軍
			public const int DARK_GENERAL = 100611050;

            //[歴戦の修行士]奴隷になった誓いの獣
            public const int BEASTLY_VOW = 100713010;

            //【超初心者】闇の支配者・大女神官
            public const int GREATER_PRIESTESS = 100721010;

            //【初心者】黒塗りの教典
            public const int BLACKENED_SCRIPTURE = 100714020;

			//【ゴブリン進軍】神聖な火を守る虎
			public const int HOLYFLAME_TIGER = 900711020;

			//デザートライダー
			public const int DESERT_RIDER = 101011020;

			//旅立ちの鐘を鳴らす天使
			public const int BELLRINGER_ANGEL = 101021010;

			//魔弾
			public const int MAGIC_MISSILE = 100314020;

			//疾風
			public const int WIND_BLAST = 100314040;

			//ゴーレムの召還
			public const int CONJURE_GOLEM = 100314030;

			//【超初心者】ライトニングシューター
			public const int LIGHTNING_SHOOTER = 100321030;

			//【注意：不正フラグのため変更不可】クレイゴーレム
			public const int CLAY_GOLEM = 900311020;

            //罪を贖わせるもの
            public const int HELLS_UNLEASHER = 100521020;

            //【初心者】スペクター
            public const int SPECTRE = 100511020;

            //断末魔の残留思念
            public const int UNDYING_RESENTMENT = 100514010;

            //【初心者専用】リッチ
            public const int LICH = 900511040;

			//『死滅の予言』を受けた悪
			public const int EXECUTION = 101024030;

            //第四天竜が遣わす巫女
            public const int DRAGON_ORACLE = 100414010;

            //[竜の神を守る聖騎士団]竜騎士
            public const int DRAGON_RIDER = 100411010;

            //竜騎士団の竜戦士
            public const int DRAGON_WARRIOR = 100421010;

            //野性味溢れる人牛族の闘戦士
            public const int MINOTAUR = 101011010;

            //【初心者】影を統べる疾風の忍者王
            public const int NINJA_MASTER = 100211050;

			//緊急招集
			public const int ROYAL_BANNER = 100222010;

			//【初心者】闇百合のフェアレ
			public const int DARK_ELF_FAURE = 100111060;

			//【初心者】エルフ似の主戦士
			public const int ELF_METALLURGIST = 100121020;

			//神木の怒り
			public const int SYLVAN_JUSTICE = 100114010;

			//見習い盾職
			public const int SHIELD_ANGEL = 101011030;
        }

        /// <summary>
        /// Key into Data.Master.TutorialDictionary for this battle's popup entries, and the number
        /// used to build its asset names.
        /// </summary>
        public abstract int TutorialNumber { get; }

		/// <summary>
		/// True for tutorial numbers above 3; for example, 4 is a story tutorial and 3 is not. This
		/// switches asset paths and locks the battle menu options button.
		/// </summary>
		protected override bool IsStoryTutorial 
        { 
            get
            {
                return this.TutorialNumber > TutorialBattleMgrBase.REGULAR_TUTORIALS_COUNT;
            }
        }

        protected abstract int PlayerCharaID { get; }

        protected abstract int EnemyCharaID { get; }

        /// <summary>
        /// Remaining turn scripts for the player, dequeued one per player turn by
        /// SetupNextTurnActions.
        /// </summary>
        protected Queue<TutorialSingleTurnActions> playerActions;

		/// <summary>
		/// Script for the player's current turn; set to null when no turn scripts remain.
		/// </summary>
		protected TutorialSingleTurnActions currentTurnActions;

		/// <summary>
		/// Step the player must perform now. While it is null, the card checks forbid play, attack,
		/// select and evolve, and the turn may end immediately.
		/// </summary>
		protected TutorialAction currentAction;

		protected abstract List<int> CreatePlayerDeck();

		/// <summary>
		/// Mulligan drag hooks with protected setters, so only this class and its subclasses assign
		/// them.
		/// </summary>
		public System.Action OnMulliganDragStart { get; protected set; }

		public System.Action OnMulliganDragCancel { get; protected set; }

		public System.Func<VfxBase> OnMulliganDragSuccess { get; protected set; }

		/// <summary>
		/// Treats a failed tutorial (retire or confirmed skip) as the end of the battle, in
		/// addition to the base end conditions.
		/// </summary>
		public override bool IsBattleEnd
		{
			get
			{
				return base.IsBattleEnd || this.wasTutorialMissionFailed;
			}
		}

		/// <summary>
		/// Index of the next tutorial data entry that CreateTutorialDialog will show; it advances
		/// for every popup type, including TypeD.
		/// </summary>
		protected int TutorialPopupCount;
		
		/// <summary>
		/// Number of image popups shown so far; it advances only for non-TypeD entries, so it
		/// matches the 1-based image numbering used in LoadTutorialResources.
		/// </summary>
		protected int TutorialImageCount;
		
		/// <summary>
		/// Asset paths loaded as one group before the tutorial starts and released as the same
		/// group in DisposeBattleGameObj.
		/// </summary>
		protected List<string> TutorialDownloadPath;
		
		/// <summary>
		/// Every guide effect started by this class, kept so that they can be hidden on retire,
		/// stopped on skip and destroyed on dispose.
		/// </summary>
		protected List<Effect> TutoEffectList = new List<Effect>();
		
		protected UIButton TutoSkipBtn;
		
		/// <summary>
		/// Layer indexes resolved once in the constructor and used to move finger effects above the
		/// UI or back into the battle scene.
		/// </summary>
		private readonly int tapEffectUILayer;
		
		private readonly int tapEffectBattleLayer;

        protected Cute.ResourcesManager ResourceMgr;

		/// <summary>
		/// Set on retire or on a confirmed skip; it makes IsBattleEnd true, stops new popups and
		/// guide effects, and stops the next turn from re-enabling the turn end button.
		/// </summary>
		public bool wasTutorialMissionFailed;

        /// <summary>
        /// Offsets added to button positions so that the finger effect, rotated 225 degrees, points
        /// at the button rather than covering its centre.
        /// </summary>
        private readonly Vector3 tapEffectOffsetFromTurnEndButton = new Vector3(-0.1f, 0.1f, 0.0f);
        private readonly Vector3 tapEffectOffsetFromMulliganSubmitButton = new Vector3(-0.075f, 0.075f, 0.0f);

        protected abstract List<int> CreateEnemyDeck();

        /// <summary>
        /// Tutorial decks are capped at 30 cards, whatever the base class allows.
        /// </summary>
        public override int MaxDeckCount
        {
            get
            {
                return 30;
            }
        }

		/// <summary>
		/// Order matters: TouchControl must exist before SetupTutorialActionEvents subscribes to
		/// its evolve drag events, and the action scripts are created before any turn starts.
		/// Action events and deck loading run only in the asset load callback.
		/// </summary>
		public TutorialBattleMgrBase (IBattleMgrContentsCreator contentsCreator) : base(contentsCreator)
		{
            this.TouchControl = this.CreateTouchControl();
            GameMgr.GetIns().m_BattleCtrlIns = new BattleControl();
			this.currentTurnActions = null;
			this.currentAction = null;
            this.playerActions = this.CreatePlayerActions();
			// Layers are looked up by name once here; the finger effect code switches between
			// these two values.
			this.tapEffectUILayer = LayerMask.NameToLayer ("SystemUI");
			this.tapEffectBattleLayer = LayerMask.NameToLayer ("Loading");
            this.LoadTutorialResources(() =>
            {
                this.SetupTutorialActionEvents();
                this.InitializeDeck();
            });
		}

		/// <summary>
		/// Virtual so that a subclass can supply a different touch control; the default routes
		/// touches through the tutorial manager.
		/// </summary>
		protected virtual OldTouchControl CreateTouchControl ()
		{
			return new TutorialTouchControl (this, m_BattleCamera, m_BackGround);
		}

		/// <summary>
		/// In story tutorials the battle menu options button is made unpressable before the opening
		/// phase is queued as sequential vfx.
		/// </summary>
		public override void StartOpening (int FirstAttack)
		{
            if (this.IsStoryTutorial)
            {
                this.m_BtlUIContainer.GetComponent<BattleUIContainer>().ButtonControl.isBattleMenuOptionsButtonPressable = false;
            }
            VfxBase vfx = ChangePhase(this.PhaseCreator.CreateOpeningPhase());
			VfxMgr.RegisterSequentialVfx(vfx);
		}

		/// <summary>
		/// Hides the menu button completely; ShowMenuButton reverses both the alpha and the active
		/// state.
		/// </summary>
		public override void SetBattleMenuBtnVisibility ()
		{
			this.MenuButtonObject.GetComponentInChildren<UISprite>().alpha = 0.0f;
            this.MenuButtonObject.SetActive(false);
		}

		protected void ShowMenuButton()
		{
			this.MenuButtonObject.SetActive (true);
			this.MenuButtonObject.GetComponentInChildren<UISprite>().alpha = 1.0f;
		}

		/// <summary>
		/// Adds deck-out handling for both sides: each side plays its own deck-out vfx and then its
		/// class death in order, with true marking the player side. It also chains turns, so the
		/// end of the player's turn starts the opponent's and vice versa.
		/// </summary>
		protected override void SetupEvent ()
		{
			base.SetupEvent();
            this.BattlePlayer.OnShortageDeck += () =>
            {
                var continuation = SequentialVfxPlayer.Create();
                continuation.Register(new PlayerDeckOutVfx(this.BattlePlayer, this));
                continuation.Register(this.DeadClass(true, BattleMgrBase.FINISH_TYPE.NORMAL));
                return continuation;
            };
            this.BattleEnemy.OnShortageDeck += () =>
            {
                var continuation = SequentialVfxPlayer.Create();
                continuation.Register(new EnemyDeckOutVfx(this.BattleEnemy, this));
                continuation.Register(this.DeadClass(false, BattleMgrBase.FINISH_TYPE.NORMAL));
                return continuation;
            };
            this.BattlePlayer.OnTurnEndFinish += this.ControlTurnStartOpponent;
			this.BattleEnemy.OnTurnEndFinish += this.ControlTurnStart;
		}

        /// <summary>
        /// Retiring marks the tutorial as failed, so IsBattleEnd becomes true; it also hides all
        /// guide effects and closes any open tutorial dialog.
        /// </summary>
        public override void SetupBattlePlayersEvent()
        {
            base.SetupBattlePlayersEvent();
            this.BattlePlayer.PlayerBattleView.OnRetire += () =>
            {
                this.wasTutorialMissionFailed = true;
                this.DisableAllTutorialEffects();
                this.CloseCurrentDialog();
            };
        }

		/// <summary>
		/// Ignores null effects, which the Show helpers return after failure, and duplicates, so
		/// that disposal stops and destroys each effect only once.
		/// </summary>
		protected void AddTutorialEffectToList (Effect effect)
		{
			if (effect == null || this.TutoEffectList.Contains (effect))
			{
				return;
			}
			this.TutoEffectList.Add (effect);
		}

		/// <summary>
		/// Only deactivates the effect objects; stopping, unregistering and destroying them happen
		/// in DisposeBattleGameObj.
		/// </summary>
		protected void DisableAllTutorialEffects ()
		{
			var numberOfEffects = this.TutoEffectList.Count;
			for (int i = 0; i < numberOfEffects; i++)
			{
				this.TutoEffectList[i].gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Only stops the enemy AI's scripted actions.
		/// </summary>
		public override void FinishBattle ()
		{
			this._EnemyAI.StopEnemyAI ();
		}

		/// <summary>
		/// Undoes the tutorial setup: random draw is restored after InitializeDeck turned it off,
		/// and the skip button and every tracked effect are destroyed. Each effect is stopped and
		/// removed from the effect manager's list before its object is destroyed. The loaded asset
		/// group is released using the same path list that loaded it.
		/// </summary>
		public override void DisposeBattleGameObj ()
		{
			base.DisposeBattleGameObj();
			BattleMgrBase.isRandomDraw = true;
			UnityEngine.Object.Destroy (this.TutoSkipBtn.gameObject);
			for (var i = 0; i < this.TutoEffectList.Count; i++)
			{
				this.TutoEffectList[i].Stop();
				GameMgr.GetIns().GetEffectMgrIns().m_Effect.Remove(this.TutoEffectList[i]);
				UnityEngine.Object.Destroy(this.TutoEffectList[i].gameObject);
			}
			this.ResourceMgr.RemoveAssetGroup(this.TutorialDownloadPath);
			this.TutorialDownloadPath.Clear();
			this.TutoEffectList.Clear();
			this.TutoSkipBtn = null;
		}
		
		/// <summary>
		/// Creates the hidden skip button and its confirmation dialog. It then collects the asset
		/// paths for every non-TypeD popup image and its effects, and starts one asynchronous group
		/// load whose completion runs the callback.
		/// </summary>
		private void LoadTutorialResources (Action callback)
		{
            this.ResourceMgr = Cute.Toolbox.ResourcesManager;
			this.TutorialDownloadPath = new List<string>();
			this.TutorialPopupCount = 0;
			this.TutorialImageCount = 0;
			GameMgr.GetIns().GetPrefabMgrIns().Load("Prefab/UI/Tutorial/BtnSkipTutorial");
			this.TutoSkipBtn = NGUITools.AddChild(UIManager.GetInstance().getCamera().gameObject, GameMgr.GetIns().GetPrefabMgrIns().Get("Prefab/UI/Tutorial/BtnSkipTutorial")).GetComponent<UIButton>();
			this.TutoSkipBtn.GetComponent<UIAnchor>().uiCamera = GameMgr.GetIns().GetGameObjMgrIns().GetUIContainerCam();
			this.TutoSkipBtn.gameObject.SetActive(false);
			this.TutoSkipBtn.onClick.Clear();
            // The skip button disables touch while its dialog is open. Confirming stops the
            // tutorial and starts the game end sequence as a loss; cancel and both close routes
            // only restore touch.
            this.TutoSkipBtn.onClick.Add(new EventDelegate(() => 
            {
                this.BattlePlayer.PlayerBattleView.SetTouchable(false);
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
                SystemText systemText = Data.SystemText;
                DialogBase nDialog = UIManager.GetInstance().CreateDialogClose(false);
                nDialog.SetTitleLabel(systemText.Get("Tutorial_0008"));
                nDialog.SetText(systemText.Get("Tutorial_0009"), false);
                nDialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
                nDialog.SetButtonText(systemText.Get("Dia_Tutorial_001_Button"));
                EventDelegate subAction = new EventDelegate(() => 
                {
                    this.StopTutorial();
                    BattleMgrBase.GetIns().InitiateGameEndSequence(true);
                    this.BattlePlayer.PlayerBattleView.SetTouchable(true);
                });
                EventDelegate cancelAction = new EventDelegate(() => 
                {
                    this.BattlePlayer.PlayerBattleView.SetTouchable(true);
                });
                nDialog.SetButtonDelegate(subAction, cancelAction, cancelAction, cancelAction);
                nDialog.SetPanelDepth(2000);
            }));
			// Image numbers start at 1 and count only non-TypeD entries. For entries A, D, B in a
			// regular tutorial 2, the images are tutorial_how_to_battle_2_1 and
			// tutorial_how_to_battle_2_2, and the D entry gets no image.
			int tutorialPopupNumber = 1;
            for (int i = 0; i < Data.Master.TutorialDictionary [this.TutorialNumber].Count; i++)
			{
                TutorialData tutorialData = Data.Master.TutorialDictionary[this.TutorialNumber][i];
				if (tutorialData.popup_type != TutorialData.POPUP_TYPE.TutorialPopupTypeD)
				{
                    if (this.IsStoryTutorial)
                    {
                        // Story tutorials number their images from 1; for example, tutorial 5
                        // loads tutorial_how_to_class_2_n.
                        this.TutorialDownloadPath.Add(this.ResourceMgr.GetAssetTypePath(string.Format("tutorial_how_to_class_{0}_{1}", this.TutorialNumber - TutorialBattleMgrBase.REGULAR_TUTORIALS_COUNT, tutorialPopupNumber), Cute.ResourcesManager.AssetLoadPathType.StoryTutorial));
                        for (int j = 0; j < tutorialData.effect_path.Count; j++)
                        {
                            this.TutorialDownloadPath.Add(this.ResourceMgr.GetAssetTypePath(tutorialData.effect_path[j], Cute.ResourcesManager.AssetLoadPathType.StoryTutorial));
                        }
                    }
                    else
                    {
                        this.TutorialDownloadPath.Add(this.ResourceMgr.GetAssetTypePath(string.Format("tutorial_how_to_battle_{0}_{1}", this.TutorialNumber, tutorialPopupNumber), Cute.ResourcesManager.AssetLoadPathType.Tutorial));
                        for (int j = 0; j < tutorialData.effect_path.Count; j++)
                        {
                            this.TutorialDownloadPath.Add(this.ResourceMgr.GetAssetTypePath(tutorialData.effect_path[j], Cute.ResourcesManager.AssetLoadPathType.Tutorial));
                        }
                    }
					tutorialPopupNumber++;
				}
			}
			// Loads the tutorial effect definitions before the asset group, so effect types such
			// as the tap and drag guides are available once the callback runs.
			GameMgr.GetIns().GetEffectMgrIns().InitCommonEffect("Json/EffectTutorialData", true, false, false, null);
            this.ResourceMgr.StartCoroutine_LoadAssetGroupAsync(this.TutorialDownloadPath, () => callback(), true);
		}
		
		/// <summary>
		/// Used by a confirmed skip: it marks the tutorial as failed first, so any dialog close
		/// handlers and pending popup vfx see the failure, then hides the skip button, closes the
		/// dialog and stops the tracked effects.
		/// </summary>
		private void StopTutorial ()
		{
            this.wasTutorialMissionFailed = true;
			this.DisableSkipAndCloseCurrentDialog();
            for (int i = 0; i < this.TutoEffectList.Count; i++)
			{
				this.TutoEffectList [i].Stop ();
			}
		}

		protected void DisableSkipAndCloseCurrentDialog()
		{
			this.TutoSkipBtn.gameObject.SetActive(false);
			this.CloseCurrentDialog ();
		}

		/// <summary>
		/// CloseWithoutSelect on a tutorial dialog fires its onCloseWithoutSelect handler, which
		/// restores touch and completes a pending POPUP action.
		/// </summary>
		private void CloseCurrentDialog()
		{
			DialogBase currentDialog = UIManager.GetInstance ().NowOpenDialog;
			if (currentDialog != null)
			{
				currentDialog.CloseWithoutSelect ();
			}
		}

		/// <summary>
		/// Restricts card interaction to the current scripted action. Play, attack and evolve
		/// require the acting card to match targetCardID1, and being attacked requires a match with
		/// targetCardID2. Selecting is allowed only during SELECT_SELF or SELECT_ENEMY on
		/// targetCardID1. Details are blocked only while an OPEN_DETAIL action targets another
		/// card.
		/// </summary>
		public override void SetupCardEvent (BattleCardBase card)
		{
			base.SetupCardEvent (card);
			card.OnCheckCanPlay += () => this.IsCardSelectableDuringCurrentAction(card, TutorialAction.ActionType.PLAY);
			card.OnCheckCanAttack += () => this.IsCardSelectableDuringCurrentAction(card, TutorialAction.ActionType.ATTACK);
			card.OnCheckCanBeAttacked += () => this.IsCardTargetableDuringCurrentAction(card, TutorialAction.ActionType.ATTACK);
			card.OnCheckCanBeSelected += () =>
				currentAction != null && 
				(currentAction.actionType == TutorialAction.ActionType.SELECT_SELF ||
					currentAction.actionType == TutorialAction.ActionType.SELECT_ENEMY) && 
					currentAction.targetCardID1 == card.BaseParameter.BaseCardId;
			card.OnCheckCanShowDetail += () =>
				currentAction == null || 
					currentAction.actionType != TutorialAction.ActionType.OPEN_DETAIL || 
						currentAction.targetCardID1 == card.BaseParameter.BaseCardId;
			card.OnCheckCanEvolve += () => this.IsCardSelectableDuringCurrentAction (card, TutorialAction.ActionType.EVOLVE_OPEN_DIALOGUE);
		}

		/// <summary>
		/// Replaces the base immediate turn end rules with the tutorial rule; the base setup is
		/// passed as a delegate so that an override can choose to run it.
		/// </summary>
		protected override void SetupInstantEndTurnConditions ()
		{
			this.SetupTutorialInstantEndTurnConditions(() => base.SetupInstantEndTurnConditions());
		}
		
		/// <summary>
		/// The enemy follows the scripted per-turn actions from CreateEnemyActions instead of a
		/// normal AI.
		/// </summary>
		public override void SetupEnemyAI ()
		{
			this._EnemyAI = new EnemyAITutorial(this.CreateEnemyActions());
			this.BattleEnemy.EnableEnemyAI = true;
		}

		/// <summary>
		/// Returns false when no action is pending; otherwise true only for the current action's
		/// exact type.
		/// </summary>
		public virtual bool IsActionTypeExecutable(TutorialAction.ActionType actionTypeToCompare)
		{
            if (this.currentAction == null)
            {
                return false;
            }
			return actionTypeToCompare == this.currentAction.actionType;
		}

		public virtual bool IsCardSelectableDuringCurrentAction (BattleCardBase card, TutorialAction.ActionType actionType)
		{
			if (this.currentAction == null)
			{
				return false;
			}
			// Both the action type and the card's base ID must match; for example, a PLAY action
			// with targetCardID1 equal to a goblin's ID lets only goblins be played.
			return this.currentAction.actionType == actionType && this.currentAction.targetCardID1 == card.BaseParameter.BaseCardId;
		}

		protected virtual bool IsCardTargetableDuringCurrentAction (BattleCardBase card, TutorialAction.ActionType actionType)
		{
			if (this.currentAction == null)
			{
				return false;
			}
			return this.currentAction.actionType == actionType && this.currentAction.targetCardID2 == card.BaseParameter.BaseCardId;
		}

		protected void DisplayTutorialPopup (float timeBeforePopupIsDisplayed, Action onCloseAction = null)
		{
			VfxBase vfx = this.CreateTutorialPopupVfx(timeBeforePopupIsDisplayed, onCloseAction);
			VfxMgr.RegisterSequentialVfx(vfx);
		}

		/// <summary>
		/// Shortcut that shows the next popup after the default 0.5 second wait.
		/// </summary>
		protected VfxBase CreateTutorialPopupVfx ()
		{
			return this.CreateTutorialPopupVfx(0.5f);
		}

		/// <summary>
		/// Returns a wait followed by the dialog creation, for callers to place in a vfx sequence.
		/// The failure check runs when the dialog would appear, not when the vfx is built, so a
		/// skip or retire during the wait suppresses it.
		/// </summary>
		protected VfxBase CreateTutorialPopupVfx (float timeBeforePopupIsDisplayed, Action onCloseAction = null)
		{
			WaitVfx waitVfx = WaitVfx.Create(timeBeforePopupIsDisplayed);
            InstantVfx createTutorialDialogVfx = InstantVfx.Create(() =>
			{
				if (this.wasTutorialMissionFailed)
				{
					return;
				}
				this.CreateTutorialDialog(onCloseAction);
			});
			return SequentialVfxPlayer.Create(waitVfx, createTutorialDialogVfx);
		}

        protected void DisplayTutorialRewardsPopup(float timeBeforePopupIsDisplayed)
        {
            VfxBase vfx = this.CreateTutorialRewardsPopupVfx(timeBeforePopupIsDisplayed);
            VfxMgr.RegisterSequentialVfx(vfx);
        }

        /// <summary>
        /// Unlike the normal popup, this dialog is created even after failure. Closing it sends a
        /// LoadTask request, and only a successful response continues to OnRequestTutorialFinish.
        /// </summary>
        protected VfxBase CreateTutorialRewardsPopupVfx(float timeBeforePopupIsDisplayed)
        {
            WaitVfx waitVfx = WaitVfx.Create(timeBeforePopupIsDisplayed);
            InstantVfx createTutorialRewardDialogVfx = InstantVfx.Create(() =>
            {
                this.CreateTutorialDialog(() =>
                {
                    var task = new LoadTask();
                    task.SetParameter();
                    BattleCoroutine.GetInstance().StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, this.OnRequestTutorialFinish, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode));
                });
            });
            return SequentialVfxPlayer.Create(waitVfx, createTutorialRewardDialogVfx);
        }

		/// <summary>
		/// Subscribes to the result screen's reward check only when this action becomes current, so
		/// the closing popup appears after a win. Closing it ends the battle and returns to the
		/// Scenario view.
		/// </summary>
		protected void SetupStoryAfterWinPopupAction (TutorialAction tutorialAction)
		{
			tutorialAction.OnBecomeCurrentAction += () =>
			{
				this.m_BattleResultControl.OnRewardCheck += () =>
				{	
					this.CreateTutorialDialog(() =>
					{
                        GameMgr.GetIns().GetBattleCtrlIns().BattleEnd(UIManager.ViewScene.Scenario);
					});
				};
			};
		}
		
		/// <summary>
		/// Success path of the tutorial finish request: it rebuilds the first scene, shows loading
		/// and fades out, then ends the battle. After that it resets the area select choice to
		/// quest 0, chapter 0, AFTER, and switches to the Scenario view.
		/// </summary>
		private void OnRequestTutorialFinish (Cute.NetworkTask.ResultCode successcode)
		{
			ToolboxGame.SetUp.BuildFirstScene();
			UIManager.GetInstance().createInSceneLoading(false, false, true);	
            UIManager.GetInstance().CreatFadeClose(() =>
            {
                UIManager.GetInstance().StartCoroutine(GameMgr.GetIns().GetBattleCtrlIns().BattleEnd(() =>
                {
                        UIManager.GetInstance().DestroyView(UIManager.ViewScene.AreaSelect);
                        AreaSelectUI.SELECT_QUEST_ID = 0;
                        AreaSelectUI.SELECT_CHAPTER = 0;
                        AreaSelectUI.SELECT_QUEST_BEFORE_AFTER_INT = ( int )AreaSelectUI.SELECT_QUEST_BEFORE_AFTER.AFTER;
                        UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Scenario);
                }));
			});
		}

		/// <summary>
		/// Shows the next tutorial data entry as a modal dialog with touch disabled. OK, the other
		/// button routes and a close without selection all run the same handler, which restores
		/// touch, completes a pending POPUP action and then runs onCloseAction.
		/// </summary>
		protected DialogBase CreateTutorialDialog (Action onCloseAction)
		{	
			this.BattlePlayer.PlayerBattleView.SetTouchable (false);
			this.BattlePlayer.PlayerBattleView.HideDetailPanel ();
			SystemText SystemText = Data.SystemText;
			DialogBase nDialog = UIManager.GetInstance ().CreateDialogClose (false);
			nDialog.SetDepthAndSortingOrder (6, 1);
			nDialog.SetButtonLayout (DialogBase.ButtonLayout.OkBtn);
			nDialog.SetBackViewLayer (24);

            Action onCloseWindowAction = () =>
			{
				this.BattlePlayer.PlayerBattleView.SetTouchable (true);
				ExecuteTutorialAction (TutorialAction.ActionType.POPUP);
				onCloseAction.Call ();
			};
            
            EventDelegate okButtonAction = new EventDelegate(() =>
            {
                onCloseWindowAction();
            });
            nDialog.SetButtonDelegate(okButtonAction, okButtonAction, okButtonAction, null);
            nDialog.onCloseWithoutSelect += onCloseWindowAction;

			nDialog.WindowSprite.gameObject.tag = "BattleUI";
			// Entries are consumed strictly in order; each call shows the entry at
			// TutorialPopupCount and moves on by one, so the number of calls must follow the order
			// of the master data.
			TutorialData TutorialData = Data.Master.TutorialDictionary [this.TutorialNumber] [TutorialPopupCount];
			TutorialPopupCount++;
			nDialog.SetTitleLabel (TutorialData.popup_title);
			// The popup layout prefab is chosen by the popup type's enum name, and the labels and
			// texture it provides are filled in by the switch below.
			string TutorialPrefabPath = string.Format ("Prefab/UI/Tutorial/{0}", TutorialData.popup_type);
			GameMgr.GetIns().GetPrefabMgrIns().Load(TutorialPrefabPath);
			NguiObjs nguiObjs = NGUITools.AddChild (nDialog.gameObject, GameMgr.GetIns().GetPrefabMgrIns().Get(TutorialPrefabPath)).GetComponent<NguiObjs>();
			// Layer 24 matches the back view layer set above, so the added prefab draws with the
			// dialog.
			MotionUtils.SetLayerAll (nDialog.gameObject, 24); //子供全員変更
			Texture TextureAsset = null;
			if (TutorialData.popup_type != TutorialData.POPUP_TYPE.TutorialPopupTypeD)
			{
				nDialog.SetSize (DialogBase.Size.M);
				// Increments before building the name, so the first image popup uses image 1,
				// matching the numbering in LoadTutorialResources.
				TutorialImageCount++;
                string TextureAssetName;
                if (this.IsStoryTutorial)
                {
                    TextureAssetName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(string.Format("tutorial_how_to_class_{0}_{1}", this.TutorialNumber - TutorialBattleMgrBase.REGULAR_TUTORIALS_COUNT, this.TutorialImageCount), Cute.ResourcesManager.AssetLoadPathType.StoryTutorial, true);
                }
                else
                {
                    TextureAssetName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(string.Format("tutorial_how_to_battle_{0}_{1}", this.TutorialNumber, this.TutorialImageCount), Cute.ResourcesManager.AssetLoadPathType.Tutorial, true);
                }

				TextureAsset = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(TextureAssetName, true);
				int TutoEffectCount = 0;
				List<GameObject> EffectObjList = new List<GameObject>();
				for (int e = 0; e < TutorialData.effect_path.Count; e++)
				{
					// An empty effect path ends the list, and any later paths are ignored.
					if (string.IsNullOrEmpty(TutorialData.effect_path[e]))
					{
						break;
					}
					string TutorialEffectPath = string.Empty;
                    var assetLoadPathType = this.IsStoryTutorial ? Cute.ResourcesManager.AssetLoadPathType.StoryTutorial : Cute.ResourcesManager.AssetLoadPathType.Tutorial;
                    TutorialEffectPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(TutorialData.effect_path[e], assetLoadPathType, true);
					GameObject effectGameObject = NGUITools.AddChild (nguiObjs.textures [0].gameObject, 
                                                                      Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(TutorialEffectPath, true));
					// effect_position holds flat x,y pairs in effect order; effect 0 reads entries
					// 0 and 1, effect 1 reads entries 2 and 3, and so on. z is -1 so the effect
					// sits in front of the image.
					effectGameObject.transform.localPosition = new Vector3 (int.Parse (TutorialData.effect_position [TutoEffectCount++]), int.Parse (TutorialData.effect_position [TutoEffectCount++]), -1.0f);
					effectGameObject.SetActive(true);
					MotionUtils.SetLayerAll (effectGameObject, 24);
					Renderer[] EffectRenderOrder = effectGameObject.GetComponentsInChildren<Renderer>();
					for (int er = 0; er < EffectRenderOrder.Count(); er++)
					{
						// Puts particle renderers on the UI sorting layer so that they draw over
						// the dialog instead of behind it.
						EffectRenderOrder[er].sortingLayerName = "UI";
					}
					EffectObjList.Add (effectGameObject);
				}
				if (EffectObjList.Count > 0)
				{
					// The effects are activated again after the UI particle shader setup
					// completes.
					GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(EffectObjList, () =>
					{
						for (int e = 0; e < EffectObjList.Count; e++)
						{
							EffectObjList[e].SetActive(true);
						}
					});
				}
			}
			else
			{
				nDialog.SetSize (DialogBase.Size.S);
			}
			// Types A and C fill one label and the image, B fills three labels and the image, and
			// D is text only in the small dialog.
			switch (TutorialData.popup_type)
			{
			case TutorialData.POPUP_TYPE.TutorialPopupTypeA:
				nguiObjs.textures [0].mainTexture = TextureAsset;
				nguiObjs.labels [0].text = TutorialData.text1;
				break;
			case TutorialData.POPUP_TYPE.TutorialPopupTypeB:
				nguiObjs.textures [0].mainTexture = TextureAsset;
				nguiObjs.labels [0].text = TutorialData.text1;
				nguiObjs.labels [1].text = TutorialData.text2;
				nguiObjs.labels [2].text = TutorialData.text3;
				break;
			case TutorialData.POPUP_TYPE.TutorialPopupTypeC:
				nguiObjs.textures [0].mainTexture = TextureAsset;
				nguiObjs.labels [0].text = TutorialData.text1;
				break;
			case TutorialData.POPUP_TYPE.TutorialPopupTypeD:
				nguiObjs.labels [0].text = TutorialData.text1;
				break;
			}
			return nDialog;
		}
	
		/// <summary>
		/// Shows the praise effect at a battle world position. Its alpha and scale tweens are reset
		/// before playing, so a reused effect replays from the start.
		/// </summary>
		protected void DisplayNiceAnimation (Vector3 spawnPosition)
		{
			Vector3 uiSpawnPosition = this.ConvertBattleCameraToUICameraCoordinates(spawnPosition);
			GameObject gameObject = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_TUTORIAL_NICE_1, uiSpawnPosition, Quaternion.identity).GetGameObjIns();
			UILabel label = gameObject.GetComponentInChildren <UILabel> ();
			TweenAlpha niceAlphaTween = label.GetComponent<TweenAlpha>();
			TweenScale niceScaleTween = label.GetComponent<TweenScale>();
			label.text = Data.SystemText.Get ("Common_0148");
			niceAlphaTween.ResetToBeginning ();
			niceAlphaTween.PlayForward ();
			niceScaleTween.ResetToBeginning ();
			niceScaleTween.PlayForward ();
		}

		/// <summary>
		/// Maps a battle world position to the UI camera through viewport space; the viewport z
		/// (distance from the battle camera) is passed on as the distance from the UI camera.
		/// </summary>
		private Vector3 ConvertBattleCameraToUICameraCoordinates (Vector3 worldPosition)
		{
			Vector3 position = worldPosition;
			position = this.m_BattleCamera.m_Camera.WorldToViewportPoint (position);
			position = UIManager.GetInstance ().getCamera ().ViewportToWorldPoint (position);
			return position;
		}
	
		/// <summary>
		/// A WAIT action completes itself: when it becomes current it returns a vfx that executes
		/// WAIT, so the script advances once the queued vfx reach it.
		/// </summary>
		protected void SetUpWaitAction (TutorialAction TutorialAction)
		{
			TutorialAction.OnBecomeCurrentActionFunc += () => this.WaitActionVfx();
		}

		protected VfxBase WaitActionVfx()
		{
			return InstantVfx.Create(() => this.ExecuteTutorialAction(TutorialAction.ActionType.WAIT));
		}

		/// <summary>
		/// The drag arrow is shown while the action waits and after a cancelled drag, and hidden
		/// when the drag starts or succeeds. On success the praise appears over the second target
		/// if there is one, else over the first. setupHandCardEvents makes the release finger
		/// follow the first target instead of the second.
		/// </summary>
		protected void SetUpArrowAnimationEvents(TutorialAction tutorialAction, bool setupHandCardEvents = false, EffectMgr.EffectType arrowType = EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1)
		{
			tutorialAction.OnBecomeCurrentAction += () => this.ShowArrowAnimation(tutorialAction.targetCardObject1, tutorialAction.targetCardObject2, arrowType);
			tutorialAction.OnActionSuccess += () =>
			{
				this.HideArrowAnimation(tutorialAction.targetCardObject1, arrowType);
				GameObject targetCard1 = tutorialAction.targetCardObject1;
				GameObject targetCard2 = tutorialAction.targetCardObject2;
				Vector3 spawnPosition = (targetCard2 != null) ? targetCard2.transform.position : targetCard1.transform.position;
				this.DisplayNiceAnimation(spawnPosition);
			};
			tutorialAction.OnActionStart += () => this.HideArrowAnimation(tutorialAction.targetCardObject1, arrowType);
			tutorialAction.OnActionCancel += () => this.ShowArrowAnimation(tutorialAction.targetCardObject1, tutorialAction.targetCardObject2, arrowType);
			this.SetupFingerReleaseAnimationEvents(tutorialAction, setupHandCardEvents);
		}
	
		/// <summary>
		/// The finger is placed at the first target's screen position. With
		/// playAfterCurrentAnimationEnds it is queued behind the vfx already playing and shown only
		/// if the action is still current by then, since it may have completed meanwhile. On
		/// success every tap finger is stopped, not only this one.
		/// </summary>
		protected void SetupFingerAnimationEvents(TutorialAction tutorialAction, float rotationAroundZ = 0.0f, bool playAfterCurrentAnimationEnds = false)
		{
			Action becomeCurrentActionAction;
			if (playAfterCurrentAnimationEnds)
			{
				becomeCurrentActionAction = () =>
				{
					//Bring the player's attention to the arrow first
					//by displaying the finger animation AFTER the current animation.
					InstantVfx displayFingerAnimationAfterArrowDisplayVfx = InstantVfx.Create(() =>
					{
						if (tutorialAction == this.currentAction)
						{
							Vector3 spawnPosition = ConvertBattleCameraToUICameraCoordinates(tutorialAction.targetCardObject1.transform.position);
							this.ShowFingerAnimation(spawnPosition, rotationAroundZ);
						}
					});
					VfxMgr.RegisterSequentialVfx(displayFingerAnimationAfterArrowDisplayVfx);
				};
			}
			else
			{
				becomeCurrentActionAction = () =>
				{
					Vector3 spawnPosition = ConvertBattleCameraToUICameraCoordinates(tutorialAction.targetCardObject1.transform.position);
					this.ShowFingerAnimation(spawnPosition, rotationAroundZ);
				};
			}
			tutorialAction.OnBecomeCurrentAction += becomeCurrentActionAction;
			tutorialAction.OnActionSuccess += this.HideFingerAnimation;
		}

		/// <summary>
		/// Variant whose finger follows an object, re-read on each event. isFingerOverUI moves the
		/// finger onto the SystemUI layer; on success it goes back to the battle layer.
		/// </summary>
		protected void SetupFingerAnimationEvents(TutorialAction tutorialAction, Func<GameObject> getObjectToFollow, bool isFingerOverUI = false)
		{
			tutorialAction.OnBecomeCurrentAction += () =>
			{
				Effect finger = this.ShowFingerAnimation(getObjectToFollow());
				if (finger == null)
				{
					return;
				}
				int newFingerLayer = isFingerOverUI ? this.tapEffectUILayer : this.tapEffectBattleLayer;
				UIManager.GetInstance().SetLayerRecursive(finger.gameObject.transform, newFingerLayer);
			};
			tutorialAction.OnActionSuccess += () =>
			{
				Effect finger = this.HideFingerAnimation(getObjectToFollow());
				UIManager.GetInstance().SetLayerRecursive(finger.gameObject.transform, this.tapEffectBattleLayer);
			};
		}

        /// <summary>
        /// Shows the release finger while a drag is in progress and removes it on success or
        /// cancel; useTargetCard1 chooses which target object it follows.
        /// </summary>
        protected void SetupFingerReleaseAnimationEvents(TutorialAction tutorialAction, bool useTargetCard1)
        {
            Func<GameObject> getObjectToFollow;
            if (useTargetCard1)
            {
                getObjectToFollow = () => tutorialAction.targetCardObject1;
            }
            else
            {
                getObjectToFollow = () => tutorialAction.targetCardObject2;
            }
            tutorialAction.OnActionStart += () => this.ShowFingerReleaseAnimation(getObjectToFollow());
            tutorialAction.OnActionSuccess += () => this.HideFingerReleaseAnimation(getObjectToFollow());
            tutorialAction.OnActionCancel += () => this.HideFingerReleaseAnimation(getObjectToFollow());
        }

        /// <summary>
        /// Stops any arrow of the same type on the source first, so repeated cancels do not stack
        /// arrows. Nothing is started after the tutorial has failed.
        /// </summary>
        protected void ShowArrowAnimation(GameObject fromObject, GameObject toObject = null, EffectMgr.EffectType arrowtype = EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1)
		{
			if (this.wasTutorialMissionFailed)
			{
				return;
			}
			GameMgr.GetIns().GetEffectMgrIns().StopBuff(arrowtype, fromObject);
			Effect effect = GameMgr.GetIns().GetEffectMgrIns().StartBuffLookAt(arrowtype, fromObject, toObject);
			this.AddTutorialEffectToList(effect);
		}

		protected void HideArrowAnimation(GameObject targetObject, EffectMgr.EffectType arrowtype = EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1)
		{
			GameMgr.GetIns().GetEffectMgrIns().StopBuff(arrowtype, targetObject);
		}

		/// <summary>
		/// Places a tap finger at a fixed position, rotated about the z axis; nothing is shown
		/// after failure.
		/// </summary>
		protected void ShowFingerAnimation(Vector3 spawnPosition, float rotationAroundZ)
		{
			if (this.wasTutorialMissionFailed)
			{
				return;
			}
			Effect effect = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_TUTORIAL_TAP_1, spawnPosition, Quaternion.Euler(0.0f, 0.0f, rotationAroundZ));
			this.AddTutorialEffectToList(effect);
		}

		/// <summary>
		/// Attaches the tap finger to an object; returns null after failure so that callers can
		/// skip the layer change.
		/// </summary>
		protected Effect ShowFingerAnimation(GameObject objectToFollow)
		{
			if (this.wasTutorialMissionFailed)
			{
				return null;
			}
			Effect effect = GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.CMN_TUTORIAL_TAP_1, objectToFollow);
			this.AddTutorialEffectToList(effect);
			return effect;
		}

        /// <summary>
        /// Points the finger at the turn end button from the offset position, rotated 225 degrees.
        /// </summary>
        protected void ShowFingerAnimationOnTurnEndButton()
        {
            this.ShowFingerAnimation(this.BattlePlayer.PlayerBattleView.TurnEndButtonUI.GetBtnPosition() + this.tapEffectOffsetFromTurnEndButton, 225.0f);
        }

		/// <summary>
		/// Stops every active tap finger by type, unlike the overload that stops only the one
		/// attached to an object.
		/// </summary>
		protected void HideFingerAnimation()
		{
			GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_TUTORIAL_TAP_1);
		}

		protected Effect HideFingerAnimation(GameObject objectBeingFollowed)
		{
			return GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.CMN_TUTORIAL_TAP_1, objectBeingFollowed);
		}

		/// <summary>
		/// Shows the release finger at a fixed position; nothing is shown after failure.
		/// </summary>
		protected void ShowFingerReleaseAnimation(Vector3 spawnPosition)
		{
			if (this.wasTutorialMissionFailed)
			{
				return;
			}
			Effect effect = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_TUTORIAL_TAP_2, spawnPosition);
			this.AddTutorialEffectToList(effect);
		}

		protected void ShowFingerReleaseAnimation(GameObject objectToFollow)
		{
			if (this.wasTutorialMissionFailed)
			{
				return;
			}
			Effect effect = GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.CMN_TUTORIAL_TAP_2, objectToFollow);
			this.AddTutorialEffectToList(effect);
		}

		/// <summary>
		/// Stops every release finger by type, unlike the overload that stops only the one attached
		/// to an object.
		/// </summary>
		protected void HideFingerReleaseAnimation()
		{
			GameMgr.GetIns().GetEffectMgrIns().Stop (EffectMgr.EffectType.CMN_TUTORIAL_TAP_2);
		}

		protected void HideFingerReleaseAnimation(GameObject objectBeingFollowed)
		{
			GameMgr.GetIns().GetEffectMgrIns().StopBuff (EffectMgr.EffectType.CMN_TUTORIAL_TAP_2, objectBeingFollowed);
		}

		/// <summary>
		/// The skip button is disabled from the moment the spell selection becomes current until it
		/// succeeds.
		/// </summary>
		protected void SetupSpellSelectEvents(TutorialAction tutorialAction)
		{
			tutorialAction.OnBecomeCurrentAction += () => this.TutoSkipBtn.isEnabled = false;
			tutorialAction.OnActionSuccess += () => this.TutoSkipBtn.isEnabled = true;
			
			//Spell powers are selected without dragging cards.
			//Thus, let's keep the finger above the card so that it doesn't resize.
			this.SetupFingerAnimationEvents(tutorialAction);
		}
		
		/// <summary>
		/// Enqueues three actions in order on the same card: open its details, open the evolve
		/// dialog from the panel, then confirm. The skip button stays disabled for the whole chain.
		/// Touch is blocked after the details open, and the confirmation cannot be closed, until
		/// the evolution succeeds.
		/// </summary>
		protected void SetupEvolveFromDetailPanelEventChain(CustomQueue<TutorialAction> turnActions, int cardID)
		{
			//First part of chain: Open detail information
			TutorialAction openDetailTutorialAction = turnActions.Enqueue(new TutorialAction(TutorialAction.ActionType.OPEN_DETAIL, cardID));
			// Deferred so that the finger appears after the vfx already queued when this action
			// becomes current.
			this.SetupFingerAnimationEvents(openDetailTutorialAction, 0.0f, playAfterCurrentAnimationEnds: true);
			openDetailTutorialAction.OnBecomeCurrentAction += () =>
			{
				this.m_DetailMgr.m_DetailPanelControl.Hide ();
				this.TutoSkipBtn.isEnabled = false;
			};
			openDetailTutorialAction.OnActionSuccess += () =>
			{
				this.BattlePlayer.PlayerBattleView.SetTouchable (false);
				// Forces the evolve confirmation path on the detail panel; it is cleared once the
				// evolve dialog has opened.
				this.m_DetailMgr.m_DetailPanelControl.forceEvolutionConfirm = true;
			};
			
			//Second part of chain: Open evolution dialog
			TutorialAction evolveOpenDialogueTutorialAction = turnActions.Enqueue(new TutorialAction(TutorialAction.ActionType.EVOLVE_OPEN_DIALOGUE, cardID));
            this.SetupFingerAnimationEvents(evolveOpenDialogueTutorialAction, () => this.m_DetailMgr.m_DetailPanelControl.EvolveButton.gameObject, false);
			evolveOpenDialogueTutorialAction.OnActionSuccess += () =>
			{
				this.m_DetailMgr.m_DetailPanelControl._evolutionConfirmation.IsPossibleToClose = false;
				this.m_DetailMgr.m_DetailPanelControl.forceEvolutionConfirm = false;
			};
			
			//Final part of chain: Press evolve button from evolution dialog
			TutorialAction evolveResultTutorialAction = turnActions.Enqueue(new TutorialAction(TutorialAction.ActionType.EVOLVE, cardID));
			this.SetupFingerAnimationEvents(evolveResultTutorialAction, () => this.m_DetailMgr.m_DetailPanelControl._evolutionConfirmation.ConfirmationButton, true);
			evolveResultTutorialAction.OnActionSuccess += () =>
			{
				this.TutoSkipBtn.isEnabled = true;
				this.BattlePlayer.PlayerBattleView.SetTouchable(true);
				this.m_DetailMgr.m_DetailPanelControl._evolutionConfirmation.IsPossibleToClose = true;
			};
		}
		
		/// <summary>
		/// The arrow runs from the EP icon to the first target card; it hides while dragging and
		/// comes back on a cancel. The release finger follows the target card.
		/// </summary>
		protected void SetupEvolveDragArrowEvents (TutorialAction tutorialAction)
		{
			tutorialAction.OnBecomeCurrentAction += () => this.ShowArrowAnimation (this.BattlePlayer.BattleView.EpIcon, tutorialAction.targetCardObject1, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);
			tutorialAction.OnActionSuccess += () =>
			{
				this.HideArrowAnimation (this.BattlePlayer.BattleView.EpIcon, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);
				this.DisplayNiceAnimation (tutorialAction.targetCardObject1.transform.position);
			};
			tutorialAction.OnActionStart += () => this.HideArrowAnimation (this.BattlePlayer.BattleView.EpIcon, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);
			tutorialAction.OnActionCancel += () => this.ShowArrowAnimation (this.BattlePlayer.BattleView.EpIcon, tutorialAction.targetCardObject1, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);
			this.SetupFingerReleaseAnimationEvents(tutorialAction, true);
		}

		/// <summary>
		/// During a mulligan drag the release finger is placed one eighth of the way along the
		/// abandon zone's bottom edge, since NGUI corner 0 is bottom-left and corner 3 is
		/// bottom-right. For an 800-unit-wide zone that is 100 units in from the left.
		/// </summary>
		protected void SetupMulliganDragArrowEvents(TutorialAction tutorialAction)
		{
			tutorialAction.OnBecomeCurrentAction += () => this.ShowArrowAnimation(tutorialAction.targetCardObject1, null, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
			tutorialAction.OnActionSuccess += () =>
			{
				this.HideArrowAnimation(tutorialAction.targetCardObject1, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
				this.HideFingerReleaseAnimation();
				this.DisplayNiceAnimation(tutorialAction.targetCardObject1.transform.position);
			};
			tutorialAction.OnActionStart += () =>
			{
				this.HideArrowAnimation(tutorialAction.targetCardObject1, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
				UIWidget abandonZone = m_MulliganMgr.GetMulliganInfo().GetAbandonZonePlayer();
				Vector3 movementVector = (abandonZone.worldCorners[3] - abandonZone.worldCorners[0]) * 0.125f;
				this.ShowFingerReleaseAnimation(abandonZone.worldCorners[0] + movementVector);
			};
			tutorialAction.OnActionCancel += () =>
			{
				this.HideFingerReleaseAnimation();
				this.ShowArrowAnimation(tutorialAction.targetCardObject1, tutorialAction.targetCardObject2, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
			};
		}

		/// <summary>
		/// The finger is offset from the submit button before conversion to UI coordinates, and
		/// rotated 225 degrees.
		/// </summary>
		protected void SetupMulliganSubmitEvents(TutorialAction tutorialAction)
		{
            tutorialAction.OnBecomeCurrentAction += () =>
            {
                UIButton submitButton = this.m_MulliganMgr.GetMulliganInfo().SubmitBtn;
                Vector3 spawnPosition = this.ConvertBattleCameraToUICameraCoordinates(submitButton.transform.position + this.tapEffectOffsetFromMulliganSubmitButton);
                this.ShowFingerAnimation(spawnPosition, 225.0f);
            };
			tutorialAction.OnActionSuccess += this.HideFingerAnimation;
		}

		/// <summary>
		/// Events for other action types are ignored and return NullVfx. A match fires the success
		/// handlers first, then activates the next action and returns its become-current vfx.
		/// </summary>
		protected VfxBase ExecuteTutorialAction (TutorialAction.ActionType actionType)
		{
			if (this.currentAction != null && this.currentAction.actionType == actionType)
			{
				this.currentAction.OnActionSuccess.Call ();
				return this.GetNextTutorialAction ();
			}
			return NullVfx.GetInstance ();
		}
		
		/// <summary>
		/// Called at the start of each player turn, before the draw. It makes the next turn script
		/// current, activates its first action and forces the turn end button off until the script
		/// runs out. With no scripts left, currentTurnActions becomes null.
		/// </summary>
		public virtual void SetupNextTurnActions ()
		{
            if (this.playerActions.Any())
			{
                this.currentTurnActions = this.playerActions.Dequeue();
                this.GetNextTutorialAction();
                TurnEndButtonUI turnEndButtonUi = this.BattlePlayer.PlayerBattleView.TurnEndButtonUI;
                turnEndButtonUi._isButtonForcedOff = true;
                turnEndButtonUi.DisableButton();
			}
            else
            {
                this.currentTurnActions = null;
            }
		}

		/// <summary>
		/// Takes the next action of the current turn script; the caller must ensure
		/// currentTurnActions is set. When the script is exhausted, the turn end button is enabled
		/// with its pulse only if more turn scripts remain and the tutorial has not failed.
		/// </summary>
		protected virtual VfxBase GetNextTutorialAction ()
		{
			this.currentAction = this.currentTurnActions.GetNextAction ();
			if (this.currentAction != null)
			{
				this.currentAction.OnBecomeCurrentAction.Call ();
				return this.currentAction.OnBecomeCurrentActionFunc.GetAllFuncVfxResults ();
			}
            if (this.playerActions.Any() && !this.wasTutorialMissionFailed)
			{
                TurnEndButtonUI turnEndButtonUI = this.BattlePlayer.PlayerBattleView.TurnEndButtonUI;
                turnEndButtonUI._isButtonForcedOff = false;
                turnEndButtonUI.EnableButton();
                this.BattlePlayer.PlayerBattleView.UpdateTurnEndPulseEffect();
			}
			return NullVfx.GetInstance();
		}

		/// <summary>
		/// Connects player input to the current action: drag, lock-on and evolve drag events call
		/// start or cancel handlers, and completed operations call ExecuteTutorialAction with the
		/// matching type.
		/// </summary>
		protected virtual void SetupTutorialActionEvents ()
		{
			//Not only for current actions created
			this.BattlePlayer.OnTurnStartBeforeDraw += skillProcessor => 
			{
				this.SetupNextTurnActions ();
				return NullVfx.GetInstance();
			};
			
			//Only for current card actions created
			this.BattlePlayer.PlayerBattleView.OnStartMoveCard += () =>
			{
				if (this.currentAction != null)
				{
					if (this.currentAction.actionType == TutorialAction.ActionType.PLAY)
					{
						this.currentAction.OnActionStart.Call();
					}
				}
			};
			this.BattlePlayer.PlayerBattleView.OnCancelMoveCard += () =>
			{
				if (this.currentAction != null)
				{
					if (this.currentAction.actionType == TutorialAction.ActionType.PLAY)
					{
						this.currentAction.OnActionCancel.Call();
					}
				}
			};
			this.BattlePlayer.PlayerBattleView.OnLockOn += () =>
			{
				if (this.currentAction != null)
				{
					if (this.currentAction.actionType == TutorialAction.ActionType.ATTACK)
					{
						this.currentAction.OnActionStart.Call();
					}
				}
			};
			// Cancel fires only when the released lock-on target is the action's second target
			// object.
			this.BattlePlayer.PlayerBattleView.OnReleaseLockOn += () =>
			{
				if (this.currentAction != null)
				{
					if (this.currentAction.actionType == TutorialAction.ActionType.ATTACK && 
					    this.BattlePlayer.PlayerBattleView.m_CurrentTarget != null && 
					    this.BattlePlayer.PlayerBattleView.m_CurrentTarget.BattleCardView.GameObject == this.currentAction.targetCardObject2)
					{
						this.currentAction.OnActionCancel.Call();
					}
				}
			};
			this.TouchControl.OnEvolveDragStart += () =>
			{
				if (this.currentAction != null && this.currentAction.actionType == TutorialAction.ActionType.EVOLVE_DRAG)
				{
					this.currentAction.OnActionStart.Call();
				}
			};
			this.TouchControl.OnEvolveDragCancel += () =>
			{
				if (this.currentAction != null && this.currentAction.actionType == TutorialAction.ActionType.EVOLVE_DRAG)
				{
					this.currentAction.OnActionCancel.Call();
				}
			};
			this.TouchControl.OnEvolveDragSelect += () => this.ExecuteTutorialAction(TutorialAction.ActionType.EVOLVE_DRAG);
			
			//Only for current actions executed
			this.OperateMgr.OnPlayerAttack += (attackCard, targetCard) => this.ExecuteTutorialAction(TutorialAction.ActionType.ATTACK);
			this.OperateMgr.OnPlayerSetCard += () => this.ExecuteTutorialAction(TutorialAction.ActionType.PLAY);
			this.BattlePlayer.PlayerBattleView.OnOpenEvolveDialoguePanel += () =>
			{
				this.ExecuteTutorialAction(TutorialAction.ActionType.EVOLVE_OPEN_DIALOGUE);
			};
			this.OperateMgr.OnPlayerEvolve += () => this.ExecuteTutorialAction(TutorialAction.ActionType.EVOLVE);
			// Both selection types are tried, and only the one matching the current action
			// advances; the other returns NullVfx.
			this.OperateMgr.OnPlayerBattleCardSelect += () => ParallelVfxPlayer.Create(
                this.ExecuteTutorialAction(TutorialAction.ActionType.SELECT_SELF),
                this.ExecuteTutorialAction(TutorialAction.ActionType.SELECT_ENEMY));
			this.BattlePlayer.PlayerBattleView.OnOpenDetailPanel += () =>
			{
				this.ExecuteTutorialAction(TutorialAction.ActionType.OPEN_DETAIL);
			};
		}

		/// <summary>
		/// The turn may end immediately only when no scripted action is pending, which keeps the
		/// player's turn open until every step is done.
		/// </summary>
		protected virtual void SetupTutorialInstantEndTurnConditions (Action baseFunctionCall)
		{
			this.BattlePlayer.PlayerBattleView.OnCheckImmediateTurnEnd += () =>
			{
				return this.currentAction == null;
			};
		}

		/// <summary>
		/// Creates the initial hands at once and returns the display vfx to run in parallel. Player
		/// cards get the hand info display, and enemy cards only the card number label.
		/// </summary>
		public VfxBase SetupInitialHandVfx ()
		{
			List<int> PlayerHand = this.CreateInitialPlayerHand();
			List<int> EnemyHand = this.CreateInitialEnemyHand ();
            ParallelVfxPlayer parallelVfxPlayer = ParallelVfxPlayer.Create();
			foreach (int cardId in PlayerHand)
			{
                VfxWith<BattleCardBase> createCardResult = this.CreateInitialHandCard(cardId, this.BattlePlayer);
                parallelVfxPlayer.Register(createCardResult.Value.BattleCardView.ShowHandCardInfo());
                parallelVfxPlayer.Register(createCardResult.Vfx);
			}
			foreach (int cardId in EnemyHand)
			{
                VfxWith<BattleCardBase> createCardResult = this.CreateInitialHandCard(cardId, this.BattleEnemy);
                parallelVfxPlayer.Register(new ShowCardNumberLabelVfx(createCardResult.Value.BattleCardView, false));
                parallelVfxPlayer.Register(createCardResult.Vfx);
            }
			return parallelVfxPlayer;
		}

		/// <summary>
		/// Adds the card to the owner's hand list and attaches its view to the hand control and
		/// hand view, so it behaves like a drawn card.
		/// </summary>
		private VfxWith<BattleCardBase> CreateInitialHandCard (int cardID, BattlePlayerBase battlePlayerBase)
		{
			VfxWith<BattleCardBase> createCardResult = this.DynamicCreateCard(cardID, battlePlayerBase.IsPlayer);
            BattleCardBase battleCard = createCardResult.Value;
            BattleCardView battleCardView = createCardResult.Value.BattleCardView;
			battleCardView.GameObject.SetActive(true);
			battlePlayerBase.HandCardList.Add(battleCard);
			battlePlayerBase.BattleView.HandControl.AttachCardView(battleCardView);
			battlePlayerBase.BattleView.HandView.AddCardToView(battleCardView, 0.01f);
            return createCardResult;
		}

		/// <summary>
		/// The defaults give empty hands and empty action scripts; subclasses override them to
		/// script the battle.
		/// </summary>
		protected virtual List<int> CreateInitialPlayerHand ()
		{
            return new List<int>();
		}

		protected virtual List<int>  CreateInitialEnemyHand ()
		{
            return new List<int>();
		}

        protected virtual Queue<TutorialSingleTurnActions> CreatePlayerActions()
        {
            return new Queue<TutorialSingleTurnActions>();
        }

        protected virtual Queue<TutorialSingleTurnActions> CreateEnemyActions()
        {
            return new Queue<TutorialSingleTurnActions>();
        }
		
		/// <summary>
		/// Turns random draw off, as DisposeBattleGameObj turns it back on. Each side's deck and
		/// character ID are set before that side's Load call, and the player side loads first.
		/// </summary>
		protected virtual void InitializeDeck ()
		{
			DataMgr DataMgrIns = GameMgr.GetIns().GetDataMgrIns();
			BattleMgrBase.isRandomDraw = false;
            List<int> playerCardIDList = this.CreatePlayerDeck();
            DataMgrIns.SetCurrentDeckData(playerCardIDList);
			DataMgrIns.SetPlayerCharaId(this.PlayerCharaID);
			DataMgrIns.Load();

            List<int> enemyCardIDList = this.CreateEnemyDeck();
            DataMgrIns.SetCurrentEnemyDeckData(enemyCardIDList);
            DataMgrIns.SetEnemyCharaId(this.EnemyCharaID);
            DataMgrIns.LoadEnemy();
		}
	}
}
