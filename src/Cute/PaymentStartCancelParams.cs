/*
 * Shared request body for purchase start and cancel. It holds a payment block with the product id,
 * price and currency code as strings, and an error block with a message, all defaulting to empty.
 */
using Cute;
using LitJson;

namespace Cute
{
    //共通のデータ送信用のモデルクラス（ 決済スタート・決済キャンセルで使っている ）
    public class PaymentStartCancelParams : PostParams
    {
        public Payment payment = new Payment();
        public PaymentError error = new PaymentError();

        public class PaymentError
        {
            public string message = string.Empty;
        }

        public class Payment
        {
            public string product_id = string.Empty;
            public string price = string.Empty;
            public string currency_code = string.Empty;
        }

        public PaymentStartCancelParams() { }
    }
}
