/*
 * Starts every drawn card's resource load together and ends when all of them end; a null load
 * result is skipped by Register.
 */
using System.Collections.Generic;

namespace Wizard.Battle.View.Vfx
{
    public class LoadDrawCardsResourcesVfx : ParallelVfxPlayer
    {
        public LoadDrawCardsResourcesVfx(IEnumerable<BattleCardBase> m_drawCards)
        {
            foreach (var drawCard in m_drawCards)
            {
                this.Register(drawCard.LoadResource());
            }
        }
    }
}
