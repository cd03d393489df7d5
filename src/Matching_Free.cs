/*
 * Free-battle version of Matching: it sends the free-battle matching and finish-load API tasks,
 * calls the disconnect callback that the base leaves unused, and reports the result to
 * TaskManager. Matching responses pass through DoMatchingResultSetting before the base picks the
 * next step. The finish-load state is copied into battleFinishLoadResultCode before
 * OnFinishedLoadedTask checks it.
 */
using System;
using UnityEngine;
using Cute;

public class Matching_Free : Matching {
    public Matching_Free(MonoBehaviour obj = null) : base() {
        baseObj = obj;
    }

    public override void DoMatching(Action onFinished, int need_init) {
        base.DoMatching(onFinished, need_init);

        Wizard.FreeBattleDoMatchingTask task = new Wizard.FreeBattleDoMatchingTask();
        // A default deck is sent as its class id plus 90, so class 3 gives 93; otherwise the deck
        // id is sent.
        task.SetParameter(isDefaultDeck ? SelectClassId + 90 : SelectDeckID, need_init);

        ConnectAPI(task, (Cute.NetworkTask.ResultCode error) => {
            DoMatchingResultSetting();
            onFinished.Call();
        });
    }

    public override void GotoBattle() {
        base.GotoBattle();

        Wizard.FreeBattleFinishLoadTask task = new Wizard.FreeBattleFinishLoadTask();
        ConnectAPI(task, (Cute.NetworkTask.ResultCode error) => {
            battleFinishLoadResultCode = (BattleFinishLoadResultCode)Wizard.Data.DoMatchingDetail.data.finishLoadTask_MatchingState;
            OnFinishedLoadedTask(error);
        });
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
        TaskManager.GetInstance().StartFreeMatchFinishTaskData(returnObj, "ReturnPost", class_chara_id, resultType, total_turn);
    }
}
