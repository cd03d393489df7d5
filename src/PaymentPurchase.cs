/*
 * Wraps a GooglePurchase so payment code reads product and order ids through getters;
 * getGooglePurchase returns the wrapped instance itself.
 */
using System;

public class PaymentPurchase
{	
	private GooglePurchase gglPurchase; //購入情報クラスのインスタンス

	public PaymentPurchase(GooglePurchase purchase)
	{
		this.gglPurchase = purchase;
	}

	//プロダクトIDの取得
	public String getProductId()
	{
		return this.gglPurchase.productId;
	}
	//オーダーIDの取得
	public String getOrderId()
	{
		return this.gglPurchase.orderId;
	}

	//GoolgeProductに購入アイテムを渡す
	public GooglePurchase getGooglePurchase() 
	{
		return this.gglPurchase;
	}
}
