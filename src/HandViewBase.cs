// Base of the hand views: keeps the hand's card views in order, hides/unhides them and lets the HandControl lay them out.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

public abstract class HandViewBase
{
	protected readonly List<BattleCardView> battleCardViewList = new List<BattleCardView>();
	protected readonly HandControl handControl;
	protected readonly BattleCamera battleCamera;
	private readonly List<BattleCardView> _hiddenCardViews = new List<BattleCardView>();

	protected HandViewBase() {}

	protected HandViewBase(GameObject gameObject, BattleCamera battleCamera)
	{
		this.battleCamera = battleCamera;
		handControl = gameObject.GetComponent<HandControl>() ?? gameObject.AddComponent<HandControl>();
	}

	protected abstract void RearrangeHand(float rearrangeTime);

	public HandControl GetHandControl()
	{
		return handControl;
	}

	public virtual void AddCardToView(BattleCardView cardViewToAdd, float deckRearrangeTime)
	{
		AddCardToViewIgnoreRearrange(cardViewToAdd);
		RearrangeHand(deckRearrangeTime);
	}

	public virtual void AddCardToViewIgnoreRearrange(BattleCardView cardViewToAdd)
	{
		if (!battleCardViewList.Contains(cardViewToAdd))
		{
			battleCardViewList.Add(cardViewToAdd);
		}
		cardViewToAdd.isHiddenFromHandView = false;
	}

	public void AddCardsToView(IEnumerable<BattleCardView> cardViewsToAdd, float deckRearrangeTime)
	{
		foreach (var view in cardViewsToAdd)
		{
			AddCardToViewIgnoreRearrange(view);
		}
		RearrangeHand(deckRearrangeTime);
	}

	public virtual void RemoveCardFromView(BattleCardView cardViewToRemove, float deckRearrangeTime)
	{
		RemoveCardFromViewIgnoreRearrange(cardViewToRemove);
		RearrangeHand(deckRearrangeTime);
	}

	public virtual void RemoveCardFromViewIgnoreRearrange(BattleCardView cardViewToRemove)
	{
		battleCardViewList.Remove(cardViewToRemove);
		_hiddenCardViews.Remove(cardViewToRemove);
	}

	// Takes the card out of the layout while it stays in the hand (e.g. while it is being played or selected).
	public void HideCardFromView(BattleCardView cardView, float deckRearrangeTime)
	{
		if (battleCardViewList.Remove(cardView))
		{
			_hiddenCardViews.Add(cardView);
			cardView.isHiddenFromHandView = true;
			RearrangeHand(deckRearrangeTime);
		}
	}

	public void UnhideCardFromView(BattleCardView cardView, float deckRearrangeTime)
	{
		if (_hiddenCardViews.Remove(cardView))
		{
			battleCardViewList.Add(cardView);
			cardView.isHiddenFromHandView = false;
			RearrangeHand(deckRearrangeTime);
		}
	}

	// Puts newView in originalView's place in the hand (a card metamorphosed in hand).
	public void Replacement(BattleCardView originalView, BattleCardView newView, float deckRearrangeTime)
	{
		int index = battleCardViewList.IndexOf(originalView);
		if (index < 0)
		{
			AddCardToView(newView, deckRearrangeTime);
			return;
		}
		battleCardViewList[index] = newView;
		RearrangeHand(deckRearrangeTime);
	}

	// The hand stays pulled in and no longer follows touches (the battle is ending).
	public void LockHandState()
	{
		if (handControl != null)
		{
			handControl.enabled = false;
		}
	}

	public virtual VfxBase PullHandIn()
	{
		return InstantVfx.Create(() =>
		{
			if (handControl != null) handControl.SetHandState(HandControl.HandState.NORMAL); // needed by HandControl (zoom state)
			RearrangeHand(0.2f);
		});
	}

	public virtual VfxBase PullHandOut()
	{
		return InstantVfx.Create(() =>
		{
			if (handControl != null && !handControl.enabled)
			{
				return;
			}
			if (handControl != null) handControl.SetHandState(HandControl.HandState.ZOOM); // needed by HandControl (zoom state)
			RearrangeHand(0.2f);
		});
	}

	// Hides the meshes of drawn cards until they reach the hand (the opponent's draw must not show the card face).
	public static VfxBase CreateHideCardMeshesVfx(IEnumerable<BattleCardBase> drawCards)
	{
		var cards = drawCards.ToList();
		return InstantVfx.Create(() =>
		{
			foreach (var card in cards)
			{
				var mesh = (card.BattleCardView != null) ? card.BattleCardView.GetCardMeshGameObject() : null;
				if (mesh != null)
				{
					mesh.SetActive(false);
				}
			}
		});
	}
}
