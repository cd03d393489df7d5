/*
 * Reports a completed store purchase and applies the server's result on the client. SetParameter
 * sends the currency code and price from the SKU info, plus the purchase signature and its
 * original JSON receipt. For result code 1 with non-empty data, Parse does four things in order.
 * It shows a result popup, with crystal amounts and tracking calls only on a first-time purchase,
 * and records the purchase-count data. It then overwrites the stored free, paid and total crystal
 * counts with the server's after values. Last, it refreshes the screens that show them.
 * SetFoxMeasureParams reads PaymentImpl's last succeeded purchase and its product lists.
 */
using System;
using System.Text;

using UnityEngine;

using Cute;
using LitJson;
using static Wizard.Data.Load;
using Wizard.UI;

namespace Cute
{
    //機能：決済完了イベント通知（API名：payment_finish）
    public class PaymentFinishTask : NetworkTask
    {
        public override string Url
        {
            get
            {
                string url = string.Format("{0}{1}", CustomPreference.GetApplicationServerURL(), CuteNetworkDefine.ApiUrlList[apiType]);
                return url;
            }
        }

        private CuteNetworkDefine.ApiType apiType = CuteNetworkDefine.ApiType.PaymentFinish;

        public PaymentFinishTask()
        {

        }

        //完了：登録パラメータの設定
        public void SetParameter(PaymentPurchase purchase, PaymentSkuInfo skuInfo)
        {
            PaymentFinishParams postParams = new PaymentFinishParams();
            postParams.payment.currency_code = skuInfo.currencyCode;
            postParams.payment.price = skuInfo.price;
            Debug.Log("currency_code====" + postParams.payment.currency_code);
            Debug.Log("price====" + postParams.payment.price);

            // Both receipt values come from the Google purchase object of the given purchase.
            postParams.payment.signature = purchase.getGooglePurchase().signature;
            // The receipt JSON is encoded as UTF-8 bytes and then Base64; for example "{}" becomes
            // "e30=".
            postParams.payment.original_receipt = Convert.ToBase64String((new UTF8Encoding()).GetBytes(purchase.getGooglePurchase().originalJson));
            Debug.Log("signature====" + postParams.payment.signature);
            Debug.Log("original_receipt====" + postParams.payment.original_receipt);

            Params = postParams;
        }

        //完了：パース
        protected override int Parse()
        {
            int resultCode = base.Parse();

            if (resultCode != 1)
            {
                return resultCode;
            }

            // An empty data object skips every local update, so the crystal counts stay unchanged.
            if (ResponseData["data"].Count > 0)
            {
                //新規通貨購入かどうか判定して...
                if (ResponseData["data"]["first_time"].ToBoolean())
                {
                    // The bought amount is the change in free plus paid crystals. Before 100 paid
                    // and 50 free, after 160 paid and 50 free, gives 60 bought and 210 as the new
                    // total.
                    int crystalBuyAmount = ResponseData["data"]["after_free_crystal"].ToInt() + ResponseData["data"]["after_crystal"].ToInt() -
                        ResponseData["data"]["before_crystal"].ToInt() - ResponseData["data"]["before_free_crystal"].ToInt();
                    int crystalNewNumber = ResponseData["data"]["after_free_crystal"].ToInt() + ResponseData["data"]["after_crystal"].ToInt(); //無償＋有償
                    //Foxメジャー
                    SetFoxMeasureParams();

                    //通貨購入リザルトポップアップを表示する
                    FoxPlugin.sendLtv(7621, Certification.ViewerId.ToString());
                    PaymentImpl.GetInstance().TryToShowBuyResultPopUp(crystalBuyAmount, crystalNewNumber);
                }
                else
                {
                    // Repeat purchases get the second popup, with no amounts and no tracking
                    // calls.
                    PaymentImpl.GetInstance().TryToShowBuyResultPopUpSecond();
                }

                // When purchased_times_data is null, the count resets to 0 and the id to null.
                // When it is present but lacks csv_data_id, the earlier _lastPaymentId is kept.
                if (ResponseData["data"]["purchased_times_data"] != null)
                {
                    data.user_crystal_count._lastPaymentItemBuyNumber = ResponseData["data"]["purchased_times_data"]["number_of_product_purchased"].ToInt();
                    if (ResponseData["data"]["purchased_times_data"].Keys.Contains("csv_data_id"))
                    {
                        data.user_crystal_count._lastPaymentId = ResponseData["data"]["purchased_times_data"]["csv_data_id"].ToString();
                    }
                }
                else
                {
                    data.user_crystal_count._lastPaymentItemBuyNumber = 0;
                    data.user_crystal_count._lastPaymentId = null;
                }

                // The server's after values replace the local counts outright rather than adding
                // the bought amount; total is always free plus paid.
                data.user_crystal_count.total_crystal = ResponseData["data"]["after_free_crystal"].ToInt() + ResponseData["data"]["after_crystal"].ToInt();
                data.user_crystal_count.free_crystal = ResponseData["data"]["after_free_crystal"].ToInt();
                data.user_crystal_count.charge_crystal = ResponseData["data"]["after_crystal"].ToInt();

                // MyPageUINew is called without a null check, while the two screens below refresh
                // only when their instance exists.
                MyPageUINew.GetInstance().UpdateCrystalCount();
                if (CreateItemList.GetInstance() != null)
                {
                    CreateItemList.GetInstance().UpdateCrystalCount();
                }
                if (GachaUI.GetInstance() != null)
                {
                    GachaUI.GetInstance().UpdateUserItemCount();
                }
            }
            return resultCode;
        }

        /// <summary>
        /// Adds sku, currency and price parameters, then sends a purchase event. The price and name
        /// come from scanning ProductIdList for lastSucceededPurchase's product id; when nothing
        /// matches, both stay empty.
        /// </summary>
        private void SetFoxMeasureParams()
        {
            PaymentImpl paymentInstance = PaymentImpl.GetInstance();

            FoxPlugin.addParameter("_sku", paymentInstance.lastSucceededPurchase.getProductId());
            Debug.Log("SetFoxMeasureParams======ProductId=====" + paymentInstance.lastSucceededPurchase.getProductId());
            Debug.Log("SetFoxMeasureParams======OrderId=====" + paymentInstance.lastSucceededPurchase.getOrderId());
            string currency = paymentInstance.StoreProductCurrencyCode;
            Debug.Log("SetFoxMeasureParams======currency=====" + currency);
            FoxPlugin.addParameter("_currency", currency);
            string productPirce = string.Empty;
            string productName = string.Empty;
            for (int i = 0, list_count = paymentInstance.ProductIdList.Count; i < list_count; i++)
            {
                string productId = paymentInstance.ProductIdList[i];
                if (productId == paymentInstance.lastSucceededPurchase.getProductId())
                {
                    // The first matching id wins and the loop stops, so a repeated id in
                    // ProductIdList uses the first entry's lookups.
                    productPirce = paymentInstance.ProductPriceList[productId];
                    productName = paymentInstance.ProductNameList[productId];
                    break;
                }
            }
            Debug.Log("SetFoxMeasureParams======name=====" + productName);
            Debug.Log("SetFoxMeasureParams======price=====" + productPirce);
            FoxPlugin.addParameter("_price", productPirce);
            FoxPlugin.sendEventPurchase("NaturalInflowProfit", null, null, paymentInstance.lastSucceededPurchase.getOrderId(),
                paymentInstance.lastSucceededPurchase.getProductId(), productName, Convert.ToDouble(productPirce), 1, currency);
        }

        //機能：決済完了イベント通知
        public class PaymentFinishParams : PostParams
        {
            public Payment payment = new Payment();

            public class Payment
            {
                public int agegroup;
                public string signature = string.Empty;
                public string original_receipt = string.Empty;
                public string currency_code = string.Empty;
                public string country_code = string.Empty;
                public string price = string.Empty;
            }
        }
    }
}
