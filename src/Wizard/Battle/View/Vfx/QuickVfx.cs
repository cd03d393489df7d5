/*
 * Shows a card's can-attack effect when it is attackable, passing whether it cannot attack the
 * opposing class; otherwise nothing is registered and the sequence is empty.
 */
using DG.Tweening;
using UnityEngine;
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class QuickVfx : SequentialVfxPlayer
    {
        private readonly BattleCardView m_cardView;

        public QuickVfx(BattleCardView cardView, bool isAttackable, bool isCardUnableToAttackClass)
        {
            m_cardView = cardView;
            if (isAttackable)
            {
                Register(m_cardView.BattleCardIconAnimations.CreateShowCanAttackEffect(isCardUnableToAttackClass));
            }
        }
    }
}
