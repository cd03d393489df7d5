/*
 * Downloads the desktop product catalogue and loads it into the PaymentPC singleton's lookup
 * tables. Parse empties every table and then adds one entry per product, so the tables hold only
 * the latest successful response. PaymentPC.initialize must have created the tables first, since
 * they start out null.
 */
using Wizard;
using UnityEngine;
using LitJson;
using Cute;
using static Wizard.ToolboxGame;
using Wizard.Sound;
//using Wizard.Resource.Entities;
//using Wizard.Resource;

namespace Cute
{
    public class PaymentPCItemListTask : NetworkTask
    {
        private CuteNetworkDefine.ApiType apiType = CuteNetworkDefine.ApiType.PaymentPCItemList;

        public override string Url
        {
            get
            {
                string url = string.Format("{0}{1}",
                    CustomPreference.GetApplicationServerURL(),
                    CuteNetworkDefine.ApiUrlList[apiType]
                );
                return url;
            }
        }

        protected override int Parse()
        {
            PaymentPC payment = PaymentPC.GetInstance();
            // Reads the header directly instead of through base.Parse; any code other than 1
            // returns with the previous tables untouched.
            int resultCode = (int)ResponseData["data_headers"]["result_code"];
            if (resultCode != 1)
            {
                return resultCode;
            }

            JsonData responceData = ResponseData["data"];

            payment.ProductIdList.Clear();
            payment.ProductNameList.Clear();
            payment.ProductPriceList.Clear();
            payment.ProductTextList.Clear();
            payment.ProductPurchaseLimitList.Clear();
            payment.FormatProductPriceList.Clear();
            payment.ProductCsvIdList.Clear();

            for (int i = 0; i < responceData.Count; i++)
            {
                JsonData itemData = responceData[i];

                string StoreProductId = itemData["store_product_id"].ToString();
                string name = itemData["name"].ToString();
                string text = itemData["text"].ToString();
                string price = itemData["price"].ToString();
                string purchaseLimit = itemData["purchase_limit"].ToString();
                string CsvId = itemData["id"].ToString();
                
                payment.ProductIdList.Add(StoreProductId);
                // Name, price, formatted price, text and csv id are keyed by store_product_id, so
                // a repeated store id in one response makes Dictionary.Add throw
                // ArgumentException.
                payment.ProductNameList.Add(StoreProductId, name);
                payment.ProductPriceList.Add(StoreProductId, price);
                payment.FormatProductPriceList.Add(StoreProductId, price);
                payment.ProductTextList.Add(StoreProductId, text);
                // The purchase limit is keyed by the csv id instead; to find a product's limit,
                // map its store id through ProductCsvIdList first.
                payment.ProductPurchaseLimitList.Add(CsvId, purchaseLimit);
                payment.ProductCsvIdList.Add(StoreProductId, CsvId);
            }

            return resultCode;
        }
    }
}
