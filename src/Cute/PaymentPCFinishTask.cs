/*
 * Reports a finished desktop purchase to the server and applies the returned crystal balances.
 * SetParameter sends only the product id. Parse then copies the purchase counters and the free and
 * paid crystal counts into the user's loaded data, and asks the open screens to redraw their
 * crystal displays.
 */
using Wizard;
using UnityEngine;
using LitJson;
using System;
using Cute;
using static Wizard.ToolboxGame;

namespace Cute
{
    public class PaymentPCFinishTask : NetworkTask
    {
        private CuteNetworkDefine.ApiType apiType = CuteNetworkDefine.ApiType.PaymentPCFinish;

        public override string Url
        {
            get
            {
                string url = string.Format("{0}{1}",
                    CustomPreference.GetApplicationServerURL(),
                    CuteNetworkDefine.ApiUrlList[apiType]
                );
                return url;
            }
        }

        public void SetParameter(string ProductId, string StreamAppID = "" , string SteamOrderId = "")
        {
            PaymentPCFinishParams postParams = new PaymentPCFinishParams();
            postParams.product_id = ProductId;
            
            Params = postParams;
        }

        public class PaymentPCFinishParams : PostParams
        {
            public string product_id = string.Empty;
        }

        /// <summary>
        /// Returns the base result code; only code 1 with a non-empty data object changes any
        /// stored value.
        /// </summary>
        protected override int Parse()
        {
            int resultCode = base.Parse();
            if (resultCode != 1)
            {
                return resultCode;
            }
            if (ResponseData["data"].Count > 0)
            {
                if (ResponseData["data"]["purchased_times_data"] != null)
                {
                    Wizard.Data.Load.data.user_crystal_count._lastPaymentItemBuyNumber = ResponseData["data"]["purchased_times_data"]["number_of_product_purchased"].ToInt();
                    // csv_data_id is optional; when it is absent, the previous _lastPaymentId is
                    // kept while the purchase count is still replaced.
                    if (ResponseData["data"]["purchased_times_data"].Keys.Contains("csv_data_id"))
                    {
                        Wizard.Data.Load.data.user_crystal_count._lastPaymentId = ResponseData["data"]["purchased_times_data"]["csv_data_id"].ToString();
                    }
                }
                else
                {
                    // When purchased_times_data is null, both last-purchase fields are reset
                    // rather than left from an earlier purchase.
                    Wizard.Data.Load.data.user_crystal_count._lastPaymentItemBuyNumber = 0;
                    Wizard.Data.Load.data.user_crystal_count._lastPaymentId = null;
                }

				// The total is the sum of the two after-purchase balances, e.g. after_free_crystal
				// 100 and after_crystal 50 store 150 as total, 100 as free and 50 as charge.
				Wizard.Data.Load.data.user_crystal_count.total_crystal = ResponseData["data"]["after_free_crystal"].ToInt() + ResponseData["data"]["after_crystal"].ToInt();
                Wizard.Data.Load.data.user_crystal_count.free_crystal = ResponseData["data"]["after_free_crystal"].ToInt();
                Wizard.Data.Load.data.user_crystal_count.charge_crystal = ResponseData["data"]["after_crystal"].ToInt();

                // The my-page screen is updated unconditionally; the item list and gacha screens
                // are updated only when an instance exists.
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
    }
}
