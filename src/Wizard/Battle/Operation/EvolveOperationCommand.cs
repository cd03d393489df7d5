/*
 * Replays a recorded evolve action. It finds the evolving card on its owner's board by index and
 * queues the evolution effect. When any evolution skill lets the user choose a target, it then
 * queues the selection of the first recorded target. Both effects go on the sequential queue, so
 * the selection plays after the evolution.
 */
using System;
using LitJson;
using Wizard.Battle.View.Layer;
using Wizard.Battle.View;
using System.Linq;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Operation
{
    public class EvolveOperationCommand : SkillOperationCommandBase
    {
        public EvolveOperationCommand(JsonData actionJsonData) : base(actionJsonData) { }

        /// <summary>
        /// 操作実行
        /// </summary>
        /// <param name="battleMgr"></param>
        public override void Operation(BattleMgrBase battleMgr)
        {
            BattlePlayerBase player = battleMgr.GetBattlePlayer(m_cardInfo.IsPlayer);
            // SingleOrDefault gives null when no in-play card has the index, which is handled
            // below, and throws if two cards share it.
            BattleCardBase card = player.InPlayCards.SingleOrDefault(c => c.Index == m_cardInfo.Index);
            if (card == null)
            {
                // A recorded action whose card is not in play cannot be replayed, so this throws
                // instead of silently skipping the evolve.
                throw new Exception("場に " + m_cardInfo.Name + " が見つかりませんでした");
            }

            SetupSkillSummon();

            // A target selection is needed only when at least one evolution skill is a user-select
            // type.
            bool select = card.EvolutionSkills.Any(s => s.IsUserSelectType);

            VfxBase vfx = battleMgr.OperateMgr.Evolution(card, m_cardInfo.IsPlayer, false);
            battleMgr.VfxMgr.RegisterSequentialVfx(vfx);

            if (select)
            {
                // Only the first target of the first target info is used; First throws if the
                // recorded list is empty.
                var targetInfo = m_skillTargetInfoList.First();

                var targetCardInfo = targetInfo.TargetCards.First();
                var targetPlayer = battleMgr.GetBattlePlayer(targetCardInfo.IsPlayer);
                // The target may be a class card or an in-play card of either side, looked up by
                // its recorded side and index; Single throws unless exactly one card matches.
                var targetCard = targetPlayer.ClassAndInPlayCardList.Single(c => c.Index == targetCardInfo.Index);
                vfx = battleMgr.OperateMgr.BattleCardSelect(card, targetCard, m_cardInfo.IsPlayer);
                battleMgr.VfxMgr.RegisterSequentialVfx(vfx);
            }
        }

        public override string ToString()
        {
            return "Operation evolve " + m_cardInfo.Name;
        }
    }
}
