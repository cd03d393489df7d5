/*
 * Sends a name update request with the given string as Params.name. Parse returns the base result
 * code and stores nothing locally, so this task does not change any cached name.
 */
using System;
using LitJson;
using UnityEngine;
using Cute.Minijson;
using Wizard;

namespace Wizard
{
    public class NameUpdateTask : BaseTask
    {
        public NameUpdateTask()
        {
            this.type = ApiType.Type.NameUpdate;
        }
        /*
         * Memo:その2
         * taskメソッドにAPIが必要とするパラメータを渡すよう解釈した。
         */
        public void SetParameter(string name)
        {
            NameUpdateTask.NameUpdateTaskParam param = new NameUpdateTask.NameUpdateTaskParam();
            // The name is sent as given, with no check on length, null or empty values here.
            param.name = name;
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

        public class NameUpdateTaskParam : BaseParam
        {
            public string name;
        }
    }
}
