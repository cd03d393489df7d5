/*
 * Requests the player's emblem list. On result code 1, each emblem_id in data.user_emblem_list is
 * reported to Data.Master.AcquiredEmblem. SetParameter defaults emblem_id to 0 when it is called
 * without an argument.
 */
using System;
using LitJson;
using UnityEngine;
using Cute.Minijson;
using Wizard;

namespace Wizard
{
    public class EmblemInfoTask : BaseTask
    {
        public EmblemInfoTask()
        {
            this.type = ApiType.Type.EmblemInfo;
        }
        /*
         * Memo:その2
         * taskメソッドにAPIが必要とするパラメータを渡すよう解釈した。
         */
        public void SetParameter(int emblem_id = 0)
        {
            EmblemInfoTask.EmblemInfoTaskParam param = new EmblemInfoTask.EmblemInfoTaskParam();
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
            // An empty list makes the loop run zero times, so no emblem is reported.
            JsonData list = ResponseData["data"]["user_emblem_list"];

            for (int i = 0; i < list.Count; i++)
            {
                // Entries are cast to int and passed on in list order. Repeated ids are passed
                // once per occurrence.
                Data.Master.AcquiredEmblem((int)list[i]["emblem_id"]);
            }

            /*
             * Memo:その3
             * レスポンスの解析を行う。
             * 返されたデータをdataクラスに格納し、ゲーム中でも使用可能にする。
             */

            return code;
        }

        public class EmblemInfoTaskParam : BaseParam
        {
            public int emblem_id;
        }
    }
}
