/*
 * Requests the player's degree list. On result code 1, each degree_id found in
 * data.user_degree_list is reported to Data.Master.AcquiredDegree. SetParameter defaults degree_id
 * to 0 when it is called without an argument.
 */
using System;
using LitJson;
using UnityEngine;
using Cute.Minijson;
using Wizard;

namespace Wizard
{
    public class DegreeInfoTask : BaseTask
    {
        public DegreeInfoTask()
        {
            this.type = ApiType.Type.DegreeInfo;
        }
        /*
         * Memo:その2
         * taskメソッドにAPIが必要とするパラメータを渡すよう解釈した。
         */
        public void SetParameter(int degree_id = 0)
        {
            DegreeInfoTask.DegreeInfoTaskParam param = new DegreeInfoTask.DegreeInfoTaskParam();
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

            // An empty list makes the loop below run zero times, so no degree is reported.
            JsonData list = ResponseData["data"]["user_degree_list"];

            for (int i = 0; i < list.Count; i++)
            {
                // Each entry's degree_id is cast to int and passed on in list order. A duplicate
                // id is passed as often as it appears.
                Data.Master.AcquiredDegree((int)list[i]["degree_id"]);
            }

            /*
             * Memo:その3
             * レスポンスの解析を行う。
             * 返されたデータをdataクラスに格納し、ゲーム中でも使用可能にする。
             */

            return code;
        }

        public class DegreeInfoTaskParam : BaseParam
        {
            public int degree_id;
        }
    }
}
