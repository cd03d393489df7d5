/*
 * Shows the evolve confirmation dialog for a battle player. The constructor instantiates the
 * confirmation prefab hidden under the given parent and exposes its button. Show blocks touch on
 * the player's view, opens the dialog and subscribes Hide to the turn end, so the dialog closes
 * itself when the turn ends.
 */
using UnityEngine;
using System;

namespace Wizard.Battle.UI
{
	public class EvolutionConfirmation
	{
		BattlePlayer _battlePlayer;
		DialogBase _dialog;
		Func<SkillProcessor, VfxBase> _hideOnTurnEnd;
		
		public EvolutionConfirmation( Transform parent)
		{
			IsPossibleToClose = true;
			
			GameObject confirmationPanel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load( "Prefab/UI/EvolutionConfirmation" ));
			confirmationPanel.SetActive(false);
			confirmationPanel.transform.parent = parent;
			confirmationPanel.transform.localScale = Vector3.one;
			ConfirmationButton = confirmationPanel.transform.FindChild( "ConfirmationButton" ).gameObject;
		}

		public bool IsPossibleToClose{ get; set; }
		public GameObject ConfirmationButton { get; private set; }

		public DialogBase Show( BattlePlayer battlePlayer )
		{
			_battlePlayer = battlePlayer;
			// The handler is created once and removed before it is added, so repeated Show calls
			// leave exactly one subscription.
			if (_hideOnTurnEnd == null) {
				_hideOnTurnEnd = _ => Hide();
			}
			battlePlayer.OnTurnEnd -= _hideOnTurnEnd;
			battlePlayer.OnTurnEnd += _hideOnTurnEnd;
			battlePlayer.PlayerBattleView.SetTouchable(false);
			
			SystemText systemText = Data.SystemText;
			_dialog = UIManager.GetInstance().CreateDialogClose(false);
			_dialog.SetButtonLayout( DialogBase.ButtonLayout.YellowBtn );
			_dialog.SetTitleLabel( systemText.Get( "Common_0021" ) );
			_dialog.SetText( systemText.Get( "Battle_0119" ), false );
			_dialog.SetButtonText( systemText.Get( "Dia_Battle_002_Button" ), null, null );
			// Set IsPossibleToClose before calling Show; it controls both the fade button and the
			// Android back key.
			_dialog.SetFadeButtonEnabled( IsPossibleToClose );
			_dialog.IsPossibleToCloseByAndroidBackKey = IsPossibleToClose;
			_dialog.OnClose = ()=>{
				battlePlayer.PlayerBattleView.SetTouchable(true);
				_dialog = null;
			};
			return _dialog;
		}

		VfxBase Hide()
		{
		    if(_dialog != null) {
		        _dialog.Close();
				_dialog = null;
			}

			// Returns the shared null effect, so the turn-end handler always yields a VfxBase.
			return View.Vfx.NullVfx.GetInstance();
		}
	}
}
