/*
 * Shared base for the free and rank matching requests. It opts out of the base task's timeout,
 * HTTP-status and result-code error popups, and copies the matching state, timeout period and
 * retry period from the reply into a fresh shared DoMatchingDetail.
 */
using UnityEngine;
using Cute;
using LitJson;

/// <summary>
/// マッチング実施タスク基底.
/// </summary>
public class DoMatchingBase : Wizard.BaseTask
{
    public DoMatchingBase()
    {
        SkipCuteTimeOutPopup();
        SkipCuteHttpStatusErrorPopup();
        SkipAllCuteResultCodeCheckErrorPopup();
    }

    /// <summary>
    /// マッチング結果の格納.
    /// </summary>
    protected void SettingDoMatchingData()
    {
        Wizard.Data.DoMatchingDetail.data = new DoMatchingDetail();
        Wizard.Data.DoMatchingDetail.data.matchingState = ResponseData["data"]["matching_state"].ToInt();
        Wizard.Data.DoMatchingDetail.data.timeoutPeriod = ResponseData["data"]["timeout_period"].ToInt();
        Wizard.Data.DoMatchingDetail.data.retryPeriod = ResponseData["data"]["retry_period"].ToInt();
    }
}
