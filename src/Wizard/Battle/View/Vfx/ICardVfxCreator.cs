/*
 * Creates the visual effects for a card in battle: drawing, picking, moving, attacking,
 * destruction or banishment, damage, healing and parameter changes. Each status keyword has a
 * paired Start and Stop factory, so the effect shown can match whether the status is being applied
 * or removed. Every factory returns an effect object rather than playing anything itself.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public interface ICardVfxCreator
    {
        VfxBase CreateDraw(Vector3 pos, bool isCardRare);

        VfxBase CreatePick();

        /// <summary>
        /// Destruction on the field and in the hand use separate factories, and both take the death
        /// type and the owning player.
        /// </summary>
        VfxBase CreateDestroy(BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase);

        VfxBase CreateDestroyHand(BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase);

        VfxBase CreateBanish(BattlePlayerBase battlePlayerBase);

        VfxBase CreateParameterChange(BattleCardBase.ParameterChangeInfo parameterChangeInfo);

        VfxBase CreateBuffStart(BattleCardBase.ParameterChangeInfo parameterChangeInfo);

        /// <summary>
        /// isDead defaults to false, so callers that omit it stop the buff as for a card that is
        /// still alive; the debuff stop below follows the same rule.
        /// </summary>
        VfxBase CreateBuffStop(BattleCardBase.ParameterChangeInfo parameterChangeInfo, bool isDead = false);

        VfxBase CreateDebuffStart(BattleCardBase.ParameterChangeInfo parameterChangeInfo);

        VfxBase CreateDebuffStop(BattleCardBase.ParameterChangeInfo parameterChangeInfo, bool isDead = false);

        VfxBase CreateGuardStart();

        VfxBase CreateGuardStop();

        VfxBase CreateKillerStart();

        VfxBase CreateKillerStop();

        VfxBase CreateShieldStart();

        VfxBase CreateShieldStop();

        VfxBase CreateNotBeAttackedStart();

        VfxBase CreateNotBeAttackedStop();

        VfxBase CreateUntouchableStart();

        VfxBase CreateUntouchableStop();

        VfxBase CreateDamageCutStart();

        VfxBase CreateDamageCutStop();

        /// <summary>
        /// hasAttacksRemaining lets the quick effect depend on whether the card can still attack.
        /// </summary>
        VfxBase CreateQuick(bool hasAttacksRemaining);

        VfxBase CreateSneakStart();

        VfxBase CreateSneakStop();

        VfxBase CreateForceCantAttackStart();

        VfxBase CreateForceCantAttackStop();

        VfxBase CreateDrainStart(BattleCardBase card);

        VfxBase CreateDrainStop(BattleCardBase card);

        VfxBase CreateAttack(BattleCardView attackCardView, BattleCardView attackTargetCardView);

        VfxBase CreateAttackFloatUp();

        VfxBase CreateAttackFloatDown(bool isAttacker, bool isDead, int attackableCount);

        VfxBase CreateMoving(Vector3 pos);

        /// <summary>
        /// Damage and healing take the changed amount together with current, max and base health,
        /// so the effect has the full health context.
        /// </summary>
        VfxBase CreateDamage(int damage, int currentHealth, int maxHealth, int baseHealth);

        VfxBase CreateHealing(int healAmount, int currentHealth, int maxHealth, int baseHealth);

        VfxBase CreateMaskCardInPlay();
    }
}
