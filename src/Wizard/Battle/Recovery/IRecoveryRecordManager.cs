/*
 * Records battle data for recovery, configured with battle type, random seed and background id,
 * and records skill target cards.
 */
using System.Collections.Generic;

namespace Wizard.Battle.Recovery
{
    public interface IRecoveryRecordManager
    {
        void SetupRecording(BattleMgrBase battleMgr, DataMgr.BattleType battleType, int randomSeed, int backGroundId);

        void RecordSkillTarget(IEnumerable<BattleCardBase> targetCards);
    }
}
