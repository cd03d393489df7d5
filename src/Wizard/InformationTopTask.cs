/*
 * Requests the top page of in-game information with no parameters. Parse stores nothing and
 * returns only the base parse result.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
    public class InformationTopTask : BaseTask
    {
        public InformationTopTask()
        {
            type = ApiType.Type.InformationTop;
        }

        /// <summary>
        /// パラメータの設定.
        /// </summary>
        public void SetParameter()
        {
            InformationTopTaskParam param = new InformationTopTaskParam();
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
        public class InformationTopTaskParam : BaseParam
        {
        }
    }
}
