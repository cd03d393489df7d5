/*
 * Builds a list of ItemAcquireHistory entries, one per element of a JSON array and in order. The
 * parameterless constructor leaves Histories null, and the list can only be assigned inside this
 * class.
 */
using System.Collections.Generic;
using LitJson;
using Wizard.Scripts.Network.Data.TableData;

namespace Wizard.Scripts.Network.Data.TaskData
{
    public class ItemAcquireHistoryInfo
    {
        public List<ItemAcquireHistory> Histories { get; private set; }

        public ItemAcquireHistoryInfo()
        {

        }

        public ItemAcquireHistoryInfo(JsonData data)
        {
            Histories = new List<ItemAcquireHistory>();

            // An empty JSON array gives an empty list.
            for(var i = 0; i < data.Count; i ++)
            {
                var history = new ItemAcquireHistory(data[i]);
                Histories.Add(history);
            }
        }
    }
}
