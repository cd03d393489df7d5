/*
 * Loads the sleeve shop listing into Data.SleevePurchaseInfo.seriesList and filters it against
 * master data. Parse clears the list and walks each series in data.sleeve_list. It skips series
 * ids missing from Data.Master.SleeveSeriesIdDic, then builds each series' products. A product is
 * kept only when every one of its sleeve ids exists in Data.Master.SleeveIdDic. Unknown ids are
 * logged through DebugManager.LogError and skipped, and the parse does not fail on them.
 * SetParameter sends an empty parameter object.
 */
using static Cute.Toolbox;
using LitJson;
using System;
using System.Linq;
using Wizard;
using Wizard.Scripts.Network.Data.TaskData.SleevePurchase;

namespace Wizard
{
    public class SleevePurchaseInfoTask : BaseTask
    {
        public SleevePurchaseInfoTask()
        {
            type = ApiType.Type.SleeveInfo;
        }

        public void SetParameter()
        {
            SleeveInfoTaskParam taskParam = new SleeveInfoTaskParam();
            Params = taskParam;
        }

        protected override int Parse()
        {
            int code = base.Parse();
            if (code != 1)
            {
                return code;
            }

            // The list is cleared only after code 1 is confirmed, so a failed request leaves the
            // previous listing in place.
            Data.SleevePurchaseInfo.seriesList.Clear();

            JsonData seriesDataList = ResponseData["data"]["sleeve_list"];
            for (int i = 0; i < seriesDataList.Count; i++)
            {
                JsonData seriesData = seriesDataList[i];

                int series_id = (int)seriesData["series_id"];

                // 取得元情報に存在しないシリーズのデータは無視
                if (!Data.Master.SleeveSeriesIdDic.ContainsKey(series_id))
                {
                    DebugManager.LogError("マスターに存在しないシリーズIDです:" + series_id);
                    continue;
                }

                SleeveSeriesPurchaseInfo seriesInfo = new SleeveSeriesPurchaseInfo();
                seriesInfo.series_id = series_id;

                JsonData productDataList = seriesData["product_info"];
                for (int j = 0; j < productDataList.Count; j++)
                {
                    SleeveProductInfo productInfo = new SleeveProductInfo();

                    productInfo.product_id = (int)productDataList[j]["product_id"];
                    productInfo.name = (string)productDataList[j]["name"];

                    // Both price keys are optional. A missing key leaves that cost at
                    // SleeveProductInfo's own default, so a product may carry one price, both or
                    // neither.
                    if (productDataList[j].Keys.Contains("price_crystal"))
                    {
                        productInfo.cost_crystal = (int)productDataList[j]["price_crystal"];
                    }

                    if (productDataList[j].Keys.Contains("price_rupy"))
                    {
                        productInfo.cost_rupy = (int)productDataList[j]["price_rupy"];
                    }

                    // Unlike the prices, is_purchased_product is read without a key check.
                    productInfo.is_purchased = (bool)productDataList[j]["is_purchased_product"];

                    // 該当商品で使用できるスリーブ
                    JsonData sleeveDataList = productDataList[j]["sleeve_list"];
                    for (int k = 0; k < sleeveDataList.Count; k++)
                    {
                        int sleeveId = (int)sleeveDataList[k];

                        // 取得元情報に存在しないスリーブIDの場合は無視
                        if (!Data.Master.SleeveIdDic.ContainsKey(sleeveId))
                        {
                            DebugManager.LogError("マスターに存在しないスリーブIDです:" + sleeveId);
                            continue;
                        }

                        productInfo.sleeveIdList.Add(sleeveId);
                    }

                    // 該当商品のスリーブIDがすべて存在していたときにのみデータに追加する
                    if (productInfo.sleeveIdList.Count == sleeveDataList.Count)
                    {
                        seriesInfo.productList.Add(productInfo);
                    }
                }

                // A known series is added even if every one of its products was dropped, leaving
                // its productList empty.
                Data.SleevePurchaseInfo.seriesList.Add(seriesInfo);
            }

            return code;
        }

        public class SleeveInfoTaskParam : BaseParam
        {
            public SleeveInfoTaskParam() {}
        }
    }
}
