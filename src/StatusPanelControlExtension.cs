// Status panel helpers the panels themselves don't offer.
using Wizard.Battle.View.Vfx;

public static class StatusPanelControlExtension
{
	// The panels show the gained evolution points at once (SetEp); this keeps the time the gain takes on screen, 0.1 s a point.
	public static VfxBase PlayIncreaseUsableEpAnimation(this IStatusPanelControl panel, int oldUsableEp, int addedEp, int maxEp)
	{
		int shown = UnityEngine.Mathf.Min(addedEp, UnityEngine.Mathf.Max(0, maxEp - oldUsableEp));
		return shown > 0 ? (VfxBase)WaitVfx.Create(0.1f * shown) : NullVfx.GetInstance();
	}
}
