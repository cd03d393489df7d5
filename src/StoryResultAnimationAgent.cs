/*
 * Plays the story-mode battle result screen as a timed Unity coroutine.
 * StoryResultAnimationHandler owns a new GameObject carrying a StoryResultAnimationAgent, hands it
 * the battle camera, exposes the agent, mirrors its IsEnd flag and destroys the object. The
 * agent's RunUI first resets the result widgets to hidden, offset or zeroed states. It then plays
 * the win, lose or draw title, waits on the reward dialog, slides in the class panels and animates
 * class experience. Finally it runs either the reward check or the next-scene selector. IsEnd
 * turns true only at the coroutine's last steps, so a caller can poll the handler to learn when
 * the screen is done.
 */
using System.Collections;
using UnityEngine;
using Cute;
using Wizard;

/// <summary>
/// ストーリー結果画面アニメーション管理クラス
/// </summary>
public class StoryResultAnimationHandler : IResultAnimationHandler
{
    /// <summary>
    /// Holder object created in the constructor; Destroy removes it, and the agent component with
    /// it.
    /// </summary>
    private readonly GameObject m_resultAnimationAgentObj;
    /// <summary>
    /// Agent component added to m_resultAnimationAgentObj; it lives exactly as long as that object.
    /// </summary>
    private readonly StoryResultAnimationAgent m_resultAnimationAgentIns;

    public StoryResultAnimationHandler(BattleCamera battleCamera)
    {
        // Each handler creates its own unnamed GameObject, so every result screen gets a separate
        // agent and a separate IsEnd state.
        m_resultAnimationAgentObj = new GameObject();
        m_resultAnimationAgentIns = m_resultAnimationAgentObj.AddComponent<StoryResultAnimationAgent>();
        // The camera is passed in at construction so the agent already holds it when RunUI starts;
        // RunUI's first step turns off the cut-in camera.
        m_resultAnimationAgentIns.GetComponent<StoryResultAnimationAgent>().SetBattleCamera(battleCamera);
    }

    /// <summary>
    /// Returns the same agent component typed as the base ResultAnimationAgent.
    /// </summary>
    public ResultAnimationAgent m_resultAnimationAgent
    {
        get
        {
            return m_resultAnimationAgentIns;
        }
    }

    /// <summary>
    /// アニメーション終了したか
    /// </summary>
    public bool IsEnd
    {
        get
        {
            // Reads the agent's own flag, which only Finished sets.
            return m_resultAnimationAgentIns.IsEnd;
        }
    }

    /// <summary>
    /// ゲームオブジェクト破棄
    /// </summary>
    public void Destroy()
    {
        // Destroying the GameObject removes the agent too and stops any coroutine still running on
        // it.
        Object.Destroy(m_resultAnimationAgentObj);
    }
}

public class StoryResultAnimationAgent : ResultAnimationAgent
{
    /// <summary>
    /// アニメーション終了したか
    /// </summary>
    public bool IsEnd
    {
        get;
        // Only Finished sets this and nothing resets it, so an agent reports completion once and
        // stays finished.
        private set;
    }

    /// <summary>
    /// アニメーション終了
    /// </summary>
    void Finished()
    {
        IsEnd = true;
    }

    #region UI：アニメーション
    /// <summary>
    /// ＵＩ表示・アニメーション
    /// </summary>
    /// <param name="battleResultControl"></param>
    /// <returns></returns>
    public override IEnumerator RunUI(BattleResultNewControl battleResultControl, INextSceneSelector nextSceneSelector, bool isWin)
    {
        // Hides the cut-in camera before any result widget is shown.
        m_BattleCamera.m_CutInCamera.gameObject.SetActive(false);

        // Each panel starts offset from its default in DefaultPosDict so it can be tweened in
        // later; for example, ClassCharObj starts 1200 units to the right. Only ClassCharObj,
        // ResultTitle and ClassInfo are moved back in this coroutine; RankInfo, ButtonGrid,
        // PromoTitle and PromoPanel stay at their offsets here.
        battleResultControl.ClassCharObj.transform.localPosition = battleResultControl.DefaultPosDict["ClassCharObj"] + Vector3.right * 1200;
        battleResultControl.ResultTitle.transform.localPosition = battleResultControl.DefaultPosDict["ResultTitle"] + Vector3.up * 500;
        battleResultControl.ClassInfo.transform.localPosition = battleResultControl.DefaultPosDict["ClassInfo"] + Vector3.left * 2000;
        battleResultControl.RankInfo.transform.localPosition = battleResultControl.DefaultPosDict["RankInfo"] + Vector3.left * 2000;
        battleResultControl.ButtonGrid.transform.localPosition = battleResultControl.DefaultPosDict["ButtonGrid"] + Vector3.down * 200;
        battleResultControl.PromoTitle.transform.localPosition = battleResultControl.DefaultPosDict["PromoTitle"] + Vector3.up * 500;
        battleResultControl.PromoPanel.transform.localPosition = battleResultControl.DefaultPosDict["PromoPanel"] + Vector3.down * 600;
        // Every mission log entry starts hidden.
        for (int i = 0; i < battleResultControl.MissionLogList.Count; i++)
        {
            battleResultControl.MissionLogList[i].gameObject.SetActive(false);
        }

        battleResultControl.ClassCharObj.gameObject.SetActive(true);
        battleResultControl.ResultTitle.gameObject.SetActive(true);
        battleResultControl.ClassInfo.gameObject.SetActive(true);
        battleResultControl.RankInfo.gameObject.SetActive(true);
        battleResultControl.ButtonGrid.gameObject.SetActive(true);
        battleResultControl.BgBtn.gameObject.SetActive(true);
        battleResultControl.DivPanel.SetActive(false);
        // The arcane rings start at 1% scale and fully transparent; they grow to full size after
        // the title lands.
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
        battleResultControl.ResultInfo.labels[0].alpha = 0f;
        battleResultControl.ResultInfo.sprites[0].alpha = 0f;
        // Both gauges start empty, so AddClassExp later fills the class gauge from zero.
        battleResultControl.SetClassExp(0, false);
        battleResultControl.SetRankExp(0, false);
        // Records the class and rank levels as they are before this screen adds any experience.
        battleResultControl.ClassLvPrev = battleResultControl.ClassLv;
        battleResultControl.RankLvPrev = PlayerStaticData.UserRank;

        #region TitlePlate
        // isDraw is tested before isWin, so a draw shows the draw plate whatever isWin holds, and
        // it reuses the lose top sprite. Each title starts at ten times its size and transparent.
        // The background colour gets alpha 0 so the later tween can fade it in.
        if (battleResultControl.isDraw)
        {
            battleResultControl.TitleWin.gameObject.SetActive(false);
            battleResultControl.TitleLose.gameObject.SetActive(false);
            battleResultControl.TitleDraw.gameObject.SetActive(true);
            battleResultControl.TitleDraw.transform.localScale = 10 * Vector3.one;
            battleResultControl.TitleDraw.alpha = 0f;
            battleResultControl.Bg.color = new Color32(0, 48, 16, 0);
            battleResultControl.ResultTitle.spriteName = "result_top_lose";
        }
        else if (isWin)
        {
            battleResultControl.TitleWin.transform.localScale = 10 * Vector3.one;
            battleResultControl.TitleWin.gameObject.SetActive(true);
            battleResultControl.TitleLose.gameObject.SetActive(false);
            battleResultControl.TitleDraw.gameObject.SetActive(false);
            battleResultControl.TitleWin.alpha = 0f;
            battleResultControl.Bg.color = new Color32(32, 24, 0, 0);
            battleResultControl.ResultTitle.spriteName = "result_top_win";
        }
        else
        {
            battleResultControl.TitleLose.transform.localScale = 10 * Vector3.one;
            battleResultControl.TitleWin.gameObject.SetActive(false);
            battleResultControl.TitleLose.gameObject.SetActive(true);
            battleResultControl.TitleDraw.gameObject.SetActive(false);
            battleResultControl.TitleLose.alpha = 0f;
            battleResultControl.Bg.color = new Color32(0, 24, 48, 0);
            battleResultControl.ResultTitle.spriteName = "result_top_lose";
        }
        #endregion TitlePlate

        battleResultControl.MainPanel.alpha = 1f;
        // Short pause after the main panel becomes visible, before the title drops in.
        yield return new WaitForSeconds(0.1f);

        #region AnimationHead
        // The title shrinks from 10x to 1x and fades in over 0.2 seconds with a voice and a
        // jingle; a draw plays the same sounds as a loss.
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
        // The background fades from alpha 0 to 0.75 over 0.5 seconds while the title lands.
        TweenAlpha.Begin(battleResultControl.Bg.gameObject, 0.5f, 0.75f);
        yield return new WaitForSeconds(0.2f);

        TweenAlpha.Begin(battleResultControl.ArcaneIn.gameObject, 0.5f, 1f);
        TweenAlpha.Begin(battleResultControl.ArcaneOut.gameObject, 0.5f, 1f);
        iTween.ScaleTo(battleResultControl.ArcaneIn.gameObject, iTween.Hash("scale", Vector3.one, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        iTween.ScaleTo(battleResultControl.ArcaneOut.gameObject, iTween.Hash("scale", Vector3.one, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));

        // After the 0.2 second wait, the scale is set to exactly 1, ending the landing tween's
        // state, and the plate then swells slowly to 1.1x over the same 2 seconds the coroutine
        // waits below.
        if (battleResultControl.isDraw)
        {
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_TITLE_3, Vector3.zero);
            battleResultControl.TitleDraw.transform.localScale = Vector3.one;
            iTween.ScaleTo(battleResultControl.TitleDraw.gameObject, iTween.Hash("scale", Vector3.one * 1.1f, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.linear));
        }
        else if (isWin)
        {
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_TITLE_1, Vector3.zero);
            battleResultControl.TitleWin.transform.localScale = Vector3.one;
            iTween.ScaleTo(battleResultControl.TitleWin.gameObject, iTween.Hash("scale", Vector3.one * 1.1f, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.linear));
        }
        else
        {
            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_TITLE_2, Vector3.zero);
            battleResultControl.TitleLose.transform.localScale = Vector3.one;
            iTween.ScaleTo(battleResultControl.TitleLose.gameObject, iTween.Hash("scale", Vector3.one * 1.1f, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.linear));
        }

        if (battleResultControl.resultMsgWindowFlag)
        {
            // This coroutine starts ShowSpecialResultInfo and does not wait for it, so the two run
            // side by side.
            StartCoroutine(battleResultControl.ShowSpecialResultInfo());
        }
        yield return new WaitForSeconds(2.0f);
        #endregion AnimationHead

        #region RewardWindow
        // A draw skips the reward dialog and only fades its title. Otherwise, when
        // ShowRewardDialog returns true, the coroutine checks isRewardWait every frame and
        // continues once it becomes false.
        if (battleResultControl.isDraw)
        {
            TweenAlpha.Begin(battleResultControl.TitleDraw.gameObject, 0.2f, 0f);

            GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_BACK_3, battleResultControl.AnchorBottom.transform.position);
        }
        else
        {
            if (ShowRewardDialog(battleResultControl, isWin))
            {
                while (battleResultControl.isRewardWait)
                {
                    yield return null;
                }
            }

            if (isWin)
            {
                TweenAlpha.Begin(battleResultControl.TitleWin.gameObject, 0.2f, 0f);
                // The win plate fades out while blowing up to 3x; the lose plate only fades.
                iTween.ScaleTo(battleResultControl.TitleWin.gameObject, iTween.Hash("scale", Vector3.one * 3.0f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));

                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_BACK_1, battleResultControl.AnchorBottom.transform.position);
            }
            else
            {
                TweenAlpha.Begin(battleResultControl.TitleLose.gameObject, 0.2f, 0f);

                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_RESULT_BACK_2, battleResultControl.AnchorBottom.transform.position);
            }
        }


        yield return new WaitForSeconds(0.2f);
        #endregion RewardWindow

        #region ResultWindow
        // The music depends on isWin alone, so a draw passed with isWin false gets the lose loop.
        if (isWin)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlayBGM(Bgm.BGM_TYPE.SYS_WIN_LOOP);
        }
        else
        {
            GameMgr.GetIns().GetSoundMgrIns().PlayBGM(Bgm.BGM_TYPE.SYS_LOSE_LOOP);
        }

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_WINDOW_APPER);
        // The panels slide back to their defaults with staggered delays of 0.0, 0.1 and 0.3
        // seconds. The 1.0 second wait covers the longest one, 0.3 + 0.5 = 0.8 seconds.
        iTween.MoveTo(battleResultControl.ClassCharObj.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["ClassCharObj"], "time", 0.5f, "delay", 0.1f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        iTween.MoveTo(battleResultControl.ResultTitle.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["ResultTitle"], "time", 0.5f, "delay", 0.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        iTween.MoveTo(battleResultControl.ClassInfo.gameObject, iTween.Hash("position", battleResultControl.DefaultPosDict["ClassInfo"], "time", 0.5f, "delay", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        yield return new WaitForSeconds(1.0f);

        if (isWin)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlayVoice(Voice.TYPE.WIN, GameMgr.GetIns().GetDataMgrIns().GetSkinId());
        }

        // With no class experience gained, the gauge step is skipped. Otherwise five gauge sounds
        // 0.1 seconds apart, plus a 0.5 second hold, give the fill about 1.0 second.
        if (battleResultControl.ClassExpAdd > 0)
        {
            battleResultControl.AddClassExp();
            for (int i = 0; i < 5; i++)
            {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_RESULT_GAUGEUP);
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.5f);
        }
        #endregion ResultWindow

        // A win in chapter 1 never shows the next-scene selector here. It runs RewardCheck only
        // when StoryClearFlagBefore is non-zero, and does neither when that flag is zero. Every
        // other case shows the selector.
        if (AreaSelectUI.SELECT_CHAPTER == 1 && isWin)
        {
            if (battleResultControl.StoryClearFlagBefore != 0)
            {
                battleResultControl.RewardCheck();
            }
        }
        else
        {
            nextSceneSelector.Show();
        }

        // Achievement logs are prepared before Finished, so IsEnd turns true only after this call
        // returns.
        battleResultControl.PrepareAchievementLog();
        Finished();

        yield break;
    }
    #endregion UI：アニメーション
}
