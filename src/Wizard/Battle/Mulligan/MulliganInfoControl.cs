// Stands for the mulligan screen: the submit button, the abandon zones, the opponent's ready mark and the start and end of the redraw.
using System;
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Mulligan
{
	public class MulliganInfoControl : MonoBehaviour
	{
		public enum ViewType
		{
			Player,
			Watch
		}

		public UIButton SubmitBtn;
		public UISprite AbandonZone;
		public UIWidget AbandonZoneOpponent;
		public UILabel EnemyReadyLabel;

		public event Action OnStartMulligan;
		public event Func<VfxBase> OnEndMulligan;

		public ViewType CurrentViewType { get; private set; }
		public bool IsSubmitted { get; private set; }

		public UIWidget GetAbandonZonePlayer()
		{
			return AbandonZone;
		}

		// Opens the screen; watchers see both sides and cannot submit.
		public void Show(ViewType viewType)
		{
			CurrentViewType = viewType;
			IsSubmitted = false;
			gameObject.SetActive(true);
			if (SubmitBtn != null)
			{
				SubmitBtn.gameObject.SetActive(viewType == ViewType.Player);
			}
			if (OnStartMulligan != null)
			{
				OnStartMulligan();
			}
		}

		public void SetEnemyReady(int count)
		{
			if (EnemyReadyLabel != null)
			{
				EnemyReadyLabel.text = count.ToString();
			}
		}

		// The player pressed submit: the button goes away until the redraw is over.
		public void OnMulliganSubmit()
		{
			IsSubmitted = true;
			if (SubmitBtn != null)
			{
				SubmitBtn.isEnabled = false;
			}
		}

		// The redraw of both sides is done: the screen closes and the end handlers' effects are returned.
		public VfxBase EndMulligan()
		{
			gameObject.SetActive(false);
			return OnEndMulligan.GetAllFuncVfxResults();
		}
	}
}
