/*
 * Ranked version of Matching: it sends the rank-battle matching and finish-load tasks, calls the
 * disconnect callback after the base disconnect, and reports the result to TaskManager. Unlike the
 * free version, the finish-load task goes directly through NetworkManager with
 * OnFinishedLoadedTask as its success callback, and its failures go to Wizard.BaseTask handlers
 * rather than OnErrorAPI.
 */
using System;
using UnityEngine;
using Cute;

public class Matching_RankMatch : Matching {
    public Matching_RankMatch(MonoBehaviour obj = null) : base() {
        baseObj = obj;
    }

    public override void DoMatching(Action onFinished, int need_init) {
        base.DoMatching(onFinished, need_init);

        Wizard.RankBattleDoMatchingTask task = new Wizard.RankBattleDoMatchingTask();
        // The deck parameter matches free battle: a default deck sends its class id plus 90,
        // otherwise the deck id is sent.
        task.SetParameter(isDefaultDeck ? SelectClassId + 90 : SelectDeckID, need_init);

        ConnectAPI(task, (Cute.NetworkTask.ResultCode error) => {
            DoMatchingResultSetting();
            onFinished.Call();
        });
    }

    public override void GotoBattle() {
        base.GotoBattle();

        Wizard.RankBattleFinishLoadTask task = new Wizard.RankBattleFinishLoadTask();
        baseObj.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(
            task,
            OnFinishedLoadedTask,
            Wizard.BaseTask.OnRequestFailed,
            Wizard.BaseTask.OnFailedErrorCode,
            true
        ));
    }

    public override void DisConnect(Action onDisconnected) {
        base.DisConnect(onDisconnected);
        onDisconnected.Call();
    }

    public override void ReturnScene() {
        base.ReturnScene();
    }

    // 結果送信
    public override void FinishTask(GameObject returnObj, int class_chara_id, int resultType, int total_turn) {
        base.FinishTask(returnObj, class_chara_id, resultType, total_turn);
        TaskManager.GetInstance().StartRankMatchFinishTaskData(returnObj, "ReturnPost", class_chara_id, resultType, total_turn);
    }
}
