/*
 * Loads the store product catalogue into PaymentImpl's shared collections, which the payment code
 * reads later. Parse does not call base.Parse; it reads result_code straight from data_headers. On
 * code 1 it clears every product collection and refills them from the data array.
 */
using Cute;
using LitJson;
using static Wizard.Data.Load;
using Wizard.UI;

namespace Cute
{
    //機能：商品情報リスト取得（ API名：payment_item_list ）
    public class PaymentItemListTask : NetworkTask
    {
        public override string Url
        {
            get
            {
                string url = string.Format("{0}{1}", CustomPreference.GetApplicationServerURL(), CuteNetworkDefine.ApiUrlList[apiType]);
                return url;
            }
        }

        private CuteNetworkDefine.ApiType apiType = CuteNetworkDefine.ApiType.PaymentItemList;

        public PaymentItemListTask()
        {

        }

        //パース
        protected override int Parse()
        {
            PaymentImpl impl = PaymentImpl.GetInstance();

            int resultCode = (int)ResponseData["data_headers"]["result_code"];

            if (resultCode != 1)
            {
                return resultCode;
            }

            JsonData jsonData = this.ResponseData["data"];
            // All seven collections are cleared, but the loop refills five of them, so
            // ProductPriceList and FormatProductPriceList stay empty here.
            impl.ProductIdList.Clear();
            impl.ProductNameList.Clear();
            impl.ProductPriceList.Clear();
            impl.ProductTextList.Clear();
            impl.ProductPurchaseLimitList.Clear();
            impl.FormatProductPriceList.Clear();
            impl.ProductCsvIdList.Clear();


            for (int i = 0; i < jsonData.Count; i++)
            {
                JsonData jd = jsonData[i];
                string id = jd["store_product_id"].ToString();
                string name = jd["name"].ToString();
                string text = jd["text"].ToString();
                string price = jd["price"].ToString();
                string purchaseLimit = jd["purchase_limit"].ToString();
                string csvId = jd["id"].ToString();

                impl.ProductIdList.Add(id);
                // Name, text and csv id are keyed by store_product_id, and the purchase limit by
                // the csv id. An entry with store_product_id "p1" and id "5" gives
                // ProductCsvIdList["p1"] = "5", and its limit is stored under "5".
                impl.ProductNameList.Add(id, name);
                impl.ProductTextList.Add(id, text);
                impl.ProductPurchaseLimitList.Add(csvId, purchaseLimit);
                impl.ProductCsvIdList.Add(id, csvId);


                //価格はアプリ内購入の情報を使えば良い
            }

            return resultCode;
        }

    }
}
