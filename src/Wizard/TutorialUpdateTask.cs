/*
 * Sends the player's new tutorial step, which SetParameter places in Params. On code 1, it resets
 * Data.UserTutorial and writes the step returned by the server into
 * Data.Load.data.user_tutorial.tutorial_step.
 */
using System;
using LitJson;
using UnityEngine;
using Cute.Minijson;
using Wizard;

namespace Wizard
{
    public class TutorialUpdateTask : BaseTask
    {
        public TutorialUpdateTask()
        {
            this.type = ApiType.Type.TutorialUpdate;
        }
        /*
         * Memo:その2
         * taskメソッドにAPIが必要とするパラメータを渡すよう解釈した。
         */
        public void SetParameter(int tutorial_step)
        {
            TutorialUpdateTask.TutorialUpdateTaskParam param = new TutorialUpdateTask.TutorialUpdateTaskParam();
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
            Data.UserTutorial = new UserTutorial();
            // The stored step comes from the response, not from the value sent, so the server's
            // number wins if the two differ. It is written to Data.Load, not to the UserTutorial
            // created just above.
            Data.Load.data.user_tutorial.tutorial_step = ResponseData["data"]["tutorial_step"].ToInt();

            /*
             * Memo:その3
             * レスポンスの解析を行う。
             * 返されたデータをdataクラスに格納し、ゲーム中でも使用可能にする。
             */

            return code;
        }

        public class TutorialUpdateTaskParam : BaseParam
        {
            public int tutorial_step;
        }
    }
}
