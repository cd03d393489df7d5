/*
 * Shared base for battle-finish requests; its only work is opting out of the timeout, HTTP-status
 * and result-code error popups.
 */
using UnityEngine;
using Cute;
using LitJson;

/// <summary>
/// 戦闘終了タスク基底.
/// </summary>
public class FinishTaskBase : Wizard.BaseTask
{
    public FinishTaskBase()
    {
        SkipCuteTimeOutPopup();
        SkipCuteHttpStatusErrorPopup();
        SkipAllCuteResultCodeCheckErrorPopup();
    }
}
