/*
 * Uploads a trace log string to the server. Parse returns the base result and stores nothing.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// 遷移痕跡ログ送信タスク.
    /// </summary>
    public class SendTraceLogTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class SendTraceLogParam : BaseParam
        {
            public string log;
        }

        public SendTraceLogTask()
        {
            type = ApiType.Type.SendTraceLog;
        }

        /// <summary>
        /// 引数設定.
        /// </summary>
		/// <param name="log">ログ</param>
        public void SetParameter(
			string log)
        {
            SendTraceLogParam p = new SendTraceLogParam();
            // The log text is placed in the request exactly as given, and each call replaces the
            // earlier Params.
            p.log = log;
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
