/*
 * Fetches the list of card pack configurations and rebuilds the shared pack list from it on each
 * successful reply. Every entry becomes a pack config holding the parent gacha id, type, title,
 * detail text, dates and recommended card ids. Each config also gets one child entry per variant,
 * with its cost, count and optional item and daily flags.
 */
using UnityEngine;
using LitJson;


namespace Wizard
{
    /// <summary>
    /// パック情報
    /// </summary>
    public class PackInfoTask : BaseTask
    {
        public bool isNewCardPack;
        #region Constructor
        public PackInfoTask()
        {
            type = ApiType.Type.PackInfo;

        }


        #endregion

        #region Method

        /**********************************************************
        
        パラメータセット
        
        **********************************************************/
        public void SetParameter()
        {
            PackInfoTaskParam param = new PackInfoTaskParam();

            Params = param;
        }

        protected override int Parse()
        {
            int ret = base.Parse();

            if (ret != 1)
            {
                return ret;
            }



            // The shared list is cleared only after a successful parse, so a failed request leaves
            // the previous packs in place.
            Data.PackInfo.dataList.Clear();

            JsonData packConfigList = ResponseData["data"]["pack_config_list"];
            for (int i = 0; i < packConfigList.Count; i++)
            {
                JsonData addata = packConfigList[i];

                PackConfig pc = new PackConfig();
                // LitJson's direct casts need the value to already be of the matching JSON type. A
                // number sent as a string would throw InvalidCastException here.
                pc.parent_gacha_id = (int)addata["parent_gacha_id"];
                pc.gacha_type = (int)addata["gacha_type"];
                pc.gacha_title = (string)addata["gacha_title"];

                string gacha_detail = addata["gacha_detail"].ToString();
                // Turns each literal backslash-n pair in the detail text into a real line break.
                // For example, a text of A, backslash, n, B displays as two lines.
                pc.gacha_detail = gacha_detail.Replace("\\n", "\n");

                pc.commence_date = (string)addata["commence_date"];
                pc.complete_date = (string)addata["complete_date"];

                JsonData recommendedCardPackDataList = addata["recommend_card_id"];
                // The array is sized from the JSON list, so an empty list gives an empty array,
                // never null.
                int[] recommendIds = new int[recommendedCardPackDataList.Count];
                for (int j = 0; j < recommendedCardPackDataList.Count; j++)
                {
                    recommendIds[j] = recommendedCardPackDataList[j].ToInt();
                }
                pc.recommend_card_id = recommendIds;

                // 子
                JsonData child_gacha_info_list = addata["child_gacha_info"];
                // Children are appended to pc.child_gacha_info, so that list must already exist on
                // a newly created PackConfig.
                for (int j = 0; j < child_gacha_info_list.Count; j++)
                {
                    JsonData childData = child_gacha_info_list[j];

                    PackChildGachaInfo childGachaInfo = new PackChildGachaInfo();
                    childGachaInfo.gacha_id = (int)childData["gacha_id"];
                    childGachaInfo.type_detail = (int)childData["type_detail"];
                    childGachaInfo.cost  = (int)childData["cost"];
                    childGachaInfo.count = (int)childData["count"];

                    // item_id is optional in the reply and is read only when the key is present.
                    if (childData.Keys.Contains("item_id"))
                    {
                        childGachaInfo.item_id = (string)childData["item_id"];
                    }
                    else
                    {
                        childGachaInfo.item_number = 0;
                    }

                    // A missing item_number defaults to 0.
                    if (childData.Keys.Contains("item_number"))
                    {
                        childGachaInfo.item_number = (int)childData["item_number"];
                    }
                    else
                    {
                        childGachaInfo.item_number = 0;
                    }

                    // A missing is_daily_single defaults to false.
                    if (childData.Keys.Contains("is_daily_single"))
                    {
                        childGachaInfo.is_daily_single = (bool)childData["is_daily_single"];
                    }
                    else
                    {
                        childGachaInfo.is_daily_single = false;
                    }

                    pc.child_gacha_info.Add(childGachaInfo);
                }




                Data.PackInfo.dataList.Add(pc);
            }


            return ret;
        }

        #endregion

        public class PackInfoTaskParam : BaseParam
        {
        }
    }
}
