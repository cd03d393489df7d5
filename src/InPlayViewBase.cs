// Base of the field (in-play) views: the ordered card views on one side, their slot positions and rearranging.
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

public abstract class InPlayViewBase
{
	private const float OverflowSpacing = 1.2f;

	protected readonly List<BattleCardView> battleCardViewList = new List<BattleCardView>();
	protected readonly InPlayCardControl inPlayCardControl;

	protected InPlayViewBase()
	{
		inPlayCardControl = new InPlayCardControl(null);
	}

	protected InPlayViewBase(GameObject gameObject)
	{
		inPlayCardControl = new InPlayCardControl(gameObject);
	}

	protected abstract void RearrangeInplay(float rearrangeTime);

	public void AddCardToView(BattleCardView cardViewToAdd, float deckRearrangeTime)
	{
		if (!battleCardViewList.Contains(cardViewToAdd))
		{
			battleCardViewList.Add(cardViewToAdd);
		}
		RearrangeInplay(deckRearrangeTime);
	}

	public void AddCardsToView(IEnumerable<BattleCardView> cardViewsToAdd, float deckRearrangeTime)
	{
		foreach (var view in cardViewsToAdd)
		{
			if (!battleCardViewList.Contains(view))
			{
				battleCardViewList.Add(view);
			}
		}
		RearrangeInplay(deckRearrangeTime);
	}

	public virtual void RemoveCardFromView(BattleCardView cardViewToRemove, float deckRearrangeTime)
	{
		if (battleCardViewList.Remove(cardViewToRemove))
		{
			RearrangeInplay(deckRearrangeTime);
		}
	}

	// Parents the card under the field root without moving it into a slot yet; it takes the field's scale there.
	public void AttachCardView(BattleCardView cardView)
	{
		if (inPlayCardControl.Root != null && cardView.GameObject != null)
		{
			cardView.Transform.parent = inPlayCardControl.Root.transform;
			cardView.Transform.localScale = Vector3.one;
		}
	}

	public int GetViewIndex(BattleCardView cardView)
	{
		return battleCardViewList.IndexOf(cardView);
	}

	// Where the card stands (or will stand, when it is not listed yet) on the field.
	public Vector3 GetPositionInView(BattleCardView cardView, bool isGlobal = true)
	{
		int index = GetViewIndex(cardView);
		int count = battleCardViewList.Count;
		if (index < 0)
		{
			index = count;
			count++;
		}
		return GetSlotPosition(index, count, isGlobal);
	}

	public Vector3 GetPositionInView(int index, bool isGlobal)
	{
		return GetSlotPosition(index, Mathf.Max(battleCardViewList.Count, index + 1), isGlobal);
	}

	// Local position beside the field for the index-th card that did not fit (the field is full).
	public Vector3 GetPositionInOverflowList(int overflowIndex, bool isPlayer)
	{
		Vector3 lastSlot = inPlayCardControl.GetSlotLocalPosition(InPlayCardControl.MaxInPlayCount - 1, InPlayCardControl.MaxInPlayCount);
		float side = isPlayer ? 1f : -1f;
		return new Vector3(lastSlot.x + (overflowIndex + 1) * OverflowSpacing * side, lastSlot.y, lastSlot.z);
	}

	public VfxBase OneTimeRearrangeInplay(float rearrangeTime)
	{
		return InstantVfx.Create(() => RearrangeInplay(rearrangeTime));
	}

	private Vector3 GetSlotPosition(int index, int count, bool isGlobal)
	{
		Vector3 local = inPlayCardControl.GetSlotLocalPosition(index, count);
		return isGlobal ? inPlayCardControl.ToGlobal(local) : local;
	}
}
