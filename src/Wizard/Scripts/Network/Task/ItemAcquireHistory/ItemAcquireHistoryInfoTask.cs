/*
 * Fetches the player's item acquisition history. On an OK reply it replaces
 * Wizard.Data.ItemAcquireHistoryInfo with a new object built from the histories node. The request
 * carries no values.
 */
using System;
using LitJson;
using MainGame;
using Wizard.Scripts.Network.Data.TaskData;

namespace Wizard.Scripts.Network.Task.ItemAcquireHistory
{
    /// <summary>
    /// アイテム取得履歴情報
    /// </summary>
    public class ItemAcquireHistoryInfoTask : BaseTask
    {
        public ItemAcquireHistoryInfoTask()
        {
            type = ApiType.Type.ItemAcquireHistoryInfo;
        }

        /// <summary>
        /// パラメータの設定.
        /// </summary>
        public void SetParameter()
        {
            ItemAcquireHistoryInfoTaskParam param = new ItemAcquireHistoryInfoTaskParam();
            Params = param;
        }

        /// <summary>
        /// 正常応答による返却されたデータをパースする.
        /// </summary>
        protected override int Parse()
        {
            int errorCode = base.Parse();
            if (errorCode != ErrorCode.OK)
                return errorCode;
            
            JsonData response = ResponseData[ResponseNode.RESPONSE_DATA_DATA];
            // The whole object is replaced rather than filled in. The name is written as
            // Wizard.Data because, inside this namespace, a plain Data would resolve to the
            // Wizard.Scripts.Network.Data namespace.
            Wizard.Data.ItemAcquireHistoryInfo = new ItemAcquireHistoryInfo(response[ResponseNode.RESPONSE_DATA_HISTORIES]);
            
            return errorCode;
        }

        /// <summary>
        /// サーバーに送信するパラメータ.
        /// </summary>
        public class ItemAcquireHistoryInfoTaskParam : BaseParam
        {
        }
    }
}
