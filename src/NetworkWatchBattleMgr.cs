/*
 * Watch-only network battle. The constructor replaces touch control, battle data, receiver,
 * setup-card event and operation receiver with watch versions, so the client only mirrors incoming
 * actions. Sending turn-end, recovery and the menu hooks are overridden as no-ops, and the
 * turn-end button is forced off at opening. Results arrive through ReceiveRetire and
 * ReceiveSpecialWin, which set _battleFinishStatus and play effects. FinishBattleSend runs once
 * per battle, filling in a disconnect status when none is set, and queues the end sequence on
 * VfxMgr.
 */
using System.Collections;
using System.Collections.Generic;
using Wizard;
using Wizard.Battle.View;
using UnityEngine;
using Wizard.BattleMgr;
using Wizard.Battle.View.Vfx;
using Wizard.SuddenDeath;

/// <summary>
/// Network battle master class. (watch only)
/// </summary>
public class NetworkWatchBattleMgr : NetworkBattleManagerBase
{
    /// <summary>
    /// Set by the first FinishBattleSend call so that later calls do nothing; protected because the
    /// replay subclass relies on the same guard.
    /// </summary>
    protected bool isResultDone = false;

    public NetworkWatchBattleMgr(IBattleMgrContentsCreator contentsCreator)
            : base(contentsCreator)
    {
        // The watch touch control has to be registered with OperateMgr to replace the base one.
        this.TouchControl = new WatchTouchControl(this, m_BattleCamera, m_BackGround);
        this.OperateMgr.SetTouchControl(this.TouchControl);

        networkBattleData = new NetworkWatchBattleData(this);
        networkReceiver = new NetworkWatchBattleReceiver(this);
        networkBattleSetupCardEvent = new NetworkWatchBattleSetupCardEvent(this, networkBattleData);

        // 操作を受け取る
        this.OperateReceive = new OperateWatchReceive(
            this,
            new List<RegisterActionBase>(),
            this.OperateMgr,
            networkBattleData
        );

        // Shows or clears the disconnect display for the opponent and for the local connection
        // when each checker fires.
        opponentDisconnectToDispChecker.OnDisp += () => DispOpponentDisconnect(true);
        opponentDisconnectToDispChecker.OnErase += () => DispOpponentDisconnect(false);
        disconnectToDispChecker.OnDisp += () => StartDisconnect(true);
        disconnectToDispChecker.OnErase += () => StartDisconnect(false);

        // クライアント側が追い付いているのに勝敗フィニッシュが来ない問題の ごまかし暫定非好手
        BattleFinishToStopIntervalChecker();
    }

    /// <summary>
    /// No-op, so the base first-recovery steps never run for a watcher.
    /// </summary>
    protected override void FirstRecoverySetting()
    {
    }

    /// <summary>
    /// No-op: skill targets are not recorded during recovery while watching.
    /// </summary>
    public override void RecoveryRecordSkillTarget(IEnumerable<BattleCardBase> targetCards)
    {
    }

    protected override int CreateBackgroundId()
    {
        // The field background comes from the id in the network user info.
        return GameMgr.GetIns().GetNetworkUserInfoData().GetFieldId();
    }

    /// <summary>
    /// バトルメニューをアクティブにする/しない切り替え
    /// ウォッチじゃないと呼んでいいってことは、観戦モードだったら無視する
    /// </summary>
    public override void SetBattleMenuBtnVisibility()
    {
    }

    public override void StartOpening(int FirstAttack)
    {
        base.StartOpening(FirstAttack);

        // Clearing the timer controller removes the turn timer, and the forced-off flag keeps the
        // disabled button from being re-enabled.
        turnEndTimeController = null;
        TurnEndButtonUI turnEndButtonUI = BattlePlayer.PlayerBattleView.TurnEndButtonUI;
        turnEndButtonUI._isButtonForcedOff = true;
        turnEndButtonUI.DisableButton();
    }

    protected override void SetupEvent()
    {
        base.SetupEvent();
    }

    /// <summary>
    /// A watcher never sends a turn end.
    /// </summary>
    protected override void SendTurnEnd()
    {
    }

    public override void SetupCardEvent(BattleCardBase card)
    {
        base.SetupCardEvent(card);
        // When a spell-charge card is played, its SpellBoostCount child is hidden if present. The
        // null check covers cards without that child, and NullVfx adds nothing to the play
        // sequence.
        card.OnPlay += () =>
        {
            if (card.HasSpellCharge)
            {
                GameObject proggressBoostCount = card.BattleCardView.GetChild("SpellBoostCount");
                if (proggressBoostCount != null)
                {
                    proggressBoostCount.SetActive(false);
                }
            }
        };
    }

    protected override void AckEmitTurnEndAction(Dictionary<string, object> objs)
    {
    }

    public override void SetupBattlePlayersEvent()
    {
        base.SetupBattlePlayersEvent();
        // The retire hook is attached after the base has wired up the players, since it subscribes
        // to PlayerBattleView.
        SetUpRetireEvent();
    }

    /// <summary>
    /// Virtual so the replay manager can replace it. This handler ends the battle into MyPage and
    /// switches the menu if the page exists. Room info is destroyed right after BattleEnd is
    /// requested, without waiting for its callback.
    /// </summary>
    protected virtual void SetUpRetireEvent()
    {
        this.BattlePlayer.PlayerBattleView.OnRetire += () =>
        {
            GetBattleControl().BattleEnd(UIManager.ViewScene.MyPage, () =>
            {
                if (MyPageUINew.GetInstance() != null)
                {
                    MyPageUINew.GetInstance().ChangeMenu(2, true);
                }
            });
            Wizard.RoomMatch.RoomUI.DestroyMyRoomInfo();
        };
    }

    public override VfxBase StartBattle()
    {
        // Skips the opening phases and goes straight to the main phase.
        var sequentialVfx = SequentialVfxPlayer.Create();
        sequentialVfx.Register(ChangePhase(PhaseCreator.CreateMainPhase()));
        return sequentialVfx;
    }

    /// <summary>
    /// Always lets received operations through.
    /// </summary>
    protected override bool IsOperateReceiveCheck()
    {
        return true;
    }

    public override void ReceiveRetire(bool isWin)
    {
        if (isWin)
        {
            // IsRetireWin is set only if no result was recorded before; the retire status then
            // overwrites whatever was there.
            if (_battleFinishStatus == TaskManager.BattleFinishStatus.NotFinish)
            {
                IsRetireWin = true;
            }
            _battleFinishStatus = TaskManager.BattleFinishStatus.Retire_Win;
            FinishBattleEffect(battleResult: BATTLE_RESULT_TYPE.WIN, isPoofSE: true);
        }
        else
        {
            _battleFinishStatus = TaskManager.BattleFinishStatus.Retire_Lose;
            FinishBattleEffect(BATTLE_RESULT_TYPE.LOSE, isPoofSE: true);
        }
    }

    public override void ReceiveSpecialWin(bool isWin)
    {
        if (isWin)
        {
            _battleFinishStatus = TaskManager.BattleFinishStatus.Special_Win;
            FinishBattleSpecialEffect(BATTLE_RESULT_TYPE.WIN);
        }
        else
        {
            _battleFinishStatus = TaskManager.BattleFinishStatus.Special_Lose;
            FinishBattleSpecialEffect(BATTLE_RESULT_TYPE.LOSE);
        }
    }

    public override void FinishBattleSend(string log, bool isWin = true)
    {
        if (!isResultDone)
        {
            isResultDone = true;
            if (_battleFinishStatus == TaskManager.BattleFinishStatus.NotFinish)
            {
                TaskManager.GetInstance().AccumulateLastTraceLog("FinishBattleSend NotStatus" + isWin);
                if (isWin)
                {
                    _battleFinishStatus = TaskManager.BattleFinishStatus.Disconnecte_Win;
                }
                else
                {
                    _battleFinishStatus = TaskManager.BattleFinishStatus.Disconnecte_Lose;
                }
            }

            // Consistency plays its effect directly. Life, deck-out and special results queue the
            // end sequence. Disconnect results first remove the losing side's class, for example
            // Disconnecte_Lose calls RegisterDestryoy(true) for the local player. Any other
            // status, such as a retire, queues nothing here.
            switch (_battleFinishStatus)
            {
                case TaskManager.BattleFinishStatus.Consistency:
                    FinishBattleEffect(BATTLE_RESULT_TYPE.CONSISTENCY, isPoofSE: true);
                    break;
                case TaskManager.BattleFinishStatus.Life_Lose:
                case TaskManager.BattleFinishStatus.ShortageDeck_Lose:
                case TaskManager.BattleFinishStatus.Special_Lose:
                    VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() =>
                    {
                        InitiateGameEndSequence(false);
                    }));

                    break;
                case TaskManager.BattleFinishStatus.Disconnecte_Lose:
                    RegisterDestryoy(true);

                    VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() =>
                    {
                        InitiateGameEndSequence(false);
                    }));
                    break;
                case TaskManager.BattleFinishStatus.Life_Win:
                case TaskManager.BattleFinishStatus.ShortageDeck_Win:
                case TaskManager.BattleFinishStatus.Special_Win:
                    VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() =>
                    {
                        InitiateGameEndSequence(true);
                    }));
                    break;
                case TaskManager.BattleFinishStatus.Disconnecte_Win:
                    RegisterDestryoy(false);
                    VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() =>
                    {
                        InitiateGameEndSequence(true);
                    }));
                    break;
            }
        }
    }

    /// <summary>
    /// Acts only when the class still has at least 1 life, so a class already at 0 is not killed
    /// twice. Otherwise it flags the card as destroyed and queues DeadClass with the finish type
    /// derived from the current status.
    /// </summary>
    protected void RegisterDestryoy(bool isPlayer)
    {
        BattleCardBase classCard = GetBattlePlayer(isPlayer).Class;

        if (classCard.PlayerData.GetLife() >= 1)
        {
            classCard.FlagCardAsDestroyedByKiller();
            FINISH_TYPE finish = GetFinishTypeByStatus();
            VfxMgr.RegisterSequentialVfx(DeadClass(isPlayer, finish));
        }
    }

    /// <summary>
    /// Maps the result to the winning side: WIN gives true, LOSE gives false, and CONSISTENCY first
    /// marks the result control and then uses true. The end sequence is queued behind the effects
    /// already registered.
    /// </summary>
    public void FinishBattleSpecialEffect(BATTLE_RESULT_TYPE battleResult)
    {
        var isPlayer = true;
        switch (battleResult)
        {
            case BATTLE_RESULT_TYPE.WIN:
                isPlayer = true;
                break;
            case BATTLE_RESULT_TYPE.LOSE:
                isPlayer = false;
                break;
            case BATTLE_RESULT_TYPE.CONSISTENCY:
                m_BattleResultControl.SetBattleFinishConsistency();
                isPlayer = true;
                break;
        }
        VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() =>
        {
            InitiateGameEndSequence(isPlayer);
        }));
    }
}
