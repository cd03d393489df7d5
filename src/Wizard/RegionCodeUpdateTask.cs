/*
 * Sends a region code update request that carries an integer initialize_flag in Params. Parse
 * passes the base result code back and records nothing from the response.
 */
using System;
using LitJson;
using UnityEngine;
using Cute.Minijson;
using Wizard;

namespace Wizard
{
    public class RegionCodeUpdateTask : BaseTask
    {
        public RegionCodeUpdateTask()
        {
            this.type = ApiType.Type.RegionCodeUpdate;
        }
        /*
         * Memo:その2
         * taskメソッドにAPIが必要とするパラメータを渡すよう解釈した。
         */
        public void SetParameter(int initialize_flag)
        {
            RegionCodeUpdateTask.RegionCodeUpdateTaskParam param = new RegionCodeUpdateTask.RegionCodeUpdateTaskParam();
            // The flag is an int rather than a bool, so any integer value is sent unchanged.
            param.initialize_flag = initialize_flag;
            this.Params = param;
        }

        protected override int Parse()
        {
            int code = base.Parse();
            if (code != 1)
            {
                return code;
            }

            return code;
        }

        public class RegionCodeUpdateTaskParam : BaseParam
        {
            public int initialize_flag;
        }
    }
}
