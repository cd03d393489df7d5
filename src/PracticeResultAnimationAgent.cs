/*
 * Runs the practice-mode result screen as one coroutine. It first moves the result panels off
 * screen, hides the title sprites it won't use, and clears alphas and the experience display. It
 * then plays a timed sequence of title zoom-in, sounds, effects and panel slide-ins, branching at
 * each stage on draw, win or loss. At every title branch the draw check comes before isWin, so a
 * draw takes the draw path whatever isWin holds. Non-draw results may pause on a reward dialog
 * until isRewardWait clears. IsEnd is set only when the sequence reaches its last step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wizard;

/// <summary>
/// 練習モードのリザルトアニメーションを制御するクラス
/// </summary>
public class PracticeResultAnimationAgent : ResultAnimationAgent {

    /// <summary>
    /// 終了したかどうか
    /// </summary>
    public bool IsEnd { get; private set; }

    /// <summary>
    /// Only the final step of RunUI calls this, so IsEnd stays false while the coroutine is still
    /// running or if it is stopped before the end.
    /// </summary>
    private void Finished()
    {
        IsEnd = true;
    }

    /// <summary>
    /// リザルト画面 UIアニメーション
    /// </summary>
    /// <returns>The UI.</returns>
    /// <param name="battleResultControl">Battle result control.</param>
    /// <param name="nextSceneSelector">goto scene selector.</param>
    /// <param name="isWin">If set to <c>true</c> is win.</param>
    public override IEnumerator RunUI(BattleResultNewControl battleResultControl, INextSceneSelector nextSceneSelector, bool isWin) {

        // 必要なオブジェクトを取得しておく
        m_BattleCamera.m_CutInCamera.gameObject.SetActive(false);

        // Each panel starts at its stored default position plus an offset, and the later MoveTo
        // calls slide it back to DefaultPosDict. Only ClassCharObj, ResultTitle and ClassInfo are
        // moved back in this method, so RankInfo, ButtonGrid, PromoTitle and PromoPanel keep their
        // offsets here.
        battleResultControl.ClassCharObj.transform.localPosition = battleResultControl.DefaultPosDict["ClassCharObj"] + Vector3.right * 1200.0f; // 右側
        battleResultControl.ResultTitle.transform.localPosition = battleResultControl.DefaultPosDict["ResultTitle"] + Vector3.up * 500.0f; // 上側
        battleResultControl.ClassInfo.transform.localPosition = battleResultControl.DefaultPosDict["ClassInfo"] + Vector3.left * 2000.0f; // 左側
        battleResultControl.RankInfo.transform.localPosition = battleResultControl.DefaultPosDict["RankInfo"] + Vector3.left * 2000.0f; // 左側
        battleResultControl.ButtonGrid.transform.localPosition = battleResultControl.DefaultPosDict["ButtonGrid"] + Vector3.down * 200f; // 下側
        battleResultControl.PromoTitle.transform.localPosition = battleResultControl.DefaultPosDict["PromoTitle"] + Vector3.up * 500.0f; // 上側
        battleResultControl.PromoPanel.transform.localPosition = battleResultControl.DefaultPosDict["PromoPanel"] + Vector3.down * 600.0f; // 下側

        // Mission log rows are hidden, and nothing later in this method turns them back on.
        for (int i = 0; i < battleResultControl.MissionLogList.Count; i++) {
            battleResultControl.MissionLogList[i].gameObject.SetActive(false);
        }

        battleResultControl.ClassCharObj.gameObject.SetActive(true);
        battleResultControl.ResultTitle.gameObject.SetActive(true);
        battleResultControl.ClassInfo.gameObject.SetActive(true);
        battleResultControl.RankInfo.gameObject.SetActive(true);
        battleResultControl.ButtonGrid.gameObject.SetActive(true);
        battleResultControl.BgBtn.gameObject.SetActive(true);
        battleResultControl.DivPanel.SetActive(false); // 高位レート表示は無効

        // 初期化
        battleResultControl.ArcaneIn.transform.localScale = Vector3.one * 0.01f;
        // Both arcane rings start at 1% scale and invisible. The later 2-second easeOutExpo scale
        // grows them to full size while a 0.5-second fade brings them in.
        battleResultControl.ArcaneOut.transform.localScale = Vector3.one * 0.01f;
        battleResultControl.ArcaneIn.alpha = 0.0f;
        battleResultControl.ArcaneOut.alpha = 0.0f;
        battleResultControl.ClassExpAddLabel.alpha = 0.0f;
        battleResultControl.RankExpAddLabel.alpha = 0.0f;

        battleResultControl.RankExpBonusTitle.alpha = 0.0f;
        battleResultControl.RankExpBonusLabel.alpha = 0.0f;
        battleResultControl.BlackBg.alpha = 0.0f;

        battleResultControl.PromoRankIcon.alpha = 0.0f;
        // Only the first label and the first sprite of ResultInfo are cleared here.
        battleResultControl.ResultInfo.labels[0].alpha = 0.0f;
        battleResultControl.ResultInfo.sprites[0].alpha = 0.0f;

        // Both experience bars are set to zero before AddClassExp runs further down, so any gain
        // is shown starting from an empty bar.
        battleResultControl.SetClassExp(0, false); // CLASS経験値を減らす
        battleResultControl.SetRankExp(0, false); // RANK経験値を減らす

        // The current class level and the player's rank are stored as the previous values before
        // any experience is added in this sequence.
        battleResultControl.ClassLvPrev = battleResultControl.ClassLv;
        battleResultControl.RankLvPrev = PlayerStaticData.UserRank;

        // Whichever title is kept starts at 10x scale with alpha 0, so the 0.2 s tween after the
        // first wait shrinks it to 1x while it fades in. The background colour also has alpha 0
        // and is faded up later.
        if (battleResultControl.isDraw == true) // 引き分け
        {
            battleResultControl.TitleWin.gameObject.SetActive(false);
            battleResultControl.TitleLose.gameObject.SetActive(false);
            battleResultControl.TitleDraw.gameObject.SetActive(true);

            battleResultControl.TitleDraw.transform.localScale = Vector3.one * 10;
            battleResultControl.TitleDraw.alpha = 0.0f;

            battleResultControl.Bg.color = new Color32(0, 48, 16, 0);

            // A draw reuses the loss header sprite.
            battleResultControl.ResultTitle.spriteName = "result_top_lose";
        }
        else if (isWin == true) // 勝利画面
        {
            battleResultControl.TitleWin.transform.localScale = Vector3.one * 10;
            battleResultControl.TitleWin.gameObject.SetActive(true);
            battleResultControl.TitleLose.gameObject.SetActive(false);
            battleResultControl.TitleDraw.gameObject.SetActive(false);

            battleResultControl.TitleWin.alpha = 0.0f;

            battleResultControl.Bg.color = new Color32(32, 24, 0, 0);

            battleResultControl.ResultTitle.spriteName = "result_top_win";
        }
        else // 敗北画面
        {
            battleResultControl.TitleLose.transform.localScale = Vector3.one * 10;
            battleResultControl.TitleWin.gameObject.SetActive(false);
            battleResultControl.TitleLose.gameObject.SetActive(true);
            battleResultControl.TitleDraw.gameObject.SetActive(false);

            battleResultControl.TitleLose.alpha = 0.0f;

            battleResultControl.Bg.color = new Color32(0, 24, 48, 0);

            battleResultControl.ResultTitle.spriteName = "result_top_lose";
        }

        battleResultControl.MainPanel.alpha = 1.0f;

        // This is a 0.1 s pause between the instant setup above and the first title zoom.
        yield return new WaitForSeconds(0.1f);

        if (battleResultControl.isDraw == true) // 引き分け
        {
            // A draw plays the same two sounds as a loss. Both start in the same frame, so the
            // result SE and the jingle overlap.
            TweenAlpha.Begin(battleResultControl.TitleDraw.gameObject, 0.2f, 1.0f);
            iTween.ScaleTo(battleResultControl.TitleDraw.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));

            // SE AND BGM (同時鳴らし)
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_YOULOSE);
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_JINGLE_LOSE);
        }
        else if (isWin == true) // 勝利画面
        {
            TweenAlpha.Begin(battleResultControl.TitleWin.gameObject, 0.2f, 1.0f);
            iTween.ScaleTo(battleResultControl.TitleWin.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));

            // SE&BGM
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_YOUWIN);
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_JINGLE_WIN);
        }
        else // 敗北画面
        {
            TweenAlpha.Begin(battleResultControl.TitleLose.gameObject, 0.2f, 1.0f);
            iTween.ScaleTo(battleResultControl.TitleLose.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));

            // SE&BGM
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_YOULOSE);
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_JINGLE_LOSE);
        }

        // The background fades from alpha 0 to 0.75 over 0.5 s, so it never becomes fully opaque.
        TweenAlpha.Begin(battleResultControl.Bg.gameObject, 0.5f, 0.75f);

        yield return new WaitForSeconds(0.2f);

        // The rings start 0.3 s into the sequence, after the 0.1 s and 0.2 s waits, while the
        // title zoom is finishing.
        TweenAlpha.Begin(battleResultControl.ArcaneIn.gameObject, 0.5f, 1.0f);
        TweenAlpha.Begin(battleResultControl.ArcaneOut.gameObject, 0.5f, 1.0f);
        iTween.ScaleTo(battleResultControl.ArcaneIn.gameObject, iTween.Hash("scale", Vector3.one, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        iTween.ScaleTo(battleResultControl.ArcaneOut.gameObject, iTween.Hash("scale", Vector3.one, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));

        if (battleResultControl.isDraw == true) // 引き分け
        {
            // The title scale is set to exactly 1 before the slow 2 s linear grow to 1.1. This way
            // the drift starts from 1 even if the 0.2 s zoom started just before has not quite
            // settled.
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_TITLE_3, Vector3.zero, null);
            battleResultControl.TitleDraw.transform.localScale = Vector3.one;
            iTween.ScaleTo(battleResultControl.TitleDraw.gameObject, iTween.Hash("scale", Vector3.one * 1.1f, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.linear));
        }
        else if (isWin == true) // 勝利画面
        {
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_TITLE_1, Vector3.zero, null);
            battleResultControl.TitleWin.transform.localScale = Vector3.one;
            iTween.ScaleTo(battleResultControl.TitleWin.gameObject, iTween.Hash("scale", Vector3.one * 1.1f, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.linear));
        }
        else // 敗北画面
        {
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_TITLE_2, Vector3.zero, null);
            battleResultControl.TitleLose.transform.localScale = Vector3.one;
            iTween.ScaleTo(battleResultControl.TitleLose.gameObject, iTween.Hash("scale", Vector3.one * 1.1f, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.linear));
        }

        // メッセージウインドウ表示（タイトルとかぶらないように）
        if (battleResultControl.resultMsgWindowFlag == true)
        {
            // 特別勝利時のメッセージウインドウ表示
            StartCoroutine(battleResultControl.ShowSpecialResultInfo());
        }

        // This 2 s wait matches the title grow. ShowSpecialResultInfo was started as a separate
        // coroutine, so it runs alongside and is not waited on.
        yield return new WaitForSeconds(2.0f);

        // A draw skips the reward dialog, and only the draw title fades here without a scale
        // change.
        if (battleResultControl.isDraw == true) // 引き分け
        {
            TweenAlpha.Begin(battleResultControl.TitleDraw.gameObject, 0.2f, 0.0f);
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_BACK_3, battleResultControl.AnchorBottom.transform.position, null);
        }
        else
        {
            // When ShowRewardDialog returns true, the loop yields one frame at a time until
            // isRewardWait is false. The rest of the sequence, including Finished, waits on that
            // flag.
            if (ShowRewardDialog(battleResultControl, false))
            {
                while (battleResultControl.isRewardWait)
                {
                    yield return null;
                }
            }

            if (isWin == true) // 勝利画面
            {
                TweenAlpha.Begin(battleResultControl.TitleWin.gameObject, 0.2f, 0.0f);
                // Only the win title blows up to 3x as it fades out; the lose title just fades.
                iTween.ScaleTo(battleResultControl.TitleWin.gameObject, iTween.Hash("scale", Vector3.one * 3.0f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_BACK_1, battleResultControl.AnchorBottom.transform.position, null);
            }
            else // 敗北画面
            {
                TweenAlpha.Begin(battleResultControl.TitleLose.gameObject, 0.2f, 0.0f);
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_BACK_2, battleResultControl.AnchorBottom.transform.position, null);
            }
        }

        yield return new WaitForSeconds(0.2f);

        // 背景、ウインドウ
        // BGM
        if (isWin == true)
        {
            // The BGM choice looks only at isWin and ignores isDraw, so a draw with isWin false
            // gets the lose loop.
            GameMgr.GetIns().GetSoundMgrIns().PlayBGM(Bgm.BGM_TYPE.SYS_WIN_LOOP); // BGM
        }
        else
        {
            GameMgr.GetIns().GetSoundMgrIns().PlayBGM(Bgm.BGM_TYPE.SYS_LOSE_LOOP); // BGM
        }

        // SE
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_WINDOW_APPER);

        // The panels slide back with staggered delays of 0.1, 0.0 and 0.3 s. The 1 s wait below
        // covers the slowest one, which takes 0.3 + 0.5 = 0.8 s.
        iTween.MoveTo(battleResultControl.ClassCharObj.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["ClassCharObj"], "time", 0.5f, "delay", 0.1f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        iTween.MoveTo(battleResultControl.ResultTitle.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["ResultTitle"], "time", 0.5f, "delay", 0.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        iTween.MoveTo(battleResultControl.ClassInfo.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["ClassInfo"], "time", 0.5f, "delay", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));

        yield return new WaitForSeconds(1.0f);

        // 勝利時ボイス
        if (isWin == true)
        {
            // The win voice is chosen using the skin id read from the data manager.
            GameMgr.GetIns().GetSoundMgrIns().PlayVoice(Voice.TYPE.WIN, GameMgr.GetIns().GetDataMgrIns().GetSkinId());
        }

        // The gauge stage runs only for a positive ClassExpAdd. It plays five ticks 0.1 s apart
        // (0.5 s) and then waits 0.5 s more, about 1 s in total before the buttons appear. Rank
        // experience is not added in this method.
        if (battleResultControl.ClassExpAdd > 0)
        {
            battleResultControl.AddClassExp();

            for (int i = 0; i < 5; i++)
            {
                // 経験値ゲージの上昇音
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_GAUGEUP);
                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(0.5f);
        }

        // The buttons appear only after the experience stage. Next the achievement log is
        // prepared, and IsEnd is set last.
        nextSceneSelector.Show(); // ボタンオブジェクトを表示

        // 実績ログバー準備
        battleResultControl.PrepareAchievementLog();

        Finished();
    }
}
