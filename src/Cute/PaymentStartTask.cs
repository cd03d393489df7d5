// Tells the server a store purchase is starting (payment/start) with the product id, price and currency of its SKU.
using Cute;

namespace Cute
{
	//機能：決済開始イベント通知（API名：payment_start）
	public class PaymentStartTask : NetworkTask
	{
		public override string Url
		{
			get
			{
				string url = string.Format("{0}{1}", CustomPreference.GetApplicationServerURL(), CuteNetworkDefine.ApiUrlList[apiType]);
				return url;
			}
		}

		private CuteNetworkDefine.ApiType apiType = CuteNetworkDefine.ApiType.PaymentStart;

		//開始：登録パラメータの設定
		public void SetParameter(PaymentSkuInfo skuInfo)
		{
			PaymentStartCancelParams postParams = new PaymentStartCancelParams();
			postParams.payment.product_id = skuInfo.productId;
			postParams.payment.currency_code = skuInfo.currencyCode;
			postParams.payment.price = skuInfo.price;

			Params = postParams;
		}
	}
}
