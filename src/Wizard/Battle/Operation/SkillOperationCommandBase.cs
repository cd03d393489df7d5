// Base of recorded card operations (auto-test replay): reads the acting card, its skill targets and summoned tokens from the action JSON.
using System.Collections.Generic;
using LitJson;
using Wizard.AutoTest;

namespace Wizard.Battle.Operation
{
    public abstract class SkillOperationCommandBase : IOperationCommand
    {
        protected readonly JsonData m_actionJsonData;
        protected AutoTestBattleMgr.CardInfo m_cardInfo;
        protected List<SkillTargetInfo> m_skillTargetInfoList = new List<SkillTargetInfo>();
        protected List<SkillSummonInfo> m_skillSummonInfoList = new List<SkillSummonInfo>();

        // action: {"card": text, "number": side (0 = player), "index": card index, "targets": ["a,b",...], "summons": ["id,id",...]}
        protected SkillOperationCommandBase(JsonData actionJsonData)
        {
            m_actionJsonData = actionJsonData;
            m_cardInfo = new AutoTestBattleMgr.CardInfo(actionJsonData["card"].ToString(), (int)actionJsonData["number"], (int)actionJsonData["index"]);
            if (actionJsonData.ContainsKey("targets"))
            {
                JsonData targets = actionJsonData["targets"];
                for (int i = 0; i < targets.Count; i++)
                {
                    m_skillTargetInfoList.Add(new SkillTargetInfo(m_cardInfo, targets[i].ToString()));
                }
            }
        }

        public bool IsEnd { get { return true; } }

        public abstract void Operation(BattleMgrBase battleMgr);

        public void Update(float dt) { }

        // Reads the recorded token ids of the card's summoning skills, one entry per skill.
        protected void SetupSkillSummon()
        {
            m_skillSummonInfoList.Clear();
            if (!m_actionJsonData.ContainsKey("summons"))
            {
                return;
            }
            JsonData summons = m_actionJsonData["summons"];
            for (int i = 0; i < summons.Count; i++)
            {
                m_skillSummonInfoList.Add(new SkillSummonInfo(m_cardInfo, summons[i].ToString()));
            }
        }
    }
}
