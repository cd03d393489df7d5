/*
 * Touch control for watching a network battle. Four flags, all set true in the constructor, make
 * attack, emote, card play and evolution touches unavailable before the base checks are reached.
 * It also runs an idle emote loop: StartIdleEmote starts a coroutine that waits twenty seconds and
 * then plays a random emotion different from the previous one. Playing that emote starts the wait
 * again. StopIdleEmote cancels the pending wait, and ResetEmoteHistory sets the remembered emotion
 * to NULL.
 */
using CommandGenerator;
using System;
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.DB;
using Wizard.Battle.Touch;
using Wizard.Battle.View.Vfx;
using Wizard.Character;
using Wizard.Sound;
using Wizard;

public class WatchTouchControl : NetworkTouchControl
{
  private const float IDLE_TIME = 20.0f;  // 放置タイマー
  private const int IDLE_EMOTE_KIND = 3;  // ジェスチャー種類数
  private float _timer = 0;   // 放置タイマー用

  private Coroutine idleTimeCoroutine;
  private ClassCharaPrm.EmotionType _previousEmotionType;
  private List<ClassCharaPrm.EmotionType> _idleEmoteList = new List<ClassCharaPrm.EmotionType>();

  public WatchTouchControl(BattleMgrBase battleMgr, BattleCamera battleCamera, BackGroundBase backGround ) : base(battleMgr, battleCamera, backGround)
  {
    this.notAttackFlag = true;
    this.notEmoteFlag = true;
    this.notDragPlayCardFlag = true;
    this.notEvolCardFlag = true;
  }

  /// <summary>
  /// Setters are public and getters private, so outside code can re-enable an action while only the
  /// overrides below read the flags.
  /// </summary>
  public bool notAttackFlag { private get; set; }
  public bool notEmoteFlag { private get; set; }
  public bool notDragPlayCardFlag { private get; set; }
  public bool notEvolCardFlag { private get; set; }

  protected override bool IsFeasibleAttack()
  {
    if( notAttackFlag ) {
      return false;
    }
    return base.IsFeasibleAttack();
  }
  protected override bool IsFeasibleEmote()
  {
    if (notEmoteFlag) {
      return false;
    }
    return base.IsFeasibleEmote();
  }
  protected override bool IsFeasiblePlayCard()
  {
    if (notDragPlayCardFlag) {
      return false;
    }
    return base.IsFeasiblePlayCard();
  }
  protected override bool IsFeasibleEvol()
  {
    if (notEvolCardFlag) {
      return false;
    }
    return base.IsFeasibleEvol();
  }

  #region 観戦用比較

  private System.Collections.IEnumerator CheckIdleTimeCoroutine()
  {
    var nowTime = Cute.TimeUtil.GetAbsoluteTime();
    var timeStamp = nowTime.Ticks;

    // Elapsed seconds are measured from the start timestamp each frame, and the loop yields until
    // IDLE_TIME, 20 seconds, has passed.
    while (IDLE_TIME - NetworkUtility.GetTimeSpanSecond(timeStamp) > 0f)
    {
      yield return null;
    }

    PlayRandomIdleEmote();
  }

  public void StartIdleEmote()
  {
    // Off the player's turn it returns before stopping anything, so an already running wait is
    // left as is.
    if (!_battleMgr.BattlePlayer.IsSelfTurn) return;

    // Stopping any previous wait first keeps a single countdown running.
    StopIdleEmote();
    idleTimeCoroutine = BattleCoroutine.GetInstance().StartCoroutine(CheckIdleTimeCoroutine());
  }

  public void StopIdleEmote()
  {
    if (idleTimeCoroutine != null)
    {
      BattleCoroutine.GetInstance().StopCoroutine(idleTimeCoroutine);
    }
  }

  public void PlayRandomIdleEmote()
  {
    if (_battleMgr.BattlePlayer.Class.IsDead || _battleMgr.BattleEnemy.Class.IsDead)
      return;

    List<ClassCharaPrm.EmotionType> emotions = new List<ClassCharaPrm.EmotionType> ();

    // Candidates run from BECKON up to but not including SIZE and skip the last played emotion, so
    // the same emote is not chosen twice in a row.
    for (int i = (int) ClassCharaPrm.EmotionType.BECKON; i < (int)ClassCharaPrm.EmotionType.SIZE; ++i) {
      ClassCharaPrm.EmotionType type = (ClassCharaPrm.EmotionType) i;
      if (type != _previousEmotionType)
        emotions.Add (type);
    }

    int idleEmoteCount = emotions.Count;
    if (idleEmoteCount == 0)
      return;

    // The int overload of Range excludes the maximum, so ran is always a valid index; with four
    // candidates it is 0 to 3.
    int ran = UnityEngine.Random.Range(0, idleEmoteCount);

    ClassCharaPrm.EmotionType emoteType = emotions [ran];
    _previousEmotionType = emoteType;

    VfxBase emotion = NullVfx.GetInstance();

    // The emote plays on the player side at 1.5 times scale inside a one-item sequence registered
    // as an immediate VFX.
    emotion = _battleMgr.BattlePlayer.Emotion.PlayEmotion(emoteType, 1.5f); //<-画面からはみ出すため大きさを1.5倍にする
    var sequence = SequentialVfxPlayer.Create();
    sequence.Register(emotion);
    _emotionVfxMgr.RegisterImmediateVfx(sequence);

    // Restarts the 20-second wait, so idle emotes keep repeating while it stays the player's turn.
    StartIdleEmote();
  }

  public void ResetEmoteHistory()
  {
    _previousEmotionType = ClassCharaPrm.EmotionType.NULL;
  }


  #endregion
}
