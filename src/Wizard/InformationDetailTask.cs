/*
 * Requests the detail view of in-game information with no parameters. On an OK reply Parse reads
 * nothing from the response, so the result is only the error code.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
    public class InformationDetailTask : BaseTask
    {
        public InformationDetailTask()
        {
            type = ApiType.Type.InformationDetail;
        }

        /// <summary>
        /// パラメータの設定.
        /// </summary>
        public void SetParameter()
        {
            InformationDetailTaskParam param = new InformationDetailTaskParam();
            Params = param;
        }

        /// <summary>
        /// 正常応答による返却されたデータをパースする.
        /// </summary>
        protected override int Parse()
        {
            // Only the base parse decides the outcome: its code is returned whether or not it is
            // OK.
            int errorCode = base.Parse();
            if (errorCode != ErrorCode.OK)
                return errorCode;

            return errorCode;
        }

        /// <summary>
        /// サーバーに送信するパラメータ.
        /// </summary>
        public class InformationDetailTaskParam : BaseParam
        {
        }
    }
}
