/*
 * Buys a card sleeve by series, product and sales type, then merges the result into the shared
 * load data. On parse result 1, every sleeve id in the reply's sleeve list is added to the owned
 * sleeve list if it is not already there. The crystal, ether and rupy balances are then
 * overwritten with the reply's values.
 */
using UnityEngine;
using LitJson;

namespace Wizard
{
    /// <summary>
    /// スリーブ購入指示
    /// </summary>
    public class SleeveBuyTask : BaseTask
    {
        #region Constructor

        

        public SleeveBuyTask()
        {
            type = ApiType.Type.SleeveBuy;
        }

        #endregion

        #region Method

        /**********************************************************

        パラメータセット

        **********************************************************/
        public void SetParameter(
            int series_id,
            int productId,
            CardSleevePurchasePage.SalesType sales_type)
        {
            SleeveBuyTaskParam param = new SleeveBuyTaskParam();
            param.series_id = series_id;
            param.product_id = productId;
            // The sales type enum is sent as its underlying int value.
            param.sales_type = (int) sales_type;
            Params = param;
        }

        protected override int Parse()
        {
            int ret = base.Parse();

            if (ret != 1)
            {
                return ret;
            }

            JsonData user_sleeve_list = ResponseData["data"]["sleeve_list"];
            for (int i = 0; i < user_sleeve_list.Count; i++)
            {
                // The contains check keeps the owned list free of duplicates. For example, owning
                // 3 and receiving 3 and 5 adds only 5. Ids are never removed here.
                if (!Data.Load.data.user_sleeve_list.Contains((int)user_sleeve_list[i]))
                {
                    Data.Load.data.user_sleeve_list.Add((int)user_sleeve_list[i]);
                }
            }

            // 所持クリスタル数
            Data.Load.data.user_crystal_count.total_crystal = ResponseData["data"]["user_crystal_count"]["total_crystal"].ToInt();
            Data.Load.data.user_crystal_count.free_crystal = ResponseData["data"]["user_crystal_count"]["free_crystal"].ToInt();
            // charge_crystal comes from the reply key crystal, while the total and free counts use
            // their own keys.
            Data.Load.data.user_crystal_count.charge_crystal = ResponseData["data"]["user_crystal_count"]["crystal"].ToInt();
            Data.Load.data.user_crystal_count.red_ether = ResponseData["data"]["user_crystal_count"]["red_ether"].ToInt();
            Data.Load.data.user_crystal_count.rupy = ResponseData["data"]["user_crystal_count"]["rupy"].ToInt();

            return ret;
        }

        #endregion

        public class SleeveBuyTaskParam : BaseParam
        {
            public int series_id;
            public int product_id;
            public int sales_type;
        }
    }
}
