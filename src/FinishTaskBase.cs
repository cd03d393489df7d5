/*
 * Shared base for battle-finish requests: it opts out of the timeout, HTTP-status and result-code
 * error popups, and hands the server's result decision to the network battle.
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

    /// <summary>
    /// The server's decision on the reported result, for the network battle that waits on it (RealTimeNetworkBattleAgent.ReturnPost).
    /// </summary>
    protected override int Parse()
    {
        int ret = base.Parse();
        if (ret == 1 && IsResponseDataExist(ResponseData) && Wizard.ToolboxGame.RealTimeNetworkBattle != null)
        {
            Wizard.ToolboxGame.RealTimeNetworkBattle.SetResult_decision(ResponseData["data"].ToIntOrDefault("result_decision", 0));
        }
        return ret;
    }
}
