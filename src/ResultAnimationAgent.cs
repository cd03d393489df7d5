/*
 * Base component for result-screen animations. It stores the battle camera through SetBattleCamera
 * and has a RunUI that ends at once unless a subclass overrides it. ShowRewardDialog gathers the
 * story reward and mission rewards into at most one dialog and returns whether one was built.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Wizard;

public class ResultAnimationAgent : MonoBehaviour
{
    protected BattleCamera m_BattleCamera;
    public void SetBattleCamera(BattleCamera battleCamera)
    { m_BattleCamera = battleCamera; }

    #region IResultAnimationAgent members

    public virtual IEnumerator RunUI(
        BattleResultNewControl battleResultControl,
        INextSceneSelector nextSceneSelector,
        bool isWin
    )
    { yield break; }

    #endregion

    // 獲得報酬表示
    protected bool ShowRewardDialog(
        BattleResultNewControl battleResultControl,
        bool addStoryReward = false
    )
    {
        RewardBase dialog = null;

        // The story reward is added only when the caller asks for it and StoryClearFlagBefore is
        // 0.
        if( addStoryReward && battleResultControl.StoryClearFlagBefore == 0)
        {
            if (dialog == null)
            {
                dialog = CreateDialog(battleResultControl);
            }

            dialog.AddStoryReward();
        }

        // The dialog is created lazily, so the story reward and mission rewards share one dialog.
        // For example, a story reward plus two mission rewards gives one CreateDialog call, then
        // AddStoryReward and two AddReward calls. Money totals are updated before the dialog is
        // filled.
        List<ReceivedReward> receivedRewards = battleResultControl.ResultReporter.MissionRewards;
        if (receivedRewards != null && receivedRewards.Count > 0)
        {
            ReceiveReward.updateAllMoney(receivedRewards);
            if (dialog == null)
            {
                dialog = CreateDialog(battleResultControl);
            }

            for(int i = 0; i < receivedRewards.Count; i++)
            {
                dialog.AddReward(receivedRewards[i]);
            }
        }

        if (dialog != null)
        {
            // EndCreate is called once, after all rewards have been added.
            dialog.EndCreate();
        }

        // True tells the caller a dialog is open and it should wait on isRewardWait.
        return dialog != null;
    }

    private RewardBase CreateDialog(BattleResultNewControl result)
    {
        result.isRewardWait = false;

        UIManager.GetInstance().createInSceneCenterLoading(false, false, true);
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
        dialog.SetSize(DialogBase.Size.M);
        SystemText data = Data.SystemText;
        dialog.SetTitleLabel(data.Get("Story_0029"));
        dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        // Closing the dialog calls RewardCheck on the result control.
        dialog.OnClose = result.RewardCheck;

        // Instantiates the result's reward prefab as a child of the dialog and returns its
        // RewardBase, which receives the rewards.
        RewardBase reward = NGUITools.AddChild(dialog.gameObject, result.m_RewardBase.gameObject).GetComponent<RewardBase>();
        return reward;
    }
}
