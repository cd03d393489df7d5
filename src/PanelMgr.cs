/*
 * Shows one shared battle alert banner, owned by the battle manager, and later hides it again.
 * InfoAlertDialogueAction maps an alert type to a system-text message, a position and a scale. It
 * passes these to DialogueReposition, which fills the label and shows the object, sliding it in
 * when asked. Most banners start a coroutine that hides them on the first touch or after three
 * seconds; small hint banners stay until Hide or AlertActionFalse is called. _currentAlertType and
 * _currentText record what is showing, so repeat calls are skipped and Hide affects only the
 * matching banner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Wizard;

/// <summary>
/// Panel management
/// </summary>
public class PanelMgr : MonoBehaviour
{
	/// <summary>Banner type</summary>
	public enum BattleAlertType
	{
		CannotPlay,
		InPlayIsFull,
		NotEnoughPp,
		GuardExisted,
		NoInPlayTarget,
		CannotAttack,
		CannotAttackClass,
		EvoButDrunk,
		CanOnlyAttackClass,
		TargetCannotBeAttacked,
		EmoteLimit,
		ContainRandomElement,
		NoSelectedEvolutionTarget,
		NoSelectedEmotionIcon,
		SelectedEmotionIcon,
		/// <summary>
		/// None means no banner is showing; AlertActionFalse resets the type to it.
		/// </summary>
		None,
	};

	/// <summary>Automatically stop seconds maximum</summary>
	const float AUTOSTOP_SEC_MAX = 3.0f;

	/// <summary>Normal size</summary>
	const float SIZE_NORMAL = 1f;

	/// <summary>Small size</summary>
	const float SIZE_SMALL = 0.5f;

	/// <summary>(second) Timer</summary>
	float _autoStopSec;

	/// <summary>Automatically stop a coroutine</summary>
	Coroutine _autoStopCoroutine = null;

	/// <summary>Battle management Ins: the current battle's, read at each call (the battle view makes its manager after this panel wakes)</summary>
	private BattleMgrBase m_BtlMgrIns { get { return BattleMgrBase.GetIns(); } }

	/// <summary>Banner type currently being displayed</summary>
	private BattleAlertType _currentAlertType = BattleAlertType.None;

	/// <summary>Banner characters currently being displayed</summary>
	private string _currentText = string.Empty;

	/// <summary>
	/// Show the banner for the given alert type.
	/// </summary>
	public void InfoAlertDialogueAction(BattleAlertType AlertType, int PanelWidth, bool anim, bool isClass, string text)
	{
		// An emote hint is ignored while the emote-limit warning is up, so the warning is neither
		// replaced nor loses its recorded type.
		if (_currentAlertType == BattleAlertType.EmoteLimit && (AlertType == BattleAlertType.NoSelectedEmotionIcon || AlertType == BattleAlertType.SelectedEmotionIcon))
		{
			return;
		}

		// The type is recorded before DialogueReposition runs. Hide can therefore match this type
		// even when identical text makes DialogueReposition return early.
		_currentAlertType = AlertType;
		SystemText system = Data.SystemText;

		switch (AlertType)
		{
			case BattleAlertType.CannotPlay:
				DialogueReposition(0f, 0f, system.Get("Battle_0153"), 0, PanelWidth, anim: anim);
				break;
			case BattleAlertType.InPlayIsFull:
				DialogueReposition(0f, 0f, system.Get("Battle_0154"), 0, PanelWidth, anim: anim);
				break;
			case BattleAlertType.NotEnoughPp:
				DialogueReposition(0f, 0f, system.Get("Battle_0155"), 0, PanelWidth, anim: anim);
				break;
			case BattleAlertType.GuardExisted:
				if (isClass)
				{
					DialogueReposition(-0.8f, 0.8f, system.Get("Battle_0156"), 0, PanelWidth, anim: anim);
					// This runs after DialogueReposition has set the width to PanelWidth, so the
					// class-target banner always ends up 400 wide.
					m_BtlMgrIns.m_AlertDialogueLabel.width = 400;
				}
				else
				{
					DialogueReposition(0.01f, 0.58f, system.Get("Battle_0156"), 0, PanelWidth, anim: anim);
				}
				break;
			case BattleAlertType.NoInPlayTarget:
				DialogueReposition(0f, 0f, system.Get("Battle_0157"), 0, PanelWidth, anim: anim);
				break;
			case BattleAlertType.CannotAttack:
				DialogueReposition(0f, 0f, system.Get("Battle_0158"), 0, PanelWidth, anim: anim);
				break;
			case BattleAlertType.CannotAttackClass:
				DialogueReposition(0f, 0f, system.Get("Battle_0159"), 0, PanelWidth, anim: anim);
				break;
			case BattleAlertType.EvoButDrunk:
				DialogueReposition(0f, 0f, system.Get("Battle_0160"), 0, PanelWidth, anim: anim);
				break;
			case BattleAlertType.CanOnlyAttackClass:
				DialogueReposition(0f, 0f, system.Get("Battle_0161"), 0, PanelWidth, anim: anim);
				break;
			case BattleAlertType.TargetCannotBeAttacked:
				DialogueReposition(0f, 0f, system.Get("Battle_0162"), 0, PanelWidth, anim: anim);
				break;
			case BattleAlertType.EmoteLimit:
				DialogueReposition(0f, 0f, system.Get("Battle_0165"), 0, PanelWidth, anim: anim);
				break;
			case BattleAlertType.ContainRandomElement:
				// Small hint banners pass isAtuoStop false, so no timer starts and they stay until
				// hidden explicitly.
				DialogueReposition(0f, 0f, system.Get("Battle_0449"), 0, PanelWidth, anim: anim, isAtuoStop: false, size: SIZE_SMALL);
				break;
			case BattleAlertType.NoSelectedEvolutionTarget:
				DialogueReposition(0f, 0.1f, system.Get("Battle_0447"), 0, PanelWidth, anim: anim, isAtuoStop: false, size: SIZE_SMALL);
				break;
			case BattleAlertType.NoSelectedEmotionIcon:
				DialogueReposition(0f, 0f, system.Get("Battle_0448"), 0, PanelWidth, anim: anim, isAtuoStop: false, size: SIZE_SMALL);
				break;
			case BattleAlertType.SelectedEmotionIcon:
				// Uses the caller's text and always appears in place without the slide-in.
				DialogueReposition(0f, 0f, text, 0, PanelWidth, anim: false, isAtuoStop: false, size: SIZE_SMALL);
				break;
		}
	}

	/// <summary>
	/// Move the position of the banner.
	/// </summary>
	/// <param name="PanelX">Panel x-coordinate</param>
	/// <param name="PanelY">Panel y-coordinate</param>
	/// <param name="txt">Banner characters to be displayed</param>
	/// <param name="spacing">Space of characters</param>
	/// <param name="PanelWidth">Panel width</param>
	/// <param name="anim">If true, banner and animation characters displayed</param>
	/// <param name="isAtuoStop">If true, the banner disappears automatically</param>
	/// <param name="size">Banner scale</param>
	private void DialogueReposition(float PanelX, float PanelY, string txt, int spacing, int PanelWidth, bool anim, bool isAtuoStop = true, float size = SIZE_NORMAL)
	{
		// Identical text returns at once, so a repeated alert neither restarts its animation nor
		// resets the auto-stop timer. An empty txt while nothing is showing also returns without
		// displaying anything.
		if (_currentText == txt)
		{
			return;
		}
		_currentText = txt;
		NguiObjs AlertDialogue = m_BtlMgrIns.m_AlertDialogue.GetComponent<NguiObjs>();
		UILabel AlertDialogueLabel = AlertDialogue.labels[0];
		UISprite AlertDialogueSprite = AlertDialogue.sprites[0];

		AlertDialogueLabel.text = txt;
		AlertDialogueLabel.spacingX = spacing;
		AlertDialogueLabel.width = PanelWidth;
		// Small banners get a larger font to offset their scale. At scale 0.5, size 42 draws like
		// about 21, against 32 at normal scale.
		AlertDialogueLabel.fontSize = size == SIZE_NORMAL ? 32 : 42;
		
		AlertDialogue.gameObject.SetActive(true);
		AlertDialogue.transform.position = new Vector3(PanelX, PanelY, 0f);
		AlertDialogue.transform.localScale = new Vector3(size, size, 1.0f);

		if (anim)
		{
			// The banner starts 0.2 units left of its target and eases in over 0.2 seconds. At the
			// same time, the background sprite starts at double height and settles to normal over
			// 0.3 seconds.
			AlertDialogue.transform.position = new Vector3(PanelX - 0.2f, PanelY, 0f);
			iTween.MoveTo(AlertDialogue.gameObject, iTween.Hash(new object[]
			{
				"x",PanelX,"y",PanelY,"time",0.2f,"easetype",iTween.EaseType.easeOutExpo
			}));

			AlertDialogueSprite.transform.localScale = new Vector3(1f, 2f, 1f);
			iTween.ScaleTo(AlertDialogueSprite.gameObject, iTween.Hash(new object[]
			{
				"scale",Vector3.one,"time",0.3f,"easetype",iTween.EaseType.easeOutBack
			}));
		}
		else
		{
			AlertDialogue.transform.position = new Vector3(PanelX, PanelY, 0f);
			// Without animation the sprite is set straight to unit scale, so a stretched scale
			// from an earlier animated banner does not remain.
			AlertDialogueSprite.transform.localScale = new Vector3(1f, 1f, 1f);
		}

		if (isAtuoStop)
		{
			AutoStopAlertDialogue();
		}
		else if (_autoStopCoroutine != null)
		{
			StopCoroutine(_autoStopCoroutine);
			_autoStopCoroutine = null;
		}
	}

	/// <summary>
	/// Hide the displayed banner.
	/// </summary>
	public void AlertActionFalse()
	{
		// Passing true also stops tweens on child objects, such as the sprite scale, so none keep
		// running on the hidden banner.
		iTween.Stop(m_BtlMgrIns.m_AlertDialogue, true);
		m_BtlMgrIns.m_AlertDialogue.SetActive(false);
		_currentAlertType = BattleAlertType.None;
		_currentText = string.Empty;
	}

	/// <summary>
	/// If the specified banner display only if targeted, disappear.
	/// </summary>
	/// <param name="alertType">Banner type that specify</param>
	public void Hide(BattleAlertType alertType)
	{
		// If a different banner is showing, it is left untouched.
		if (_currentAlertType == alertType)
		{
			AlertActionFalse();
		}
	}

	/// <summary>
	/// Automatically stop.
	/// </summary>
	private void AutoStopAlertDialogue()
	{
		// Clearing the shared timer and stopping any running coroutine means a new banner gets its
		// full three seconds. Only one countdown runs at a time.
		_autoStopSec = 0f;
		if (_autoStopCoroutine != null)
		{
			StopCoroutine(_autoStopCoroutine);
			_autoStopCoroutine = null;
		}
		_autoStopCoroutine = StartCoroutine(AutoStopAlertDialogueCoroutine());
	}

	/// <summary>
	/// Automatically, the banner is displayed if there is touch, to automatically disappear after a certain period of time
	/// </summary>
	private IEnumerator AutoStopAlertDialogueCoroutine()
	{
		// The loop also ends quietly if something else deactivates the banner first.
		while (m_BtlMgrIns.m_AlertDialogue.activeSelf)
		{
			// Any touch dismisses the banner immediately.
			if (GameMgr.InputMgrIns().IsDown())
			{
				AlertActionFalse();
				yield break;
			}
			// Time is counted per frame. At 60 frames per second, the banner hides after about 180
			// frames.
			_autoStopSec += Time.deltaTime;
			if (_autoStopSec >= AUTOSTOP_SEC_MAX)
			{
				AlertActionFalse();
				yield break;
			}
			yield return null;
		}
	}
}
