/*
 * Wraps a login bonus JSON object. The constructor only keeps it, so Id and RewardList stay 0 and
 * null until Convert reads campaign_id and makes one Reward per element of the reward array.
 */
using System.Collections.Generic;
using Wizard.Scripts.Network.Data.TaskData.Arena;

namespace Wizard.UI.LoginBonus
{
    using Reward = Wizard.Scripts.Network.Data.TaskData.Arena.Reward;
    /// <summary>
    /// 継続型のログインボーナスデータ
    /// </summary>
    public class ContinuousData
    {
        LitJson.JsonData _info;
        public ContinuousData(LitJson.JsonData info)
        {
            _info = info;
        }

        /// <summary>
        /// キャンペーンID
        /// </summary>
        public int Id { get; private set; }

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
            RewardList = new List<Reward>();

            // The element count is read once into i; each Convert call replaces RewardList rather
            // than appending to it.
            for (int i = _info["reward"].Count, j = 0; j < i; j++)
            {
                RewardList.Add(new Reward (_info["reward"][j]));
            }
        }
    }
}
