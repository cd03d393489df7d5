/*
 * Buys one prebuilt deck product and applies the reply to the local player data. SetParameter
 * sends the product id and the sales type as an int. On success, Parse overwrites every currency
 * balance with the server's values. It then adds each received card to the owned-card data, so the
 * collection matches the purchase without a full reload.
 */
using LitJson;
using UnityEngine;

namespace Wizard.Scripts.Network.Data.TaskData.BuildDeckPurchase
{
	public class BuildDeckBuyTask : BaseTask
	{
		public class BuildDeckBuySingleTaskParam : BaseParam
		{
			public int product_id;
			public int sales_type;
		}

		public BuildDeckBuyTask () : base ()
		{
			type = ApiType.Type.BuildDeckBuy;
		}

		public void SetParameter (int productId, ShopCommonUtility.SalesType sales_type)
		{
			BuildDeckBuySingleTaskParam Param = new BuildDeckBuySingleTaskParam ();
			Param.product_id = productId;
			// The enum is sent as its numeric value.
			Param.sales_type = (int)sales_type;
			Params = Param;
		}

		protected override int Parse ()
		{
			int ret = base.Parse ();

			if (ret != RESULT_CODE_OK)
			{
				return ret;
			}

			// The server's balances replace the local ones instead of being adjusted. The reply
			// field "crystal" is stored in charge_crystal.
			Wizard.Data.Load.data.user_crystal_count.total_crystal = ResponseData ["data"] ["user_crystal_count"] ["total_crystal"].ToInt ();
			Wizard.Data.Load.data.user_crystal_count.free_crystal = ResponseData ["data"] ["user_crystal_count"] ["free_crystal"].ToInt ();
			Wizard.Data.Load.data.user_crystal_count.charge_crystal = ResponseData ["data"] ["user_crystal_count"] ["crystal"].ToInt ();
			Wizard.Data.Load.data.user_crystal_count.red_ether = ResponseData ["data"] ["user_crystal_count"] ["red_ether"].ToInt ();
			Wizard.Data.Load.data.user_crystal_count.rupy = ResponseData ["data"] ["user_crystal_count"] ["rupy"].ToInt ();

			JsonData card_list = ResponseData["data"]["card_list"];
			for(int i = 0; i < card_list.Count; i ++)
			{
				int cardId = card_list[i]["card_id"].ToInt();
				int amount = card_list[i]["number"].ToInt();

				// A card id that is new to the collection is added to the owned-id list and
				// flagged as new before its count goes up. For example, card 100 not yet owned
				// with number 3 is listed, flagged new and then increased by 3; an owned card only
				// has its count raised.
				if (!GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().ContainsKey(cardId))
				{
					GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardIdList().Add(cardId);
					PlayerPrm cIndividualPrm = GameMgr.GetIns().GetDataMgrIns().GetAllPrm(cardId);
					cIndividualPrm.SetIsNew(true);
				}
				GameMgr.GetIns().GetDataMgrIns().IncreseUserOwnCardData(cardId, amount);

			}
			return ret;
		}
	}
}
