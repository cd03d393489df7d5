/*
 * Opponent-side redraw view whose UI is the mulligan info control passed in.
 */
namespace Wizard.Battle.Mulligan
{
/// <summary>
/// Opponent Mulligan view.
/// </summary>
public class OpponentMulliganView : MulliganViewBase
{
	public OpponentMulliganView(MulliganInfoControl mulliganInfo) : base()
	{
		//opponent mulligan info.		
		this.m_MlgUI = mulliganInfo;
	}
}
}
