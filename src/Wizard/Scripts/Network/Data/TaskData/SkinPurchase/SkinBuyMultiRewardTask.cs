/*
 * Buys a skin series as one purchase and then replaces the local currency balances with the
 * server's values. SetParameter sends only the series id. Parse writes the five balance fields of
 * Wizard.Data.Load.data.user_crystal_count and returns the result code.
 */
using LitJson;
using UnityEngine;

namespace Wizard.Scripts.Network.Data.TaskData.SkinPurchase
{
    public class SkinBuyMultiRewardTask : BaseTask
    {
        public class SkinBuyMultiRewardTaskParam : BaseParam
        {
            public int series_id;
            public int sales_type;
        }

        public SkinBuyMultiRewardTask() : base()
        {
            this.type = ApiType.Type.SkinBuyMultiReward;
        }

        public void SetParameter(int series_id)
        {
            // A new param object replaces any earlier one each time this is called.
            SkinBuyMultiRewardTaskParam Param = new SkinBuyMultiRewardTaskParam();
            Param.series_id = series_id;
            this.Params = Param;
        }

        // response
        protected override int Parse()
        {
            int ret = base.Parse();

            if (ret != RESULT_CODE_OK)
            {
                return ret;
            }

            // The balances are overwritten rather than adjusted. The reply field "crystal" is
            // stored in charge_crystal, as BuildDeckBuyTask also does.
            Wizard.Data.Load.data.user_crystal_count.total_crystal = this.ResponseData["data"]["user_crystal_count"]["total_crystal"].ToInt();
            Wizard.Data.Load.data.user_crystal_count.free_crystal = this.ResponseData["data"]["user_crystal_count"]["free_crystal"].ToInt();
            Wizard.Data.Load.data.user_crystal_count.charge_crystal = this.ResponseData["data"]["user_crystal_count"]["crystal"].ToInt();
            Wizard.Data.Load.data.user_crystal_count.red_ether = this.ResponseData["data"]["user_crystal_count"]["red_ether"].ToInt();
            Wizard.Data.Load.data.user_crystal_count.rupy = this.ResponseData["data"]["user_crystal_count"]["rupy"].ToInt();

            return ret;
        }
    }
}
