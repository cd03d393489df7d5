/*
 * Shows profile items (emblem, degree or country) in a wrapping, paged list with one selectable
 * item. AddItem fills Page objects up to a fixed capacity, and each page loads its textures as a
 * group through a static queue shared by every list. A window of pages around the shown page stays
 * loaded. ChangeDispPage swaps two display frames, slides the old one out, waits for the new page
 * to load, then attaches it and slides it in. Panel drags and presses or holds on the prev/next
 * buttons move the page, and Update repeats the move while a button is held. Create must run
 * before AddItem, Open or Reset, because it builds the frames and the first page.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Wizard
{
	public class ProfileSelectList : MonoBehaviour
	{
		/// <summary>
		/// Values index the three-element arrays built in Create, so only EMBLEM, DEGREE and
		/// COUNTRY pick a layout; MAX marks the count.
		/// </summary>
		public enum TYPE : int
		{
			EMBLEM = 0,
			DEGREE,
			COUNTRY,
			MAX
		}

		public delegate bool IsNewItemDelegate();
		private delegate void OnClickPageItemDelegate(PageItem pageItem, PageDisplayFrameItem frameItem);

		/// <summary>
		/// LoadDispPage loads half of this (integer division) on each side of the shown page. With
		/// 5, that is 2 before and 2 after, so 5 pages in all.
		/// </summary>
		[SerializeField]
		private int m_loadPageNumInAdvance = 5;
		/// <summary>
		/// When more pages than this are loaded or waiting, pages farther than half of it (11 / 2 =
		/// 5) from the shown page are unloaded.
		/// </summary>
		[SerializeField]
		private int m_loadPageMaxNum = 11;

		[SerializeField]
		private int m_emblemMaxNumPerPage = 8;
		[SerializeField]
		private int m_degreeMaxNumPerPage = 8;
		[SerializeField]
		private int m_countryMaxNumPerPage = 24;

		/// <summary>
		/// Horizontal offset, in local units, that a frame slides from when appearing or to when
		/// disappearing.
		/// </summary>
		[SerializeField]
		private float m_pageAppearMovingDist = 1100f;
		[SerializeField]
		private float m_pageDisappearMovingDist = 1100f;

		[SerializeField]
		private float m_pageAppearTime = 0.4f;
		[SerializeField]
		private float m_pageDisappearTime = 0.15f;

		/// <summary>
		/// Compared with the x delta of a single drag event, not with the total drag distance.
		/// </summary>
		[SerializeField]
		private float m_dragDistForChangePage = 30f;
		/// <summary>
		/// Seconds a prev/next button must be held before each repeated page change in Update.
		/// </summary>
		[SerializeField]
		private float m_pressTimeForChangePage = 0.4f;


		[SerializeField]
		private GameObject m_objPanel;
		[SerializeField]
		private GameObject m_objToPrevPageBtn;
		[SerializeField]
		private GameObject m_objToNextPageBtn;
		[SerializeField]
		private UILabel m_labelPage;
		[SerializeField]
		private UILabel m_labelPageValue;

		[SerializeField]
		private GameObject m_partsEmblemGrid;
		[SerializeField]
		private GameObject m_partsDegreeGrid;
		[SerializeField]
		private GameObject m_partsCountryGrid;
		[SerializeField]
		private GameObject m_partsEmblemPackage;
		[SerializeField]
		private GameObject m_partsDegreePackage;
		[SerializeField]
		private GameObject m_partsCountryPackage;


		private const string CLONE_SUFFIX = " (Clone)";


		private bool m_isCreated = false;

		private bool m_isDuringReset = false;


		/// <summary>
		/// Capacity of one page, and also the number of item slots created in each display frame.
		/// </summary>
		private int m_itemMaxNumPerPage = 0;

		/// <summary>
		/// The two frames take turns: one shows the current page while the other slides away.
		/// </summary>
		private PageDisplayFrame[] m_pageDisplayFrameList = null;

		private List<Page> m_pageList = new List<Page>();


		private PageDisplayFrame m_pageDisplayFrame_Main = null;
		private PageDisplayFrame m_pageDisplayFrame_Sub = null;
		/// <summary>
		/// Index into m_pageList of the page to show, kept in range by GetNormalizedPageNo.
		/// </summary>
		private int m_dispPageNo = 0;

		private Page m_lastPage = null;
		/// <summary>
		/// Index of the last page, which is page count minus one. It is the base for wrapping and
		/// for the "n / m" label.
		/// </summary>
		private int m_lastPageNo = 0;
		/// <summary>
		/// Items on the last page. When it reaches m_itemMaxNumPerPage, the next AddItem starts a
		/// new page.
		/// </summary>
		private int m_lastPageItemNum = 0;

		private PageItem m_selectedItem = null;


		/// <summary>
		/// m_isChangingDispPage lets only one ChangeDispPage run at a time. The interrupt flag asks
		/// that run to stop while it waits for its page to load.
		/// </summary>
		private bool m_isChangingDispPage = false;
		private bool m_isInterruptChangeDispPage = false;


		/// <summary>
		/// Allow at most one page change per direction within one drag. OnDragStart clears them.
		/// </summary>
		private bool m_isChangedPrevPageOnDrag = false;
		private bool m_isChangedNextPageOnDrag = false;

		/// <summary>
		/// Set when a button press should not change the page on release, because hold-repeat
		/// already did or the other button was held.
		/// </summary>
		private bool m_isChangedPrevPageOnPressBtn = false;
		private bool m_isChangedNextPageOnPressBtn = false;

		private bool m_isPressingPrevPageBtn = false;
		private bool m_isPressingNextPageBtn = false;

		/// <summary>
		/// Hold time accumulated in Update, reset at each repeat.
		/// </summary>
		private float m_timePressingPrevPageBtn = 0f;
		private float m_timePressingNextPageBtn = 0f;


		/// <summary>
		/// Picks the prefabs and page capacity for the type and wires panel and button input. It
		/// clones two frames under the panel at the grid prefab's local position, then starts an
		/// empty first page so AddItem has a page to fill.
		/// </summary>
		public void Create(TYPE type)
		{
			m_isCreated = true;


			m_labelPage.text = Data.SystemText.Get("Profile_0016");


			GameObject[] partsFrameList = { m_partsEmblemGrid, m_partsDegreeGrid, m_partsCountryGrid };
			GameObject[] partsItemList  = { m_partsEmblemPackage, m_partsDegreePackage, m_partsCountryPackage };
			int[] itemMaxNumPerPageList = { m_emblemMaxNumPerPage, m_degreeMaxNumPerPage, m_countryMaxNumPerPage };

			// For example, COUNTRY gives index 2, which selects the country grid, the country
			// package and m_countryMaxNumPerPage (24).
			int selectIndex = (int)type;

			GameObject partsFrame = partsFrameList[selectIndex];
			GameObject partsItem = partsItemList[selectIndex];

			m_itemMaxNumPerPage = itemMaxNumPerPageList[selectIndex];


			UIEventListener.Get(m_objPanel).onDragStart = OnDragStart;
			UIEventListener.Get(m_objPanel).onDrag = OnDrag;

			UIEventListener.Get(m_objToPrevPageBtn).onPress = OnPressToPrevBtn;
			UIEventListener.Get(m_objToNextPageBtn).onPress = OnPressToNextBtn;


			m_pageDisplayFrameList = new PageDisplayFrame[2];

			Vector3 frameDispPos = partsFrame.transform.localPosition;

			for (int i = 0; i < m_pageDisplayFrameList.Length; ++i)
			{
				NguiObjs pageFrameObjs = NGUITools.AddChild(m_objPanel, partsFrame).GetComponent<NguiObjs>();
				pageFrameObjs.name = "Frame" + i + CLONE_SUFFIX;
				pageFrameObjs.transform.localPosition = frameDispPos;

				// Each frame creates m_itemMaxNumPerPage item slots and forwards their clicks and
				// drags back to this list.
				m_pageDisplayFrameList[i] = new PageDisplayFrame(pageFrameObjs, partsItem, m_itemMaxNumPerPage,
					OnClickPageItem, OnDragStart, OnDrag);
			}

			m_pageDisplayFrame_Main = m_pageDisplayFrameList[0];
			m_pageDisplayFrame_Sub = m_pageDisplayFrameList[1];


			CreatePage();
		}

		/// <summary>
		/// Coroutine that stops any pending page change, clears both frames and unloads every page.
		/// It waits until each page reaches UNLOADED, then restarts with one empty page at index 0.
		/// Callers can poll IsDuringReset until it ends.
		/// </summary>
		public IEnumerator Reset()
		{
			m_isDuringReset = true;


			InterruptChangeDispPage();
			// InterruptChangeDispPage sets the flag only while a change is running, so without one
			// this loop ends at once. Otherwise ChangeDispPage clears the flag when it stops.
			while (m_isInterruptChangeDispPage)
			{
				yield return null;
			}

			for (int i = 0; i < m_pageDisplayFrameList.Length; ++i)
			{
				m_pageDisplayFrameList[i].DetachPage();
			}

			for (int i = 0; i < m_pageList.Count; ++i)
			{
				m_pageList[i].Unload();
			}

			// A page that was LOADING is now CANCELING and becomes UNLOADED only when its load
			// ends, so this can take several frames.
			for (int i = 0; i < m_pageList.Count; ++i)
			{
				while (m_pageList[i].IsUnloaded() == false)
				{
					yield return null;
				}
			}

			m_pageList.Clear();

			m_dispPageNo = 0;
			CreatePage();


			m_isDuringReset = false;
		}

		public bool IsDuringReset()
		{
			return m_isDuringReset;
		}
		/// <summary>
		/// Wraps the arguments in a PageItem and appends it to the last page, opening a new page
		/// when that one is full. With 8 per page, the ninth item creates page 1 and sets
		/// m_lastPageNo to 1. The new-item delegate is evaluated once here.
		/// </summary>
		public void AddItem(String key, bool isSelectable, IsNewItemDelegate isNewItemMethod,
			String loadTexPath, String fetchTexPath, bool isDisplaySprite, String displayName, Action onDisplay)
		{
			PageItem pageItem = new PageItem(key, isSelectable, isNewItemMethod,
                loadTexPath, fetchTexPath, isDisplaySprite, displayName, onDisplay);


			if (m_lastPageItemNum >= m_itemMaxNumPerPage)
			{
				CreatePage();
			}

			m_lastPage.AddItem(pageItem);
			++m_lastPageItemNum;
		}

		/// <summary>
		/// m_lastPageNo is read before Add, so it equals the new page's index.
		/// </summary>
		private Page CreatePage()
		{
			m_lastPage = new Page();
			m_lastPageNo = m_pageList.Count;
			m_lastPageItemNum = 0;

			m_pageList.Add(m_lastPage);


			return m_lastPage;
		}


		/// <summary>
		/// Clears press state and hides both page buttons when there is only one page. It refreshes
		/// the new marks of all items and shows m_dispPageNo without animation.
		/// </summary>
		public void Open()
		{
			m_isInterruptChangeDispPage = false;

			m_isChangedPrevPageOnPressBtn = false;
			m_isChangedNextPageOnPressBtn = false;
			m_isPressingPrevPageBtn = false;
			m_isPressingNextPageBtn = false;

			m_objToPrevPageBtn.SetActive(!IsOnlyOnePage());
			m_objToNextPageBtn.SetActive(!IsOnlyOnePage());

			UpdateNewItem();

			// With isAnimate false, all durations are 0, so frames snap into place and finish at
			// once.
			UIManager.GetInstance().StartCoroutine(ChangeDispPage(false));
		}

		/// <summary>
		/// Only requests a stop. A change already past its load wait still completes.
		/// </summary>
		public void Close()
		{
			InterruptChangeDispPage();
		}


		/// <summary>
		/// pageNo must be in 0..m_lastPageNo, since it is used directly as a list index. It takes
		/// effect on the next Open or page change.
		/// </summary>
		public void SetDispPage(int pageNo)
		{
			m_dispPageNo = pageNo;
		}

		/// <summary>
		/// Queues the shown page with priority and its neighbours without, wrapping at both ends.
		/// With 10 pages, page 0 and 5 in advance, it loads 0, 1, 9, 2 and 8. With few pages the
		/// wrapped indices can repeat, which is harmless because Load ignores pages not UNLOADED.
		/// If too many pages are then loaded or waiting, the rest are trimmed.
		/// </summary>
		public void LoadDispPage()
		{
			m_pageList[m_dispPageNo].Load(true);

			for (int i = 1; i <= m_loadPageNumInAdvance / 2; ++i)
			{
				m_pageList[GetNormalizedPageNo(m_dispPageNo + i)].Load(false);
				m_pageList[GetNormalizedPageNo(m_dispPageNo - i)].Load(false);
			}

			int cntLoadingPage = 0;
			for (int i = 0; i < m_pageList.Count; ++i)
			{
				Page page = m_pageList[i];

				if (page.IsLoaded() || page.IsLoading())
				{
					++cntLoadingPage;
				}
			}

			// For example, with max 11 and 12 pages counted, only the shown page and 5 on each
			// side are kept.
			if (cntLoadingPage > m_loadPageMaxNum)
			{
				UnloadAllPageExceptBasePage(m_dispPageNo, (m_loadPageMaxNum / 2));
			}
		}

		public void UnloadAllPageExceptDispPage()
		{
			UnloadAllPageExceptBasePage(m_dispPageNo, (m_loadPageNumInAdvance / 2));
		}

		/// <summary>
		/// Marks the base page and aroundOffset pages on each side (wrapping) as kept, and calls
		/// Unload on every other page. Unload does nothing to pages already UNLOADED or CANCELING.
		/// </summary>
		private void UnloadAllPageExceptBasePage(int basePageNo, int aroundOffset)
		{
			bool[] enableLoadPageMap = new bool[m_pageList.Count];

			enableLoadPageMap[basePageNo] = true;

			for (int i = 1; i <= aroundOffset; ++i)
			{
				enableLoadPageMap[GetNormalizedPageNo(basePageNo - i)] = true;
				enableLoadPageMap[GetNormalizedPageNo(basePageNo + i)] = true;
			}

			for (int i = 0; i < m_pageList.Count; ++i)
			{
				if (!enableLoadPageMap[i])
				{
					m_pageList[i].Unload();
				}
			}
		}


		/// <summary>
		/// Moves back with wrap: from page 0 of 4 pages, -1 becomes 3.
		/// </summary>
		private void ToPrevPage(bool isPlaySe = false)
		{
			--m_dispPageNo;
			m_dispPageNo = GetNormalizedPageNo(m_dispPageNo);
			UIManager.GetInstance().StartCoroutine( ChangeDispPage(true, false, isPlaySe) );
		}

		private void ToNextPage(bool isPlaySe = false)
		{
			++m_dispPageNo;
			m_dispPageNo = GetNormalizedPageNo(m_dispPageNo);
			UIManager.GetInstance().StartCoroutine( ChangeDispPage(true, true, isPlaySe) );
		}

		/// <summary>
		/// Each call updates the label and load requests even if another change is running, then
		/// returns. The running change re-reads m_dispPageNo every frame, so it ends up showing the
		/// latest page, with the direction of the first call.
		/// </summary>
		private IEnumerator ChangeDispPage(bool isAnimate, bool isToNext = false, bool isPlaySe = false)
		{
			// For example, index 2 with last index 4 shows "3 / 5".
			m_labelPageValue.text = (m_dispPageNo + 1) + " / " + (m_lastPageNo + 1);


			LoadDispPage();

			if (m_isChangingDispPage)
			{
				yield break;
			}
			m_isChangingDispPage = true;

			// The loading indicator is closed on both the interrupt path and the normal path
			// below.
			UIManager.GetInstance().createInSceneCenterLoading(false, true, true);


			// After the swap, Sub is the frame that was showing. Going next, it slides toward -x
			// and the new page comes from +x.
			SwapPageDisplayFrame();

			m_pageDisplayFrame_Sub.Disappear(
				isToNext ? -m_pageDisappearMovingDist : m_pageDisappearMovingDist,
				isAnimate ? m_pageDisappearTime : 0f, isAnimate ? m_pageDisappearTime : 0f);

			// On interrupt, the method returns without attaching a page, though the old frame has
			// already started disappearing.
			while (!m_pageList[m_dispPageNo].IsLoaded())
			{
				if (m_isInterruptChangeDispPage)
				{
					UIManager.GetInstance().closeInSceneCenterLoading(true);

					m_isChangingDispPage = false;
					m_isInterruptChangeDispPage = false;

					yield break;
				}

				yield return null;
			}


			m_pageDisplayFrame_Main.AttachPage(m_pageList[m_dispPageNo]);
			// Shows the selection mark on the newly attached slots.
			UpdateSelectMark();

			m_pageDisplayFrame_Main.Appear(
				isToNext ? m_pageAppearMovingDist : -m_pageAppearMovingDist,
				isAnimate ? m_pageAppearTime : 0f, isAnimate ? m_pageAppearTime : 0f);

			if (isPlaySe)
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SLIDE_BTN);
			}


			UIManager.GetInstance().closeInSceneCenterLoading(true);


			m_isChangingDispPage = false;
			m_isInterruptChangeDispPage = false;
		}

		/// <summary>
		/// The flag is set only while a change runs, so no stale request can cancel a later change
		/// or block Reset.
		/// </summary>
		private void InterruptChangeDispPage()
		{
			if (m_isChangingDispPage)
			{
				m_isInterruptChangeDispPage = true;
			}
		}

		private void SwapPageDisplayFrame()
		{
			PageDisplayFrame swap = m_pageDisplayFrame_Main;
			m_pageDisplayFrame_Main = m_pageDisplayFrame_Sub;
			m_pageDisplayFrame_Sub = swap;
		}


		/// <summary>
		/// Ignores empty slots (null item), unselectable items, and frames not yet fully shown, so
		/// clicks on a sliding page do nothing.
		/// </summary>
		private void OnClickPageItem(PageItem pageItem, PageDisplayFrameItem frameItem)
		{
			if (pageItem != null && pageItem.m_isSelectable && frameItem.m_parentFrame.IsDisplay())
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
				ChangeSelectItem(pageItem);
			}
		}

		#region Drag & Press Untility
		private void OnDragStart(GameObject go)
		{
			m_isChangedPrevPageOnDrag = false;
			m_isChangedNextPageOnDrag = false;
		}

		/// <summary>
		/// A single drag event with x delta at or above the threshold goes to the previous page;
		/// one at or below the negative threshold goes to the next. Each direction fires once per
		/// drag, and reversing re-arms the other direction. Ignored with one page or while a page
		/// button is held.
		/// </summary>
		private void OnDrag(GameObject go, Vector2 delta)
		{
			if (IsOnlyOnePage())
			{
				return;
			}

			if (m_isPressingPrevPageBtn || m_isPressingNextPageBtn)
			{
				return;
			}

			if (delta.x >= m_dragDistForChangePage)
			{
				if (!m_isChangedPrevPageOnDrag)
				{
					GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SLIDE_BTN);
					ToPrevPage(false);

					m_isChangedPrevPageOnDrag = true;
					m_isChangedNextPageOnDrag = false;
				}
			}
			else if (delta.x <= -m_dragDistForChangePage)
			{
				if (!m_isChangedNextPageOnDrag)
				{
					GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SLIDE_BTN);
					ToNextPage(false);

					m_isChangedPrevPageOnDrag = false;
					m_isChangedNextPageOnDrag = true;
				}
			}
		}

		/// <summary>
		/// On press, it plays the slide sound and restarts the hold timer. On release, it changes
		/// page only if hold-repeat has not already done so and the next button is not held. A
		/// quick tap therefore moves back exactly once, and the release passes false so the sound
		/// is not played twice.
		/// </summary>
		private void OnPressToPrevBtn(GameObject go, bool state)
		{
			m_isPressingPrevPageBtn = state;

			if (state)
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SLIDE_BTN);
				// Pressing while the other button is held marks this press as used, so its release
				// changes nothing.
				m_isChangedPrevPageOnPressBtn = m_isPressingNextPageBtn;
				m_timePressingPrevPageBtn = 0f;
			}
			else
			{
				if (!m_isChangedPrevPageOnPressBtn && !m_isPressingNextPageBtn)
				{
					ToPrevPage(false);
				}
				m_isChangedPrevPageOnPressBtn = false;
			}
		}

		private void OnPressToNextBtn(GameObject go, bool state)
		{
			m_isPressingNextPageBtn = state;

			if (state)
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SLIDE_BTN);
				m_isChangedNextPageOnPressBtn = m_isPressingPrevPageBtn;
				m_timePressingNextPageBtn = 0f;
			}
			else
			{
				if (!m_isChangedNextPageOnPressBtn && !m_isPressingPrevPageBtn)
				{
					ToNextPage(false);
				}
				m_isChangedNextPageOnPressBtn = false;
			}
		}


		/// <summary>
		/// Repeats only when exactly one button is held (XOR). Each time the hold reaches
		/// m_pressTimeForChangePage (0.4 s by default), it changes page with sound, restarts the
		/// timer and marks the press as used. If both or neither are held, both timers reset.
		/// </summary>
		private void Update()
		{
			if (m_isPressingPrevPageBtn ^ m_isPressingNextPageBtn)
			{
				if (m_isPressingPrevPageBtn)
				{
					m_timePressingPrevPageBtn += Time.deltaTime;
					if (m_timePressingPrevPageBtn >= m_pressTimeForChangePage)
					{
						m_timePressingPrevPageBtn = 0f;

						m_isChangedPrevPageOnPressBtn = true;
						ToPrevPage(true);
					}
				}
				else
				{
					m_timePressingNextPageBtn += Time.deltaTime;
					if (m_timePressingNextPageBtn >= m_pressTimeForChangePage)
					{
						m_timePressingNextPageBtn = 0f;

						m_isChangedNextPageOnPressBtn = true;
						ToNextPage(true);
					}
				}
			}
			else
			{
				m_timePressingPrevPageBtn = 0f;
				m_timePressingNextPageBtn = 0f;
			}
		}
		#endregion


		public string GetSelectedItemKey()
		{
			return (m_selectedItem != null) ? m_selectedItem.m_key : null;
		}

		/// <summary>
		/// Selects the first item with the key and returns its page index, which suits SetDispPage.
		/// An unknown key clears the selection and returns the current page.
		/// </summary>
		public int SelectItemWithKey(String key)
		{
			int pageNo;
			PageItem matchItem = FindItemWithKey(key, out pageNo);

			if (matchItem != null)
			{
				ChangeSelectItem(matchItem);
				return pageNo;
			}
			else
			{
				ChangeSelectItem(null);
				return m_dispPageNo;
			}
		}

		/// <summary>
		/// Searches pages in order, then items in order, so with duplicate keys the first match
		/// wins. pageNo is 0 when nothing matches.
		/// </summary>
		private PageItem FindItemWithKey(String key, out int pageNo)
		{
			for (int i = 0; i < m_pageList.Count; ++i)
			{
				Page page = m_pageList[i];

				for (int j = 0; j < page.m_items.Count; ++j)
				{
					PageItem pageItem = page.m_items[j];

					if (pageItem.IsMatchKey(key))
					{
						pageNo = i;
						return pageItem;
					}
				}
			}

			pageNo = 0;
			return null;
		}

		private void ChangeSelectItem(PageItem item)
		{
			m_selectedItem = item;

			UpdateSelectMark();
		}

		/// <summary>
		/// Updates both frames, so the selection mark is right whichever frame is shown or sliding
		/// away.
		/// </summary>
		private void UpdateSelectMark()
		{
			for (int i = 0; i < m_pageDisplayFrameList.Length; ++i)
			{
				m_pageDisplayFrameList[i].UpdateSelectMark(m_selectedItem);
			}
		}

		/// <summary>
		/// Re-evaluates each item's delegate. Slots show the new value on their next
		/// AttachPageItem.
		/// </summary>
		private void UpdateNewItem()
		{
			for (int i = 0; i < m_pageList.Count; ++i)
			{
				m_pageList[i].UpdateNewItem();
			}
		}


		/// <summary>
		/// Wraps pageNo into 0..m_lastPageNo by repeated subtraction or addition. With 3 pages, -2
		/// becomes 1 and 7 becomes 1. After Create, pageNum is at least 1.
		/// </summary>
		private int GetNormalizedPageNo(int pageNo)
		{
			int pageNum = m_lastPageNo + 1;

			while (pageNo >= pageNum)
			{
				pageNo -= pageNum;
			}

			while (pageNo < 0)
			{
				pageNo += pageNum;
			}

			return pageNo;
		}


		/// <summary>
		/// True when only page 0 exists, including when no items were added.
		/// </summary>
		private bool IsOnlyOnePage()
		{
			return (m_lastPageNo <= 0);
		}


		/// <summary>
		/// Item data, plus a new-item flag and a texture that is fetched when the page finishes
		/// loading and cleared when it unloads.
		/// </summary>
		private class PageItem
		{
			public readonly String m_key;
			public readonly bool m_isSelectable;
			public readonly IsNewItemDelegate m_isNewItemMethod;
			public readonly String m_loadTexPath;
			private readonly String m_fetchTexPath;
			public readonly bool m_isDisplaySprite;
			public readonly String m_displayName;
			public readonly Action m_onDisplay;

			public bool m_isNewItem { get; private set; }
			public Texture m_texture { get; private set; }

			public PageItem(String key, bool isSelectable, IsNewItemDelegate isNewItemMethod,
				String loadTexPath, String fetchTexPath, bool isDisplaySprite, String displayName, Action onDisplay)
			{
				// Empty strings become null, so the later null checks treat them as absent: no
				// load path, no fetch and a null label text.
				if (loadTexPath == String.Empty)
				{
					loadTexPath = null;
				}
				if (fetchTexPath == String.Empty)
				{
					fetchTexPath = null;
				}
				if (displayName == String.Empty)
				{
					displayName = null;
				}

				m_key = key;
				m_isSelectable = isSelectable;
				m_isNewItemMethod = isNewItemMethod;
				m_isNewItem = (m_isNewItemMethod != null) ? m_isNewItemMethod() : false;
				m_loadTexPath = loadTexPath;
				m_fetchTexPath = fetchTexPath;
				m_isDisplaySprite = isDisplaySprite;
				m_displayName = displayName;
				m_onDisplay = onDisplay;
				m_texture = null;
			}

			public bool IsMatchKey(String key)
			{
				return m_key == key;
			}

			public void UpdateNewItem()
			{
				if (m_isNewItemMethod != null)
				{
					m_isNewItem = m_isNewItemMethod();
				}
			}

			/// <summary>
			/// Fetches the texture from m_fetchTexPath after the page's load paths have been loaded
			/// as a group.
			/// </summary>
			public void OnEndLoad()
			{
				if (m_fetchTexPath != null)
				{
					m_texture = Cute.Toolbox.ResourcesManager.LoadObject(m_fetchTexPath, true, false) as Texture;
				}
			}

			public void OnUnload()
			{
				m_texture = null;
			}
		}


		/// <summary>
		/// Load state per page: UNLOADED goes to WAITING (queued), then LOADING (started by the
		/// queue), then LOADED. Unload while LOADING marks CANCELING, and OnEndLoad then unloads at
		/// once. Load while CANCELING reverts to LOADING so the finished load is kept.
		/// </summary>
		private class Page
		{
			private enum LOAD_STATE : int
			{
				WAITING = 0,
				LOADING,
				LOADED,
				UNLOADED,
				CANCELING
			}

			/// <summary>
			/// Shared by every Page, so loads from all lists are ordered by one queue.
			/// </summary>
			private static LoadQueue s_loadQueue = new LoadQueue();

			private String m_loadId;
			private LOAD_STATE m_loadState = LOAD_STATE.UNLOADED;

			public List<PageItem> m_items { get; private set; }

			public Page()
			{
				m_items = new List<PageItem>();
				// Identifies this page in the shared queue, for example when Unload removes a
				// waiting entry.
				m_loadId = GetHashCode().ToString();
			}

			public void AddItem(PageItem item)
			{
				m_items.Add(item);
			}

			/// <summary>
			/// isPreferential is passed to the queue. It is true only for the shown page in
			/// LoadDispPage.
			/// </summary>
			public void Load(bool isPreferential)
			{
				if (!IsLoadState(LOAD_STATE.UNLOADED))
				{
					if (IsLoadState(LOAD_STATE.CANCELING))
					{
						SetLoadState(LOAD_STATE.LOADING);
					}
					return;
				}

				SetLoadState(LOAD_STATE.WAITING);
				s_loadQueue.Add(isPreferential, m_loadId, GetLoadPathList(), OnStartLoad, OnEndLoad);
				s_loadQueue.Start();
			}

			public void OnStartLoad(String id)
			{
				SetLoadState(LOAD_STATE.LOADING);
			}

			/// <summary>
			/// State is set to LOADED before the cancel check so that Unload's LOADED branch
			/// releases the asset group.
			/// </summary>
			public void OnEndLoad(String id)
			{
				LOAD_STATE prevState = m_loadState;
				SetLoadState(LOAD_STATE.LOADED);

				if (prevState == LOAD_STATE.CANCELING)
				{
					Unload();
				}
				else
				{
					for (int i = 0; i < m_items.Count; ++i)
					{
						m_items[i].OnEndLoad();
					}
				}
			}

			/// <summary>
			/// A LOADED page releases its asset group and item textures, a LOADING one is marked
			/// CANCELING, and a WAITING one leaves the queue. UNLOADED and CANCELING pages are left
			/// as they are.
			/// </summary>
			public void Unload()
			{
				if (IsLoadState(LOAD_STATE.LOADED))
				{
					SetLoadState(LOAD_STATE.UNLOADED);
					Cute.Toolbox.ResourcesManager.RemoveAssetGroup(GetLoadPathList());

					for (int i = 0; i < m_items.Count; ++i)
					{
						m_items[i].OnUnload();
					}
				}
				else if (IsLoadState(LOAD_STATE.LOADING))
				{
					SetLoadState(LOAD_STATE.CANCELING);
				}
				else if (IsLoadState(LOAD_STATE.WAITING))
				{
					s_loadQueue.Remove(m_loadId);
					SetLoadState(LOAD_STATE.UNLOADED);
				}
			}

			public bool IsLoaded()
			{
				return IsLoadState(LOAD_STATE.LOADED);
			}

			/// <summary>
			/// WAITING counts as loading, so queued pages count toward m_loadPageMaxNum in
			/// LoadDispPage.
			/// </summary>
			public bool IsLoading()
			{
				return IsLoadState(LOAD_STATE.WAITING) || IsLoadState(LOAD_STATE.LOADING);
			}

			public bool IsUnloaded()
			{
				return IsLoadState(LOAD_STATE.UNLOADED);
			}

			/// <summary>
			/// Skips null paths. A page whose items have no load path gives an empty list.
			/// </summary>
			public List<String> GetLoadPathList()
			{
				List<String> loadPathList = new List<String>();

				for (int i = 0; i < m_items.Count; ++i)
				{
					String loadTexPath = m_items[i].m_loadTexPath;
					if (loadTexPath != null)
					{
						loadPathList.Add(loadTexPath);
					}
				}

				return loadPathList;
			}

			public void UpdateNewItem()
			{
				for (int i = 0; i < m_items.Count; ++i)
				{
					m_items[i].UpdateNewItem();
				}
			}

			private void SetLoadState(LOAD_STATE state)
			{
				m_loadState = state;
			}

			private bool IsLoadState(LOAD_STATE state)
			{
				return m_loadState == state;
			}
		}


		/// <summary>
		/// One slot in a frame. Its objects come from NguiObjs arrays by the enum indices below,
		/// and it shows an attached item's texture, name, new mark and selection mark.
		/// </summary>
		private class PageDisplayFrameItem
		{
			private enum LABELS__ITEM : int
			{
				DISP_NAME = 0
			}

			private enum OBJS__ITEM : int
			{
				COLLIDER = 0,
				SELECT_MARK_SPRITE,
				NEW_MARK_SPRITE,
				DISP_SPRITE
			}

			private enum TEXTURES__ITEM : int
			{
				DISP_TEX = 0
			}

			public readonly PageDisplayFrame m_parentFrame;
			private readonly GameObject m_gameObject;
			private readonly GameObject m_collider;
			private readonly UISprite m_colliderSprite;
			private readonly GameObject m_selectMarkSprite;
			private readonly TweenAlpha m_selectMarkTweenAlpha;
			private readonly GameObject m_newMarkSprite;
			private readonly TweenPosition m_newMarkTweenPos;
			private readonly TweenAlpha m_newMarkTweenAlpha;
			private readonly GameObject m_displaySprite;
			private readonly UITexture m_displayTexture;
			private readonly UILabel m_displayNameLabel;

			public PageItem m_attachedPageItem { get; private set; }
			public Action m_onDisplay { get; private set; }

			/// <summary>
			/// The click lambda reads m_attachedPageItem when clicked, so one listener serves every
			/// item attached later. Drags are forwarded so dragging over items still turns pages.
			/// </summary>
			public PageDisplayFrameItem(PageDisplayFrame parentFrame, NguiObjs nguiObjs, OnClickPageItemDelegate onClick,
				UIEventListener.VoidDelegate onDragStart, UIEventListener.VectorDelegate onDrag)
			{
				m_parentFrame = parentFrame;
				m_gameObject = nguiObjs.gameObject;

				m_collider = nguiObjs.objs[(int)OBJS__ITEM.COLLIDER];
				if (m_collider != null)
				{
					m_colliderSprite = m_collider.GetComponent<UISprite>();

					UIEventListener listener = UIEventListener.Get(m_collider);
					listener.onClick = (GameObject go) =>
					{
						onClick(m_attachedPageItem, this);
					};
					listener.onDragStart = onDragStart;
					listener.onDrag = onDrag;
				}

				m_selectMarkSprite = nguiObjs.objs[(int)OBJS__ITEM.SELECT_MARK_SPRITE];
				if (m_selectMarkSprite != null)
				{
					m_selectMarkTweenAlpha = m_selectMarkSprite.GetComponent<TweenAlpha>();
				}

				m_newMarkSprite = nguiObjs.objs[(int)OBJS__ITEM.NEW_MARK_SPRITE];
				if (m_newMarkSprite != null)
				{
					m_newMarkTweenPos = m_newMarkSprite.GetComponent<TweenPosition>();
					m_newMarkTweenAlpha = m_newMarkSprite.GetComponent<TweenAlpha>();
				}

				m_displaySprite = nguiObjs.objs[(int)OBJS__ITEM.DISP_SPRITE];
				m_displayTexture = nguiObjs.textures[(int)TEXTURES__ITEM.DISP_TEX];
				m_displayNameLabel = nguiObjs.labels[(int)LABELS__ITEM.DISP_NAME];

				// Every slot starts blank.
				DetachPageItem();
			}

			public void AttachPageItem(PageItem pageItem)
			{
				m_attachedPageItem = pageItem;

				m_colliderSprite.spriteName = null;
				SetActive_NewMarkSprite(pageItem.m_isNewItem);
				SetActive_DisplaySprite(pageItem.m_isDisplaySprite);
				SetDisplayTexture(pageItem.m_texture);
				SetDisplayName(pageItem.m_displayName);
				m_onDisplay = pageItem.m_onDisplay;
			}

			public void DetachPageItem()
			{
				m_attachedPageItem = null;

				m_colliderSprite.spriteName = null;
				SetActive_NewMarkSprite(false);
				SetActive_DisplaySprite(false);
				SetDisplayTexture(null);
				SetDisplayName(null);
				m_onDisplay = null;
			}

			private void SetActive(bool isActive)
			{
				if (m_gameObject.activeSelf != isActive)
				{
					m_gameObject.SetActive(isActive);
				}
			}

			/// <summary>
			/// Orders the tween's from/to so it runs from the lower to the higher alpha when
			/// direction is Forward, and the reverse otherwise, then restarts it. For example, from
			/// 1 to 0.3 with Forward becomes 0.3 to 1.
			/// </summary>
			public void SetActive_SelectMarkSprite(bool isActive)
			{
				if (m_selectMarkSprite == null)
				{
					return;
				}

				if (m_selectMarkSprite.activeSelf != isActive)
				{
					m_selectMarkSprite.SetActive(isActive);
				}

				if (isActive)
				{
					float minAlpha = m_selectMarkTweenAlpha.from;
					float maxAlpha = m_selectMarkTweenAlpha.to;
					if (minAlpha > maxAlpha)
					{
						float swap = minAlpha;
						minAlpha = maxAlpha;
						maxAlpha = swap;
					}

					bool isForward = m_selectMarkTweenAlpha.direction == AnimationOrTween.Direction.Forward;
					m_selectMarkTweenAlpha.from = isForward ? minAlpha : maxAlpha;
					m_selectMarkTweenAlpha.to = isForward ? maxAlpha : minAlpha;
					m_selectMarkTweenAlpha.ResetToBeginning();
					m_selectMarkTweenAlpha.PlayForward();
				}
			}

			/// <summary>
			/// The new mark's position and alpha tweens restart each time it is shown.
			/// </summary>
			private void SetActive_NewMarkSprite(bool isActive)
			{
				if (m_newMarkSprite == null)
				{
					return;
				}

				if (m_newMarkSprite.activeSelf != isActive)
				{
					m_newMarkSprite.SetActive(isActive);
				}

				if (isActive)
				{
					m_newMarkTweenPos.ResetToBeginning();
					m_newMarkTweenPos.PlayForward();
					m_newMarkTweenAlpha.ResetToBeginning();
					m_newMarkTweenAlpha.PlayForward();
				}
			}

			private void SetActive_DisplaySprite(bool isActive)
			{
				if (m_displaySprite == null)
				{
					return;
				}

				if (m_displaySprite.activeSelf != isActive)
				{
					m_displaySprite.SetActive(isActive);
				}
			}

			private void SetDisplayTexture(Texture texture)
			{
				if (m_displayTexture != null)
				{
					m_displayTexture.mainTexture = texture;
				}
			}

			private void SetDisplayName(String name)
			{
				if (m_displayNameLabel != null)
				{
					m_displayNameLabel.text = name;
				}
			}
		}


		/// <summary>
		/// A panel holding a fixed number of item slots. Appear and Disappear tween its position
		/// and alpha. When alpha ends at 1 it becomes DISPLAY and runs the slots' display
		/// callbacks; when it ends at 0 it becomes NONE and detaches its page.
		/// </summary>
		private class PageDisplayFrame
		{
			public enum STATE : int
			{
				NONE = 0,
				APPEAR,
				DISPLAY,
				DISAPPEAR
			}

			private STATE m_state;

			private readonly UIPanel m_panel;
			private readonly TweenPosition m_tweenPos;
			private readonly TweenAlpha m_tweenAlpha;
			private readonly Vector3 m_dispPos;
			private readonly int m_dispPanelDepth;

			private readonly PageDisplayFrameItem[] m_items;

			private Page m_attachedPage;

			public PageDisplayFrame(NguiObjs frameObjs, GameObject itemParts, int addItemNum, OnClickPageItemDelegate onClick,
				UIEventListener.VoidDelegate onDragStart, UIEventListener.VectorDelegate onDrag)
			{
				m_state = STATE.NONE;

				m_panel = frameObjs.panels[0];
				m_tweenPos = frameObjs.tweenPosition;
				m_tweenAlpha = frameObjs.tweenAlpha;
				// The clone's local position at creation is the resting position for all later
				// tweens.
				m_dispPos = frameObjs.transform.localPosition;
				m_dispPanelDepth = m_panel.depth;

				m_items = new PageDisplayFrameItem[addItemNum];
				for (int i = 0; i < addItemNum; ++i)
				{
					NguiObjs itemObjs = NGUITools.AddChild(frameObjs.gameObject, itemParts).GetComponent<NguiObjs>();
					itemObjs.name = i.ToString() + CLONE_SUFFIX;

					m_items[i] = new PageDisplayFrameItem(this, itemObjs, onClick, onDragStart, onDrag);
				}

				m_attachedPage = null;
			}

			/// <summary>
			/// Fills the first slots with the page's items and blanks the rest. A page never holds
			/// more items than there are slots, because AddItem starts a new page at capacity.
			/// </summary>
			public void AttachPage(Page page)
			{
				m_attachedPage = page;

				List<PageItem> pageItems = m_attachedPage.m_items;
				for (int i = 0; i < pageItems.Count; ++i)
				{
					m_items[i].AttachPageItem(pageItems[i]);
				}
				for (int i = pageItems.Count; i < m_items.Length; ++i)
				{
					m_items[i].DetachPageItem();
				}
			}

			public void DetachPage()
			{
				for (int i = 0; i < m_items.Length; ++i)
				{
					m_items[i].DetachPageItem();
				}

				m_attachedPage = null;
			}

			public bool IsDisplay()
			{
				return IsState(STATE.DISPLAY);
			}

			private bool IsState(STATE state)
			{
				return m_state == state;
			}

			public void Appear(float moveX, float posDuration, float alphaDuration)
			{
				m_state = STATE.APPEAR;
				m_panel.depth = m_dispPanelDepth;

				StartTween(true, moveX, posDuration, alphaDuration);
			}

			public void Disappear(float moveX, float posDuration, float alphaDuration)
			{
				m_state = STATE.DISAPPEAR;
				// One depth below the resting depth, so the appearing frame draws on top.
				m_panel.depth = m_dispPanelDepth - 1;

				StartTween(false, moveX, posDuration, alphaDuration);
			}

			/// <summary>
			/// Appearing goes from the resting position offset by moveX to the resting position,
			/// with alpha 0 to 1; disappearing does the reverse. The finish handler decides by the
			/// final alpha, not by isAppear.
			/// </summary>
			private void StartTween(bool isAppear, float moveX, float posDuration, float alphaDuration)
			{
				EventDelegate.Callback onFinished = () =>
				{
					float alpha = m_tweenAlpha.value;
					if (alpha >= 1f)
					{
						m_state = STATE.DISPLAY;
						OnDisplay();
					}
					else if (alpha <= 0f)
					{
						m_state = STATE.NONE;
						DetachPage();
					}
				};

				Vector3 movedPos = m_dispPos;
				movedPos.x += moveX;

				m_tweenPos.from = isAppear ? movedPos : m_dispPos;
				m_tweenPos.to = isAppear ? m_dispPos : movedPos;
				m_tweenPos.duration = posDuration;
				m_tweenPos.ResetToBeginning();
				m_tweenPos.PlayForward();

				m_tweenAlpha.from = isAppear ? 0f : 1f;
				m_tweenAlpha.to = isAppear ? 1f : 0f;
				m_tweenAlpha.duration = alphaDuration;
				m_tweenAlpha.ResetToBeginning();
				m_tweenAlpha.PlayForward();
				m_tweenAlpha.SetOnFinished(onFinished);

				// With zero duration, the handler runs now and is then replaced by an empty one,
				// so a later tween finish does not repeat it.
				if (alphaDuration <= 0f)
				{
					onFinished();
					m_tweenAlpha.SetOnFinished(() => { });
				}
			}

			public void UpdateSelectMark(PageItem selectedItem)
			{
				for (int i = 0; i < m_items.Length; ++i)
				{
					PageDisplayFrameItem item = m_items[i];
					// A null selection marks nothing, even on empty slots whose attached item is
					// also null.
					item.SetActive_SelectMarkSprite(selectedItem != null && item.m_attachedPageItem == selectedItem);
				}
			}

			/// <summary>
			/// Runs each attached item's display callback once the frame is fully shown. Blank
			/// slots have a null callback and are skipped.
			/// </summary>
			private void OnDisplay()
			{
				for (int i = 0; i < m_items.Length; ++i)
				{
					PageDisplayFrameItem item = m_items[i];
					if (item.m_onDisplay != null)
					{
						item.m_onDisplay();
					}
				}
			}
		}
	}
}
