/*
 * Shared base for load-finished requests: it opts out of the same three error popups and records
 * the reply's matching state on the shared DoMatchingDetail.
 */
using UnityEngine;
using Cute;
using LitJson;

/// <summary>
/// ロード完了タスク基底.
/// </summary>
public class FinishLoadTaskBase : Wizard.BaseTask
{
    public FinishLoadTaskBase()
    {
        SkipCuteTimeOutPopup();
        SkipCuteHttpStatusErrorPopup();
        SkipAllCuteResultCodeCheckErrorPopup();
    }

    /// <summary>
    /// ロード完了時のマッチング状態の格納.
    /// </summary>
    protected void SettingFinishLoadData()
    {
        // The detail object is never created here, so a DoMatching parse must have set it up
        // first.
        Wizard.Data.DoMatchingDetail.data.finishLoadTask_MatchingState = ResponseData["data"]["matching_state"].ToInt();
    }
}
