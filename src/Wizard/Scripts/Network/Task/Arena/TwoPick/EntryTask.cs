/*
 * Concrete two-pick entry task: it sends the consumed item type. After the base Parse has
 * refreshed the crystal count, it replaces both TwoPickEntry and TwoPickInfo with new objects
 * built from the same data node.
 */
using LitJson;
using Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick;

namespace Wizard.Scripts.Network.Task.Arena.TwoPick
{
    public class EntryTask : ArenaEntryTaskBase
    {
        public class ArenaTwoPickPrepareTaskParam : BaseParam
        {
            public int consume_item_type;
        }
        
        public EntryTask()
        {
            this.type = ApiType.Type.ArenaTwoPickEntry;
        }

        public override void SetParameter(int consumeItemType)
        {
            var p = new ArenaTwoPickPrepareTaskParam();
            p.consume_item_type = consumeItemType;
            
            this.Params = p;
        }
        
        /// <summary>
        /// The earlier entry and info objects are replaced outright, not merged.
        /// </summary>
        protected override void SetResponseParams(JsonData data)
        {
            Wizard.Data.TwoPickEntry = new Entry(data);
            Wizard.Data.TwoPickInfo = new Data.TaskData.Arena.TwoPickInfo(data);
        }
    }
}
