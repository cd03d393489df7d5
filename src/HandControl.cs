// Lays out one side's hand cards under the hand object (a fan, pulled in or zoomed for the player) and keeps the zoom state that touch reads.
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.View;

public class HandControl : MonoBehaviour
{
	public enum HandState
	{
		NORMAL = 0,
		ZOOM
	}

	private const float NormalScale = 0.6f;
	private const float ZoomScale = 1f;
	private const float EnemyScale = 0.5f;
	private const float NormalWidth = 1.6f;
	private const float ZoomWidth = 5f;
	private const float MaxNormalSpacing = 0.3f;
	private const float MaxZoomSpacing = 0.9f;
	private const float FanAngle = 4f;
	private const float ArcDrop = 0.02f;
	private const float DepthStep = 0.01f;

	private class Move
	{
		public Vector3 FromPos, ToPos, FromScale, ToScale;
		public Quaternion FromRot, ToRot;
		public float Elapsed, Duration;
	}

	private HandState _handState = HandState.NORMAL;
	private bool _isPlayer = true;
	private readonly List<BattleCardView> _cardViews = new List<BattleCardView>();
	private readonly Dictionary<Transform, Move> _moves = new Dictionary<Transform, Move>();

	private void Awake()
	{
		// The hand object is hit by touch rays ("HandDeck" opens the zoomed hand); give it a box when the scene has none.
		if (GetComponent<Collider>() == null)
		{
			var box = gameObject.AddComponent<BoxCollider>();
			box.size = new Vector3(NormalWidth + NormalScale, 1.2f, 0.05f);
		}
		if (string.IsNullOrEmpty(gameObject.tag) || gameObject.tag == "Untagged")
		{
			gameObject.tag = gameObject.name;
		}
	}

	private void Update()
	{
		if (_moves.Count == 0)
		{
			return;
		}
		var finished = new List<Transform>();
		foreach (var pair in _moves)
		{
			var target = pair.Key;
			var move = pair.Value;
			if (target == null)
			{
				finished.Add(target);
				continue;
			}
			move.Elapsed += Time.deltaTime;
			float t = (move.Duration <= 0f) ? 1f : Mathf.Clamp01(move.Elapsed / move.Duration);
			target.localPosition = Vector3.Lerp(move.FromPos, move.ToPos, t);
			target.localRotation = Quaternion.Slerp(move.FromRot, move.ToRot, t);
			target.localScale = Vector3.Lerp(move.FromScale, move.ToScale, t);
			if (t >= 1f)
			{
				finished.Add(target);
			}
		}
		foreach (var target in finished)
		{
			_moves.Remove(target);
		}
	}

	public HandState GetHandState()
	{
		return _handState;
	}

	// Zoom (pulled out) or normal (pulled in); a locked (disabled) hand stays normal.
	public void SetHandState(HandState handState)
	{
		_handState = (enabled && _isPlayer) ? handState : HandState.NORMAL;
	}

	// Makes the card a child of the hand's grid so the hand positions are its local positions.
	public void AttachCardView(BattleCardView cardView)
	{
		if (cardView == null || cardView.Transform == null)
		{
			return;
		}
		cardView.Transform.parent = Grid;
	}

	// Where the cards lie: the hand object's "Grid" child (in the battle's world units, while the hand object and its touch box
	// are in UI pixels), or else the hand object itself.
	private Transform Grid
	{
		get { var grid = transform.Find("Grid"); return (grid != null) ? grid : transform; }
	}

	public Vector3 GetHandCardPos(int idx)
	{
		return CalcPosition(idx, Mathf.Max(_cardViews.Count, idx + 1));
	}

	public Vector3 GetHandCardRot(int idx)
	{
		return CalcRotation(idx, Mathf.Max(_cardViews.Count, idx + 1));
	}

	// Puts every card of the hand at its place at once (the battle's opening, joining a battle midway).
	public void SetHandPosition()
	{
		gameObject.SetActive(true);
		Rearrange(0f);
	}

	public void RearrangePlayerHand(float rearrangeTime, List<BattleCardView> cardViews)
	{
		_isPlayer = true;
		SetCardViews(cardViews);
		Rearrange(rearrangeTime);
	}

	public void RearrangeEnemyHand(float rearrangeTime, List<BattleCardView> cardViews)
	{
		_isPlayer = false;
		_handState = HandState.NORMAL;
		SetCardViews(cardViews);
		Rearrange(rearrangeTime);
	}

	private void SetCardViews(List<BattleCardView> cardViews)
	{
		_cardViews.Clear();
		_moves.Clear(); // a card gone from the layout (played, held) is moved no more
		if (cardViews != null)
		{
			_cardViews.AddRange(cardViews);
		}
	}

	private void Rearrange(float rearrangeTime)
	{
		int count = _cardViews.Count;
		for (int i = 0; i < count; i++)
		{
			var view = _cardViews[i];
			var target = (view == null) ? null : view.Transform;
			if (target == null)
			{
				continue;
			}
			if (target.parent != Grid)
			{
				target.parent = Grid;
			}
			var move = new Move
			{
				FromPos = target.localPosition,
				FromRot = target.localRotation,
				FromScale = target.localScale,
				ToPos = CalcPosition(i, count),
				ToRot = Quaternion.Euler(CalcRotation(i, count)),
				ToScale = Vector3.one * CurrentScale(),
				Duration = rearrangeTime
			};
			if (rearrangeTime <= 0f || !isActiveAndEnabled)
			{
				_moves.Remove(target);
				target.localPosition = move.ToPos;
				target.localRotation = move.ToRot;
				target.localScale = move.ToScale;
			}
			else
			{
				_moves[target] = move;
			}
		}
	}

	private float CurrentScale()
	{
		if (!_isPlayer)
		{
			return EnemyScale;
		}
		return (_handState == HandState.ZOOM) ? ZoomScale : NormalScale;
	}

	private float Spacing(int count)
	{
		bool zoom = _isPlayer && _handState == HandState.ZOOM;
		float width = zoom ? ZoomWidth : NormalWidth;
		float max = zoom ? MaxZoomSpacing : MaxNormalSpacing;
		return (count <= 1) ? 0f : Mathf.Min(max, width / (count - 1));
	}

	// Offset of the card from the middle of the hand, in card places (negative = left).
	private static float CenterOffset(int idx, int count)
	{
		return idx - (count - 1) * 0.5f;
	}

	private Vector3 CalcPosition(int idx, int count)
	{
		float offset = CenterOffset(idx, count);
		float x = offset * Spacing(count);
		float y = -offset * offset * ArcDrop;
		if (!_isPlayer)
		{
			// The opponent's hand hangs from the top, so its arc bends the other way and the order runs right to left.
			x = -x;
			y = -y;
		}
		return new Vector3(x, y, -idx * DepthStep);
	}

	private Vector3 CalcRotation(int idx, int count)
	{
		bool zoom = _isPlayer && _handState == HandState.ZOOM;
		float angle = zoom ? 0f : -CenterOffset(idx, count) * FanAngle;
		// The opponent's cards show their backs.
		return _isPlayer ? new Vector3(0f, 0f, angle) : new Vector3(0f, 180f, -angle);
	}
}
