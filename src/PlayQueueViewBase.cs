// Base of the play-queue views: cards played while other Vfx run wait stacked along a screen edge until they resolve.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.View;

public abstract class PlayQueueViewBase
{
	/// <summary>
	/// 0.3 seconds serves as both the duration of each move and rotate tween and the wait in
	/// MoveCardIntoQueue before a card is marked as queued.
	/// </summary>
	private const float MoveTime = 0.3f;
	/// <summary>
	/// Slots are spread over MaxVisibleQueue - 1 = 4 steps between the corners, so the cards at
	/// index 4 and beyond all get the bottom corner position and sit on top of each other.
	/// </summary>
	private const int MaxVisibleQueue = 5;

	protected readonly BattleCamera m_battleCamera;
	/// <summary>
	/// A card's position in this list is its slot index, so the first card played sits at the top
	/// corner.
	/// </summary>
	protected readonly List<BattleCardView> m_queuedCardViews = new List<BattleCardView>();

	/// <summary>
	/// m_battleCamera stays null here, so GetQueuePosition returns screen coordinates unconverted.
	/// </summary>
	protected PlayQueueViewBase() {}

	protected PlayQueueViewBase(BattleCamera battleCamera)
	{
		m_battleCamera = battleCamera;
	}

	public abstract VfxBase AddCardToViewVfx(BattleCardView playedCardView, bool forceCardIntoPlayQueue);

	protected abstract BattlePlayerBase BattlePlayerBase { get; }

	protected abstract float RotationAmount { get; }

	protected abstract Vector3 ScreenTopCornerPosition { get; }

	protected abstract Vector3 ScreenBottomCornerPosition { get; }

	protected abstract Vector3 GetScreenTopCornerOffset(float aspectRatio);

	protected abstract Vector3 GetScreenBottomCornerOffset(float aspectRatio);

	// A card plays at once unless it is forced into the queue or cards are already waiting.
	protected virtual bool IsCardPlayedInstantly(bool forceCardIntoPlayQueue)
	{
		return !forceCardIntoPlayQueue && m_queuedCardViews.Count == 0;
	}

	public virtual void RemoveCardFromView(BattleCardView cardViewToRemove)
	{
		// Remove returns false for a card that was not queued, and then nothing moves; otherwise
		// each later card moves up one slot, e.g. removing slot 1 of three moves the card at slot
		// 2 to slot 1.
		if (m_queuedCardViews.Remove(cardViewToRemove))
		{
			RearrangeQueue();
		}
	}

	// 0 at 4:3, 1 at 16:9 and wider.
	protected float CalculateAspectRatioMultiplier(float aspectRatio)
	{
		// For a 3:2 screen (1.5) this gives (1.5 - 1.333) / (1.778 - 1.333) = 0.375; anything
		// narrower than 4:3 clamps to 0.
		return Mathf.Clamp01((aspectRatio - 4f / 3f) / (16f / 9f - 4f / 3f));
	}

	protected float CalculateInverseAspectRatioMultiplier(float aspectRatio)
	{
		// The mirror weight: 1 at 4:3, 0 at 16:9, 0.625 at 3:2.
		return 1f - CalculateAspectRatioMultiplier(aspectRatio);
	}

	protected IEnumerator MoveCardIntoQueue(BattleCardView playedCardView)
	{
		// The Contains check keeps a card from being listed twice when it is moved again; it keeps
		// its existing slot.
		if (!m_queuedCardViews.Contains(playedCardView))
		{
			m_queuedCardViews.Add(playedCardView);
		}
		MoveToSlot(playedCardView, m_queuedCardViews.IndexOf(playedCardView));
		if (playedCardView.GameObject != null)
		{
			// iTween's RotateBy counts in whole turns, so dividing by 360 makes the card turn by
			// RotationAmount degrees.
			iTween.RotateBy(playedCardView.GameObject, iTween.Hash("z", RotationAmount / 360f, "time", MoveTime));
		}
		yield return new WaitForSeconds(MoveTime);
		// The flag is set only after the tween time has passed, so a card still moving is not yet
		// marked as queued.
		playedCardView.isCardQueuedToBePlayed = true;
	}

	private void RearrangeQueue()
	{
		for (int i = 0; i < m_queuedCardViews.Count; i++)
		{
			MoveToSlot(m_queuedCardViews[i], i);
		}
	}

	private void MoveToSlot(BattleCardView view, int index)
	{
		// A card without a GameObject is not moved, but it still holds its slot in the list.
		if (view.GameObject == null)
		{
			return;
		}
		iTween.MoveTo(view.GameObject, iTween.Hash("position", GetQueuePosition(index), "time", MoveTime));
	}

	// Slots run from the top corner towards the bottom corner of this side of the screen.
	protected Vector3 GetQueuePosition(int index)
	{
		// The height check avoids dividing by zero and falls back to 16:9.
		float aspectRatio = (Screen.height > 0) ? (float)Screen.width / Screen.height : 16f / 9f;
		Vector3 top = ScreenTopCornerPosition + GetScreenTopCornerOffset(aspectRatio);
		Vector3 bottom = ScreenBottomCornerPosition + GetScreenBottomCornerOffset(aspectRatio);
		// Index 0 lands on the top corner, index 2 halfway (2 / 4 = 0.5), and index 4 or more on
		// the bottom corner.
		Vector3 screenPos = Vector3.Lerp(top, bottom, Mathf.Clamp01((float)index / (MaxVisibleQueue - 1)));
		if (m_battleCamera != null && m_battleCamera.m_Camera != null)
		{
			// ScreenToWorldPoint takes screenPos.z as the distance in front of the camera, so the
			// corner positions must carry a usable z.
			return m_battleCamera.m_Camera.ScreenToWorldPoint(screenPos);
		}
		return screenPos;
	}
}
