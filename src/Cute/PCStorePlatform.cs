/*
 * The desktop store platform behind PaymentPCStartTask: the start request carries the product id and its listed
 * price (from PaymentPC's tables), and the start answer hands the product to the store's purchase overlay; a paid
 * purchase is reported with purchaceFinish, an unpaid one shows the cancel dialog.
 */
using LitJson;

namespace Cute
{
    public class PCStorePlatform : PCPlatform
    {
        public override PaymentPCStartParams SetParameter(string productId)
        {
            PaymentPCStartParams postParams = new PaymentPCStartParams();
            postParams.product_id = productId;
            PaymentPC.GetInstance().ProductPriceList.TryGetValue(productId, out postParams.price);
            return postParams;
        }

        public override void Parse(JsonData response)
        {
            string productId = response["product_id"].ToString();
            PCStore.Purchase(productId, response["price"].ToString(), paid =>
            {
                if (paid)
                {
                    PaymentPC.GetInstance().purchaceFinish(productId);
                }
                else
                {
                    PaymentPC.GetInstance().paymentUI.PurchaseCancelled();
                }
            });
        }
    }
}
