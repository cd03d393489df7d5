/*
 * Deletes the "killer" icon entry that the killer start effect added to the card's icon
 * animations, then finishes at once.
 */
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class KillerStopVfx : VfxBase
    {
        private BattleCardView cardView;

        public KillerStopVfx(BattleCardView cardView)
        {
            this.cardView = cardView;
        }

        public override void Play()
        {
            this.cardView.BattleCardIconAnimations.DeleteDictionary("killer");
            this.IsEnd = true;
        }
    }
}
