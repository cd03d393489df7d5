/*
 * Builds battle-point reward objects from LitJson data: RewardInfo holds a period, its rewards and
 * the total points, ReceiveResult collects received rewards, and PeriodInfo wraps a period and a
 * notified flag in a response header. Every constructor calls its Initialize first, so an object
 * built from blank input still has an empty list rather than a null one, a zero total and a null
 * or default period.
 */
using System.Collections.Generic;
using LitJson;
using Wizard.Scripts.Network.Data.TableData.TopBpReward;

namespace Wizard.Scripts.Network.Data.TaskData.TotalBpReward
{
    using Reward = Wizard.Scripts.Network.Data.TableData.TopBpReward.Reward;
    public class RewardInfo
    {
        public Period period;
        public int totalBp;
        public List<Reward> rewards;

        public RewardInfo()
        {
            Initialize();
        }

        public RewardInfo(JsonData data)
        {
            Initialize();
            // data must not be null. An empty object returns here and keeps the defaults from
            // Initialize: a null period, an empty rewards list and a totalBp of 0.
            if (data.Count < 1) return;
            
            this.period = new Period(data["period"]);

            //　報酬情報 ArrayJSON
            for (var i = 0; i < data["rewards"].Count; i++)
            {
                var _reward = data["rewards"][i];
                var r = new Reward(_reward);
                this.rewards.Add(r);
            }
                
            this.totalBp = data["total_bp"].ToInt();
        }
        
        private void Initialize()
        {
            this.period = null;
            this.rewards = new List<Reward>();
            this.totalBp = 0;
        }
    }

    public class ReceiveResult
    {
        public List<ReceivedReward> rewards;

        public ReceiveResult()
        {
            Initialize();
        }
        
        public void Initialize()
        {
            this.rewards = new List<ReceivedReward>();
        }        
    }

    public class PeriodInfoDetail
    {
        public Period period;
        public bool isNotified = true;
        
        public PeriodInfoDetail(JsonData data)
        {
            // With no data, the period is built from null and isNotified stays true. Otherwise
            // isNotified is true only when is_notified equals exactly 1, so 0 and 2 both give
            // false.
            if (data == null)
            {
                this.period = new Period(null);
                this.isNotified = true; 
            }
            else
            {
                this.period = new Period(data["period"]);
                this.isNotified = data["is_notified"].ToInt() == 1;
            }
        }
    }
    
    public class PeriodInfo : HeaderData
    {
        public PeriodInfoDetail data;
        
        public PeriodInfo(JsonData data = null)
        {
            Initialize(data);
        }

        public void Initialize(JsonData data = null)
        {
            this.data = new PeriodInfoDetail(data);
        }
    }
}
