// Stands for the newer base of network battles (standard, 2Pick, watch, replay): received operations, the finish status, and the disconnect and time-out checkers.
using System.Collections.Generic;
using Wizard;
using Wizard.Battle.Player.ClassCharacter;
using Wizard.Battle.Recovery;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
using Wizard.BattleMgr;

public abstract class NetworkBattleManagerBase : BattleMgrBase
{
	protected TaskManager.BattleFinishStatus _battleFinishStatus = TaskManager.BattleFinishStatus.NotFinish;
	protected NetworkBattleData networkBattleData;
	protected NetworkBattleReceiver networkReceiver;
	protected NetworkBattleSetupCardEvent networkBattleSetupCardEvent;
	protected TurnEndTimeController turnEndTimeController;
	protected readonly List<RegisterActionBase> registerCardList = new List<RegisterActionBase>();
	protected readonly List<RegisteUnapproved> registerUnapprovedList = new List<RegisteUnapproved>();

	public OperateReceive OperateReceive { get; protected set; }
	public NetworkBattleSender NetworkSender { get; protected set; }
	public OpponentDisconnectToDispChecker opponentDisconnectToDispChecker { get; private set; }
	public DisconnectToDispChecker disconnectToDispChecker { get; private set; }
	public DisconnectToLoseChecker disconnectToLoseChecker { get; private set; }
	public NotTurnEndToLoseChecker notTurnEndToLoseChecker { get; private set; }
	public NotMulliganEndToJudgeChecker notMulliganEndToJudgeChecker { get; private set; }

	// Set when the opponent retired before any other result was known.
	public bool IsRetireWin { get; set; }

	// Set once the opening hand was sent within the mulligan time.
	public bool IsSendFirstCard { get; set; }

	protected NetworkBattleManagerBase(IBattleMgrContentsCreator contentsCreator) : base(contentsCreator)
	{
		opponentDisconnectToDispChecker = new OpponentDisconnectToDispChecker();
		disconnectToDispChecker = new DisconnectToDispChecker();
		disconnectToLoseChecker = new DisconnectToLoseChecker();
		disconnectToLoseChecker.OnDisconnectLose += DisconnectLose;
		notTurnEndToLoseChecker = new NotTurnEndToLoseChecker();
		notTurnEndToLoseChecker.OnNotTurnEndLose += () => FinishBattleSend("NotTurnEnd", false);
		notMulliganEndToJudgeChecker = new NotMulliganEndToJudgeChecker();
		notMulliganEndToJudgeChecker.OnNotMulliganEndJudge += () => FinishBattleSend("NotMulliganEnd", IsSendFirstCard);
	}

	// A received turn start of the local player or of the opponent is played in order.
	public void NetworkControlTurnStart()
	{
		VfxMgr.RegisterSequentialVfx(ControlTurnStart());
	}

	public void NetworkControlTurnStartOpponent()
	{
		VfxMgr.RegisterSequentialVfx(ControlTurnStartOpponent());
	}

	public NetworkBattleReceiver GetNetworkBattleReceiver()
	{
		return networkReceiver;
	}

	public BattleControl GetBattleControl()
	{
		return GameMgr.GetIns().GetBattleCtrlIns();
	}

	public int GetbattleFinishStatus()
	{
		return (int)_battleFinishStatus;
	}

	// The agent reports whether the socket is open; watchers and replays override it.
	protected virtual bool isNetworkOepn()
	{
		return ToolboxGame.RealTimeNetworkBattle != null && ToolboxGame.RealTimeNetworkBattle.isOpen();
	}

	// Received operations are carried out only while the connection is open and the battle is not decided.
	protected virtual bool IsOperateReceiveCheck()
	{
		return isNetworkOepn() && _battleFinishStatus == TaskManager.BattleFinishStatus.NotFinish;
	}

	protected override int GetFirstAttack(int FirstAttack)
	{
		return FirstAttack;
	}

	protected override int CreateBackgroundId()
	{
		int recoveryBackgroundId = _contentsCreator.RecoveryManager.BackGroundId;
		if (recoveryBackgroundId >= 0)
		{
			return recoveryBackgroundId;
		}
		return (ToolboxGame.RealTimeNetworkBattle != null) ? ToolboxGame.RealTimeNetworkBattle.GetFieldId() : base.CreateBackgroundId();
	}

	public override void StartOpening(int FirstAttack)
	{
		base.StartOpening(FirstAttack);
		notMulliganEndToJudgeChecker.StartChecker();
		if (m_BtlUIContainer != null)
		{
			var turnEndButtonObj = m_BtlUIContainer.transform.FindChild("TurnEndBtn");
			TurnEndButtonUI turnEndButton = (turnEndButtonObj != null) ? turnEndButtonObj.GetComponent<TurnEndButtonUI>() : null;
			turnEndTimeController = new TurnEndTimeController(BattlePlayer, OperateMgr, turnEndButton);
		}
	}

	protected override void SetupEvent()
	{
		base.SetupEvent();
		BattlePlayer.OnSendTurnEnd += () =>
		{
			if (turnEndTimeController != null)
			{
				turnEndTimeController.EndCountDown();
			}
			SendTurnEnd();
		};
		BattlePlayer.OnPlayerActive += () =>
		{
			if (turnEndTimeController != null)
			{
				turnEndTimeController.StartCountDown();
			}
		};
		BattlePlayer.OnPlayerActive += () => notTurnEndToLoseChecker.StartChecker();
		BattlePlayer.OnShortageDeck += () =>
		{
			_battleFinishStatus = TaskManager.BattleFinishStatus.ShortageDeck_Lose;
			return DeadClass(true);
		};
		BattleEnemy.OnShortageDeck += () =>
		{
			_battleFinishStatus = TaskManager.BattleFinishStatus.ShortageDeck_Win;
			return DeadClass(false);
		};
	}

	// The opponent's turns are played by the other client, so its turn ends only when that arrives.
	protected override void SetupInstantEndTurnConditions()
	{
	}

	public override void SetupCardEvent(BattleCardBase card)
	{
		base.SetupCardEvent(card);
		if (networkBattleSetupCardEvent != null)
		{
			networkBattleSetupCardEvent.SetupCardEvent(card, registerCardList, registerUnapprovedList);
		}
	}

	public override void SetupPlayerClassEvent()
	{
		ClassBattleCardBase playerClass = BattlePlayer.Class as ClassBattleCardBase;
		if (playerClass != null)
		{
			playerClass.OnDamageDestroy += () => _battleFinishStatus = TaskManager.BattleFinishStatus.Life_Lose;
		}
		base.SetupPlayerClassEvent();
	}

	public override void SetupOpponentClassEvent()
	{
		ClassBattleCardBase enemyClass = BattleEnemy.Class as ClassBattleCardBase;
		if (enemyClass != null)
		{
			enemyClass.OnDamageDestroy += () => _battleFinishStatus = TaskManager.BattleFinishStatus.Life_Win;
		}
		base.SetupOpponentClassEvent();
	}

	// Shows or hides the disconnect checkers' messages once the main phase runs.
	public void SetupPlayerDisconnectToDispCheckerEvents()
	{
		opponentDisconnectToDispChecker.StartChecker();
		disconnectToDispChecker.StartChecker();
		disconnectToLoseChecker.StartChecker();
	}

	// Sends the local turn end; with queued moves they go first and the end follows on the ack.
	protected virtual void SendTurnEnd()
	{
		if (NetworkSender == null)
		{
			return;
		}
		if (NetworkSender.IsExistSendObj())
		{
			NetworkSender.SendTurnEndAction();
			ToolboxGame.RealTimeNetworkBattle.OnAck += AckEmitTurnEnd;
		}
		else
		{
			NetworkSender.SendTurnEnd();
		}
	}

	private void AckEmitTurnEnd()
	{
		ToolboxGame.RealTimeNetworkBattle.OnAck -= AckEmitTurnEnd;
		NetworkSender.SendTurnEnd();
	}

	// Answer of the server to the turn-end actions: the moves sent are cleared, then the turn end goes out.
	protected virtual void AckEmitTurnEndAction(Dictionary<string, object> objs)
	{
		ClearRegisterCardList();
		if (NetworkSender != null)
		{
			NetworkSender.SendTurnEnd();
		}
	}

	// A received message is stored, carried out while received operations are allowed (isPlayer: the watched owner's), then released.
	public void ConductReceiveData(NetworkBattleReceiver.ReceiveData receiveData, bool isPlayer)
	{
		networkBattleData.SetReceiveData(receiveData);
		networkBattleData.BeforeSettingReceiveData(isPlayer);
		if (IsOperateReceiveCheck())
		{
			VfxMgr.RegisterSequentialVfx(OperateReceive.StartOperate(isPlayer));
		}
		networkBattleData.AfterSettingReceiveData();
	}

	public void ClearRegisterCardList()
	{
		registerCardList.Clear();
		registerUnapprovedList.Clear();
	}

	public override void PlayRetire()
	{
		if (_battleFinishStatus == TaskManager.BattleFinishStatus.NotFinish && NetworkSender != null)
		{
			NetworkSender.SendRetire();
		}
	}

	public virtual void ReceiveRetire(bool isWin)
	{
		_battleFinishStatus = isWin ? TaskManager.BattleFinishStatus.Retire_Win : TaskManager.BattleFinishStatus.Retire_Lose;
		IsRetireWin = isWin;
		FinishBattleEffect(isWin ? BATTLE_RESULT_TYPE.WIN : BATTLE_RESULT_TYPE.LOSE, true);
	}

	// A card's special victory; the finish status has no special value, so it counts as a life result.
	public virtual void ReceiveSpecialWin(bool isWin)
	{
		_battleFinishStatus = isWin ? TaskManager.BattleFinishStatus.Life_Win : TaskManager.BattleFinishStatus.Life_Lose;
		FinishBattleEffect(isWin ? BATTLE_RESULT_TYPE.WIN : BATTLE_RESULT_TYPE.LOSE, false);
	}

	// Ends the battle from a received result: the loser's leader falls (with the poof sound for retire-like ends), then the result shows.
	public void FinishBattleEffect(BATTLE_RESULT_TYPE battleResult, bool isPoofSE)
	{
		if (battleResult == BATTLE_RESULT_TYPE.CONSISTENCY)
		{
			m_BattleResultControl.SetBattleFinishDraw();
			m_BattleResultControl.resultMsgReportBtnFlag = true;
			VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() => InitiateGameEndSequence(true)));
			return;
		}
		bool isVictory = battleResult == BATTLE_RESULT_TYPE.WIN;
		if (isPoofSE)
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
		}
		VfxMgr.RegisterSequentialVfx(DeadClass(!isVictory, GetFinishTypeByStatus(), true));
		VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() => InitiateGameEndSequence(isVictory)));
	}

	// The battle is over locally: the result is reported and the end sequence follows.
	public virtual void FinishBattleSend(string log, bool isWin = true)
	{
		TaskManager.GetInstance().AccumulateTraceLog("FinishBattleSend " + log);
		if (_battleFinishStatus == TaskManager.BattleFinishStatus.NotFinish)
		{
			_battleFinishStatus = isWin ? TaskManager.BattleFinishStatus.Disconnecte_Win : TaskManager.BattleFinishStatus.Disconnecte_Lose;
		}
		BattleFinishToStopIntervalChecker();
		if (ToolboxGame.RealTimeNetworkBattle != null)
		{
			ToolboxGame.RealTimeNetworkBattle.SetFinishStatus(_battleFinishStatus);
		}
		bool isVictory = isWin;
		VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() => InitiateGameEndSequence(isVictory)));
	}

	public FINISH_TYPE GetFinishTypeByStatus()
	{
		switch (_battleFinishStatus)
		{
		case TaskManager.BattleFinishStatus.Retire_Win:
		case TaskManager.BattleFinishStatus.Retire_Lose:
			return FINISH_TYPE.RETIRE;
		case TaskManager.BattleFinishStatus.Disconnecte_Win:
		case TaskManager.BattleFinishStatus.Disconnecte_Lose:
			return FINISH_TYPE.DISCONNECT;
		default:
			return FINISH_TYPE.NORMAL;
		}
	}

	public override VfxBase JudgeBattleResult()
	{
		if (_battleFinishStatus != TaskManager.BattleFinishStatus.NotFinish && ToolboxGame.RealTimeNetworkBattle != null && BattlePlayer.IsSelfTurn)
		{
			ToolboxGame.RealTimeNetworkBattle.SetFinishStatus(_battleFinishStatus);
		}
		return base.JudgeBattleResult();
	}

	// The opponent's leader shows (or hides) the "opponent disconnected" message.
	protected void DispOpponentDisconnect(bool flag)
	{
		ShowClassMessage(BattleEnemy, flag, "Battle_0445");
	}

	// The player's own leader shows (or hides) the "you are disconnected" message; operations stop meanwhile.
	protected void StartDisconnect(bool flag)
	{
		BattlePlayer.PlayerBattleView.SetTouchable(!flag);
		if (MenuButtonObject != null)
		{
			MenuButtonObject.SetActive(!flag);
		}
		ShowClassMessage(BattlePlayer, flag, "Battle_0446");
	}

	private void ShowClassMessage(BattlePlayerBase player, bool show, string textKey)
	{
		var classView = (player.Class != null) ? player.Class.BattleCardView as IClassBattleCardView : null;
		if (classView == null)
		{
			return;
		}
		IClassCharacter classChara = classView.ClassCharacter;
		VfxBase messageVfx = show ? classChara.ShowVoiceMessage(Data.SystemText.Get(textKey)) : classChara.HideVoiceMessage();
		ImmediateVfxMgr.GetInstance().Register(messageVfx);
	}

	private void DisconnectLose()
	{
		m_BattleResultControl.SetSpecialResultTypeText(Data.SystemText.Get("Battle_0417"), Data.SystemText.Get("Battle_0421"));
		_battleFinishStatus = TaskManager.BattleFinishStatus.Disconnecte_Lose;
		FinishBattleSend("DisconnectLose", false);
	}

	public void BattleFinishToStopIntervalChecker()
	{
		opponentDisconnectToDispChecker.StopChecker();
		disconnectToDispChecker.StopChecker();
		disconnectToLoseChecker.StopChecker();
		notTurnEndToLoseChecker.StopChecker();
		notMulliganEndToJudgeChecker.StopChecker();
	}

	public virtual void RecoveryRecordSkillTarget(IEnumerable<BattleCardBase> targetCards)
	{
		_contentsCreator.RecoveryRecordManager.RecordSkillTarget(targetCards);
	}

	public override void DisposeBattleGameObj()
	{
		BattleFinishToStopIntervalChecker();
		base.DisposeBattleGameObj();
		ToolboxGame.DestroyNetworkAgent();
		GameMgr.GetIns().m_isNetworkBattle = false;
		GameMgr.GetIns().IsWatchBattle = false;
	}
}
