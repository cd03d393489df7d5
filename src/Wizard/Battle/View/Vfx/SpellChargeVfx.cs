/*
 * Two vfx that switch a card template's spell boost frame effect on and off. Both finish inside
 * their Play call.
 */
using System;
using Wizard.Battle.View;
using Object = UnityEngine.Object;

namespace Wizard.Battle.View.Vfx
{
    public class SpellChargeLoopStartVfx : VfxBase
    {
        private readonly IBattleCardView _view;
        private readonly Func<bool> _getIsActionCard;

        public SpellChargeLoopStartVfx(IBattleCardView view, Func<bool> getIsActionCard) {
            _view = view;
            _getIsActionCard = getIsActionCard;
        }

        public override void Play() {
            base.Play();
            // IsEnd is set before the check, so the vfx still finishes when it returns early for
            // an action card.
            IsEnd = true;
            // The callback is run at play time, not at construction, so it reads the card's state
            // when this step is reached.
            if (_getIsActionCard.Invoke()) {
                return;
            }

            _view.CardTemplate._spellBoostFrameEffect.SetActive(true);
        }
    }

    public class SpellChargeLoopStopVfx : VfxBase
    {
        private readonly IBattleCardView _view;

        public SpellChargeLoopStopVfx(IBattleCardView view) {
            _view = view;
        }

        public override void Play() {
            base.Play();
            _view.CardTemplate._spellBoostFrameEffect.SetActive(false);
            IsEnd = true;
        }
    }
}
