/*
 * Claims a single total BP reward identified by period id and reward id. On code 1, Parse calls
 * Initialize on Data.TotalBpRewardReceiveResult and adds the one ReceivedReward built from
 * data.reward. Callers therefore read the same rewards list that ReceiveAllTask fills.
 */
using LitJson;
using Wizard.Scripts.Network.Data.TableData.TopBpReward;

namespace Wizard.Scripts.Network.Task.TotalBpReward
{
    public class ReceiveTask : BaseTask
    {
        public ReceiveTask()
        {
            type = ApiType.Type.TotalBpRewardReceive;
        }

        public void SetParameter(int periodId, int rewardId)
        {
            var taskParam = new ReceiveParam(periodId, rewardId);
            Params = taskParam;
        }

        protected override int Parse()
        {
            var code = base.Parse();
            if (code != 1)
            {
                return code;
            }

            Wizard.Data.TotalBpRewardReceiveResult.Initialize();

            var dataDic = ResponseData["data"]["reward"];
            // Exactly one reward is built and added for each successful call.
            var reward = new ReceivedReward(dataDic);
            Wizard.Data.TotalBpRewardReceiveResult.rewards.Add(reward);
            return code;
        }

        internal class ReceiveParam : BaseParam
        {
            public int period_id;
            public int reward_id;

            public ReceiveParam(int periodId, int rewardId)
            {
                period_id = periodId;
                reward_id = rewardId;
            }
        }
    }
}
