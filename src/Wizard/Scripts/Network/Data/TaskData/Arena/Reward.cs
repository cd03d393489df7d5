/*
 * Builds one reward entry from a JSON object. It reads the count from "reward_number", casts
 * "reward_type" to Item.Id, and then fills the Item's display name, detail id and thumbnail
 * according to that type. Names come either from localized system text or from master lookups for
 * cards, sleeves, emblems, degrees and items. The parameterless constructor gives an empty Item
 * and a count of zero, so item is never null.
 */
using Wizard;
using static Wizard.Data;

using LitJson;

namespace Wizard.Scripts.Network.Data.TaskData.Arena {
    /// <summary>
    /// 報酬データ
    /// </summary>
    public class Reward {
        /// <summary>
        /// アイテム
        /// </summary>
        public Item item;

        /// <summary>
        /// 報酬個数
        /// </summary>
		public int num;

        /// ログインボーナスの演出ID (2 = 大) と報酬名; a reward without them gets 0 and the item's name
        public int _effectId;
        public string _name;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Reward() {
            // The Item is created here as well, so code reading item.id or item.name on a default
            // Reward has an object to read.
            this.item = new Item();
			num = 0;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public Reward(JsonData data) {
			// The count is read before the type and does not depend on it, so every reward type
			// carries its number the same way.
			num = data["reward_number"].ToInt();

            // 実体はItem構造体と互換性のない構造体だが、一旦Itemに格納して動かしたい
            this.item = new Item();
            // Any integer is cast to the enum without a check. A type that no case below matches
            // keeps only its id, and its name and thumbnail stay at the Item defaults.
            this.item.id = (Item.Id)data["reward_type"].ToInt();

            // アイテムテーブルにない報酬だった場合（エテール以外）はnameを直接入力する
            switch (this.item.id)
            {
                case Item.Id.RedEther:
                    {
                        // Ether, crystals and rupies have no detail id. Only their localized name
                        // and a fixed thumbnail are set, and detail_id is left as it was.
                        this.item.name = SystemText.Get("Common_0205");
                        this.item.thumbnail = "thumbnail_liquid";
                        break;
                    }
                case Item.Id.CrystalFree:
                    {
                        this.item.name = SystemText.Get("Common_0201");
                        this.item.thumbnail = "thumbnail_crystal";
                        break;
                    }
                case Item.Id.Card:
                    {
                        // For cards, reward_detail_id is the card id. It is looked up in
                        // CardMaster for the displayed name and is also stored as detail_id.
                        int cardId = data["reward_detail_id"].ToInt();

                        CardMaster.CardParameter cardParameter = CardMaster.GetInstance().GetCardParameterFromId(cardId);
                        this.item.name = cardParameter.CardName;
                        this.item.detail_id = cardId;
                        this.item.thumbnail = "thumbnail_card";
                        break;
                    }
                case Item.Id.Sleeve:
                    {
                        int sleeve_id = data["reward_detail_id"].ToInt();

                        System.Collections.Generic.List<Sleeve> sleeveList = Wizard.Data.Master.SleeveList;
                        // The sleeve name comes from the first sleeve master entry whose sleeve_id
                        // equals reward_detail_id.
                        Sleeve sleeve = sleeveList.Find(s => s.sleeve_id == sleeve_id);
                        this.item.name = sleeve != null ? sleeve.sleeve_name : this.item.name;
                        this.item.detail_id = sleeve_id;
                        this.item.thumbnail = "thumbnail_card";
                        break;
                    }
                case Item.Id.Emblem:
                    {
                        int emblemId = data["reward_detail_id"].ToInt();

                        var emblem = Wizard.Data.Master.FindEmblem(emblemId);
                        // If the emblem is not in the master, the name falls back to a fixed
                        // localized text. The detail id is still recorded, so the reward stays
                        // identifiable.
                        this.item.name = emblem != null ? emblem.emblem_name : SystemText.Get("Mail_0036");
                        this.item.detail_id = emblemId;
                        this.item.thumbnail = "thumbnail_emblem";
                        break;
                    }
                case Item.Id.Degree:
                    {
                        int degreeId = data["reward_detail_id"].ToInt();

                        var degree = Wizard.Data.Master.FindDegree(degreeId);
                        // Degrees use the same fallback pattern as emblems, with their own
                        // localized text and a title thumbnail.
                        this.item.name = degree != null ? degree.degree_name : SystemText.Get("Mail_0039");
                        this.item.detail_id = degreeId;
                        this.item.thumbnail = "thumbnail_title";
                        break;
                    }
                case Item.Id.Rupy:
                    {
                        this.item.name = SystemText.Get("Common_0115");
                        this.item.thumbnail = "thumbnail_rupy";
                        break;
                    }
                case Item.Id.Ticket:
                    {
                        // The whole item master is scanned and this.item is replaced by the entry
                        // whose detail_id matches. The loop does not stop early, so the last match
                        // wins. With no match, item keeps only its id.
                        foreach (var item in Wizard.Data.Master.ItemList)
                        {
                            if (item.detail_id == data["reward_detail_id"].ToInt())
                            {
                                this.item = item;
                            }
                        }
                        break;
                    }
            }
            _effectId = data.Keys.Contains("effect_id") ? data["effect_id"].ToInt() : 0;
            _name = data.Keys.Contains("name") ? data["name"].ToString() : this.item.name;
        }
    }
}
