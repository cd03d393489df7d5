// The mulligan of a battle against the AI on this device (the tutorial that teaches it): the player's given-back cards
// are swapped on submit; the AI's swap is made by the mulligan phase.
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Mulligan
{
	public class SingleMulliganMgr : MulliganMgrBase
	{
		public override VfxBase Submit(BattleMgrBase m_BtlMgrIns)
		{
			return SequentialVfxPlayer.Create(PlayerChangeCardVfx(m_BtlMgrIns), base.Submit(m_BtlMgrIns));
		}
	}
}
