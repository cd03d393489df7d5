/*
 * Wraps a login bonus JSON object and, on Convert, reads its campaign ID, name, current count,
 * start and end dates, background image name and reward array; the properties keep their defaults
 * until Convert runs.
 */
using System;
using System.Collections.Generic;
using Wizard.Scripts.Network.Data.TaskData.Arena;

namespace Wizard.UI.LoginBonus
{
    using Reward = Wizard.Scripts.Network.Data.TaskData.Arena.Reward;
    /// <summary>
    /// 特別型のログインボーナスのデータ
    /// </summary>
    public class SpecialData
    {
        LitJson.JsonData _info;
        public SpecialData(LitJson.JsonData info)
        {
            _info = info;
        }

        /// <summary>
        /// キャンペーンID
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// タイトル
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// 今回はどの報酬をゲットしたのか
        /// </summary>
        public int ThisTimeRewardIndex { get;private set; }

        /// <summary>
        /// 開始日
        /// </summary>
        public DateTime StartDate { get; private set; }

        /// <summary>
        /// 終了日
        /// </summary>
        public DateTime EndDate { get; private set; }

        /// <summary>
        /// 背景
        /// </summary>
        public string BgImageName { get; private set; }

        /// <summary>
        /// 報酬リスト
        /// </summary>
        public List<Reward> RewardList { get; private set; }

        /// <summary>
        /// データ情報を受け取ったので、内部データに変換
        /// </summary>
        public void Convert()
        {
            Id = _info["campaign_id"].ToInt();
            Title = _info["name"].ToString();
            // now_count minus 1 gives the index of this time's reward in RewardList: now_count 1
            // gives 0, the first entry.
            ThisTimeRewardIndex = _info["now_count"].ToInt() - 1;
            // DateTime.Parse reads the text with the current culture and throws FormatException
            // when it cannot, leaving Convert partly done.
            StartDate = DateTime.Parse(_info["start_date"].ToString());
            EndDate = DateTime.Parse(_info["end_date"].ToString());
            BgImageName = _info["img"].ToString();
            RewardList = new List<Reward>();
            // Builds a fresh list with one Reward per element of the reward array, in array order.
            for (int i = _info["reward"].Count, j = 0; j < i; j++)
            {
                RewardList.Add(new Reward(_info["reward"][j]));
            }
        }
    }
}
