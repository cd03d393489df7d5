/*
 * Skill creator for simulated cards. It replaces the random-select filter with one that works on
 * the virtual owner card and the simulated pair of players.
 */
using LitJson;
using Wizard.Battle.Card;
using Wizard.Battle.Card.Listener;
using Wizard.Battle.Skill;
using Wizard.Battle.Skill.SkillEffect.ViewPerformBuilder;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Operation
{
    public class SimulateSkillCreator : SkillCreator
    {

        public SimulateSkillCreator(BattleCardBase ownerCard, BattlePlayerBase selfBattlePlayer, BattlePlayerBase opponentBattlePlayer, Battle.Resource.IBattleResourceMgr battleResourceMgr)
            : base(ownerCard, selfBattlePlayer, opponentBattlePlayer, battleResourceMgr)
        {

        }

        protected override ISkillSelectFilter CreateRandomSelectFilter(string count)
        {
            var pair = new BattlePlayerPair(m_selfBattlPlayer, m_opponentBattlePlayer);
            // The owner is cast to IVirtualBattleCard, so an owner that is not a virtual card
            // throws InvalidCastException here.
            return new SimulateRandomSelectFilter((IVirtualBattleCard)(object)_ownerCard, pair, count);
        }
    }
}
