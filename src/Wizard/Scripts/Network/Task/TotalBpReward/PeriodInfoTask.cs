/*
 * Fetches the total BP reward period. On result code 1, it resets Data.TotalBpPeriodInfo and fills
 * its period and notification flag from the response. SetParameter sends an empty PeriodInfoParam,
 * so the request carries no fields of its own.
 */
using LitJson;
using Wizard.Scripts.Network.Data.TableData.TopBpReward;

namespace Wizard.Scripts.Network.Task.TotalBpReward
{
    public class PeriodInfoTask : BaseTask
    {
        public PeriodInfoTask()
        {
            type = ApiType.Type.TotalBpInfo;
        }

        public void SetParameter()
        {
            var taskParam = new PeriodInfoParam();
            Params = taskParam;
        }

        protected override int Parse()
        {
            var code = base.Parse();
            if (code != 1)
            {
                return code;
            }

            // The reset runs before data.period and data.isNotified are written below.
            Wizard.Data.TotalBpPeriodInfo.Initialize(null);
            var periodDic = ResponseData["data"]["period"];
            Wizard.Data.TotalBpPeriodInfo.data.period = new Period(periodDic);
            Wizard.Data.TotalBpPeriodInfo.data.isNotified = ResponseData["data"]["is_notified"].ToBoolean();

            return code;
        }

        internal class PeriodInfoParam : BaseParam
        {
        }
    }
}
