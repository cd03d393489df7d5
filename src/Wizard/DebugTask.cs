/*
 * Runs one server-side debug command, chosen by name when the task is constructed, with one
 * integer argument. The constructor maps the name to an ApiType, and Parse just passes the base
 * result back.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// デバッグ用タスク.
    /// </summary>
    public class DebugTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class DebugTaskParam : BaseParam
        {
            public int param_1;
        }

        public DebugTask(string method_name)
        {
            // Names are matched exactly and case-sensitively. For example, "plus_rupy" selects
            // DebugPlusRupy, but "Plus_Rupy" matches nothing. A name that matches no branch,
            // including null, leaves type as it was before the constructor body ran.
            if (method_name == "cache_clear")
            {
                type = ApiType.Type.DebugCacheClear;
            }
            else if (method_name == "plus_rupy")
            {
                type = ApiType.Type.DebugPlusRupy;
            }
            else if (method_name == "plus_frupy")
            {
                type = ApiType.Type.DebugPlusFrupy;
            }
            else if (method_name == "reset_rupy")
            {
                type = ApiType.Type.DebugResetRupy;
            }
            else if (method_name == "reset_frupy")
            {
                type = ApiType.Type.DebugResetFrupy;
            }
            else if (method_name == "update_card")
            {
                type = ApiType.Type.DebugUpdateCard;
            }
            else if (method_name == "update_card_1")
            {
                type = ApiType.Type.DebugUpdateCard1;
            }
            else if (method_name == "update_card_2")
            {
                type = ApiType.Type.DebugUpdateCard2;
            }
            else if (method_name == "reset_card")
            {
                type = ApiType.Type.DebugResetCard;
            }
            else if (method_name == "reset_sleeve")
            {
                type = ApiType.Type.DebugResetSleeve;
            }
            else if (method_name == "release_class_chara")
            {
                type = ApiType.Type.DebugReleaseClassChara;
            }
            else if (method_name == "add_battle_point")
            {
                type = ApiType.Type.DebugAddBattlePoint;
            }
        }

        /// <summary>
        /// 引数設定.
        /// </summary>
        /// <param name="param_1">パラメータ1(WebAPI対応未).</param>
        public void SetParameter(int param_1)
        {
            // Each call replaces Params, so only the last param_1 is sent.
            DebugTaskParam p = new DebugTaskParam();
            p.param_1 = param_1;
            Params = p;
        }
        /// <summary>
        /// パース処理.
        /// </summary>
        protected override int Parse()
        {
            // Every base result is returned as is; the reply body is ignored.
            int ret = base.Parse();
            if (ret != 1)
            {
                return ret;
            }

            return ret;
        }
    }
}
