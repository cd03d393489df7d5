/*
 * Sets up the story battle result screen's buttons and slides them into view. Setup must run
 * first. It clears and re-adds the click handlers and labels on the mission, home and retry
 * buttons of the BattleResultNewControl given to the constructor, choosing texts and destinations
 * by isWin. Show then tweens the button grid into place. The handlers read the shared AreaSelectUI
 * selection and hand control on to BattleEnd, a network task or the deck window.
 */
using UnityEngine;
using Wizard;

//! ストーリーパートでの結果シーンの遷移先を選択する
public class StoryNextSceneSelector : INextSceneSelector
{
    /// <summary>
    /// Result screen that every method here reads for its button objects, coroutine host and
    /// default positions; it is set once in the constructor.
    /// </summary>
    private BattleResultNewControl m_battleResultNewControl;

    public StoryNextSceneSelector(BattleResultNewControl battleResultControl)
    {
        m_battleResultNewControl = battleResultControl;
    }

    //! ボタン分岐やラベルの設定
    public void Setup(bool isWin, GameObject gameObject)
    {
        // ミッション
        m_battleResultNewControl.MissionBtnObj.labels[0].text = Data.SystemText.Get("Battle_0200");
        // Clearing before Add keeps a repeated Setup from stacking handlers on the same button.
        m_battleResultNewControl.MissionBtnObj.buttons[0].onClick.Clear();
        m_battleResultNewControl.MissionBtnObj.buttons[0].onClick.Add(new EventDelegate(() =>
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);

            // ぐるぐる表示
            UIManager.GetInstance().createInSceneCenterLoading(false, false, true);

            // ミッションを見る が押されたら、最新のミッション一覧を取得する
            MissionInfoTask task = new MissionInfoTask();
            task.SetParameter();
            // The request runs as a coroutine on the result control, so it lives only as long as
            // that component. The mission list is built in the first callback passed to Connect,
            // and the two BaseTask handlers take failures.
            m_battleResultNewControl.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, error =>
            {
                m_battleResultNewControl.CreateMissionList();
            }, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
        }));

        // ホーム
        m_battleResultNewControl.HomeBtnObj.labels[0].text = Data.SystemText.Get("Battle_0202");
        m_battleResultNewControl.HomeBtnObj.buttons[0].onClick.Clear();
        m_battleResultNewControl.HomeBtnObj.buttons[0].onClick.Add(new EventDelegate(() =>
        {
            AreaSelectUI.ResetQuestParameters();
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL_TRANS);
            GameMgr.GetIns().GetBattleCtrlIns().BattleEnd(UIManager.ViewScene.MyPage);
        }));


        // On a win the home button is hidden and retry becomes the next-chapter button. On a loss
        // the home button is relabelled and its handler from above is replaced, while retry leads
        // back to area selection.
        if (isWin)
        {
            m_battleResultNewControl.RetryBtnObj.labels[0].text = Data.SystemText.Get("Story_0004");
            m_battleResultNewControl.HomeBtnObj.gameObject.SetActive(false);
        }
        else
        {
            m_battleResultNewControl.RetryBtnObj.labels[0].text = Data.SystemText.Get("Story_0002");

            m_battleResultNewControl.HomeBtnObj.labels[0].text = Data.SystemText.Get("Battle_0204");
            m_battleResultNewControl.HomeBtnObj.buttons[0].onClick.Clear();
            // Chapter 1 starts the same quest again at once through QuestStartTask. Any other
            // chapter switches the battle type to QUEST and opens the deck window for the clan of
            // the selected class character, rooted at the gameObject passed to Setup.
            m_battleResultNewControl.HomeBtnObj.buttons[0].onClick.Add(new EventDelegate(() =>
            {
                // すごく応急処置で申し訳ないんですが…
                if (AreaSelectUI.SELECT_CHAPTER == 1)
                {
                    QuestStartTask task = new QuestStartTask();
                    task.SetParameter(AreaSelectUI.SELECT_QUEST_ID, AreaSelectUI.SELECT_CHAPTER, AreaSelectUI.SELECT_QUEST_CLASS_ID + 90);
                    TaskManager.GetInstance().StartQuestBattle(task, true);
                }
                else
                {
                    GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.QUEST;
                    var clanType = (int)GameMgr.GetIns().GetDataMgrIns().GetAllClassPrm(GameMgr.GetIns().GetDataMgrIns().SelectedClassCharID).GetClassCharaClanType();
                    UIManager.GetInstance().creatDeckWindow(gameObject, true, clanType, true);
                }
        }));
        }

        m_battleResultNewControl.RetryBtnObj.buttons[0].onClick.Clear();
        m_battleResultNewControl.RetryBtnObj.buttons[0].onClick.Add(new EventDelegate(() =>
        {
            // isWin is captured by this closure, so the destination is fixed when Setup runs, not
            // when the button is pressed.
            AreaSelectUI.CheckAndReturnSkinID();

            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE_TRANS);
            // 勝った時は次のストーリーへ
            if (isWin)
            {
                GameMgr.GetIns().GetBattleCtrlIns().BattleEnd(UIManager.ViewScene.Scenario);
            }
            // 負けた時はエリア選択まで戻る
            else
            {
                GameMgr.GetIns().GetBattleCtrlIns().BattleEnd(UIManager.ViewScene.AreaSelect);
            }
        }));
    }

    /// <summary>
    /// Moves the button grid to the local position stored under the "ButtonGrid" key over 0.5
    /// seconds with an exponential ease-out. The grid slides only if it sits somewhere else when
    /// this is called.
    /// </summary>
    public void Show()
    {
        // ** ボタングリッドをだんだん上に上げていく ** //
        iTween.MoveTo(
            m_battleResultNewControl.ButtonGrid.gameObject,
            iTween.Hash(
                "position", m_battleResultNewControl.DefaultPosDict["ButtonGrid"],
                "time", 0.5f,
                "islocal", true,
                "easetype", iTween.EaseType.easeOutExpo
            )
        );
    }
}
