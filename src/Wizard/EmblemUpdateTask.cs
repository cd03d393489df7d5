/*
 * Sends an emblem update request for one emblem_id, which SetParameter places in Params. Parse
 * returns the base result code and records nothing locally.
 */
using System;
using LitJson;
using UnityEngine;
using Cute.Minijson;
using Wizard;

namespace Wizard
{
    public class EmblemUpdateTask : BaseTask
    {
        public EmblemUpdateTask()
        {
            this.type = ApiType.Type.EmblemUpdate;
        }
        /*
         * Memo:その2
         * taskメソッドにAPIが必要とするパラメータを渡すよう解釈した。
         */
        public void SetParameter(int emblem_id)
        {
            EmblemUpdateTask.EmblemUpdateTaskParam param = new EmblemUpdateTask.EmblemUpdateTaskParam();
            // There is no default id here, unlike EmblemInfoTask, so callers must pass one.
            param.emblem_id = emblem_id;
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

        public class EmblemUpdateTaskParam : BaseParam
        {
            public int emblem_id;
        }
    }
}
