/*
 * Holds one store item's display text and price data, built either from a GoogleSkuInfo record or
 * from four plain strings. fromGoogleSkuInfoList turns a whole GoogleSkuInfo list into this type
 * one to one, keeping the order.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using OBBDownloader;
using System.Collections.Generic;
using Cute;

public class PaymentSkuInfo
{
	public string	title				= "";		//!< 商品名
	public string	price				= "";		//!< 金額
	public string	description			= "";		//!< 商品説明文
	public string	productId			= "";		//!< productId
	public string	currencyCode		= "";		//!< 通貨識別子
	public string	currencySymbol		= "";		//!< 通貨タイプ
	public string	formattedPrice		= "";		//!< 金額 (formatted)
	public double	priceAmountMicros	= 0;		//!< 金額 (micros)
	public string	countryCode			= "";		//!< 国コード
	public string	downloadContentVersion = "";	//!< Bundleバージョン
	public List<long> downloadContentLengths = new List<long>();	//!< ダウンロードするファイルのサイズ
	public bool		downloadable		= false;	//!< ダウンロードしなくてはならないか
	public string	type				= "";		//!< type

	//***********************************************************
	/**!
	 * @brief Googleとの受け渡しクラスから自身のクラスへ変換
	 */
	public PaymentSkuInfo(GoogleSkuInfo info)
	{
		title				= info.title;
		// The price text is worked out from the micros value and not copied from the formatted
		// price. For example, 1200000000 micros divided by 1000000 gives 1200, which becomes
		// "1200" using the current culture's number format.
		price				= (info.priceAmountMicros / 1000000.0).ToString();
		description			= info.description;
		productId			= info.productId;
		currencyCode		= info.priceCurrencyCode;
		type				= info.type;
		priceAmountMicros	= info.priceAmountMicros;
		// Only digits and dots are stripped from the store's formatted price, so "$4.99" becomes
		// "$". Any other characters in the formatted text stay in the symbol.
		currencySymbol		= Regex.Replace(info.price, "[\\.0-9]+", string.Empty);
		formattedPrice		= info.price;
		countryCode			= string.Empty;
		downloadContentVersion = string.Empty;
		downloadable		= false;
	}

	/*!***********************************************************
	 * @brief 引数ありのコンストラクタ。商品IDリストは引数にはない
	 * @param1	strShopName			商品名
	 * @param2	strPrice			値段
	 * @param3	strShopDescription	商品説明文
	 * @param4	strProductID		商品ID
	*************************************************************/
	public PaymentSkuInfo(string strShopName,
						  string strPrice,
						  string strShopDescription,
						  string strProductID)
	{
		// Only these four fields are set. Every other field keeps its initializer: empty strings,
		// 0 micros, false, and an empty length list.
		title			= strShopName;
		price			= strPrice;
		description		= strShopDescription;
		productId		= strProductID;
	}

	public static List<PaymentSkuInfo> fromGoogleSkuInfoList(List<GoogleSkuInfo> googleSkuInfos)
	{
		List<PaymentSkuInfo> localSkuInfos = new List<PaymentSkuInfo>();
		// The count is read once before the loop, so each input record gets exactly one converted
		// entry at the same index.
		for(int i=0,len=googleSkuInfos.Count;i<len;i++){
			localSkuInfos.Add(new PaymentSkuInfo(googleSkuInfos[i]));
		}
		return localSkuInfos;
	}
}
