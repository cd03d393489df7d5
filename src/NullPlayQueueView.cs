/*
 * A play queue view that does nothing. Adding a card returns the shared NullVfx and removing one
 * is ignored. Every card counts as played at once, and all corner positions, offsets and the
 * rotation are zero.
 */
using UnityEngine;
using Wizard.Battle.View;

public class NullPlayQueueView : PlayQueueViewBase
{
	public NullPlayQueueView(BattleCamera battleCamera) {}

	public override VfxBase AddCardToViewVfx(BattleCardView playedCardView, bool forceCardIntoPlayQueue) {return Wizard.Battle.View.Vfx.NullVfx.GetInstance();}
	public override void RemoveCardFromView(Wizard.Battle.View.BattleCardView cardViewToRemove) {}

	protected override bool IsCardPlayedInstantly(bool forceCardIntoPlayQueue) { return true; }

	/// <summary>
	/// This returns the battle manager's player, so base code that reads it gets an object rather
	/// than null.
	/// </summary>
	protected override BattlePlayerBase BattlePlayerBase { get { return BattleMgrBase.GetIns().BattlePlayer; } }

	protected override float RotationAmount { get { return 0f; } }

	protected override Vector3 ScreenTopCornerPosition { get { return Vector3.zero; } }

	protected override Vector3 ScreenBottomCornerPosition { get { return Vector3.zero; } }

	protected override Vector3 GetScreenTopCornerOffset(float aspectRation) { return Vector3.zero; }

	protected override Vector3 GetScreenBottomCornerOffset(float aspectRation) { return Vector3.zero; }
}
