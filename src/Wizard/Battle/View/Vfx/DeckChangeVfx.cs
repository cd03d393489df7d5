/*
 * Updates the status panel's deck count with the size captured when the step was built, so deck
 * changes made between queueing and playback are not shown.
 */
namespace Wizard.Battle.View.Vfx
{
    public class DeckChangeVfx : VfxBase
    {
        private readonly BattlePlayerBase battlePlayerBase;
        private readonly int deckCount;

        public DeckChangeVfx(BattlePlayerBase battlePlayerBase)
        {
            this.battlePlayerBase = battlePlayerBase;
            deckCount = battlePlayerBase.DeckCardList.Count;
        }

        public override void Play()
        {
            battlePlayerBase.StatusPanelControl.SetDeck(deckCount);
            IsEnd = true;
        }
    }
}
