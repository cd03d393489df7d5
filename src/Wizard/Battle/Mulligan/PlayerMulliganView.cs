// Stands for the local player's mulligan view: the drag of an opening-hand card between the keep and give-back zones, reported as events.
using System;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Mulligan
{
	public class PlayerMulliganView : MulliganViewBase
	{
		public event Action OnMulliganDragStart;
		public event Action OnMulliganDragCancel;
		public event Func<VfxBase> OnMulliganDragSuccess;

		public PlayerMulliganView(MulliganInfoControl mulliganInfo)
		{
			m_MlgUI = mulliganInfo;
		}

		public void DragStart()
		{
			Cute.EventExtension.Call(OnMulliganDragStart);
		}

		public void DragCancel()
		{
			Cute.EventExtension.Call(OnMulliganDragCancel);
		}

		public VfxBase DragSuccess()
		{
			return OnMulliganDragSuccess.GetAllFuncVfxResults();
		}
	}
}
