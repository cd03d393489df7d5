/*
 * Sends a degree update request for one degree_id, which SetParameter places in Params. Parse
 * returns the base result code and changes no local data.
 */
using System;
using LitJson;
using UnityEngine;
using Cute.Minijson;
using Wizard;

namespace Wizard
{
    public class DegreeUpdateTask : BaseTask
    {
        public DegreeUpdateTask()
        {
            this.type = ApiType.Type.DegreeUpdate;
        }
        /*
         * Memo:その2
         * taskメソッドにAPIが必要とするパラメータを渡すよう解釈した。
         */
        public void SetParameter(int degree_id)
        {
            // This SetParameter has no default, unlike DegreeInfoTask, so callers must supply the
            // id.
            DegreeUpdateTask.DegreeUpdateTaskParam param = new DegreeUpdateTask.DegreeUpdateTaskParam();
            param.degree_id = degree_id;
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

        public class DegreeUpdateTaskParam : BaseParam
        {
            public int degree_id;
        }
    }
}
