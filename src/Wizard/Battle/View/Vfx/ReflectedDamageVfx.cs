/*
 * A damage step for reflected damage whose start point is the base start point moved by -0.25
 * times the knockback direction, placing it slightly against the knockback.
 */
using UnityEngine;
namespace Wizard.Battle.View.Vfx
{
    public class ReflectedDamageVfx : DamageVfx
    {
        private readonly float DAMAGE_POSITION_OFFSET_Y = -0.25f;

        public ReflectedDamageVfx(IBattleCardView targetCardView, int damage) : base(targetCardView, damage)
        {
        }

        protected override Vector3 StartPosition
        {
            get { return base.StartPosition + DAMAGE_POSITION_OFFSET_Y * GetKnockbackDirection(_targetCardView); }
        }
    }
}
