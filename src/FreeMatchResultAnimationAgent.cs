/*
 * Plays the free-match battle result screen as one timed coroutine. It first parks panels at
 * offsets from their default positions, hides or zeroes widgets, and picks draw, win or lose
 * visuals, with draw checked before isWin. It then runs staged animations separated by
 * WaitForSeconds: title slam-in, arcane circles growing, the title effect with a slow zoom, an
 * optional special message, and the reward dialog wait (non-draw only). After that the title
 * exits, three panels slide home and the class exp gauge fills. IsEnd turns true only after the
 * next-scene selector is shown, so callers can poll it for completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Wizard;

public class FreeMatchResultAnimationAgent : ResultAnimationAgent
{   public FreeMatchResultAnimationAgent() { }

    /// <summary>
    /// Starts false and is set only by Finished as the last step of RunUI; it is never reset, so an
    /// instance reports a single run.
    /// </summary>
    public bool IsEnd { get; private set; }


    private void Finished()
    { IsEnd = true; }

    #region IResultAnimationAgent members

    public override IEnumerator RunUI(
        BattleResultNewControl battleResultControl,
        INextSceneSelector nextSceneSelector
        ,bool isWin
    )
    {
        // Requires SetBattleCamera to have been called before RunUI starts, since m_BattleCamera
        // is dereferenced here.
        m_BattleCamera.m_CutInCamera.gameObject.SetActive(false);

        // Each panel starts at its DefaultPosDict entry plus an offset, so it is out of view. For
        // example, ClassCharObj starts 1200 units right of its default. The later MoveTo calls
        // return ClassCharObj, ResultTitle and ClassInfo to exactly these default positions.
        battleResultControl.ClassCharObj.transform.localPosition = battleResultControl.DefaultPosDict["ClassCharObj"] + Vector3.right * 1200f;
        battleResultControl.ResultTitle.transform.localPosition = battleResultControl.DefaultPosDict["ResultTitle"] + Vector3.up * 500f;
        battleResultControl.ClassInfo.transform.localPosition = battleResultControl.DefaultPosDict["ClassInfo"] + Vector3.left * 2000f;
        battleResultControl.RankInfo.transform.localPosition = battleResultControl.DefaultPosDict["RankInfo"] + Vector3.left * 2000f;
        battleResultControl.ButtonGrid.transform.localPosition = battleResultControl.DefaultPosDict["ButtonGrid"] + Vector3.down * 200f;
        battleResultControl.PromoTitle.transform.localPosition = battleResultControl.DefaultPosDict["PromoTitle"] + Vector3.up * 500f;
        battleResultControl.PromoPanel.transform.localPosition = battleResultControl.DefaultPosDict["PromoPanel"] + Vector3.down * 600f;

        for (int i = 0; i < battleResultControl.MissionLogList.Count; ++i)
        { battleResultControl.MissionLogList[i].gameObject.SetActive(false); }
        battleResultControl.ClassCharObj.gameObject.SetActive(true);
        battleResultControl.ResultTitle.gameObject.SetActive(true);
        battleResultControl.ClassInfo.gameObject.SetActive(true);
        battleResultControl.RankInfo.gameObject.SetActive(true);
        battleResultControl.ButtonGrid.gameObject.SetActive(true);
        battleResultControl.BgBtn.gameObject.SetActive(true);
        battleResultControl.DivPanel.SetActive(false);

        // The arcane circles start at 1% scale and fully transparent, so the later 0.5s fade and
        // 2s easeOutExpo scale to Vector3.one make them bloom outward.
        battleResultControl.ArcaneIn.transform.localScale = Vector3.one * 0.01f;
        battleResultControl.ArcaneOut.transform.localScale = Vector3.one * 0.01f;

        battleResultControl.ArcaneIn.alpha = 0f;
        battleResultControl.ArcaneOut.alpha = 0f;
        battleResultControl.ClassExpAddLabel.alpha = 0f;
        battleResultControl.RankExpAddLabel.alpha = 0f;
        battleResultControl.RankExpBonusTitle.alpha = 0f;
        battleResultControl.RankExpBonusLabel.alpha = 0f;
        battleResultControl.BlackBg.alpha = 0f;
        battleResultControl.PromoRankIcon.alpha = 0f;
        // Only the first label and sprite of ResultInfo are hidden here.
        battleResultControl.ResultInfo.labels[0].alpha = 0f;
        battleResultControl.ResultInfo.sprites[0].alpha = 0f;

        // Both gauges start empty before any exp is added later in this coroutine.
        battleResultControl.SetClassExp(0, false);
        battleResultControl.SetRankExp(0, false);

        // Records the current class level and user rank as the previous values before AddClassExp
        // runs near the end.
        battleResultControl.ClassLvPrev = battleResultControl.ClassLv;
        battleResultControl.RankLvPrev = PlayerStaticData.UserRank;

        // isDraw is tested before isWin, so a draw always gets draw visuals whatever isWin says.
        // It reuses the lose top sprite and, below, the lose sounds. Every Bg colour has alpha 0
        // and is faded in later.
        if (battleResultControl.isDraw)
        {
            battleResultControl.TitleWin.gameObject.SetActive(false);
            battleResultControl.TitleLose.gameObject.SetActive(false);
            battleResultControl.TitleDraw.gameObject.SetActive(true);

            // The title starts at 10x scale and transparent. The next stage fades it in over 0.2s
            // while shrinking it to 1x with easeInQuad.
            battleResultControl.TitleDraw.transform.localScale = Vector3.one * 10f;
            battleResultControl.TitleDraw.alpha = 0f;
            battleResultControl.Bg.color = new Color32(0, 48, 16, 0);

            battleResultControl.ResultTitle.spriteName = "result_top_lose";
        }
        else if (isWin)
        {
            battleResultControl.TitleWin.gameObject.SetActive(true);
            battleResultControl.TitleLose.gameObject.SetActive(false);
            battleResultControl.TitleDraw.gameObject.SetActive(false);

            battleResultControl.TitleWin.transform.localScale = Vector3.one * 10f;
            battleResultControl.TitleWin.alpha = 0f;
            battleResultControl.Bg.color = new Color32(32, 24, 0, 0);

            battleResultControl.ResultTitle.spriteName = "result_top_win";
        }
        else
        {
            battleResultControl.TitleWin.gameObject.SetActive(false);
            battleResultControl.TitleLose.gameObject.SetActive(true);
            battleResultControl.TitleDraw.gameObject.SetActive(false);

            battleResultControl.TitleLose.transform.localScale = Vector3.one * 10f;
            battleResultControl.TitleLose.alpha = 0f;
            battleResultControl.Bg.color = new Color32(0, 24, 48, 0);

            battleResultControl.ResultTitle.spriteName = "result_top_lose";
        }

        // The main panel becomes visible only after all the starting state above is set, so the
        // setup is not seen in between.
        battleResultControl.MainPanel.alpha = 1f;

        yield return new WaitForSeconds(0.1f);

        if (battleResultControl.isDraw)
        {
            TweenAlpha.Begin(battleResultControl.TitleDraw.gameObject, 0.2f, 1f);
            iTween.ScaleTo(battleResultControl.TitleDraw.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_YOULOSE);
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_JINGLE_LOSE);
        }
        else if (isWin)
        {
            TweenAlpha.Begin(battleResultControl.TitleWin.gameObject, 0.2f, 1f);
            iTween.ScaleTo(battleResultControl.TitleWin.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_YOUWIN);
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_JINGLE_WIN);
        }
        else
        {
            TweenAlpha.Begin(battleResultControl.TitleLose.gameObject, 0.2f, 1f);
            iTween.ScaleTo(battleResultControl.TitleLose.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_YOULOSE);
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_JINGLE_LOSE);
        }

        // Fades the tinted background to 0.75 alpha over 0.5s, overlapping the title tweens.
        TweenAlpha.Begin(battleResultControl.Bg.gameObject, 0.5f, 0.75f);

        // This 0.2s wait matches the title's fade and shrink time, so the next stage begins as the
        // title lands.
        yield return new WaitForSeconds(0.2f);

        // Both arcane circles fade in over 0.5s and scale to full size over 2s.
        TweenAlpha.Begin(battleResultControl.ArcaneIn.gameObject, 0.5f, 1f);
        TweenAlpha.Begin(battleResultControl.ArcaneOut.gameObject, 0.5f, 1f);
        iTween.ScaleTo(battleResultControl.ArcaneIn.gameObject, iTween.Hash("scale", Vector3.one, "time", 2f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        iTween.ScaleTo(battleResultControl.ArcaneOut.gameObject, iTween.Hash("scale", Vector3.one, "time", 2f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));

        if (battleResultControl.isDraw)
        {
            // The result effect is started at the world origin. The title scale is then snapped to
            // exactly 1 so the slow 2s linear zoom to 1.1 starts from a known size.
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_TITLE_3, Vector3.zero, null);

            battleResultControl.TitleDraw.transform.localScale = Vector3.one;

            iTween.ScaleTo(battleResultControl.TitleDraw.gameObject, iTween.Hash(
                "scale", Vector3.one * 1.1f,
                "time", 2f,
                "islocal", true,
                "easetype", iTween.EaseType.linear
            ));
        }
        else if (isWin)
        {
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_TITLE_1, Vector3.zero, null);

            battleResultControl.TitleWin.transform.localScale = Vector3.one;

            iTween.ScaleTo(battleResultControl.TitleWin.gameObject, iTween.Hash(
                "scale", Vector3.one * 1.1f,
                "time", 2f,
                "islocal", true,
                "easetype", iTween.EaseType.linear
            ));
        }
        else
        {
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_TITLE_2, Vector3.zero, null);

            battleResultControl.TitleLose.transform.localScale = Vector3.one;

            iTween.ScaleTo(battleResultControl.TitleLose.gameObject, iTween.Hash(
                "scale", Vector3.one * 1.1f,
                "time", 2f,
                "islocal", true,
                "easetype", iTween.EaseType.linear
            ));
        }

        // スペシャルメッセージ表示
        if (battleResultControl.resultMsgWindowFlag)
        {
            // Runs as a separate coroutine on this component and is not awaited, so it overlaps
            // the following stages.
            StartCoroutine(battleResultControl.ShowSpecialResultInfo());
        }

        // Waits out the 2s title zoom and the arcane scale.
        yield return new WaitForSeconds(2f);

        // A draw skips the reward dialog entirely and only fades the title out over the
        // bottom-anchored effect.
        if (battleResultControl.isDraw)
        {
            TweenAlpha.Begin(battleResultControl.TitleDraw.gameObject, 0.2f, 0f);
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_BACK_3, battleResultControl.AnchorBottom.transform.position, null);
        }
        else
        {
            // 獲得報酬表示
            if (ShowRewardDialog(battleResultControl))
            {
                while (battleResultControl.isRewardWait) yield return null;
            }

            // Reached once any reward dialog has stopped holding isRewardWait. The win title fades
            // while growing to 3x; the lose title only fades.
            if (isWin)
            {
                TweenAlpha.Begin(battleResultControl.TitleWin.gameObject, 0.2f, 0f);
                iTween.ScaleTo(battleResultControl.TitleWin.gameObject, iTween.Hash("scale", Vector3.one * 3f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_BACK_1, battleResultControl.AnchorBottom.transform.position, null);
            }
            else
            {
                TweenAlpha.Begin(battleResultControl.TitleLose.gameObject, 0.2f, 0f);
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_BACK_2, battleResultControl.AnchorBottom.transform.position, null);
            }
        }

        yield return new WaitForSeconds(0.2f);

        // The BGM loop depends on isWin alone, so a draw with isWin false plays the lose loop.
        if (isWin)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlayBGM(Bgm.BGM_TYPE.SYS_WIN_LOOP, 0);
        }
        else
        {
            GameMgr.GetIns().GetSoundMgrIns().PlayBGM(Bgm.BGM_TYPE.SYS_LOSE_LOOP, 0);
        }
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_WINDOW_APPER);
        // Delays of 0.1s, 0.0s and 0.3s stagger the 0.5s slides: ResultTitle first, then
        // ClassCharObj, then ClassInfo.
        iTween.MoveTo(battleResultControl.ClassCharObj.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["ClassCharObj"], "time", 0.5f, "delay", 0.1f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        iTween.MoveTo(battleResultControl.ResultTitle.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["ResultTitle"], "time", 0.5f, "delay", 0.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        iTween.MoveTo(battleResultControl.ClassInfo.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["ClassInfo"], "time", 0.5f, "delay", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));

        // The latest slide ends at 0.3 + 0.5 = 0.8s, so this 1s wait lets all three settle.
        yield return new WaitForSeconds(1f);

        if (isWin)
        {
            // The win voice is chosen by the player's current skin id.
            GameMgr.GetIns().GetSoundMgrIns().PlayVoice(Voice.TYPE.WIN, GameMgr.GetIns().GetDataMgrIns().GetSkinId());
        }

        // The gauge stage runs only when exp was gained. Five gauge sounds 0.1s apart plus a 0.5s
        // pause add 1.0s of waiting.
        if (battleResultControl.ClassExpAdd > 0)
        {
            battleResultControl.AddClassExp();
            for (int i = 0; i < 5; ++i)
            {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_GAUGEUP);
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.5f);
        }
            // Shown only after every stage above. The achievement log is then prepared, and IsEnd
            // is set last.
            nextSceneSelector.Show();
        battleResultControl.PrepareAchievementLog();
        Finished();
    }

    #endregion
}
