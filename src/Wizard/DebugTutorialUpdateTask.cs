/*
 * Sends a debug tutorial update request with one tutorial step number, which SetParameter keeps in
 * Params. When the base parse returns 1, Data.UserTutorial is replaced with a new UserTutorial.
 * Unlike TutorialUpdateTask, no step value is read back from the response.
 */
using System;
using LitJson;
using UnityEngine;
using Cute.Minijson;
using Wizard;

namespace Wizard
{
    public class DebugTutorialUpdateTask : BaseTask
    {
        public DebugTutorialUpdateTask()
        {
            this.type = ApiType.Type.DebugTutorialUpdate;
        }
        /*
         * Memo:その2
         * taskメソッドにAPIが必要とするパラメータを渡すよう解釈した。
         */
        public void SetParameter(int tutorial_step)
        {
            DebugTutorialUpdateTask.DebugTutorialUpdateTaskParam param = new DebugTutorialUpdateTask.DebugTutorialUpdateTaskParam();
            param.tutorial_step = tutorial_step;
            this.Params = param;
        }

        protected override int Parse()
        {
            int code = base.Parse();
            if (code != 1)
            {
                return code;
            }
            // Any code other than 1 returns earlier, so the existing UserTutorial survives a
            // failed call.
            Data.UserTutorial = new UserTutorial();

            return code;
        }

        public class DebugTutorialUpdateTaskParam : BaseParam
        {
            public int tutorial_step;
        }
    }
}
