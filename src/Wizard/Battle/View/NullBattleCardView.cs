/*
 * A card view that draws, plays and loads nothing. Its game object is always the shared instance
 * from VirtualCardDummyGameObject. Every update, voice and frame-effect call does nothing. Each
 * method that returns a vfx returns the shared NullVfx instance, so a sequence that registers one
 * still receives a vfx object.
 */
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.View
{
	public class NullBattleCardView : BattleCardView
	{
		/// <summary>
		/// The setter is empty, so any assignment through the base class leaves the shared dummy
		/// object in place.
		/// </summary>
		public override GameObject GameObject { get { return VirtualCardDummyGameObject.GetInstance(); } protected set { } }

		public override void SetupIconAnimations(BattleCardBase card, SkillCollectionBase skills) {}

		public override VfxBase LoadResource() { return NullVfx.GetInstance(); }
		public override VfxBase UnloadResource() { return NullVfx.GetInstance(); }

		public NullBattleCardView(BuildInfo buildInfo) : base(buildInfo) {}
		public override void ResetTemplate() {}
		public override void UpdateMovability() {}
		public override void HideCanPlayEffect() {}
		public override void UpdateOffence(int offence) {}
		public override void UpdateLife(int life) {}
		public override void UpdateCost(int cost) {}
		public override void ReturnCard() {}

		protected override void SetupVoiceObject() {}
		public override void SetVoiceFileCueName(string cueName) {}
		public override void PlayVoice(string voiceName) {}
		public override void StopVoice() {}

		public override void ShowInPlayFrameEffect(bool enable) {}
		public override void ShowInHandFrameEffect(bool enable) {}

		public override VfxBase ResetCardAfterAttack(AttackSelectControl attackSelectControl) { return NullVfx.GetInstance(); }
		public override VfxBase RecoveryInPlay() { return NullVfx.GetInstance(); }
		public override VfxBase RecoveryInHand() { return NullVfx.GetInstance(); }
	}
}
