/*
 * Opponent-side redraw view whose UI is the mulligan info control passed in.
 */
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.View.Vfx;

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

	// The first draws shown to a watcher take their own places again, left to right in draw order.
	public VfxBase SortFirstDrawsToKeepZone(IList<BattleCardBase> firstDraws)
	{
		return InstantVfx.Create(() =>
		{
			var places = firstDraws.Select(c => c.BattleCardView.GameObject.transform.position).OrderBy(p => p.x).ToList();
			for (int i = 0; i < places.Count; i++)
			{
				firstDraws[i].BattleCardView.GameObject.transform.position = places[i];
			}
		});
	}
}
}
