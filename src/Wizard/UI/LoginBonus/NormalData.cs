/*
 * Wraps a login bonus JSON object and, on Convert, reads its campaign ID, name, current count,
 * next-reward flag and reward array; until Convert runs the properties keep their defaults.
 */
using System.Collections.Generic;
using Wizard.Scripts.Network.Data.TaskData.Arena;

namespace Wizard.UI.LoginBonus
{
    using Reward = Wizard.Scripts.Network.Data.TaskData.Arena.Reward;
    /// <summary>
    /// 通常型のログインボーナスのデータ
    /// </summary>
    public class NormalData
    {
        LitJson.JsonData _info;
        public NormalData(LitJson.JsonData info)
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
        /// 現在の回数
        /// </summary>
        public int ThisTimeRewardIndex { get; private set; }

        /// <summary>
        /// 次回の報酬があるか
        /// </summary>
        public bool IsExistNextTimeReward { get; private set; }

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
            // Subtracting 1 turns the count into an index into RewardList: now_count 3 gives 2,
            // the third reward, and 0 gives -1.
            ThisTimeRewardIndex = _info["now_count"].ToInt() - 1;
            IsExistNextTimeReward = _info["is_next_reward"].ToBoolean();
            RewardList = new List<Reward>();
            // One Reward per element of the reward array, in array order; each Convert builds a
            // fresh list.
            for (int i = _info["reward"].Count, j = 0; j < i; j++)
            {
                RewardList.Add(new Reward(_info["reward"][j]));
            }
        }
    }
}
