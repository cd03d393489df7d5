/*
 * Claims every total BP reward for one period. SetParameter wraps the period id in a
 * ReceiveAllParam. On code 1, Parse calls Initialize on Data.TotalBpRewardReceiveResult. It then
 * appends one ReceivedReward for each entry of data.total_receive_count_list, in list order.
 */
using LitJson;
using Wizard.Scripts.Network.Data.TableData.TopBpReward;

namespace Wizard.Scripts.Network.Task.TotalBpReward
{
    public class ReceiveAllTask : BaseTask
    {
        public ReceiveAllTask()
        {
            type = ApiType.Type.TotalBpRewardReceiveAll;
        }

        public void SetParameter(int periodId)
        {
            var taskParam = new ReceiveAllParam(periodId);
            Params = taskParam;
        }

        protected override int Parse()
        {
            var code = base.Parse();
            if (code != 1)
            {
                return code;
            }

            // Initialize is called before any reward is added, and an empty response list adds
            // none.
            Wizard.Data.TotalBpRewardReceiveResult.Initialize();

            var list = ResponseData["data"]["total_receive_count_list"];
            for (var i = 0; i < list.Count; i++)
            {
                var dataDic = list[i];
                var reward = new ReceivedReward(dataDic);
                Wizard.Data.TotalBpRewardReceiveResult.rewards.Add(reward);
            }

            return code;
        }

        /// <summary>
        /// Internal parameter whose only field is the period id set by the constructor.
        /// </summary>
        internal class ReceiveAllParam : BaseParam
        {
            public int period_id;

            public ReceiveAllParam(int periodId)
            {
                period_id = periodId;
            }
        }
    }
}
