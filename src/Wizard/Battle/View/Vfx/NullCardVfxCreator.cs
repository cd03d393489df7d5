// A card Vfx creator for virtual cards (simulation): every Vfx is the shared NullVfx, so nothing is shown.
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	/// <summary>
	/// Every Create method ignores its arguments and returns NullVfx.GetInstance(), so callers can
	/// register and play the result like any other VfxBase while no view, camera or resource is
	/// touched.
	/// </summary>
	public class NullCardVfxCreator : ICardVfxCreator
	{
		/// <summary>
		/// Created on the first GetInstance call and reused afterwards; the creator holds no state,
		/// so one instance serves every caller.
		/// </summary>
		private static NullCardVfxCreator _instance;

		public static NullCardVfxCreator GetInstance()
		{
			if (_instance == null)
			{
				_instance = new NullCardVfxCreator();
			}
			return _instance;
		}

		/// <summary>
		/// No card is moved to pos, and rarity changes nothing.
		/// </summary>
		public VfxBase CreateDraw(Vector3 pos, bool isCardRare) { return NullVfx.GetInstance(); }
		public VfxBase CreatePick() { return NullVfx.GetInstance(); }
		/// <summary>
		/// Destroy, hand destroy and banish leave the card view as it is; death types and player
		/// are ignored.
		/// </summary>
		public VfxBase CreateDestroy(BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase) { return NullVfx.GetInstance(); }
		public VfxBase CreateDestroyHand(BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase) { return NullVfx.GetInstance(); }
		public VfxBase CreateBanish(BattlePlayerBase battlePlayerBase) { return NullVfx.GetInstance(); }
		/// <summary>
		/// Parameter, buff and debuff changes show nothing; isDead on the stop calls makes no
		/// difference.
		/// </summary>
		public VfxBase CreateParameterChange(BattleCardBase.ParameterChangeInfo parameterChangeInfo) { return NullVfx.GetInstance(); }
		public VfxBase CreateBuffStart(BattleCardBase.ParameterChangeInfo parameterChangeInfo) { return NullVfx.GetInstance(); }
		public VfxBase CreateBuffStop(BattleCardBase.ParameterChangeInfo parameterChangeInfo, bool isDead) { return NullVfx.GetInstance(); }
		public VfxBase CreateDebuffStart(BattleCardBase.ParameterChangeInfo parameterChangeInfo) { return NullVfx.GetInstance(); }
		public VfxBase CreateDebuffStop(BattleCardBase.ParameterChangeInfo parameterChangeInfo, bool isDead) { return NullVfx.GetInstance(); }
		/// <summary>
		/// Each keyword start and stop returns the same NullVfx, so no mark appears or disappears
		/// for guard, killer, shield and the others.
		/// </summary>
		public VfxBase CreateGuardStart() { return NullVfx.GetInstance(); }
		public VfxBase CreateGuardStop() { return NullVfx.GetInstance(); }
		public VfxBase CreateKillerStart() { return NullVfx.GetInstance(); }
		public VfxBase CreateKillerStop() { return NullVfx.GetInstance(); }
		public VfxBase CreateShieldStart() { return NullVfx.GetInstance(); }
		public VfxBase CreateShieldStop() { return NullVfx.GetInstance(); }
		public VfxBase CreateNotBeAttackedStart() { return NullVfx.GetInstance(); }
		public VfxBase CreateNotBeAttackedStop() { return NullVfx.GetInstance(); }
		public VfxBase CreateUntouchableStart() { return NullVfx.GetInstance(); }
		public VfxBase CreateUntouchableStop() { return NullVfx.GetInstance(); }
		public VfxBase CreateDamageCutStart() { return NullVfx.GetInstance(); }
		public VfxBase CreateDamageCutStop() { return NullVfx.GetInstance(); }
		/// <summary>
		/// hasAttacksRemaining is ignored.
		/// </summary>
		public VfxBase CreateQuick(bool hasAttacksRemaining) { return NullVfx.GetInstance(); }
		public VfxBase CreateSneakStart() { return NullVfx.GetInstance(); }
		public VfxBase CreateSneakStop() { return NullVfx.GetInstance(); }
		public VfxBase CreateForceCantAttackStart() { return NullVfx.GetInstance(); }
		public VfxBase CreateForceCantAttackStop() { return NullVfx.GetInstance(); }
		/// <summary>
		/// The drain pair ignores the card it is given.
		/// </summary>
		public VfxBase CreateDrainStart(BattleCardBase card) { return NullVfx.GetInstance(); }
		public VfxBase CreateDrainStop(BattleCardBase card) { return NullVfx.GetInstance(); }
		/// <summary>
		/// Attack and the float steps move no view; attacker, death flag and attackable count are
		/// ignored.
		/// </summary>
		public VfxBase CreateAttack(BattleCardView attackCardView, BattleCardView attackTargetCardView) { return NullVfx.GetInstance(); }
		public VfxBase CreateAttackFloatUp() { return NullVfx.GetInstance(); }
		public VfxBase CreateAttackFloatDown(bool isAttacker, bool isDead, int attackableCount) { return NullVfx.GetInstance(); }
		public VfxBase CreateMoving(Vector3 pos) { return NullVfx.GetInstance(); }
		/// <summary>
		/// Damage and healing amounts and health values are ignored, so no number is shown.
		/// </summary>
		public VfxBase CreateDamage(int damage, int currentHealth, int maxHealth, int baseHealth) { return NullVfx.GetInstance(); }
		public VfxBase CreateHealing(int healAmount, int currentHealth, int maxHealth, int baseHealth) { return NullVfx.GetInstance(); }
		/// <summary>
		/// The in-play frame is not switched, unlike NormalUnitMaskCardInPlayVfx and
		/// EvolveUnitMaskCardInPlayVfx.
		/// </summary>
		public VfxBase CreateMaskCardInPlay() { return NullVfx.GetInstance(); }
	}
}
