// Stands for the battle manager shared by every battle mode: scene objects, both players, the phase flow, effects, the shared random and the end of the battle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard;
using Wizard.Battle;
using Wizard.Battle.Mulligan;
using Wizard.Battle.Phase;
using Wizard.Battle.Player.Emotion;
using Wizard.Battle.Recovery;
using Wizard.Battle.Resource;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
using Wizard.BattleMgr;

public abstract class BattleMgrBase
{
	public enum STATE_TYPE
	{
		LOADING,
		OPENING,
		MULLIGAN,
		MAIN,
		RESULT
	}

	public enum FINISH_TYPE
	{
		NORMAL,
		RETIRE,
		DISCONNECT,
		SPECIAL
	}

	// How far the local player is kept from playing units (debug and tutorial restrictions).
	public enum PLAYER_CANNOTPLAYUNIT
	{
		NONE,
		ALL
	}

	// The 3D deck stack of one side: one holder object per card left in the deck.
	public class CardParameterListInfo
	{
		public List<GameObject> HolderCards = new List<GameObject>();
	}

	// Plays an effect that is only built when the sequence reaches it.
	private class LazyVfx : VfxBase
	{
		private readonly Func<VfxBase> _factory;
		private VfxBase _vfx;

		public LazyVfx(Func<VfxBase> factory)
		{
			_factory = factory;
		}

		public override bool IsEnd { get { return _vfx != null && _vfx.IsEnd; } }

		public override void Play()
		{
			_vfx = _factory() ?? NullVfx.GetInstance();
			_vfx.Play();
		}

		public override void Update(float dt, List<IEffectVfx> effectVfxList)
		{
			if (_vfx != null && !_vfx.IsEnd)
			{
				_vfx.Update(dt, effectVfxList);
			}
		}
	}

	public const int DEFAULT_MAX_DECK_COUNT = 40;
	public const int DEFAULT_CLASS_LIFE = 20;

	private static BattleMgrBase s_instance;

	public static bool isRandomDraw = true;

	// Raised while OperationForecast simulates an operation, so real effects and records are skipped.
	public static bool IsForecast;

	protected readonly IBattleMgrContentsCreator _contentsCreator;

	public System.Random m_stableRandom;
	private readonly int _randomSeed;

	private IPhase _currentPhase;
	private STATE_TYPE _state = STATE_TYPE.LOADING;
	private bool _isBattleEnd;
	private bool _isDisposed;
	private bool _isOpeningStarted;

	public GameObject m_BtlContainer;
	public GameObject m_BtlUIContainer;
	public GameObject m_Battle3DContainer;
	public GameObject m_CutInContainer;
	public GameObject m_CardHolder;
	public GameObject m_ECardHolder;
	public GameObject m_AlertDialogue;
	public UILabel m_AlertDialogueLabel;
	public GameObject MenuButtonObject;
	public GameObject _attackArrowHead;

	public BattleCamera m_BattleCamera;
	public BackGroundBase m_BackGround;
	public SBattleLoad m_SBattleLoad;
	public BattleResultNewControl m_BattleResultControl;
	public BattleStartControl m_BattleStartControl;
	public PanelMgr m_PanelMgr;
	public ArrowControl m_ArrowControl;
	public SideLogControl m_PSideLogControl;
	public SideLogControl m_ESideLogControl;
	public DetailMgr m_DetailMgr;
	public IMulliganMgr m_MulliganMgr;

	protected IEnemyAI _EnemyAI;

	public bool m_FirstFlg;
	public bool isSkillEvol;
	public bool isDebugEnemySummon;
	public int DamageCount;
	public PLAYER_CANNOTPLAYUNIT isPCannotPlayUnit = PLAYER_CANNOTPLAYUNIT.NONE;

	// 0 = lost or not finished, 1 = won; reported to the story finish API.
	public int isQuestSuccessful;

	public event Action<bool> OnStartOpening;
	public event Action OnWin;
	public event Func<VfxBase> OnSubmitMulligan;

	public BattlePlayer BattlePlayer { get; private set; }
	public BattleEnemy BattleEnemy { get; private set; }
	public VfxMgr VfxMgr { get; private set; }
	public OperateMgr OperateMgr { get; private set; }
	public IBattleResourceMgr BattleResourceMgr { get; private set; }
	public IPhaseCreator PhaseCreator { get; private set; }
	public SkillProcessor SkillProcessor { get; private set; }
	public OldTouchControl TouchControl { get; protected set; }
	public int TurnCount { get; protected set; }

	public IEnemyAI m_EnemyAI
	{
		get { return _EnemyAI; }
		set { _EnemyAI = value; }
	}

	public BattleCamera Camera { get { return m_BattleCamera; } }

	public BackGroundBase BackGround { get { return m_BackGround; } }

	public virtual bool IsStopOperate { get { return false; } }

	public virtual bool IsBattleEnd { get { return _isBattleEnd; } }

	public virtual int MaxDeckCount { get { return DEFAULT_MAX_DECK_COUNT; } }

	protected virtual bool IsStoryTutorial { get { return false; } }

	public static bool isTutorial { get { return s_instance is Wizard.Battle.Tutorial.TutorialBattleMgrBase && !s_instance.IsStoryTutorial; } }

	public static BattleMgrBase GetIns()
	{
		return s_instance;
	}

	protected BattleMgrBase(IBattleMgrContentsCreator contentsCreator)
	{
		s_instance = this;
		_contentsCreator = contentsCreator;
		_randomSeed = contentsCreator.RandomSeed;
		m_stableRandom = new System.Random(_randomSeed);
		BattleResourceMgr = contentsCreator.CreateResourceMgr();
		VfxMgr = contentsCreator.CreateVfxMgr();
		SkillProcessor = new SkillProcessor();
		FindSceneObjects();
		CreateBattleField();
		BattlePlayer = new BattlePlayer(this);
		BattleEnemy = new BattleEnemy(this);
		BattlePlayer.Setup(BattleEnemy);
		BattleEnemy.Setup(BattlePlayer);
		OperateMgr = new OperateMgr(this);
		TouchControl = new OldTouchControl(this, m_BattleCamera, m_BackGround);
		OperateMgr.SetTouchControl(TouchControl);
		m_MulliganMgr = new NullMulliganMgr();
		PhaseCreator = contentsCreator.CreatePhaseCreator(this);
		_currentPhase = PhaseCreator.CreateFirstPhase();
		VfxMgr.RegisterSequentialVfx(_currentPhase.Setup());
		BattleCoroutine.GetInstance().StartCoroutine(UpdateLoop());
	}

	// Drives the effects, the current phase and the touch control once a frame while this manager is current.
	private IEnumerator UpdateLoop()
	{
		while (!_isDisposed && s_instance == this)
		{
			Update(Time.deltaTime);
			yield return null;
		}
	}

	public void Update(float dt)
	{
		VfxMgr.Update(dt);
		if (_currentPhase != null)
		{
			VfxWith<IPhase> result = _currentPhase.Update(dt);
			if (result != null)
			{
				if (result.Vfx != null)
				{
					VfxMgr.RegisterSequentialVfx(result.Vfx);
				}
				if (result.Value != null && result.Value != _currentPhase)
				{
					VfxMgr.RegisterSequentialVfx(ChangePhase(result.Value));
				}
			}
		}
	}

	private void FindSceneObjects()
	{
		// The open battle view's container; a view being closed (a battle started again from its result) is not taken.
		UIBase battleView = UIManager.GetInstance().GetUIBase(UIManager.ViewScene.Battle);
		Transform viewContainer = battleView != null ? battleView.transform.FindChild("BattleContainer") : null;
		m_BtlContainer = viewContainer != null ? viewContainer.gameObject : new GameObject("BattleContainer");
		m_Battle3DContainer = FindOrCreateChild(m_BtlContainer, "Battle3DContainer");
		m_BtlUIContainer = FindOrCreateChild(m_BtlContainer, "BattleUIContainer");
		m_CutInContainer = FindOrCreateChild(m_BtlContainer, "CutInContainer");
		m_CardHolder = FindOrCreateChild(m_Battle3DContainer, "CardHolder");
		m_ECardHolder = FindOrCreateChild(m_Battle3DContainer, "ECardHolder");
		GameObject cameraObj = FindOrCreateChild(m_Battle3DContainer, "Camera");
		if (cameraObj.GetComponent<UnityEngine.Camera>() == null)
		{
			cameraObj.AddComponent<UnityEngine.Camera>();
		}
		m_BattleCamera = cameraObj.GetComponent<BattleCamera>() ?? cameraObj.AddComponent<BattleCamera>();
		Transform menu = m_BtlUIContainer.transform.FindChild("MenuBtn");
		MenuButtonObject = (menu != null) ? menu.gameObject : FindOrCreateChild(m_BtlUIContainer, "MenuBtn");
		m_BattleStartControl = m_BtlUIContainer.GetComponentInChildren<BattleStartControl>();
		m_BattleResultControl = m_BtlUIContainer.GetComponentInChildren<BattleResultNewControl>();
		m_PanelMgr = m_BtlUIContainer.GetComponentInChildren<PanelMgr>();
		m_ArrowControl = m_Battle3DContainer.GetComponentInChildren<ArrowControl>();
		SideLogControl[] sideLogs = m_BtlUIContainer.GetComponentsInChildren<SideLogControl>();
		m_PSideLogControl = sideLogs.FirstOrDefault(s => s.IsPlayer) ?? FindOrCreateChild(m_BtlUIContainer, "SideLogP").AddComponent<SideLogControl>();
		m_ESideLogControl = sideLogs.FirstOrDefault(s => !s.IsPlayer) ?? FindOrCreateChild(m_BtlUIContainer, "SideLogE").AddComponent<SideLogControl>();
		m_PSideLogControl.IsPlayer = true;
		m_DetailMgr = new DetailMgr(FindOrCreateChild(m_BtlUIContainer, "DetailPanel"));
		m_AlertDialogue = FindOrCreateChild(m_BtlUIContainer, "AlertDialogue");
		m_AlertDialogueLabel = m_AlertDialogue.GetComponentInChildren<UILabel>();
		m_AlertDialogue.SetActive(false);
		_attackArrowHead = FindOrCreateChild(m_Battle3DContainer, "ArrowHead");
		m_SBattleLoad = UnityEngine.Object.FindObjectOfType<SBattleLoad>();
	}

	private static GameObject FindOrCreateChild(GameObject parent, string name)
	{
		Transform child = parent.transform.FindChild(name);
		if (child != null)
		{
			return child.gameObject;
		}
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent.transform;
		return obj;
	}

	public GameObject GetBattle3DContainerChild(string name)
	{
		return FindOrCreateChild(m_Battle3DContainer, name);
	}

	// Sets each side's view on its status panel (the prefabs the battle view loaded) and the battle's containers.
	public void SetupBattleView()
	{
		// A manager made before the battle view opened (the tutorial's, the story's, a recovered battle's) made its own
		// containers: its camera (with the view camera's lens) and field move into the view's, and it takes the view's.
		GameObject view = GameObject.Find("Battle/BattleContainer");
		if (view != null && view != m_BtlContainer)
		{
			Transform view3D = FindOrCreateChild(view, "Battle3DContainer").transform;
			foreach (string name in new[] { "Camera", "Field" })
			{
				Transform old = view3D.FindChild(name);
				if (old != null)
				{
					if (name == "Camera")
					{
						m_BattleCamera.TakeLens(old.GetComponent<BattleCamera>());
					}
					UnityEngine.Object.DestroyImmediate(old.gameObject);
				}
				m_Battle3DContainer.transform.FindChild(name).SetParent(view3D, false);
			}
			UnityEngine.Object.DestroyImmediate(m_BtlContainer);
			FindSceneObjects();
		}
		BattlePlayer.BattleView.Setup(GameMgr.GetIns().GetPrefabMgrIns().CreateIns("Prefab/UI/StatusPanelP"), m_BtlUIContainer, m_BtlContainer, m_Battle3DContainer);
		BattleEnemy.BattleView.Setup(GameMgr.GetIns().GetPrefabMgrIns().CreateIns("Prefab/UI/StatusPanelE"), m_BtlUIContainer, m_BtlContainer, m_Battle3DContainer);
	}

	// Builds the field (background) once; its kind comes from CreateBackgroundId.
	public BackGroundBase CreateBattleField()
	{
		if (m_BackGround != null)
		{
			return m_BackGround;
		}
		int fieldId = CreateBackgroundId();
		GameObject fieldObj = FindOrCreateChild(m_Battle3DContainer, "Field");
		switch (fieldId)
		{
		case 2: m_BackGround = fieldObj.AddComponent<CastleField>(); break;
		case 3: m_BackGround = fieldObj.AddComponent<VolcanoField>(); break;
		case 4: m_BackGround = fieldObj.AddComponent<RoyalPalaceField>(); break;
		case 5: m_BackGround = fieldObj.AddComponent<TempleField>(); break;
		case 7: m_BackGround = fieldObj.AddComponent<LaboratoryField>(); break;
		case 8: m_BackGround = fieldObj.AddComponent<GateField>(); break;
		default: m_BackGround = fieldObj.AddComponent<ArenaField>(); break;
		}
		return m_BackGround;
	}

	// The field a single battle is fought on: the simple stage when the player chose it, else one picked by the shared random.
	protected virtual int CreateBackgroundId()
	{
		int recoveryBackgroundId = _contentsCreator.RecoveryManager.BackGroundId;
		if (recoveryBackgroundId >= 0)
		{
			return recoveryBackgroundId;
		}
		if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SIMPLE_STAGE))
		{
			return 9;
		}
		// not by the shared random: a resumed battle takes the recorded field and then deals as the first run did
		int[] fields = { 1, 2, 3, 4, 5, 7, 8 };
		return fields[UnityEngine.Random.Range(0, fields.Length)];
	}

	public void ChangeCameraFieldOfView(float aspectRatio)
	{
		if (m_BattleCamera == null || m_BattleCamera.m_Camera == null)
		{
			return;
		}
		m_BattleCamera.m_Camera.fieldOfView = (aspectRatio > 1.7f) ? Global.WideFieldOfView : Global.NormalFieldOfView;
	}

	//---------------------------------------------------------------- randomness

	public int StableRandom(int max)
	{
		return (max <= 0) ? 0 : m_stableRandom.Next(max);
	}

	public double StableRandomDouble()
	{
		return m_stableRandom.NextDouble();
	}

	//---------------------------------------------------------------- players

	public BattlePlayerBase GetBattlePlayer(bool isPlayer)
	{
		return isPlayer ? (BattlePlayerBase)BattlePlayer : BattleEnemy;
	}

	public BattlePlayerPair GetBattlePlayerPair(bool isPlayer)
	{
		return new BattlePlayerPair(GetBattlePlayer(isPlayer), GetBattlePlayer(!isPlayer));
	}

	public BattlePlayerReadOnlyInfoPair GetBattlePlayerInfoPair(bool isPlayer)
	{
		return new BattlePlayerReadOnlyInfoPair(GetBattlePlayer(isPlayer), GetBattlePlayer(!isPlayer));
	}

	public CardParameterListInfo GetCardParameterListInfo(bool isPlayer)
	{
		var info = new CardParameterListInfo();
		GameObject holder = isPlayer ? m_CardHolder : m_ECardHolder;
		for (int i = 0; i < holder.transform.childCount; i++)
		{
			info.HolderCards.Add(holder.transform.GetChild(i).gameObject);
		}
		return info;
	}

	public bool CanEvolve(BattleCardBase card)
	{
		BattlePlayerBase owner = GetBattlePlayer(card.IsPlayer);
		return !IsBattleEnd && owner.IsSelfTurn && owner.CanEvolution(card, false);
	}

	// Lights the evolution-point marks of the fields in play once a unit lands (the local side's view).
	public void SetDiscEpEffectOnField()
	{
		VfxMgr.RegisterImmediateVfx(BattlePlayer.UpdateEpVfx());
		VfxMgr.RegisterImmediateVfx(BattleEnemy.UpdateEpVfx());
	}

	//---------------------------------------------------------------- cards

	// Creates a card for one side during the battle; placeStatus tells network subclasses where it appears.
	public virtual VfxWith<BattleCardBase> DynamicCreateCard(int cardId, bool isPlayer, RealTimeNetworkBattleAgent.NetworkCardPlaceState placeStatus = RealTimeNetworkBattleAgent.NetworkCardPlaceState.None, int addIndex = -1, bool needAddBaseList = true)
	{
		BattlePlayerBase owner = GetBattlePlayer(isPlayer);
		BattleCardBase card = CardCreatorBase.CreateCard(cardId, (addIndex < 0) ? NextFreeIndex(owner) : addIndex, isPlayer, owner, owner.Opponent, isPlayer ? NullInnerOptionsBuilder.GetInstance() : CreateEnemyInnerOptionsBuilder());
		SetupCardEvent(card);
		return new VfxWith<BattleCardBase>(card.BattleCardView != null ? (VfxBase)new LoadDrawCardsResourcesVfx(new List<BattleCardBase> { card }) : NullVfx.GetInstance(), card);
	}

	// Cards made during the battle get indices after the deck's (1..MaxDeckCount) and after every card the side has.
	private int NextFreeIndex(BattlePlayerBase owner)
	{
		int next = owner.AllCards.Any() ? owner.AllCards.Max(c => c.Index) + 1 : 1;
		return Math.Max(next, MaxDeckCount + 1);
	}

	// Replaces a card with the card it turns into, at the same place (hand or field).
	public virtual VfxWith<BattleCardBase> MetamorphoseCard(int metamorphoseId, bool isPlayer, int index)
	{
		BattlePlayerBase owner = GetBattlePlayer(isPlayer);
		BattleCardBase original = owner.AllCards.FirstOrDefault(c => c.Index == index);
		VfxWith<BattleCardBase> created = DynamicCreateCard(metamorphoseId, isPlayer, RealTimeNetworkBattleAgent.NetworkCardPlaceState.None, NextFreeIndex(owner));
		if (original != null)
		{
			if (owner.HandCardList.Contains(original))
			{
				owner.ReplaceInHand(original, created.Value);
			}
			else if (owner.ClassAndInPlayCardList.Contains(original))
			{
				owner.ReplaceInPlay(original, created.Value);
			}
		}
		return created;
	}

	public virtual IInnerOptionsBuilder CreateEnemyInnerOptionsBuilder()
	{
		return new EnemyAIInnerOptionsBuilder();
	}

	//---------------------------------------------------------------- events

	protected virtual void SetupEvent()
	{
		SetupBattlePlayersEvent();
		SetUpOperateEvent(OperateMgr);
		SetupActionProcessorEvent(BattlePlayer.ActionProcessor, true);
		SetupActionProcessorEvent(BattleEnemy.ActionProcessor, false);
		SetupInstantEndTurnConditions();
		BattleEnemy.OnPlayerActive += () =>
		{
			if (_EnemyAI != null && BattleEnemy.EnableEnemyAI)
			{
				_EnemyAI.ExecuteEnemyAI(true);
			}
		};
		SetupPlayerClassEvent();
		SetupOpponentClassEvent();
	}

	// Each kind of battle joins its own handover of the turn: the single and tutorial battles on a turn end, a network
	// battle from the received messages (a resumed one's replayed turn ends through NetworkBattleMgr.SetupRecovery).
	public virtual void SetupBattlePlayersEvent()
	{
	}

	public virtual void SetupCardEvent(BattleCardBase card)
	{
		card.OnCheckCanPlay += () => !IsBattleEnd && !IsStopOperate;
	}

	// A fallen leader stops the player's touch until JudgeBattleResult plays the end of the battle.
	public virtual void SetupPlayerClassEvent()
	{
		ClassBattleCardBase playerClass = BattlePlayer.Class as ClassBattleCardBase;
		if (playerClass != null)
		{
			playerClass.OnDamageDestroy += () => BattlePlayer.PlayerBattleView.SetTouchable(false);
		}
	}

	public virtual void SetupOpponentClassEvent()
	{
		ClassBattleCardBase enemyClass = BattleEnemy.Class as ClassBattleCardBase;
		if (enemyClass != null)
		{
			enemyClass.OnDamageDestroy += () => BattlePlayer.PlayerBattleView.SetTouchable(false);
		}
	}

	// Hooks the action processor of one side (called by whoever creates it); after an evolution the side's evolution points are redrawn.
	public virtual void SetupActionProcessorEvent(ActionProcessor processor, bool isPlayer)
	{
		processor.OnAfterEvolution += () => GetBattlePlayer(isPlayer).UpdateEpVfx();
	}

	// Once the player ends the turn, the playable marks on the hand go off.
	public virtual void SetUpOperateEvent(OperateMgr operateMgr)
	{
		operateMgr.OnTurnEnd += () => BattlePlayer.UpdateHandCardsPlayability(true);
	}

	// The enemy's turn ends on its own without an AI (immediately after its start); the AI's turn starts from SetupEvent.
	protected virtual void SetupInstantEndTurnConditions()
	{
		BattleEnemy.OnPlayerActive += () =>
		{
			if (!(_EnemyAI != null && BattleEnemy.EnableEnemyAI) && !(this is NetworkBattleMgr) && !(this is NetworkBattleManagerBase))
			{
				VfxMgr.RegisterSequentialVfx(EnemyTurnEnd());
			}
		};
	}

	public virtual void SetupEnemyAI()
	{
		// A network opponent plays its own turns; single battles create the AI in their override.
	}

	// Recording starts; a battle resumed from a recovery file records again from its start (its phase creator replays the
	// recorded operations once the mulligan is submitted, and they are recorded as they replay).
	protected virtual void FirstRecoverySetting()
	{
		StartRecoveryRecording();
	}

	public void StartRecoveryRecording()
	{
		_contentsCreator.RecoveryRecordManager.SetupRecording(this, GameMgr.GetIns().GetDataMgrIns().m_BattleType, _randomSeed, (m_BackGround != null) ? m_BackGround.FieldId : 0);
	}

	//---------------------------------------------------------------- flow

	public STATE_TYPE GetState()
	{
		return _state;
	}

	// Plays the current phase's teardown, then builds and sets up the next one when the effects get there.
	public VfxBase ChangePhase(IPhase next)
	{
		var seq = SequentialVfxPlayer.Create();
		if (_currentPhase != null)
		{
			_currentPhase.Pause();
			seq.Register(_currentPhase.Teardown());
		}
		_currentPhase = next;
		if (next is IResultPhase)
		{
			_state = STATE_TYPE.RESULT;
		}
		seq.Register(new LazyVfx(() => _currentPhase == next ? next.Setup() : NullVfx.GetInstance()));
		return seq;
	}

	// Called by SBattleLoad once the resources are loaded; the first attacker then is decided.
	public void OnLoadEnd(int firstAttack)
	{
		if (_isOpeningStarted)
		{
			return;
		}
		_isOpeningStarted = true;
		StartOpening(firstAttack);
	}

	// Builds one side's leader and deck from what DataMgr holds for this battle (the decks tutorials and modes stored there).
	private void SetupPlayerCards(BattlePlayerBase player, bool isFirst)
	{
		DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
		bool isPlayer = player.IsPlayer;
		IList<int> deckIds = (isPlayer ? dataMgr.GetCurrentDeckData() : dataMgr.GetCurrentEnemyDeckData()) ?? new List<int>();
		int classId = isPlayer ? dataMgr.GetClassId() : dataMgr.GetEnemyClassId();
		BattleCardBase classCard = CreateClassCard(classId, isPlayer, player);
		if (player.Emotion == null)
		{
			ClassBattleCardViewBase classView = classCard.BattleCardView as ClassBattleCardViewBase;
			player.SetEmotion(new EmotionBase(isPlayer ? dataMgr.GetSkinId() : dataMgr.GetEnemySkinId(), classView != null ? classView.ClassCharacter : null));
		}
		var deck = new List<BattleCardBase>();
		for (int i = 0; i < deckIds.Count && i < MaxDeckCount; i++)
		{
			deck.Add(player.CreateCard(deckIds[i], i + 1));
		}
		player.SetupBattle(classCard, deck, isFirst);
	}

	// The decks are shuffled in seat order (the first side's deck first), so both clients of a network battle give an index the same card.
	private void ShuffleDecks(bool playerFirst)
	{
		if (isRandomDraw)
		{
			GetBattlePlayer(playerFirst).ShuffleDeck(m_stableRandom);
			GetBattlePlayer(!playerFirst).ShuffleDeck(m_stableRandom);
		}
	}

	// The leader card (index 0) of one side, with its object in the 3D field.
	private ClassBattleCardBase CreateClassCard(int classId, bool isPlayer, BattlePlayerBase player)
	{
		GameObject classObj = new ClassCardCreator(null).LoadRootObject();
		classObj.name = isPlayer ? "ClassP" : "ClassE";
		classObj.transform.parent = m_Battle3DContainer.transform;
		var buildInfo = new ClassBattleCardBase.ClassBuildInfo(classId, DEFAULT_CLASS_LIFE, isPlayer, player, player.Opponent, BattleResourceMgr, classObj, m_BattleCamera, m_BackGround);
		return new ClassBattleCardBase(buildInfo);
	}

	// 0 = the player goes first, 1 = second; single battles toss a coin with the shared random.
	protected virtual int GetFirstAttack(int FirstAttack)
	{
		return (FirstAttack == 0 || FirstAttack == 1) ? FirstAttack : StableRandom(2);
	}

	public virtual void StartOpening(int FirstAttack)
	{
		int first = GetFirstAttack(FirstAttack);
		m_FirstFlg = first == 0;
		_state = STATE_TYPE.OPENING;
		SetupPlayerCards(BattlePlayer, m_FirstFlg);
		SetupPlayerCards(BattleEnemy, !m_FirstFlg);
		ShuffleDecks(m_FirstFlg);
		FirstRecoverySetting();
		SetupEvent();
		SetBattleMenuBtnVisibility();
		if (OnStartOpening != null)
		{
			OnStartOpening(m_FirstFlg);
		}
		if (!isTutorial)
		{
			VfxMgr.RegisterSequentialVfx(ChangePhase(PhaseCreator.CreateOpeningPhase()));
		}
	}

	// Puts a scripted battle (tutorials, story) into a set state: who starts, leaders' life, play points, evolution points and waits, the turn count.
	// The hand-size and turn-number pairs and drawFirst are kept by the scripts only: each side draws at each turn start, the scripts' decks in their order.
	public void SetupInitialGameState(bool playerFirst, bool skipOpening, int playerLife, int enemyLife, int playerMaxLife = 20, int enemyMaxLife = 20, int playerEvolve = -1, int enemyEvolve = -1, int playerEvolveWait = -1, int enemyEvolveWait = -1, int playerPp = 0, int enemyPp = 0, int playerTurn = 0, int enemyTurn = 0, int turnCount = 0, bool drawFirst = true)
	{
		m_FirstFlg = playerFirst;
		if (BattlePlayer.Class == null)
		{
			SetupPlayerCards(BattlePlayer, playerFirst);
			SetupPlayerCards(BattleEnemy, !playerFirst);
			ShuffleDecks(playerFirst);
			FirstRecoverySetting();
			SetupEvent();
			if (OnStartOpening != null)
			{
				OnStartOpening(playerFirst);
			}
		}
		TurnCount = turnCount;
		ApplyInitialState(BattlePlayer, playerLife, playerMaxLife, playerPp, playerEvolve, playerEvolveWait);
		ApplyInitialState(BattleEnemy, enemyLife, enemyMaxLife, enemyPp, enemyEvolve, enemyEvolveWait);
		if (skipOpening)
		{
			VfxMgr.RegisterSequentialVfx(ChangePhase(PhaseCreator.CreateMainPhase()));
		}
	}

	private void ApplyInitialState(BattlePlayerBase player, int life, int maxLife, int pp, int evolve, int evolveWait)
	{
		ClassBattleCardBase classCard = player.Class as ClassBattleCardBase;
		if (classCard != null)
		{
			classCard.SetLife(life, maxLife);
		}
		VfxMgr.RegisterImmediateVfx(player.SetPpTotal(pp, true));
		// A side given no evolution points or wait (-1) keeps the standard ones of its turn order.
		if (evolve >= 0)
		{
			player.EvolCount = evolve;
		}
		if (evolveWait >= 0)
		{
			player.EvolveWaitTurnCount = evolveWait;
		}
		VfxMgr.RegisterImmediateVfx(player.UpdateEpVfx());
	}

	// The opening and mulligan are done: the first side starts its turn.
	public virtual VfxBase StartBattle()
	{
		_state = STATE_TYPE.MAIN;
		if (_EnemyAI != null)
		{
			_EnemyAI.InitOnGame(BattleEnemy, BattlePlayer);
		}
		var seq = SequentialVfxPlayer.Create();
		seq.Register(ChangePhase(PhaseCreator.CreateMainPhase()));
		seq.Register(new LazyVfx(() => m_FirstFlg ? ControlTurnStart() : ControlTurnStartOpponent()));
		return seq;
	}

	public bool IsMulliganSubmitted { get; private set; }

	public void MulliganSubmit()
	{
		if (IsMulliganSubmitted)
		{
			return;
		}
		IsMulliganSubmitted = true;
		VfxMgr.RegisterSequentialVfx(m_MulliganMgr.Submit(this));
		if (OnSubmitMulligan != null)
		{
			VfxMgr.RegisterSequentialVfx(OnSubmitMulligan.GetAllFuncVfxResults());
		}
	}

	public VfxBase ControlTurnStart()
	{
		if (IsBattleEnd)
		{
			return NullVfx.GetInstance();
		}
		TurnCount++;
		DamageCount = 0;
		var seq = SequentialVfxPlayer.Create();
		seq.Register(BattlePlayer.TurnStart(SkillProcessor));
		seq.Register(new LazyVfx(() => SkillProcessor.Process(GetBattlePlayerPair(true))));
		seq.Register(new LazyVfx(() => IsBattleEnd ? NullVfx.GetInstance() : JudgeBattleResult()));
		// The turn-end button, hidden by a turn ended during a target choice or an evolve, shows for the turn (as a recovered turn start shows it).
		seq.Register(InstantVfx.Create(() => BattlePlayer.PlayerBattleView.TurnEndButtonUI.ShowBtn(BattlePlayer.PlayerBattleView.CanPlayerEndTurnImmediately)));
		return seq;
	}

	public VfxBase ControlTurnStartOpponent()
	{
		if (IsBattleEnd)
		{
			return NullVfx.GetInstance();
		}
		DamageCount = 0;
		var seq = SequentialVfxPlayer.Create();
		seq.Register(BattleEnemy.TurnStart(SkillProcessor));
		seq.Register(new LazyVfx(() => SkillProcessor.Process(GetBattlePlayerPair(false))));
		seq.Register(new LazyVfx(() => IsBattleEnd ? NullVfx.GetInstance() : JudgeBattleResult()));
		return seq;
	}

	// Ends the local player's turn and hands over to the opponent.
	public VfxBase PlayerTurnEnd()
	{
		return TurnEndOf(BattlePlayer);
	}

	// Ends the opponent's turn (AI or no AI) and hands over to the player.
	public VfxBase EnemyTurnEnd()
	{
		return TurnEndOf(BattleEnemy);
	}

	private VfxBase TurnEndOf(BattlePlayerBase player)
	{
		if (IsBattleEnd || !player.IsSelfTurn)
		{
			return NullVfx.GetInstance();
		}
		var seq = SequentialVfxPlayer.Create();
		seq.Register(player.TurnEnd(SkillProcessor));
		seq.Register(new LazyVfx(() => SkillProcessor.Process(GetBattlePlayerPair(player.IsPlayer))));
		seq.Register(new LazyVfx(() => IsBattleEnd ? NullVfx.GetInstance() : JudgeBattleResult()));
		seq.Register(new LazyVfx(() => IsBattleEnd ? NullVfx.GetInstance() : player.TurnEndFinish()));
		return seq;
	}

	// Checks both leaders after an action; a leader at 0 life ends the battle.
	public virtual VfxBase JudgeBattleResult()
	{
		bool playerDead = IsClassDead(BattlePlayer);
		bool enemyDead = IsClassDead(BattleEnemy);
		if (!playerDead && !enemyDead)
		{
			return NullVfx.GetInstance();
		}
		return DeadClass(playerDead);
	}

	private static bool IsClassDead(BattlePlayerBase player)
	{
		return player.Class != null && player.Class.Life <= 0;
	}

	// The leader of one side is beaten: its destroy effect plays, then the battle ends for the other side.
	public VfxBase DeadClass(bool playerIsDamageTarget, FINISH_TYPE finishType = FINISH_TYPE.NORMAL, bool immediateCemeteryMove = false)
	{
		if (IsBattleEnd)
		{
			return NullVfx.GetInstance();
		}
		_isBattleEnd = true;
		BattlePlayerBase loser = GetBattlePlayer(playerIsDamageTarget);
		var seq = SequentialVfxPlayer.Create();
		BattleCardView classView = (loser.Class != null) ? loser.Class.BattleCardView : null;
		if (classView != null)
		{
			DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
			int classId = playerIsDamageTarget ? dataMgr.GetClassId() : dataMgr.GetEnemyClassId();
			seq.Register(new DestroyClassVfx(classView, loser, BattleResourceMgr, classId, finishType == FINISH_TYPE.RETIRE));
		}
		if (immediateCemeteryMove && loser.Class != null)
		{
			seq.Register(loser.CardToCemetery(loser.Class));
		}
		seq.Register(InstantVfx.Create(() => InitiateGameEndSequence(!playerIsDamageTarget)));
		return seq;
	}

	// Ends the battle and moves to the result phase; isVictory is true when the local player won.
	public void InitiateGameEndSequence(bool isVictory)
	{
		if (_state == STATE_TYPE.RESULT)
		{
			return;
		}
		_isBattleEnd = true;
		isQuestSuccessful = isVictory ? 1 : 0;
		FinishBattle();
		if (isVictory && OnWin != null)
		{
			OnWin();
		}
		VfxMgr.RegisterSequentialVfx(ChangePhase(PhaseCreator.CreateResultPhase(isVictory)));
	}

	// Stops the computer opponent once the battle is decided.
	public virtual void FinishBattle()
	{
		var ai = _EnemyAI as Wizard.EnemyAI;
		if (ai != null)
		{
			ai.StopEnemyAI();
		}
		if (BattleEnemy != null)
		{
			BattleEnemy.EnableEnemyAI = false;
		}
	}

	// A card's "win the battle" skill: the winner's opponent leader falls and the battle ends for the winner.
	public virtual VfxBase PlaySpecialWin(BattlePlayerBase winner)
	{
		return DeadClass(!winner.IsPlayer, FINISH_TYPE.SPECIAL, true);
	}

	// The player gives up: the opponent wins.
	public virtual void PlayRetire()
	{
		if (IsBattleEnd)
		{
			return;
		}
		_isBattleEnd = true;
		InitiateGameEndSequence(false);
	}

	public virtual void SetBattleMenuBtnVisibility()
	{
		if (MenuButtonObject != null)
		{
			MenuButtonObject.SetActive(true);
		}
	}

	// Destroys the battle's scene objects and effects; the manager no longer runs afterwards.
	public virtual void DisposeBattleGameObj()
	{
		_isDisposed = true;
		FinishBattle();
		VfxMgr.Dispose();
		if (m_PSideLogControl != null)
		{
			m_PSideLogControl.RemoveAllLog();
		}
		if (m_ESideLogControl != null)
		{
			m_ESideLogControl.RemoveAllLog();
		}
		if (m_Battle3DContainer != null)
		{
			UnityEngine.Object.Destroy(m_Battle3DContainer);
		}
		if (m_CutInContainer != null)
		{
			UnityEngine.Object.Destroy(m_CutInContainer);
		}
		m_BackGround = null;
		IsForecast = false;
		// the manager stays the last one, as a destroyed scene object stays referenced (the 2Pick view reads its evolution
		// counts for the run's finish report); its load object is gone with the view
		m_SBattleLoad = null;
	}

	public bool IsDisposed { get { return _isDisposed; } }
}
