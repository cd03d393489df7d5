/*
 * Fetches the prebuilt deck shop catalogue and rebuilds
 * Wizard.Data.BuildDeckPurchaseInfo.seriesList from it. The reply is a list of series, and each
 * series holds a list of products. Server values such as prices, purchase counts, rewards and the
 * new flag are merged with master data: artwork paths and the introduction for each series,
 * display names for products, and each product's card list. Series and products that the master
 * data does not know are dropped, so the shop shows only entries the client can draw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using class_id = System.Int32;
using LitJson;

namespace Wizard.Scripts.Network.Data.TaskData.BuildDeckPurchase
{
    public class BuildDeckPurchaseInfoTask : BaseTask
    {
        public class BuildDeckPurchaseInfoTaskParam : BaseParam
        {

        }

        public BuildDeckPurchaseInfoTask() : base()
        {
			this.type = ApiType.Type.BuildDeckInfo;
        }

        public void SetParameter()
        {
			BuildDeckPurchaseInfoTaskParam Param = new BuildDeckPurchaseInfoTaskParam();
			this.Params = Param;
        }

        protected override int Parse()
		{
			int ret = base.Parse();
            if (ret != RESULT_CODE_OK)
            {
                return ret;
            }

            // The list is cleared only after a successful result code, so a failed call leaves the
            // previous catalogue in place.
            Wizard.Data.BuildDeckPurchaseInfo.seriesList.Clear();

			JsonData serieses = ResponseData["data"];
            IDictionary<string,string> buildDeckProductNameTextDic = Wizard.Data.Master.BuildDeckProductTextDic;
            for (int i = 0; i < serieses.Count; i++)
            {
                int series_id = serieses[i]["series_id"].ToInt();
                // A series with no master entry is skipped entirely, products included.
                if (!Wizard.Data.Master.BuildDeckSeriesIdDic.ContainsKey( series_id ) )
                {
                    continue;
                }

                BuildDeckSeriesPurchaseInfo seriesPurchaseInfo = new BuildDeckSeriesPurchaseInfo();
                seriesPurchaseInfo._seriesId = series_id;
                seriesPurchaseInfo._drumrollPath = Wizard.Data.Master.BuildDeckSeriesIdDic[seriesPurchaseInfo._seriesId]._drumrollPath;
                seriesPurchaseInfo._titlePath = Wizard.Data.Master.BuildDeckSeriesIdDic[seriesPurchaseInfo._seriesId]._titlePath;
                seriesPurchaseInfo._introduction = Wizard.Data.Master.BuildDeckSeriesIdDic[seriesPurchaseInfo._seriesId]._introduction;
                seriesPurchaseInfo._isNew = serieses[i]["is_new"].ToBoolean();

                JsonData products = serieses[i]["products"];

                for (int j = 0; j < products.Count; ++j)
                {
                    BuildDeckProductInfo productInfo = new BuildDeckProductInfo();
                    productInfo.product_id = products[j]["product_id"].ToInt();
                    productInfo.leader_id = products[j]["leader_id"].ToInt();
                    productInfo.deck_code = products[j]["deck_code"].ToString();
                    productInfo.purchase_num_max = products[j]["purchase_num_max"].ToInt();
                    productInfo.purchase_num_current = products[j]["purchase_num_current"].ToInt();
                    productInfo.is_first_price = products[j]["is_first_price"].ToBoolean();

                    ShopCommonSaleInfo shopCommonSaleInfo = new ShopCommonSaleInfo();
                    string productName = products[j]["product_name"].ToString();
                    // The product name from the server is used as a key into the master text
                    // table. If the key is missing, the raw name is shown instead.
                    shopCommonSaleInfo.name = buildDeckProductNameTextDic.ContainsKey(productName) ? buildDeckProductNameTextDic[productName] : productName;
                    // The product id, as a string, is stored as the sale path.
                    shopCommonSaleInfo.path = products[j]["product_id"].ToString();
                    // Either price key may be absent. When it is, that cost is not assigned here.
                    if (products[j].Keys.Contains("price_crystal"))
                    {
                        shopCommonSaleInfo.costCrystal = products[j]["price_crystal"].ToInt();
                    }
                    if (products[j].Keys.Contains("price_rupy"))
                    {
                        shopCommonSaleInfo.costRupy = products[j]["price_rupy"].ToInt();
                    }
                    shopCommonSaleInfo.isFree = false;
                    // A product is free only when both prices were set and both are zero or less.
                    // For example, crystal 0 and rupy 0 gives free, but crystal 0 with rupy 500
                    // does not.
                    if (shopCommonSaleInfo.costCrystal != null && shopCommonSaleInfo.costRupy != null)
                    {
                        if (shopCommonSaleInfo.costCrystal <= 0 && shopCommonSaleInfo.costRupy <= 0)
                        {
                            shopCommonSaleInfo.isFree = true;
                        }
                    }
                    productInfo.saleInfo = shopCommonSaleInfo;

                    JsonData rewards = products[j]["rewards"];
                    // The three reward lists are filled in step, so index k in each list describes
                    // the same reward.
                    for (int k = 0; k < rewards.Count; k++)
                    {
                        productInfo.rewardTypeList.Add(rewards[k]["reward_type"].ToInt());
                        productInfo.rewardDetailIdList.Add(rewards[k]["reward_detail_id"].ToInt());
                        productInfo.rewardNumList.Add(rewards[k]["reward_number"].ToInt());
                    }

                    // A product with no master card list is left out, even though its prices and
                    // rewards were already read.
                    if (!Wizard.Data.Master.BuildDeckCardListDic.ContainsKey(productInfo.product_id))
                    {
                        continue;
                    }
                    for (int k = 0; k < Wizard.Data.Master.BuildDeckCardListDic[productInfo.product_id].Count; ++k)
                    {
                        productInfo.cardList.Add(Wizard.Data.Master.BuildDeckCardListDic[productInfo.product_id][k]);
                    }

                    seriesPurchaseInfo.productList.Add(productInfo);
                }

                // A series is added even when all of its products were filtered out.
                Wizard.Data.BuildDeckPurchaseInfo.seriesList.Add(seriesPurchaseInfo);
            }

            return ret;
        }

    }
}
