/*
 * Plays the tutorial battle result screen, then leaves the battle in a way chosen by the tutorial
 * step. TutorialResultAnimationHandler creates a GameObject holding a
 * TutorialResultAnimationAgent, passes it the battle camera, exposes the agent, mirrors its IsEnd
 * flag and destroys it. RunUI performs the same reset and title animation as the story result
 * screen, but has no reward dialog, panel slide or experience step. In tutorial mode it schedules
 * returnTutorial two seconds later. That method either ends the battle back to area select or, at
 * step 100, sends a load request whose success handler marks the agent finished and opens the
 * scenario scene.
 */
using System.Collections;
using UnityEngine;
using Cute;
using Toolbox = Cute.Toolbox;
using Wizard;
using static Wizard.ToolboxGame;

/// <summary>
/// チュートリアル結果画面アニメーション管理クラス
/// </summary>
public class TutorialResultAnimationHandler : IResultAnimationHandler
{
    /// <summary>
    /// Holder object for the agent; Destroy removes both.
    /// </summary>
    private readonly GameObject m_resultAnimationAgentObj;
    /// <summary>
    /// Agent component added to m_resultAnimationAgentObj in the constructor.
    /// </summary>
    private readonly TutorialResultAnimationAgent m_resultAnimationAgentIns;

    public TutorialResultAnimationHandler(BattleCamera battleCamera)
    {
        m_resultAnimationAgentObj = new GameObject();
        m_resultAnimationAgentIns = m_resultAnimationAgentObj.AddComponent<TutorialResultAnimationAgent>();
        // The camera is supplied before any RunUI call, since RunUI starts by turning off the
        // cut-in camera.
        m_resultAnimationAgentIns.GetComponent<TutorialResultAnimationAgent>().SetBattleCamera(battleCamera);
    }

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
            // This becomes true only through OnRequestTutorialFinish. For steps 1, 11 and 21, for
            // any other step, or when not in tutorial mode, the handler keeps reporting false.
            return m_resultAnimationAgentIns.IsEnd;
        }
    }

    /// <summary>
    /// ゲームオブジェクト破棄
    /// </summary>
    public void Destroy()
    {
        // Destroying the object also stops coroutines started on the agent, including the network
        // request begun in returnTutorial.
        Object.Destroy(m_resultAnimationAgentObj);
    }
}

public class TutorialResultAnimationAgent : ResultAnimationAgent
{
    /// <summary>
    /// アニメーション終了したか
    /// </summary>
    public bool IsEnd
    {
        get;
        // Only Finished sets this, and nothing clears it afterwards.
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
        // Hides the cut-in camera before the result widgets appear.
        m_BattleCamera.m_CutInCamera.gameObject.SetActive(false);

        // The panels start offset from their DefaultPosDict positions as on the story screen, but
        // nothing in this coroutine moves them back, so they stay away from their defaults.
        battleResultControl.ClassCharObj.transform.localPosition = battleResultControl.DefaultPosDict["ClassCharObj"] + Vector3.right * 1200;
        battleResultControl.ResultTitle.transform.localPosition = battleResultControl.DefaultPosDict["ResultTitle"] + Vector3.up * 500;
        battleResultControl.ClassInfo.transform.localPosition = battleResultControl.DefaultPosDict["ClassInfo"] + Vector3.left * 2000;
        battleResultControl.RankInfo.transform.localPosition = battleResultControl.DefaultPosDict["RankInfo"] + Vector3.left * 2000;
        battleResultControl.ButtonGrid.transform.localPosition = battleResultControl.DefaultPosDict["ButtonGrid"] + Vector3.down * 200;
        battleResultControl.PromoTitle.transform.localPosition = battleResultControl.DefaultPosDict["PromoTitle"] + Vector3.up * 500;
        battleResultControl.PromoPanel.transform.localPosition = battleResultControl.DefaultPosDict["PromoPanel"] + Vector3.down * 600;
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
        // Both gauges are zeroed and the current levels saved as the previous ones, though no
        // experience is added later in this coroutine.
        battleResultControl.SetClassExp(0, false);
        battleResultControl.SetRankExp(0, false);
        battleResultControl.ClassLvPrev = battleResultControl.ClassLv;
        battleResultControl.RankLvPrev = PlayerStaticData.UserRank;

        #region TitlePlate
        // isDraw is checked before isWin, so a draw always shows the draw plate with the lose top
        // sprite. Each plate starts at 10x scale and transparent.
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
        yield return new WaitForSeconds(0.1f);

        #region AnimationHead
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
        // The background fades to alpha 0.75 over 0.5 seconds while the title lands.
        TweenAlpha.Begin(battleResultControl.Bg.gameObject, 0.5f, 0.75f);
        yield return new WaitForSeconds(0.2f);

        TweenAlpha.Begin(battleResultControl.ArcaneIn.gameObject, 0.5f, 1f);
        TweenAlpha.Begin(battleResultControl.ArcaneOut.gameObject, 0.5f, 1f);
        iTween.ScaleTo(battleResultControl.ArcaneIn.gameObject, iTween.Hash("scale", Vector3.one, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        iTween.ScaleTo(battleResultControl.ArcaneOut.gameObject, iTween.Hash("scale", Vector3.one, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));

        // The scale is reset to exactly 1 after the 0.2 second landing, then the plate swells to
        // 1.1x over the following 2 seconds.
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

        // Waits out the 2 second swell; this coroutine never fades the title plates out
        // afterwards.
        yield return new WaitForSeconds(2.0f);
        #endregion AnimationHead


        // Invoke looks up returnTutorial by its string name, so renaming that method silently
        // stops the call. The delayed call fires after this coroutine has already ended. When
        // isTutorial is false, nothing here calls Finished.
        if (BattleMgrBase.isTutorial)
        {
            Invoke("returnTutorial", 2.0f);
        }

        yield break;
    }

    private void returnTutorial()
    {
        // Steps 1, 11 and 21 end the battle straight to area select without calling Finished; any
        // step not listed does nothing.
        switch (Data.Load.data.user_tutorial.tutorial_step)
        {
            case 1:
            case 11:
            case 21:
                GameMgr.GetIns().GetBattleCtrlIns().BattleEnd(UIManager.ViewScene.AreaSelect);
                break;

            case 100:
                // Step 100 sends a load request. On success OnRequestTutorialFinish runs; failures
                // go to BaseTask's shared handlers.
                Wizard.LoadTask loadTask = new Wizard.LoadTask();
                loadTask.SetParameter();
                // The request runs as a coroutine on this agent, so destroying the agent's object
                // before it completes stops it.
                StartCoroutine(Toolbox.NetworkManager.Connect(loadTask, OnRequestTutorialFinish, Wizard.BaseTask.OnRequestFailed, Wizard.BaseTask.OnFailedErrorCode));
                break;
        }
    }

    /// <summary>
    /// Marks the agent finished before building the first scene and starting the fade, so a caller
    /// polling IsEnd sees completion as soon as the request succeeds. The success code is not
    /// inspected.
    /// </summary>
    void OnRequestTutorialFinish(NetworkTask.ResultCode successcode)
    {
        Finished();
        //チュートリアル完了

        ToolboxGame.SetUp.BuildFirstScene();

        //チュートリアル終了シーケンスでそのまま一発でチュートリアル終了させる。
        UIManager.GetInstance().createInSceneLoading(false, false);
        // The lambda runs as the callback of CreatFadeClose. It ends the battle with no target
        // view, tears down area select, resets the selection statics and opens the scenario scene.
        UIManager.GetInstance().CreatFadeClose(() => 
        {
            GameMgr.GetIns().GetBattleCtrlIns().BattleEnd(null);
            UIManager.GetInstance().DestroyView(UIManager.ViewScene.AreaSelect);
            // The selection statics are reset before ChangeViewScene, which is the last call in
            // the callback. SELECT_QUEST_BEFORE_AFTER_INT is set to 3 as written.
            AreaSelectUI.SELECT_QUEST_ID = 0;
            AreaSelectUI.SELECT_CHAPTER = 0;
            AreaSelectUI.SELECT_QUEST_BEFORE_AFTER_INT = 3;
            UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Scenario);
        });
    }
    #endregion UI：アニメーション
}
