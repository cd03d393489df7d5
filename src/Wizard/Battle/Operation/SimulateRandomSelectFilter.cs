// Random select filter of a simulated (forecast) card: marks the card as having used a random skill and picks
// the first cards by index, so a forecast neither uses nor shifts the battle's shared random sequence.
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.Card;

namespace Wizard.Battle.Operation
{
    public class SimulateRandomSelectFilter : ISkillSelectFilter
    {
        private readonly IVirtualBattleCard _ownerCard;
        private readonly string _countText;

        // playerPair is the simulated board the skill runs on; the pick needs only the candidates.
        public SimulateRandomSelectFilter(IVirtualBattleCard ownerCard, BattlePlayerPair playerPair, string countText)
        {
            _ownerCard = ownerCard;
            _countText = countText;
        }

        public int CalcCount(SkillOptionValue option)
        {
            return option.ParseInt(_countText);
        }

        public IEnumerable<BattleCardBase> Filtering(IEnumerable<BattleCardBase> cards, SkillOptionValue option)
        {
            var list = cards.OrderBy(c => c.Index).ToList();
            int count = Math.Max(0, Math.Min(CalcCount(option), list.Count));
            // Only a choice among more candidates than picks is really random.
            if (count > 0 && count < list.Count)
            {
                _ownerCard.UsedRandomSkill = true;
            }
            return list.Take(count).ToList();
        }
    }
}
