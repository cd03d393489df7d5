/*
 * Reports a cancelled or failed purchase to the server. SetParameter copies the product id,
 * currency code and price from the SKU info, plus the error text, into the shared start/cancel
 * body. Parse only passes back the result code, so a cancel changes no local state.
 */
using Cute;
using LitJson;
using static Wizard.Data.Load;
using Wizard.UI;

namespace Cute
{
    //機能：決済キャンセルイベント通知（API名：payment_cancel）
    public class PaymentCancelTask : NetworkTask
    {
        public override string Url
        {
            get
            {
                string url = string.Format("{0}{1}", CustomPreference.GetApplicationServerURL(), CuteNetworkDefine.ApiUrlList[apiType]);
                return url;
            }
        }

        private CuteNetworkDefine.ApiType apiType = CuteNetworkDefine.ApiType.PaymentCancel;

        public PaymentCancelTask()
        {

        }

        //キャンセル：登録パラメータの設定
        public void SetParameter(PaymentSkuInfo skuInfo, string errorMessage)
        {
            // skuInfo is dereferenced directly, so a null skuInfo throws before Params is
            // assigned.
            PaymentStartCancelParams postParams = new PaymentStartCancelParams();
            postParams.payment.product_id = skuInfo.productId;
            postParams.payment.currency_code = skuInfo.currencyCode;
            postParams.payment.price = skuInfo.price;
            postParams.error.message = errorMessage;

            Params = postParams;
        }

        protected override int Parse()
        {
            int resultCode = base.Parse();

            if (resultCode != 1)
            {
                return resultCode;
            }

            //キャンセルなので、都度 or マンスリーの振り分け不要

            return resultCode;
        }
    }
}
