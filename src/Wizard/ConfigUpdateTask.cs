/*
 * Sends a config update request carrying one integer for skipping the gacha effect, which
 * SetParameter places in Params. When the base parse returns 1, Data.UserConfig is replaced with a
 * new UserConfig. Any other code is returned before local data is touched.
 */
using System;
using LitJson;
using UnityEngine;
using Cute.Minijson;
using Wizard;

namespace Wizard
{
    public class ConfigUpdateTask : BaseTask
    {
        public ConfigUpdateTask()
        {
            this.type = ApiType.Type.ConfigUpdate;
        }
        /*
         * Memo:その2
         * taskメソッドにAPIが必要とするパラメータを渡すよう解釈した。
         */
        public void SetParameter(int is_skip_gacha_effect)
        {
            ConfigUpdateTask.ConfigUpdateTaskParam param = new ConfigUpdateTask.ConfigUpdateTaskParam();
            param.is_skip_gacha_effect = is_skip_gacha_effect;
            this.Params = param;
        }

        protected override int Parse()
        {
            int code = base.Parse();
            if (code != 1)
            {
                return code;
            }
            // The new UserConfig is created empty, and no field of the response is read into it
            // here.
            Data.UserConfig = new UserConfig();

            return code;
        }

        public class ConfigUpdateTaskParam : BaseParam
        {
            public int is_skip_gacha_effect;
        }
    }
}
