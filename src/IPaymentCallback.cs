// Answers of the store billing (Payment) to the app: setup, product list, purchase and consume, each succeeded or failed.
using System.Collections.Generic;

public interface IPaymentCallback
{
	void evInitializeSucceeded();
	void evInitializeFailed(string error);
	void evGetProductListSucceeded(List<PaymentSkuInfo> infos);
	void evGetProductListFailed(string error);
	void evPurchaseSucceeded(PaymentPurchase purchase);
	void evPurchaseFailed(string error);
	void evConsumePurchaseSucceeded(PaymentPurchase purchase);
	void evConsumePurchaseFailed(string error);
}
