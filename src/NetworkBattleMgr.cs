using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Wizard.Battle.Recovery.Record;
using Wizard.Battle.Recovery;

using Wizard;
using Wizard.Battle;
using Wizard.Battle.Message;
using Wizard.Battle.Player.ClassCharacter;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.View;
using Wizard.Battle.Player;
using Wizard.Battle.Operation;

using Wizard.Battle.Sequence;

public class NetworkBattleMgr : BattleMgrBase
{
    private const int TOUCH_MAXCOUNT = 10;              //タッチカウントの最大数

    //送信データ作成用のList
    private List<RegisterActionBase> registerCardList;       //セットしたカードのリスト

    //非承認判定ように使用
    private List<RegisteUnapproved> registerUnapprovedList;

    private NetworkBattleReceiver networkReceiver;

    private NetworkConsistency networkConsistency;

    //送信系フラグ管理用
    private bool selectCardFlag;
    private bool selectEvolCardFlag;
    private BattleCardBase playCard;
    private BattleCardBase playSelectCard;
    private bool finishSendFlag;
    private int touchCount;
    private long oldTouchTime;

    private OperateReceiveChecker operateReceiveChecker;


    private NetworkBattleData networkBattleData;

    // ターン終了を送信するタイミングを決定しているクラス
    private TurnEndTimeController turnEndTimeController;

    /// <summary>
    /// ネットワーク環境でのタッチ
    /// </summary>
    private NetworkTouchControl networkTouchControl;

    /// <summary>
    /// ネットワーク環境でのカードセットのイベント
    /// </summary>
    private NetworkBattleSetupCardEvent networkBattleSetupCardEvent;

    private TaskManager.BattleFinishStatus battleFinishStatus = TaskManager.BattleFinishStatus.NotFinish;

    private OperateMgr operateEvent_OperateMgr;

    private bool isStopOperateFlag;

    private List<BattleCardBase> eventSetRecoveryCardList = new List<BattleCardBase>();

    public NetworkBattleSender NetworkSender { get; private set; }
    public OperateReceive OperateReceive { get; private set; }

    public OpponentDisconnectToWinChecker opponentDisconnectToWinChecker { get; private set; }

    /// <summary>
    /// 相手が一時的に切断中だということを表示させるかどうか。
    /// </summary>
    public OpponentDisconnectToDispChecker opponentDisconnectToDispChecker { get; private set; }

    /// <summary>
    /// 自分が切断中なことを表示するかどうかを管理
    /// </summary>
    public DisconnectToDispChecker disconnectToDispChecker { get; private set; }

    /// <summary>
    /// 切断負けが反映されるタイミングを管理する。
    /// </summary>
    public DisconnectToLoseChecker disconnectToLoseChecker { get; private set; }

    public OpponentTurnEndSender opponentTurnEndSender { get; private set; }

    // 自分のターン終了が送信されないまま時間が過ぎたら負け (SendIntervalTrigger stops it when the turn end is sent)
    public NotTurnEndToLoseChecker notTurnEndToLoseChecker { get; private set; }

    // Read by SendIntervalTrigger on a sent FirstCard; this battle's mulligan sends Ready, so nothing starts it here.
    public NotMulliganEndToJudgeChecker notMulliganEndToJudgeChecker { get; private set; }

    // Set once the opening hand was sent as FirstCard within the mulligan time (SendIntervalTrigger).
    public bool IsSendFirstCard { get; set; }

    public override bool IsStopOperate
    {
        get { return isStopOperateFlag; }
    }

    //通信対戦用のシステム初期化
    public NetworkBattleMgr(Wizard.BattleMgr.IBattleMgrContentsCreator contentsCreator) : base(contentsCreator)
    {
        
        /**送信系の設定*/
        TouchControl = new NetworkTouchControl(this, m_BattleCamera, m_BackGround);

        //操作の方をタッチコントロールを認識させる
        OperateMgr.SetTouchControl(TouchControl);
        networkTouchControl = TouchControl as NetworkTouchControl;

        //---ここから送信系------//
        registerCardList = new List<RegisterActionBase>();
        registerUnapprovedList = new List<RegisteUnapproved>();

        networkConsistency = new NetworkConsistency(this);
        networkBattleData = new NetworkBattleData(this);

        NetworkSender = new NetworkBattleSender(
            this,
            registerCardList,
            registerUnapprovedList,
            networkBattleData,
            networkConsistency
            );

        //受信系のシステム
        networkReceiver = new NetworkBattleReceiver(this);

        OperateReceive = new OperateReceive(this, OperateMgr, networkBattleData);
        operateReceiveChecker = new OperateReceiveChecker(this, networkBattleData);

        networkBattleSetupCardEvent = new NetworkBattleSetupCardEvent(this, networkBattleData);

        TouchControl.OnTouchCard += delegate(BattleCardBase card)
        {
            if (card == null)
            {
                return;
            }

            DateTime currentTime = System.DateTime.Now;

            if (oldTouchTime != 0)
            {
                long tickDiff = currentTime.Ticks - oldTouchTime;
                if ((int)new TimeSpan(tickDiff).TotalSeconds <= 2)
                {
#if USE_DBGSYS
                    Dbg.Trace("カード触りすぎ");
#endif

                    return;
                }
            }

            touchCount++;
            oldTouchTime = currentTime.Ticks;
            NetworkSender.SendTouch(card.Index, card.IsPlayer);
        };

        Wizard.Battle.Operation.OperationForecast.Setup(TouchControl, GetBattlePlayerPair(true), BattleResourceMgr);

        opponentDisconnectToWinChecker = new OpponentDisconnectToWinChecker(this);
        opponentDisconnectToWinChecker.OnOpponentDisconnectToWin += () => OppoDisconnectVictory();

        opponentDisconnectToDispChecker = new OpponentDisconnectToDispChecker();
        opponentDisconnectToDispChecker.OnDisp += () => DispOpponentDisconnect(true);
        opponentDisconnectToDispChecker.OnErase += () => DispOpponentDisconnect(false);

        disconnectToDispChecker = new DisconnectToDispChecker();
        disconnectToDispChecker.OnDisp += () => StartDisconnect(true);
        disconnectToDispChecker.OnErase += () => StartDisconnect(false);

        disconnectToLoseChecker = new DisconnectToLoseChecker();
        disconnectToLoseChecker.OnDisconnectLose += () => DisconnectLose();

        opponentTurnEndSender = new OpponentTurnEndSender(this, NetworkSender);

        notTurnEndToLoseChecker = new NotTurnEndToLoseChecker();
        notTurnEndToLoseChecker.OnNotTurnEndLose += () => DisconnectLose();
        notMulliganEndToJudgeChecker = new NotMulliganEndToJudgeChecker();
    }

    protected override void FirstRecoverySetting()
    {
    }

    protected override int CreateBackgroundId()
    {
        int recoveryBackgroundId = this._contentsCreator.RecoveryManager.BackGroundId;
        if (recoveryBackgroundId >= 0)
        {
            return recoveryBackgroundId;
        }

        if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SIMPLE_STAGE))
        {
            return 9;
        }

        return ToolboxGame.RealTimeNetworkBattle.GetFieldId();
    }

    public override IInnerOptionsBuilder CreateEnemyInnerOptionsBuilder()
    {
        return new NetworkOpponentInnerOptionsBuilder();
    }

    /// <summary>
    /// バトル開始時の演出
    /// </summary>
    /// <param name="FirstAttack">先攻か後攻かを示すint型。0が先攻、1が後攻を示します</param>
    public override void StartOpening(int FirstAttack)
    {
        base.StartOpening(FirstAttack);
        var turnEndButton = m_BtlUIContainer.transform.FindChild("TurnEndBtn").GetComponent<TurnEndButtonUI>();
        // ターン終了送信タイミング管理クラスの生成
        turnEndTimeController = new TurnEndTimeController(BattlePlayer, OperateMgr, turnEndButton);

    }

    protected override void SetupEvent()
    {
        base.SetupEvent();

        if (!(_contentsCreator.RecoveryManager is NullRecoveryManager))
        {
            // dealt, the random starts again from the seed, as the first run's does here (WaitNetworkBattleLoading)
            m_stableRandom = new System.Random(_contentsCreator.RandomSeed);
            StartRecoveryRecording();
            return;
        }

        SetupNetworkEvent(isRecovery: false);
    }

    private void SetupNetworkEvent(bool isRecovery)
    {
        BattlePlayer.OnTurnStart += delegate
        {
            NetworkSender.SendTurnStart();
        };

        // the opponent's turn ends on its received TurnEnd, and the user's turn starts (the opponent's starts on its TurnStart)
        BattleEnemy.OnTurnEndFinish += ControlTurnStart;

        BattlePlayer.OnPlayerActive += delegate()
        {
            turnEndTimeController.StartCountDown();
            notTurnEndToLoseChecker.StartChecker();
        };

        //ネットゲーム時のターン開始
        BattlePlayer.OnSendTurnEnd += delegate()
        {
            turnEndTimeController.EndCountDown();

            if (GetBattlePlayer(true).IsExtraTurn)
            {
                networkBattleData.OnMyExtraTurn();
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

            initTouchCount();
        };

        for (int i = 0; i < 2; i++)
        {
            BattlePlayerBase player;

            if (i == 0)
            {
                player = GetBattlePlayer(true);
            }
            else
            {
                player = GetBattlePlayer(false);
            }

            player.OnAddHandCardEvent += delegate (BattleCardBase card)
            {
                RealTimeNetworkBattleAgent.NetworkCardPlaceState from = NetworkBattleTool.GetCardPlaceState(player, card.Index);
                RealTimeNetworkBattleAgent.NetworkCardPlaceState to = RealTimeNetworkBattleAgent.NetworkCardPlaceState.Hand;
                AddRegisterMoveCard(card, from, to);
            };

            //墓地に落とすカード
            player.OnAddCemeteryEvent += delegate (BattleCardBase card)
            {
                if (card.IsClass)
                {
                    return;
                }

                if (card.Index == -1)
                {
                    return;
                }

                RealTimeNetworkBattleAgent.NetworkCardPlaceState from = NetworkBattleTool.GetCardPlaceState(player, card.Index);
                RealTimeNetworkBattleAgent.NetworkCardPlaceState to = RealTimeNetworkBattleAgent.NetworkCardPlaceState.Cemetery;
                AddRegisterMoveCard(card, from, to);
            };

            //スペルプレイ時
            player.OnSpellPlayEvent += delegate (BattleCardBase card)
            {
                RealTimeNetworkBattleAgent.NetworkCardPlaceState from = RealTimeNetworkBattleAgent.NetworkCardPlaceState.Hand;
                RealTimeNetworkBattleAgent.NetworkCardPlaceState to = RealTimeNetworkBattleAgent.NetworkCardPlaceState.Cemetery;
                AddRegisterMoveCard(card, from, to);
                turnEndTimeController.AddExtendTime();
            };

            //プレイ時
            player.OnAddPlayCardEvent += delegate (BattleCardBase card)
            {
                RealTimeNetworkBattleAgent.NetworkCardPlaceState from = NetworkBattleTool.GetCardPlaceState(player, card.Index);
                RealTimeNetworkBattleAgent.NetworkCardPlaceState to = RealTimeNetworkBattleAgent.NetworkCardPlaceState.Field;
                AddRegisterMoveCard(card, from, to);
                turnEndTimeController.AddExtendTime();
            };

            //デッキアウト等
            player.OnAddDeckEvent += delegate (BattleCardBase card)
            {
                RealTimeNetworkBattleAgent.NetworkCardPlaceState from = NetworkBattleTool.GetCardPlaceState(player, card.Index);
                RealTimeNetworkBattleAgent.NetworkCardPlaceState to = RealTimeNetworkBattleAgent.NetworkCardPlaceState.Stock;
                AddRegisterMoveCard(card, from, to);
            };

            player.OnAddBanishEvent += delegate (BattleCardBase card)
            {
                RealTimeNetworkBattleAgent.NetworkCardPlaceState from = NetworkBattleTool.GetCardPlaceState(player, card.Index);
                RealTimeNetworkBattleAgent.NetworkCardPlaceState to = RealTimeNetworkBattleAgent.NetworkCardPlaceState.Banish;
                AddRegisterMoveCard(card, from, to);
            };
        }

        BattlePlayer.OnShortageDeck += () =>
        {
            SequentialVfxPlayer shortageDeck = SequentialVfxPlayer.Create();
            shortageDeck.Register(new Wizard.Battle.View.Vfx.PlayerDeckOutVfx(BattlePlayer, this));
            shortageDeck.Register(DeadClass(playerIsDamageTarget:true, immediateCemeteryMove: false));

            battleFinishStatus = TaskManager.BattleFinishStatus.ShortageDeck_Lose;

            return shortageDeck;
        
        };

        BattleEnemy.OnShortageDeck += () =>
        {
            SequentialVfxPlayer shortageDeck = SequentialVfxPlayer.Create();
            shortageDeck.Register(new Wizard.Battle.View.Vfx.EnemyDeckOutVfx(BattleEnemy, this));
            shortageDeck.Register(DeadClass(playerIsDamageTarget: false, immediateCemeteryMove: false));

            battleFinishStatus = TaskManager.BattleFinishStatus.ShortageDeck_Win;

            return shortageDeck;
        };

        if (isRecovery)
        {
            SetupRealTimeNetworkBattle();
        }
        else
        {
            BattleCoroutine.GetInstance().StartCoroutine(WaitNetworkBattleLoading());
        }
    }

    IEnumerator WaitNetworkBattleLoading()
    {
        while (ToolboxGame.RealTimeNetworkBattle == null)
        {
            yield return null;
        }

        while (!ToolboxGame.RealTimeNetworkBattle.isOpen())
        {
            yield return null;
        }

        SetupRealTimeNetworkBattle();
        m_stableRandom = new System.Random(ToolboxGame.RealTimeNetworkBattle.GetRandomSeed());
    }

    private void SetupRealTimeNetworkBattle()
    {
        ToolboxGame.RealTimeNetworkBattle.SetNetworkBattleMgr(this);
        ToolboxGame.RealTimeNetworkBattle.OnPingStatAck += this.PingStatSuccess;
    }

    /// <summary>
    /// ターンエンドした時のタッチを初期化
    /// </summary>
    private void initTouchCount()
    {
        touchCount = 0;
        oldTouchTime = 0;
    }

    public override void SetupBattlePlayersEvent()
    {
        base.SetupBattlePlayersEvent();

        BattlePlayer.Emotion.OnPlay += (emoteType) =>
        {
            if (emoteType == ClassCharaPrm.EmotionType.LOSE)
            {
                return Wizard.Battle.View.Vfx.NullVfx.GetInstance();
            }

            return Wizard.Battle.View.Vfx.InstantVfx.Create(() =>
            {
                NetworkSender.SendChatStamp(((int)emoteType).ToString());    //int型にしてから、string型へキャストしても値が正しいので
            }
            );
        };

        if (IsRecoveryGame())
        {
            return;
        }

        SetupNetworkBattlePlayersEvent();
    }

    private void SetupNetworkBattlePlayersEvent()
    {
        for (int i = 0; i < 2; i++)
        {
            BattlePlayerBase player;
            if (i == 0)
            {
                player = this.BattlePlayer;
            }
            else
            {
                player = this.BattleEnemy;
            }

            player.Class.PlayerData.OnLifeChange += delegate (int beforeLife, int m_life)
            {
                registerCardList.Add(new RegisterPlayerParameter(m_life - beforeLife, player.Class.IsPlayer));

                //ハーフライフになった時
                if (!SkillConditionHalfLife.IsHalfLife(beforeLife) && SkillConditionHalfLife.IsHalfLife(m_life))
                {
                    RegisterEnhanceTrigger tri = new RegisterEnhanceTrigger();
                    tri.SettingRevenge(1, player.IsPlayer);
                    registerCardList.Add(tri);
                }
                //ハーフライフから抜けた時
                else if (SkillConditionHalfLife.IsHalfLife(beforeLife) && !SkillConditionHalfLife.IsHalfLife(m_life))
                {
                    RegisterEnhanceTrigger tri = new RegisterEnhanceTrigger();
                    tri.SettingRevenge(0, player.IsPlayer);
                    registerCardList.Add(tri);
                }
            };
        }
    }

    public override void SetUpOperateEvent(OperateMgr operateMgr)
    {
        base.SetUpOperateEvent(operateMgr);

        operateEvent_OperateMgr = operateMgr;

        if (IsRecoveryGame())
        {
            return;
        }

        SetUpNetworkOperateEvent();
    }

    private void SetUpNetworkOperateEvent()
    {

        OperateMgr operateMgr = operateEvent_OperateMgr;
        operateMgr.OnBeforeEvolve += delegate(BattleCardBase card)
        {
            initSelectData();
            playCard = card;
        };

        operateMgr.OnBeforeSetCard += delegate(BattleCardBase card)
        {
            initSelectData();
        };

        operateMgr.OnSelectedCard += delegate (BattleCardBase card)
        {
            if (card.IsPlayer)
            {
                selectCardFlag = true;
            }
        };

        operateMgr.OnSetCard += delegate (BattleCardBase card)
        {
            if (card.IsPlayer)
            {
                playCard = card;

                if (!selectCardFlag)
                {
                    NetworkSender.SendPlayCard(playCard, null);
                    initSelectData();
                }
            }
        };

        operateMgr.OnPlayerAttack += delegate(BattleCardBase attackCard, BattleCardBase targetCard)
        {
            NetworkSender.SendAtkData(attackCard, targetCard);
            return Wizard.Battle.View.Vfx.NullVfx.GetInstance();
        };

        //バトルカード選択時
        operateMgr.OnBattleCardSelect += delegate(BattleCardBase targetCard, bool isPlayer)
        {
            //プレイヤーが選択した時のみ反映
            if (isPlayer)
            {
                playSelectCard = targetCard;

                if (selectEvolCardFlag)
                {
                    NetworkSender.SendEvolData(playCard, playSelectCard);
                }
                else
                {
                    NetworkSender.SendPlayCard(playCard, playSelectCard);
                }

                //データ初期化
                initSelectData();
            }
        };

        // the player's play or evolve still waiting for its target when the turn ends goes out without one, before the turn end
        operateMgr.OnTurnEnd += delegate()
        {
            if (selectCardFlag && playCard != null && playCard.IsPlayer)
            {
                if (selectEvolCardFlag)
                {
                    NetworkSender.SendEvolData(playCard, null);
                }
                else
                {
                    NetworkSender.SendPlayCard(playCard, null);
                }
                initSelectData();
            }
        };
    }

    private void initSelectData()
    {
        selectEvolCardFlag = false;
        selectCardFlag = false;
        playCard = null;
        playSelectCard = null;
    }

    public NetworkBattleReceiver GetNetworkBattleReceiver()
    {
        return networkReceiver;
    }

    /// <summary>
    /// バトル終了後ゲームクリーン
    /// </summary>
    public override void DisposeBattleGameObj()
    {
        base.DisposeBattleGameObj();
        ToolboxGame.DestroyNetworkAgent();
        GameMgr.GetIns().m_isNetworkBattle = false;
    }

    protected override int GetFirstAttack(int FirstAttack)
    {
        return FirstAttack;
    }

    public override void SetupPlayerClassEvent()
    {
        base.SetupPlayerClassEvent();

        ClassBattleCardBase botClass = (ClassBattleCardBase)BattlePlayer.Class;

        botClass.OnDamageDestroy += () =>
        {
            battleFinishStatus = TaskManager.BattleFinishStatus.Life_Lose;
        };
    }

    public override void SetupOpponentClassEvent()
    {
        base.SetupOpponentClassEvent();

        ClassBattleCardBase topClass = (ClassBattleCardBase)BattleEnemy.Class;

        topClass.OnDamageDestroy += () =>
        {
            battleFinishStatus = TaskManager.BattleFinishStatus.Life_Win;
        };
    }

    public override void SetupCardEvent(BattleCardBase card)
    {
        base.SetupCardEvent(card);

        if (!IsRecoveryGame())
        {
            networkBattleSetupCardEvent.SetupCardEvent(
                card,
                registerCardList,
                registerUnapprovedList);
        }
        else
        {
            // botのカードはRecoveryActionでSetupCardEventが呼ばれる
            // topのカードは復帰時のタイミングでSetupCardEventが呼ばれる
            // そのため、ネットワークバトル中だけ過去に設定したカードをストックして、
            // あとでイベントをセットするようコードを書いた。
            eventSetRecoveryCardList.Add(card);
        }
    }

    // 非承認が対象が選ばれるスキルかどうかを判定。真ならtrue
    public static bool isUnapprovedSelectCard(SkillBase skill)
    {
        //デッキか手札に適用しているか
        if (!(skill.ApplyingTargetFilter is SkillTargetDeckFilter ||
            skill.ApplyingTargetFilter is SkillTargetHandFilter))
        {
            return false;
        }

        bool isOnlyAll = true;

        //カードの制約が全てのときかどうか
        foreach (var skillCardFilter in skill.ApplyCardFilterList)
        {
            if (skillCardFilter is SkillAllCardFilter)
            {
                continue;
            }
            else
            {
                isOnlyAll = false;
                break;
            }
        }

        //全てのときはリストを送る必要ないのでスキップ
        if (isOnlyAll)
        {
            return false;
        }

        //Filter条件が全選択、ランダム系以外かどうか
        if (!(skill.ApplySelectFilter is SkillRandomSelectFilter))
        {
            return false;
        }

        return true;
    }

    //非承認スキルが要請かどうか
    public bool isReceiveUnapproved(int index)
    {
        if (networkBattleData.GetReceiveData() == null)
        {
            return false;
        }

        CardDataModel param =
            networkBattleData.GetReceiveData().unapprovedList.Find(x =>
                x.skillIndex == index
                );

        return param == null ? false : true;
    }

    public override Wizard.Battle.View.Vfx.VfxWith<BattleCardBase> MetamorphoseCard(
        int metemprphoseID,
        bool isPlayer,
        int index)
    {
        BattleCardBase card = NetworkBattleTool.GetIndexToCardBase(this, GetBattlePlayer(isPlayer), index);
        registerCardList.Add(new RegisterMetamorphoseData(this, card, metemprphoseID));

        RealTimeNetworkBattleAgent.NetworkCardPlaceState placeState = NetworkBattleTool.GetCardPlaceState(GetBattlePlayer(isPlayer), index);
        CheckCostHalfNum_ToRegister(card, placeState, RealTimeNetworkBattleAgent.NetworkCardPlaceState.Banish);

        return base.MetamorphoseCard(metemprphoseID, isPlayer, index);
    }

    public override void SetupActionProcessorEvent(Wizard.Battle.ActionProcessor processor,bool isPlayer)
    {
        base.SetupActionProcessorEvent(processor,isPlayer);

        processor.OnAfterEvolution += delegate()
        {
            // a replayed evolution (recovery, before SetUpNetworkOperateEvent joins OnBeforeEvolve) has no card to send
            if (isPlayer && playCard != null)
            {
                if (selectCardFlag)
                {
                    selectEvolCardFlag = true;
                }
                else
                {
                    NetworkSender.SendEvolData(playCard, null);
                    initSelectData();
                }
            }

            return Wizard.Battle.View.Vfx.NullVfx.GetInstance();
        };
    }

    public Wizard.Battle.View.Vfx.VfxWith<BattleCardBase> NetworkCloneCardCreate(int cardId, int index)
    {
        Wizard.Battle.View.Vfx.VfxWith<BattleCardBase> vfxWith = this.DynamicCreateCard(
               cardId,
               false,
               RealTimeNetworkBattleAgent.NetworkCardPlaceState.None,
               index,
               needAddBaseList: true
               );

        return vfxWith;
    }

    public override Wizard.Battle.View.Vfx.VfxWith<BattleCardBase> DynamicCreateCard(
        int cardId,
        bool isPlayer,
        RealTimeNetworkBattleAgent.NetworkCardPlaceState placeStatus,
        int addIndex = -1,
        bool needAddBaseList = true)
    {
        var vfxWith = base.DynamicCreateCard(cardId, isPlayer, placeStatus, addIndex, needAddBaseList);

        // プレースステートが空の時は、トークンではない。除外リストに入る。
        if (placeStatus != RealTimeNetworkBattleAgent.NetworkCardPlaceState.None)
        {
            registerCardList.Add(new RegisterToken(vfxWith.Value, placeStatus));
        }

        return vfxWith;
    }

    /// <summary>
    /// リタイアしたときのフラグ
    /// </summary>
    public override void PlayRetire()
    {
#if USE_DBGSYS
        Dbg.Trace("リタイアしてしまった");
#endif

        //終了前にリタイアしていた場合
        if (battleFinishStatus == TaskManager.BattleFinishStatus.NotFinish)
        {
            NetworkSender.SendRetire();
        }
    }

    //ゲーム終了時整合性送受信
    public void SendJudge()
    {
        NetworkSender.SendJudge();
    }

    //リタイアを受け取った時負けと引き分け
    public void ReceiveRetire(bool isWin)
    {
        if (isWin)
        {
            if (battleFinishStatus == TaskManager.BattleFinishStatus.NotFinish)
            {
                SettingResultUI_SpecialResultTypeText(SystemText.Get("Battle_0416"), SystemText.Get("Battle_0418"));
            }

            battleFinishStatus = TaskManager.BattleFinishStatus.Retire_Win;
        }
        else
        {
            battleFinishStatus = TaskManager.BattleFinishStatus.Retire_Lose;
        }

        FinishBattleSend();
    }

    //整合性チェックを受け取った時負けと引き分け
    public void ReceiveConsistencyLose()
    {
        battleFinishStatus = TaskManager.BattleFinishStatus.Consistency_Lose;
        SettingResultUI_SpecialResultTypeText(SystemText.Get("Battle_0417"), SystemText.Get("Battle_0419"));
        m_BattleResultControl.SetBattleFinishDraw();
        m_BattleResultControl.resultMsgReportBtnFlag = true;
        FinishBattleSend();
    }

    //相手が切断してしまって勝ち
    public void OppoDisconnectVictory()
    {
        battleFinishStatus = TaskManager.BattleFinishStatus.Disconnecte_Win;
        SettingResultUI_SpecialResultTypeText(SystemText.Get("Battle_0416"), SystemText.Get("Battle_0420"));
        FinishBattleSend();
    }

    /// <summary>
    /// 相手側切断中演出を表示または削除する。
    /// 両方共ボイスメッセージを呼ぶ。
    /// </summary>
    /// <param name="flag"> 真なら表示、偽なら削除。</param>
    private void DispOpponentDisconnect(bool flag)
    {
        BattleCardView classView = BattleMgrBase.GetIns().BattleEnemy.Class.BattleCardView;
        Wizard.Battle.Player.ClassCharacter.IClassCharacter classChara = ((IClassBattleCardView)classView).ClassCharacter;

        if (flag)
        {
            string comment = SystemText.Get("Battle_0445");

            VfxBase messageVfx = classChara.ShowVoiceMessage(comment);

            ImmediateVfxMgr.GetInstance().Register(messageVfx);
        }
        else
        {
            VfxBase messageVfx = classChara.HideVoiceMessage();

            ImmediateVfxMgr.GetInstance().Register(messageVfx);
        }

    }

    /// <summary>
    /// 自分が一時的に切断中だということを表示させるかどうかフラグ
    /// </summary>
    /// <param name="flag"> true の場合表示開始  false の場合削除</param>
    private void StartDisconnect(bool flag)
    {
        BattleCardView classView = BattleMgrBase.GetIns().BattlePlayer.Class.BattleCardView;
        Wizard.Battle.Player.ClassCharacter.IClassCharacter classChara = ((IClassBattleCardView)classView).ClassCharacter;
        if (flag)
        {
            SelfDisconnectOffTouch();

            string comment = SystemText.Get("Battle_0446");

            VfxBase messageVfx = classChara.ShowVoiceMessage(comment);

            ImmediateVfxMgr.GetInstance().Register(messageVfx);
        }
        else
        {
            SelfDisconnectOffTouchRelease();

            VfxBase messageVfx = classChara.HideVoiceMessage();

            ImmediateVfxMgr.GetInstance().Register(messageVfx);
        }

    }

    /// <summary>
    /// 対戦完了時のアニメーション
    /// </summary>
    /// <param name="isplayer">勝っている方のプレイヤー</param>
    /// <param name="classDead">トータルで0以下だがクラスで死亡していない時</param>
    public void FinishBattleEffect(bool isplayer, bool classDead)
    {
        if (classDead && GetBattlePlayer(isplayer).Class.PlayerData.GetLife() >= 1)
        {
            VfxMgr.RegisterSequentialVfx(DeadClass(isplayer, immediateCemeteryMove: true));
        }

        VfxMgr.RegisterSequentialVfx(new InstantVfx(() =>
        {
            InitiateGameEndSequence(isVictory: !isplayer);
        }));
    }

    //Finishに飛ばす直前
    public void FinishBattleSend()
    {
        if (battleFinishStatus == TaskManager.BattleFinishStatus.NotFinish)
        {
            battleFinishStatus = JudgeCurrentFinishStatus();
            ConvertBothClassDeadFinishState();
        }

        ToolboxGame.RealTimeNetworkBattle.SetFinishStatus(battleFinishStatus);
        ToolboxGame.RealTimeNetworkBattle.FinsishBattleTask();
    }

    private TaskManager.BattleFinishStatus JudgeCurrentFinishStatus()
    {
        if (BattlePlayer.Class.PlayerData.GetLife() <= 0)
        {
            return TaskManager.BattleFinishStatus.Life_Lose;
        }

        if (BattleEnemy.Class.PlayerData.GetLife() <= 0)
        {
            return TaskManager.BattleFinishStatus.Life_Win;
        }

        if (BattlePlayer.Class.IsDead && BattlePlayer.DeckCardList.Count == 0)
        {
            return TaskManager.BattleFinishStatus.ShortageDeck_Lose;
        }

        if (BattleEnemy.Class.IsDead && BattleEnemy.DeckCardList.Count == 0)
        {
            return TaskManager.BattleFinishStatus.ShortageDeck_Win;
        }

        Cute.Toolbox.DebugManager.LogError("Unknown finish state error.");
        return TaskManager.BattleFinishStatus.Consistency_Lose;
    }

    private void ConvertBothClassDeadFinishState()
    {
        if (!BattlePlayer.Class.IsDead || !BattleEnemy.Class.IsDead)
        {
            return;
        }

        switch (battleFinishStatus)
        {
            case TaskManager.BattleFinishStatus.ShortageDeck_Lose:
            case TaskManager.BattleFinishStatus.ShortageDeck_Win:

                if (BattlePlayer.IsSelfTurn)
                {
                    battleFinishStatus = TaskManager.BattleFinishStatus.ShortageDeck_Lose;
                }
                else
                {
                    battleFinishStatus = TaskManager.BattleFinishStatus.ShortageDeck_Win;
                }

                break;

            case TaskManager.BattleFinishStatus.NotFinish:
            case TaskManager.BattleFinishStatus.Life_Lose:
            case TaskManager.BattleFinishStatus.Life_Win:

                if (BattlePlayer.IsSelfTurn)
                {
                    battleFinishStatus = TaskManager.BattleFinishStatus.Life_Lose;
                }
                else
                {
                    battleFinishStatus = TaskManager.BattleFinishStatus.Life_Win;
                }

                break;

            default:
                break;
        }
    }

    public override VfxBase JudgeBattleResult()
    {

        ConvertBothClassDeadFinishState();

        //自分から終了を送信する
        if (BattlePlayer.IsSelfTurn && battleFinishStatus != TaskManager.BattleFinishStatus.NotFinish)
        {
            ToolboxGame.RealTimeNetworkBattle.SetFinishStatus(battleFinishStatus);
            ToolboxGame.RealTimeNetworkBattle.OnAck += AckEmitBattleFinish;
        }

        return Wizard.Battle.View.Vfx.NullVfx.GetInstance();
    }

    private void AckEmitBattleFinish()
    {
        //過去ログをセットする前に相手が切断することが無いように過去ログをセットしたからイベントを作成
        ToolboxGame.RealTimeNetworkBattle.Start_WaitFinishOpponentDisConnectEffect();

        ToolboxGame.RealTimeNetworkBattle.OnAck -= AckEmitBattleFinish;
        //終了処理を送信
        FinishSendEmit();
    }

    //cb<<Send>> Ackされていたら終了時の送信データがあると考え送信する。
    private void AckEmitTurnEnd()
    {
        ToolboxGame.RealTimeNetworkBattle.OnAck -= AckEmitTurnEnd;
        //自分のターン終了を相手へ送信
        NetworkSender.SendTurnEnd();
    }

    /// <summary>
    /// RegisterStateChangeCardに値を設定する処理
    /// </summary>
    /// <param name="card"></param>
    /// <param name="from"></param>
    /// <param name="to"></param>
    private void AddRegisterMoveCard(
        BattleCardBase card,
        RealTimeNetworkBattleAgent.NetworkCardPlaceState from,
        RealTimeNetworkBattleAgent.NetworkCardPlaceState to)
    {
        if (from != RealTimeNetworkBattleAgent.NetworkCardPlaceState.None) // I化したカードは、前の状態が取れなくてEnumがNoneになる。
        {
            registerCardList.Add(new RegisterStateChangeCard(card, from, to));
        }

        CheckCostHalfNum_ToRegister(card, from, to);
    }

    // コスト半分カウント用のレジスト処理
    private void CheckCostHalfNum_ToRegister(
        BattleCardBase card,
        RealTimeNetworkBattleAgent.NetworkCardPlaceState from,
        RealTimeNetworkBattleAgent.NetworkCardPlaceState to)
    {
        int addCount = RegisterHalfCostCard.ClacAddFieldCostHalfCard(card, from, to);
        if (addCount != 0)
        {
            registerCardList.Add(new RegisterHalfCostCard(addCount));
        }
    }

    public int GetbattleFinishStatus()
    {
        return (int)battleFinishStatus;
    }

    public void InitBattleFinishStatus()
    {
        battleFinishStatus = TaskManager.BattleFinishStatus.NotFinish;
    }

    //自分用 turnstartを呼ぶ
    public void NetworkControlTurnStart()
    {
        VfxBase vfx = ControlTurnStart();

        VfxMgr.RegisterSequentialVfx(vfx);
    }

    //相手用 turnstartを呼ぶ
    public void NetworkControlTurnStartOpponent()
    {
        VfxBase vfx = ControlTurnStartOpponent();

        VfxMgr.RegisterSequentialVfx(vfx);
    }

    /// <summary>
    /// ゲーム終了時送信を1回しかしないように
    /// </summary>
    public void FinishSendEmit()
    {
        if (!finishSendFlag)
        {
            finishSendFlag = true;
            NetworkSender.SendBattleFinish();
        }
    }

    private void SettingResultUI_SpecialResultTypeText(string title, string text)
    {
        m_BattleResultControl.SetSpecialResultTypeText(title, text);
    }

    public void ReceiveStop()
    {
        networkReceiver.ReceiveStop();
    }

    public void SendEcho(int playIndex)
    {
#if USE_DBGSYS
        Dbg.Trace("帰還:" + playIndex);
#endif
        NetworkSender.SendEcho(playIndex, networkBattleData.GetReceiveData());

    }

    /// <summary>
    /// 受信したデータを受け取って各操作が行われる
    /// </summary>
    public void ConductReceiveData(NetworkBattleReceiver.ReceiveData receiveData)
    {
        networkBattleData.SetReceiveData(receiveData);
        networkBattleData.BeforeSettingReceiveData();

        if (operateReceiveChecker.IsOperateReceive())
        {
            var vfx = OperateReceive.StartOperate();
            VfxMgr.RegisterSequentialVfx(vfx);
        }
        else
        {
            TaskManager.GetInstance().AccumulateTraceLog("ConductError");

            // 本当はUpdateReceiveSequenceを呼ぶだけで無くするべきだけど
            // サーバーが相手が切断して終了となった時に受信する事がまれにあることがわかったので
            // 救済処置としてここにも入れておく。
            if (receiveData.dataUri == RealTimeNetworkBattleAgent.NetworkDataURI.PlayHandActions ||
                receiveData.dataUri == RealTimeNetworkBattleAgent.NetworkDataURI.PlayHand)
            {
                ToolboxGame.RealTimeNetworkBattle.UpdateReceiveSequence();
            }
        }

        ReceiveIntervalTrigger.ReceiveDataCheck(this, networkBattleData);
        networkBattleData.AfterSettingReceiveData();
    }

    public void SettingMulliganRegisterMoveCard(List<int> opponentFirstHandCardIdxList)
    {
        ClearRegisterCardList();

        foreach (var cardIndex in opponentFirstHandCardIdxList)
        {
            registerCardList.Add(new RegisterStateChangeCard(NetworkBattleTool.GetIndexToCardBase(this, BattleEnemy, cardIndex),
                RealTimeNetworkBattleAgent.NetworkCardPlaceState.Stock,
                RealTimeNetworkBattleAgent.NetworkCardPlaceState.Hand));
        }
    }

    public bool IsUnapprovedHaveReadData()
    {
        return networkBattleData.unapprovedReadManager.IsHaveReadData();
    }

    public List<BattleCardBase> GetUnapprovedCardObj(int maxNum)
    {
        List<BattleCardBase> unapprovedCardObjs = networkBattleData.unapprovedReadManager.GetCardObjs();
        List<BattleCardBase> retCardObjList = new List<BattleCardBase>();


        int readIndex = networkBattleData.unapprovedReadManager.GetReadNum();

        for (int i = 0; i < maxNum; i++)
        {
            retCardObjList.Add(unapprovedCardObjs[i + readIndex]);
        }

        return retCardObjList;
    }

    public void ClearRegisterCardList()
    {
        registerCardList.Clear();
        registerUnapprovedList.Clear();
    }

    private void SelfDisconnectOffTouch()
    {
        networkTouchControl.notDragPlayCardFlag = true;
        networkTouchControl.notAttackFlag = true;
        networkTouchControl.notEmoteFlag = true;
        networkTouchControl.notEvolCardFlag = true;
        isStopOperateFlag = true;

        BattlePlayer.PlayerBattleView.TurnEndButtonUI.HideBtn();
        MenuButtonObject.SetActive(false);
        BattlePlayer.PlayerBattleView.AllClear(true);

        BattlePlayer.PlayerBattleView.SetTouchable(true);
    }

    private void SelfDisconnectOffTouchRelease()
    {
        networkTouchControl.notDragPlayCardFlag = false;
        networkTouchControl.notAttackFlag = false;
        networkTouchControl.notEmoteFlag = false;
        networkTouchControl.notEvolCardFlag = false;
        BattlePlayer.PlayerBattleView.TurnEndButtonUI.ShowBtn(BattlePlayer.PlayerBattleView.CanPlayerEndTurnImmediately);
        MenuButtonObject.SetActive(true);
        isStopOperateFlag = false;
    }

    public void BattleFinishToEffectClear()
    {
        turnEndTimeController.EndCountDown();
    }

    public void BattleFinishToStopIntervalChecker()
    {
        opponentDisconnectToWinChecker.StopChecker();
        opponentDisconnectToDispChecker.StopChecker();
        disconnectToDispChecker.StopChecker();
        disconnectToLoseChecker.StopChecker();
        opponentTurnEndSender.StopChecker();
        notTurnEndToLoseChecker.StopChecker();
    }

    public bool IsEchoWait()
    {
        return networkBattleData.isEchoWait;
    }

    /// <summary>
    /// ネットワーク切断中に経過時間を超えたら、切断負けにするための処理。
    /// 精算の為のフラグ等を設定して、試合終了の送信まで呼ぶ。
    /// </summary>
    private void DisconnectLose()
    {
        SettingResultUI_SpecialResultTypeText(SystemText.Get("Battle_0417"), SystemText.Get("Battle_0421"));
        battleFinishStatus = TaskManager.BattleFinishStatus.Disconnecte_Lose;
        FinishBattleSend();
    }

    private void PingStatSuccess()
    {
        ConnectionReportTrigger.ConnectionReport(this);
    }

    public void SetupRecovery(int randomSeed, SetupConditionInfo.NetworkConditionInfo info)
    {
        if (randomSeed > 0)
        {
            m_stableRandom = new System.Random(randomSeed);
        }

        if (GameMgr.GetIns().GetDataMgrIns().m_BattleType == DataMgr.BattleType.ROOMBATTLE)
        {
            new Wizard.RoomMatch.RoomConnectController(info.RoomId, info.IsRoomOwner).InitPlayerController();
            Wizard.RoomMatch.RoomUI.OnAlreadySetup();
            Wizard.RoomMatch.RoomUI.SettingOpponentDispData(
                !info.IsRoomOwner,
                info.RoomOpponentName,
                info.RoomOpponentEmblemId,
                info.RoomOpponentDegreeId,
                info.RoomOpponentCountryId,
                info.RoomOpponentRank);
        }

        ToolboxGame.RealTimeNetworkBattle.StartRecovery(
            info.BattleId,
            info.MaxSequenceNumber,
            info.CurrentSequenceNumber,
            info.TurnState,
            info.OpponentInfo);

        // ターンが経過したときにターン終了の報告するコールバック。
        BattlePlayer.OnTurnEndFinish += ControlTurnStartOpponent;
        BattleEnemy.OnTurnEndFinish += ControlTurnStart;
    }

    public void TeardownRecovery()
    {
        BattlePlayer.OnTurnEndFinish -= ControlTurnStartOpponent;
        BattleEnemy.OnTurnEndFinish -= ControlTurnStart;

        SetupNetworkEvent(isRecovery: true);
        SetUpNetworkOperateEvent();
        SetupNetworkBattlePlayersEvent();

        // 復帰所は情報だけだから、ネットワークバトルの最終処理を加える。
        ClearRegisterCardList();
        disconnectToLoseChecker.SetStartTickToStartChecker(_contentsCreator.RecoveryManager.RecordTime);
        foreach (var card in eventSetRecoveryCardList)
        {
            networkBattleSetupCardEvent.SetupCardEvent(card, registerCardList, registerUnapprovedList);
        }

        ToolboxGame.RealTimeNetworkBattle.EndRecovery();
    }

    public void RecoveryRecordSkillTarget(IEnumerable<BattleCardBase> targetCards)
    {
        _contentsCreator.RecoveryRecordManager.RecordSkillTarget(targetCards);
    }

    public IEnumerable<BattleCardBase> RecoverySkillTarget(IEnumerable<BattleCardBase> skillTargets, int targetCount)
    {
        // ネットワーク通常バトル中は通常のバトルのやり方でリカバリー処理を行わない
        if(GameMgr.GetIns().m_isNetworkBattle)
        {
            return skillTargets;
        }

        var retList = new List<BattleCardBase>();

        for (int i = 0; i < targetCount; i++)
        {
            string cardName = _contentsCreator.RecoveryManager.RecoveryPopSkillTargetCardName();

            var setCard = BattleEnemy.AllCards.FirstOrDefault(c =>
            {
                return c.GetName() == cardName;
            });

            retList.Add(setCard);
        }

        return retList;
    }

    private bool IsRecoveryGame()
    {
        if(!(this._contentsCreator.RecoveryManager is NullRecoveryManager))
        {
            return true;
        }

        return false;
    }
}
