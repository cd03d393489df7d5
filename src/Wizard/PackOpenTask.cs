/*
 * Asks the server to open packs from a chosen gacha and records the cards that came out.
 * SetParameter fixes the parent gacha, child gacha, gacha type and pack number. After a reply with
 * parse result 1, Parse overwrites the crystal, ether and rupy balances and refills the shared
 * pack-open list with each card id and rarity. It then adds those cards to the player's owned card
 * counts, marking first copies as new.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace Wizard
{
    /// <summary>
    /// パック開封指示
    /// </summary>
    public class PackOpenTask : BaseTask
    {
        #region Constructor

        public PackOpenTask()
        {
            type = ApiType.Type.PackOpen;
        }

        #endregion

        #region Method

        /**********************************************************

        パラメータセット

        **********************************************************/
        public void SetParameter(int parent_gacha_id,
            int gacha_id,
            int gacha_type,
            int pack_number)
        {
            PackOpenTaskParam param = new PackOpenTaskParam();
            param.parent_gacha_id = parent_gacha_id;
            param.gacha_id = gacha_id;
            param.gacha_type = gacha_type;
            param.pack_number = pack_number;
            Params = param;
        }

        protected override int Parse()
        {
            int ret = base.Parse();

            if (ret != 1)
            {
                return ret;
            }

            // The detail and its list are created on the first open and reused afterwards, so
            // later opens empty the list rather than replace it.
            if (Data.PackOpen.data == null )
            {
                Data.PackOpen.data = new PackOpenDetail();
                Data.PackOpen.data.pack_list = new List<CardPack>();
            }
            else
            {
                Data.PackOpen.data.pack_list.Clear();
            }

            // クリスタル情報
            Data.Load.data.user_crystal_count.total_crystal = ResponseData["data"]["user_crystal_count"]["total_crystal"].ToInt();
            Data.Load.data.user_crystal_count.free_crystal = ResponseData["data"]["user_crystal_count"]["free_crystal"].ToInt();
            // charge_crystal is filled from the reply key crystal.
            Data.Load.data.user_crystal_count.charge_crystal = ResponseData["data"]["user_crystal_count"]["crystal"].ToInt();
            Data.Load.data.user_crystal_count.red_ether = ResponseData["data"]["user_crystal_count"]["red_ether"].ToInt();
            Data.Load.data.user_crystal_count.rupy = ResponseData["data"]["user_crystal_count"]["rupy"].ToInt();

            JsonData packList = ResponseData["data"]["pack_list"];
            for (int i = 0; i < packList.Count; i++)
            {
                JsonData addata = packList[i];

                CardPack cr = new CardPack();
                cr.card_id = (int)addata["card_id"];
                cr.rarity = (int)addata["rarity"];
                   Data.PackOpen.data.pack_list.Add(cr);
            }


            // Ownership is updated per card, so a pack holding the same card twice counts both
            // copies. For example, a card not owned before goes to 1 and then to 2.
            foreach (var pack in Data.PackOpen.data.pack_list)
            {
                // A card missing from the owned map is added to both the id list and the count map
                // with a count of 1, and flagged new. The two collections must stay in step.
                if (GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().ContainsKey(pack.card_id) == false)
                {
                    GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardIdList().Add(pack.card_id);
                    GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().Add(pack.card_id, 1);
                    GameMgr.GetIns().GetDataMgrIns().GetAllPrm(pack.card_id).SetIsNew(true);
                    
                }
                else
                {
                    // An already owned card just gains one copy, for example 3 becomes 4. Its new
                    // flag is left as it was.
                    GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData()[pack.card_id] = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData()[pack.card_id]+1;
                }
            }

            return ret;
        }

        #endregion

        public class PackOpenTaskParam : BaseParam
        {
            public int parent_gacha_id;
            public int gacha_id;
            public int gacha_type;
            public int pack_number;
        }
    }
}
