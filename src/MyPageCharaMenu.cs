/*
 * Drives a circular card carousel. A horizontal scroll view of 40 placeholder textures has its x
 * offset mapped to a rotation angle on CardMainObj, with flick momentum and an evolve/revert
 * button for the centered card. Start builds the textures, restores the saved center index, and
 * wires the button and the drag handlers; the drag handlers record touch samples and, when a drag
 * ends, turn them into currentSpeed. Update, gated by IsAbleUpdate, converts the scroll offset
 * into a card index and an angle and notifies cardManager when either changes. It also decays the
 * speed until the carousel snaps to the nearest card.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyPageCharaMenu : MonoBehaviour
{
	private const int CardMax = 40;

	private const float ScrollXSize = 100;

	private const string LABEL_BUTTON_EVO_TEXT = "Card_0030";

	private const string LABEL_BUTTON_RETURN_TEXT = "Card_0067";

	[SerializeField]
	private UIButton sinkaButton;

	[SerializeField]
	private UILabel labelSinkaButton;

	[SerializeField]
	private GameObject CostArrow;

	[SerializeField]
	private MyPageCostList costList;

	[SerializeField]
	private UITexture originalTex;

	[SerializeField]
	private GameObject texBase;

	private UITexture[] caharaTex;

	[SerializeField]
	private MyPageCardMoveNew cardManager;

	[SerializeField]
	private GameObject CardMainObj;

	[SerializeField]
	private UIScrollView scroll;

	[SerializeField]
	private GameObject scrollColliderObj;

	[SerializeField]
	private UICenterOnChild scrollCenterOnChild;

	private float m_beforeCircleAngle;

	private bool isClockwise;

	private float currentSpeed;

	private float currentDeceleration;

	private bool isOnEnable;

	private IList<DragInfo> dragInfoList;

	private int now_index;

	private float soundTime;

	[SerializeField]
	private float InitialSpeed = 22f;

	[SerializeField]
	private float DecelerationBase = 3.5f;

	[SerializeField]
	private float DecelerationAdd = 10f;

	[SerializeField]
	private float DragSpeed = 2.1f;

	[SerializeField]
	private float DragSpeed2 = 0.1f;

	private int oldIndex = -1;

	private bool isFirstUpdate = true;

	public bool IsForceActive { get; set; }

	public UIButton EvolutionButton
	{
		get
		{
			return sinkaButton;
		}
	}

	private void Start()
	{
		this.caharaTex = new UITexture[CardMax];
		for (int i = 0; i < CardMax; i++)
		{
			this.caharaTex[i] = (UITexture)Object.Instantiate(this.originalTex);
			this.caharaTex[i].transform.parent = this.texBase.transform;
			this.caharaTex[i].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
			// Textures are spaced ScrollXSize (100) apart so that Update can divide the scroll
			// offset by 100 to get an index; 40 cards * 100 gives the 4000-unit circle used there.
			this.caharaTex[i].transform.transform.localPosition = new Vector3((float)i * ScrollXSize, 0f, 0f);
			this.caharaTex[i].gameObject.name = i.ToString();
		}
		this.originalTex.gameObject.SetActive(false);
		this.LoadCenterCardIndex();
		this.sinkaButton.onClick.Clear();
		this.sinkaButton.onClick.Add(new EventDelegate(delegate
		{
			// Clicks are ignored while the card rotation tween is still running.
			if (cardManager.CardDetail.IsCardObjRotateTween)
			{
				return;
			}
			this.cardManager.ChangeEvoDisplay(this.now_index);
			this.cardManager.PlayCardRotationAnime(this.now_index, this.cardManager.IsAfterEvolution(this.now_index));
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_MYPAGE_EVOLVE);
			GameMgr.EffectMgrIns().Stop(EffectMgr.EffectType.CMN_MYPAGE_EVO_1);
			GameMgr.EffectMgrIns().Start(EffectMgr.EffectType.CMN_MYPAGE_EVO_1, new Vector3(0f, 0.3f, 0f), null);
			this.ChangeStateSinkaButton(this.now_index);
		}));
		this.ChangeStateSinkaButton(this.now_index);
		if (this.dragInfoList == null)
		{
			this.dragInfoList = new List<DragInfo>();
		}
		UIEventListener.Get(this.scrollColliderObj).onClick += delegate
		{
			this.currentSpeed = 0f;
		};
		UIEventListener.Get(this.scrollColliderObj).onDragStart += delegate
		{
			this.dragInfoList.Clear();
			this.dragInfoList.Add(new DragInfo(Time.time, GetLastTouchPos().x));
		};
		UIEventListener.Get(this.scrollColliderObj).onDrag += delegate(GameObject g, Vector2 delta)
		{
			// isClockwise means a leftward drag (negative delta.x). A drag in the same direction
			// only adds a sample. A reversal kills the momentum, flips the direction and restarts
			// the sample list from this point.
			if (this.isClockwise == delta.x < 0f)
			{
				this.dragInfoList.Add(new DragInfo(Time.time, GetLastTouchPos().x));
			}
			else
			{
				this.currentSpeed = 0f;
				this.isClockwise = !this.isClockwise;
				this.dragInfoList.Clear();
				this.dragInfoList.Add(new DragInfo(Time.time, GetLastTouchPos().x));
			}
		};
		UIEventListener.Get(this.scrollColliderObj).onDragEnd += delegate
		{
			this.dragInfoList.Add(new DragInfo(Time.time, GetLastTouchPos().x));
			int count = this.dragInfoList.Count;
			int last = count - 1;
			this.currentSpeed = 0f;
			// First check uses the whole drag, from first to last sample, in world x units per
			// second. A zero duration, a zero distance or a speed below DragSpeed leaves the
			// carousel without a fling.
			float duration = Mathf.Abs(this.dragInfoList[last].time - this.dragInfoList[0].time);
			if (duration <= float.Epsilon)
			{
				return;
			}
			float distance = Mathf.Abs(this.dragInfoList[last].posX - this.dragInfoList[0].posX);
			if (distance <= float.Epsilon)
			{
				return;
			}
			float speed = distance / duration;
			if (speed < this.DragSpeed)
			{
				return;
			}
			// Second check covers only the last two sample intervals, so a drag that slowed to a
			// stop before release does not fling. It is skipped when there are fewer than three
			// samples.
			int span = 2;
			if (last >= span)
			{
				duration = Mathf.Abs(this.dragInfoList[last].time - this.dragInfoList[last - span].time);
				if (duration <= float.Epsilon)
				{
					return;
				}
				distance = Mathf.Abs(this.dragInfoList[last].posX - this.dragInfoList[last - span].posX);
				if (distance <= float.Epsilon)
				{
					return;
				}
				speed = distance / duration;
				if (speed < this.DragSpeed2)
				{
					return;
				}
			}
			// For example, a speed of 5 with InitialSpeed 22 gives currentSpeed 22 * 5 * 0.1 = 11.
			this.currentSpeed = InitialSpeed * speed * 0.1f;
			this.currentDeceleration = DecelerationBase;
		};
	}

	private bool IsAbleUpdate()
	{
		if (!UIManager.GetInstance().getUIBase_CardManager().getCreateEndFlag())
		{
			return false;
		}
		if (MyPageUINew.GetInstance().getScene() <= 1)
		{
			return false;
		}
		if (!this.cardManager.canMyPageCardMove())
		{
			return false;
		}
		return true;
	}

	private void Update()
	{
		if (!IsAbleUpdate())
		{
			return;
		}
		if (isFirstUpdate)
		{
			// The first frame that passes IsAbleUpdate only centers on the restored index with a
			// stiff spring of 30, then returns.
			isFirstUpdate = false;
			ScrollCenterOn(now_index, 30f);
			return;
		}
		if (MyPageUINew.IsResetCardPosition)
		{
			MyPageUINew.IsResetCardPosition = false;
			now_index = 0;
			ScrollCenterOn(now_index, 30f);
		}
		if (soundTime > 0f)
		{
			soundTime -= Time.deltaTime;
		}
		if (this.isOnEnable)
		{
			this.isOnEnable = false;
			this.ChangeStateSinkaButton(this.now_index);
		}
		Vector3 localPosition = this.scroll.gameObject.transform.localPosition;
		// Worked example: unitsPerDegree is -4000 / 360 ≈ -11.1, so x = -1000 gives a 90° angle.
		// position is shifted by half a card (x = -1000 gives -1050, index 10). The loops fold it
		// into [-4000, 0): x = 60 gives 10, then -3990, which is index 39.
		float circleLength = -4000f;
		float unitsPerDegree = circleLength / 360f;
		float angle = localPosition.x / unitsPerDegree;
		float position = localPosition.x - ScrollXSize / 2f;
		while (position >= 0f)
		{
			position += circleLength;
		}
		while (position < circleLength)
		{
			position -= circleLength;
		}
		int cardIndex = (int)Mathf.Abs(position / ScrollXSize);
		if (this.oldIndex != cardIndex)
		{
			// The scroll sound plays at most once every 0.1 s and not at all while the UI is
			// fading.
			if (!UIManager.GetInstance().isFading() && soundTime <= 0f)
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CARD_SCROLL);
				soundTime = 0.1f;
			}
			now_index = cardIndex;
			oldIndex = now_index;
			this.cardManager.mypageCardMove();
			ChangeStateSinkaButton(now_index);
		}
		if (this.m_beforeCircleAngle != angle)
		{
			this.m_beforeCircleAngle = angle;
			this.CardMainObj.transform.eulerAngles = new Vector3(0f, angle, 0f);
			this.cardManager.SetCardTransform();
		}
		if (currentSpeed > 0f)
		{
			float deltaTime = Time.deltaTime;
			// The deceleration itself grows by DecelerationAdd per second, so the speed drops
			// faster and faster. When the speed reaches zero, the carousel snaps to the current
			// card with a soft spring of 1.
			currentDeceleration += DecelerationAdd * deltaTime;
			currentSpeed -= currentDeceleration * deltaTime;
			if (currentSpeed > 0f)
			{
				// The scroll direction follows the last drag: positive when isClockwise, negative
				// otherwise.
				scroll.Scroll(currentSpeed * deltaTime * (isClockwise ? 1f : (-1f)));
			}
			else
			{
				ScrollCenterOn(cardIndex, 1f);
			}
		}
	}

	private void ChangeStateSinkaButton(int index)
	{
		// The button is hidden for cards that cannot evolve. For cards that can, its label shows
		// the return text once the card is already evolved and the evolve text otherwise.
		if (!this.cardManager.isEvo(index))
		{
			this.sinkaButton.gameObject.SetActive(false);
			return;
		}
		this.sinkaButton.gameObject.SetActive(true);
		if (this.cardManager.IsAfterEvolution(index))
		{
			this.labelSinkaButton.text = Wizard.Data.SystemText.Get(LABEL_BUTTON_RETURN_TEXT);
		}
		else
		{
			this.labelSinkaButton.text = Wizard.Data.SystemText.Get(LABEL_BUTTON_EVO_TEXT);
		}
	}

	private void OnEnable()
	{
		this.currentSpeed = 0f;
		// The button refresh is deferred to the next Update that passes IsAbleUpdate.
		this.isOnEnable = true;
		this.cardManager.CardDetail.ResetAngleCardObj();
		// While IsForceActive is set, the drag collider is disabled, so touches cannot scroll the
		// carousel.
		this.scrollColliderObj.SetActive(!IsForceActive);
	}

	private void OnDisable()
	{
		if (this.cardManager.CardDetail.CardDetailWindow == null)
		{
			return;
		}
		this.cardManager.CardDetail.CardDetailWindow.Hide(false);
	}

	private void LoadCenterCardIndex()
	{
		this.now_index = Wizard.PlayerPrefsWrapper.GetValue(Wizard.PlayerPrefsWrapper.HOME_CENTER_CARD_INDEX);
	}

	public void SaveCenterCardIndex()
	{
		Wizard.PlayerPrefsWrapper.SetValue(Wizard.PlayerPrefsWrapper.HOME_CENTER_CARD_INDEX, this.now_index);
	}

	public int getNowSelIndex()
	{
		return this.now_index;
	}

	private Vector2 GetLastTouchPos()
	{
		return UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
	}

	private void ScrollCenterOn(int index)
	{
		this.scrollCenterOnChild.CenterOn(this.caharaTex[index].transform);
	}

	private void ScrollCenterOn(int index, float springStrength)
	{
		// Swaps in the given springStrength for this one CenterOn call and then restores the
		// previous value.
		float oldStrength = this.scrollCenterOnChild.springStrength;
		this.scrollCenterOnChild.springStrength = springStrength;
		this.scrollCenterOnChild.CenterOn(this.caharaTex[index].transform);
		this.scrollCenterOnChild.springStrength = oldStrength;
	}

	/// <summary>
	/// One drag sample: Time.time and the world-space x of the last touch.
	/// </summary>
	private struct DragInfo
	{
		public float time;

		public float posX;

		public DragInfo(float time, float posX)
		{
			this.time = time;
			this.posX = posX;
		}
	}
}
