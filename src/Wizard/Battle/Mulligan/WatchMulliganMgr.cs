/*
 * Mulligan manager for watching a battle, where both sides' mulligans come from received data
 * instead of touches. InitMulligan creates watch versions of the player and opponent controllers.
 * Each side's post-mulligan card indexes are stored through the Set...HandCardIndexList methods
 * before its change-card VFX is built. CompleteMulligan closes card detail windows, appends the
 * battle start and marks the matching status as Play.
 */
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Mulligan;
using Wizard.Battle.View;

namespace Wizard.Battle.Mulligan
{
  public class WatchMulliganMgr : MulliganMgrBase
  {
    protected readonly NetworkBattleSender _networkBattleSender;

    public WatchMulliganMgr()
    {
    }

    /// <summary>
    /// マリガン前の初期化
    /// </summary>
    public override VfxBase InitMulligan(MulliganInfoControl mulliganInfo, BattlePlayerView view)
    {
      // Stores the info control and builds both controllers from the current battle manager. The
      // opponent controller is created with the exchange mark enabled, and no VFX is needed yet.
      m_MulliganInfo = mulliganInfo;
      this.PlayerMlgCtrl = new WatchPlayerMulliganCtrl(BattleMgrBase.GetIns().BattlePlayer, mulliganInfo, view);
      this.m_OpponentMlgCtrl = new WatchOpponentMulliganCtrl(BattleMgrBase.GetIns().BattleEnemy, mulliganInfo, true);

      return NullVfx.GetInstance();
    }

    public override VfxBase Submit(BattleMgrBase btlMgrIns)
    {
      SequentialVfxPlayer sequence = SequentialVfxPlayer.Create();

      // The base submit VFX is wrapped in a sequence with no extra steps.
      sequence.Register(base.Submit(btlMgrIns));
      return sequence;
    }
    /// <summary>
    /// マリガン終了後の後処理
    /// </summary>
    public override VfxBase CompleteMulligan(BattleMgrBase battleMgr)
    {
      // StartBattle is called while the sequence is built; its returned VFX plays after the base
      // completion VFX.
      var mlgVfx = base.CompleteMulligan(battleMgr);
      /*
          * note : 画面上にあるカード詳細のウインドウを削除
          */
      battleMgr.TouchControl.ResetDetail();
      SequentialVfxPlayer sVxP = SequentialVfxPlayer.Create();

      sVxP.Register(mlgVfx);
      sVxP.Register(battleMgr.StartBattle());

      // The status changes when the sequence is built, not when it finishes playing.
      ToolboxGame.RealTimeNetworkBattle.CurrentMatchingStatus = RealTimeNetworkBattleAgent.MatchingStatus.Play;
      return sVxP;
    }

    public override VfxBase PlayerChangeCardVfx(BattleMgrBase btlMgrIns)
    {
      List<BattleCardBase> lstPlAbCards = null;           //< 破棄カードの格納
      List<int> lstPlAbCardsIndex = null;

      // Fills the discarded cards and their hand positions as parallel lists, where entry i of one
      // matches entry i of the other. The player's mulligan is then recorded with an empty index
      // array.
      PlayerMlgCtrl.GetAbandonCardList(btlMgrIns, out lstPlAbCards, out lstPlAbCardsIndex);

      // 変更後のカードを記録する
      btlMgrIns.BattlePlayer.CallRecordingMulligan(lstPlAbCards, new int[0]);

      var sequence = SequentialVfxPlayer.Create();

      // Each discard adds a move to its discard slot and then one card-move sound. With two
      // discards the sequence is move, sound, move, sound, then the one-second wait and the submit
      // VFX.
      for (var i = 0; i < lstPlAbCards.Count; ++i)
      {
        sequence.Register(MovePlayerCardToAbandon(lstPlAbCards[i], lstPlAbCardsIndex[i]));
        sequence.Register(InstantVfx.Create(() => GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CARD_MOVE_SINGLE_1)));
      }
      //カタチだけ
      sequence.Register(WaitVfx.Create(1.0f));
      sequence.Register(PlayerMlgCtrl.SubmitMulliganVfx(lstPlAbCards));

      return sequence;
    }

    /// <summary>
    /// 相手が交換するカードを処分するVFX再生
    /// </summary>
    public override VfxBase EnemyChangeCardVfx(BattleMgrBase btlMgrIns)
    {
      List<BattleCardBase> lstEnAbCards = null;           //< 破棄カードの格納
      List<int> lstEnAbCardsIndex = null;

      // Same flow as the player version, with two differences. The first mulligan card is drawn
      // beforehand for the animation, and the record receives the opponent's stored post-mulligan
      // indexes.
      m_OpponentMlgCtrl.GetAbandonCardList(btlMgrIns, out lstEnAbCards, out lstEnAbCardsIndex);
      // アニメーションのために事前ドローさせておく
      m_OpponentMlgCtrl.DrawFirstMulliganCard();

      // 変更後のカードを記録する
      btlMgrIns.BattleEnemy.CallRecordingMulligan(lstEnAbCards, m_OpponentMlgCtrl.GetMulliganAfterCardIndexList());

      var sequence = SequentialVfxPlayer.Create();

      for (var i = 0; i < lstEnAbCards.Count; ++i)
      {
        sequence.Register(MoveOpponentCardToAbandon(lstEnAbCards[i], lstEnAbCardsIndex[i]));
        sequence.Register(InstantVfx.Create(() => GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CARD_MOVE_SINGLE_1)));
      }
      //カタチだけ
      sequence.Register(WaitVfx.Create(1.0f));
      sequence.Register(m_OpponentMlgCtrl.SubmitMulliganVfx(lstEnAbCards));

      return sequence;
    }
    public void SetPlayerHandCardIndexList(List<int> list)
    {
      PlayerMlgCtrl.SetMulliganAfterCardIndexList(list);
    }
    public void SetOpponentHandCardIndexList(List<int> list)
    {
      m_OpponentMlgCtrl.SetMulliganAfterCardIndexList(list);
    }

    /// <summary>
    /// The four Move helpers call MoveCardToStaticPosition on one side's controller, passing true
    /// for the discard position and false for keep.
    /// </summary>
    public VfxBase MovePlayerCardToKeep(BattleCardBase card, int index)
    {
      return PlayerMlgCtrl.MoveCardToStaticPosition(card, index, false);
    }

    public VfxBase MovePlayerCardToAbandon(BattleCardBase card, int index)
    {
      return PlayerMlgCtrl.MoveCardToStaticPosition(card, index, true);
    }
    public VfxBase MoveOpponentCardToKeep(BattleCardBase card, int index)
    {
      return m_OpponentMlgCtrl.MoveCardToStaticPosition(card, index, false);
    }

    public VfxBase MoveOpponentCardToAbandon(BattleCardBase card, int index)
    {
      return m_OpponentMlgCtrl.MoveCardToStaticPosition(card, index, true);
    }
  }
}
