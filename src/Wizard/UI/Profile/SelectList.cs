/*
 * Shows selectable items as a paged grid that wraps around, loading each page's textures in the
 * background. AddItem packs items into Page objects of up to _mainItemMaxNumPerPage entries. Each
 * Page queues its texture paths on a shared load queue and tracks its own load state. Two
 * PageDisplayFrame grids alternate: on a page change they swap roles, the old one tweens out and
 * is detached, and the new one waits for its page to load, attaches it and tweens in. Create must
 * run before AddItem and Open starts display. Drags, held buttons and clicks then drive page
 * changes and the selection mark.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cute;
using Toolbox = Cute.Toolbox;
using System.Collections;

namespace Wizard.UI.Profile
{
	public class SelectList : MonoBehaviour
	{
		/// <summary>
		/// Called each time new marks are refreshed; its result becomes PageItem.IsNewItem.
		/// </summary>
		public delegate bool IsNewItemDelegate();

		/// <summary>
		/// Raised by a frame slot when it is clicked, with the item attached at that moment (null
		/// if the slot is empty) and the frame the slot belongs to.
		/// </summary>
		private delegate void OnClickPageItemDelegate( PageItem pageItem, PageDisplayFrame frame );

		/// <summary>
		/// One entry's data, plus the texture fetched for it once its page has loaded.
		/// </summary>
		private class PageItem
		{
			public readonly string _key;

			public readonly bool _isSelectable;

			public readonly IsNewItemDelegate _isNewItemMethod;

			/// <summary>
			/// Path handed to the page's load queue entry; null means the item adds nothing to the
			/// load.
			/// </summary>
			public readonly string _loadTexPath;
			/// <summary>
			/// Path read back from ResourcesManager after the page loads, to fill Texture; null
			/// leaves Texture unset.
			/// </summary>
			private readonly string _fetchTexPath;

			public readonly bool _isDisplaySprite;

			public readonly string _displayName;
			
			public readonly Action _onDisplay;

			public PageItem( string key
						, bool isSelectable
						, IsNewItemDelegate isNewItemMethod
						, string loadTexPath
						, string fetchTexPath
						, bool isDisplaySprite
						, string displayName
						,Action onDisplay
						)
			{
				// Empty strings become null so later code only has to test for null;
				// GetLoadPathList, for example, then skips the item.
				if( loadTexPath == string.Empty )
				{
					loadTexPath = null;
				}

				if( fetchTexPath == string.Empty )
				{
					fetchTexPath = null;
				}

				if( displayName == string.Empty )
				{
					displayName = null;
				}

				this._key = key;
				this._isSelectable = isSelectable;
				this._isNewItemMethod = isNewItemMethod;
				this._loadTexPath = loadTexPath;
				this._fetchTexPath = fetchTexPath;
				this._isDisplaySprite = isDisplaySprite;
				this._displayName = displayName;
				this._onDisplay = onDisplay;
				
				// Evaluates the new mark once at construction; without a delegate IsNewItem stays
				// false.
				UpdateIsNewItem();

				this.Texture = null;
			}

			public bool IsMatchKey( string key )
			{
				return _key == key;
			}

			public bool IsNewItem { get; private set; }

			public Texture Texture { get; private set; }

			/// <summary>
			/// With no delegate the previous value is kept.
			/// </summary>
			public void UpdateIsNewItem()
			{
				if( _isNewItemMethod != null )
				{
					IsNewItem = _isNewItemMethod.Invoke();
				}
			}

			/// <summary>
			/// Called by the owning Page after its load group has finished.
			/// </summary>
			public void OnEndLoad()
			{
				if( _fetchTexPath != null )
				{
					Texture = ResourcesManager.LoadObject( _fetchTexPath, true, false ) as Texture;
                }
			}

			/// <summary>
			/// Drops only the reference; the asset itself is released by Page.Unload through
			/// RemoveAssetGroup.
			/// </summary>
			public void OnUnload()
			{
				Texture = null;
			}
		}

		/// <summary>
		/// Group of items loaded and unloaded together. Its state moves UNLOADED -&gt; WAITING
		/// (queued) -&gt; LOADING (started by the queue) -&gt; LOADED, with CANCELING when an
		/// unload arrives mid-load.
		/// </summary>
		private class Page 
		{
			/// <summary>
			/// Shared by every page of every list, so all pages go through one queue; the
			/// preferential flag is passed on to it.
			/// </summary>
			private static LoadQueue s_loadQueue = new LoadQueue();
			/// <summary>
			/// Identifies this page's queue entry for Remove and the callbacks; taken from the
			/// object's hash code.
			/// </summary>
			string _loadId;

			public Page()
			{
				this.PageItemList = new List<PageItem>();

				this._loadId = GetHashCode().ToString();
			}

			public List<PageItem> PageItemList { get; private set; }

			public void AddItem( PageItem item )
			{
				PageItemList.Add( item );
			}

			
			/// <summary>
			/// Only an UNLOADED page is queued. A CANCELING page is switched back to LOADING so the
			/// finished load is kept instead of unloaded; WAITING, LOADING and LOADED pages are
			/// left as they are.
			/// </summary>
			public void Load( bool isPreferential )
			{
				if( !IsLoadState( LOAD_STATE.UNLOADED ) )
				{
					if( IsLoadState( LOAD_STATE.CANCELING ) )
					{
						SetLoadState( LOAD_STATE.LOADING );
					}

					return;
				}

				SetLoadState( LOAD_STATE.WAITING );

				// The path list is built now, so items added after this call are not part of this
				// load.
				s_loadQueue.Add( isPreferential, _loadId, GetLoadPathList(), OnStartLoad, OnEndLoad );

				s_loadQueue.Start();
			}

			private void OnStartLoad( string id )
			{
				SetLoadState( LOAD_STATE.LOADING );
			}

			/// <summary>
			/// The prior state is saved before it is overwritten, because an unload that arrived
			/// during loading must still happen. Marking the page LOADED first lets Unload take its
			/// LOADED branch and free the assets.
			/// </summary>
			private void OnEndLoad( string id )
			{
				LOAD_STATE beforeState = _loadState;

				SetLoadState( LOAD_STATE.LOADED );

				if( beforeState == LOAD_STATE.CANCELING )
				{
					Unload();

					return;
				}

				for( int itemIndex = 0, itemNum = PageItemList.Count; itemIndex < itemNum; itemIndex++ )
				{
					PageItem item = PageItemList[ itemIndex ];

					item.OnEndLoad();
				}
			}

			/// <summary>
			/// The action depends on the state: LOADED frees assets and textures, LOADING becomes
			/// CANCELING (finished later by OnEndLoad), and WAITING is pulled from the queue.
			/// UNLOADED and CANCELING pages are left alone.
			/// </summary>
			public void Unload()
			{
				if( IsLoadState( LOAD_STATE.LOADED ) )
				{
					SetLoadState( LOAD_STATE.UNLOADED );

					// Rebuilds the same path list that was queued, so the removal matches what was
					// loaded as long as the items are unchanged.
					ResourcesManager.RemoveAssetGroup( GetLoadPathList() );

					for( int itemIndex = 0, itemNum = PageItemList.Count; itemIndex < itemNum; itemIndex++ )
					{
						PageItem item = PageItemList[ itemIndex ];

						item.OnUnload();
					}
				}
				else if( IsLoadState( LOAD_STATE.LOADING ) )
				{
					SetLoadState( LOAD_STATE.CANCELING );
				}
				else if( IsLoadState( LOAD_STATE.WAITING ) )
				{
					bool isSuccess = s_loadQueue.Remove( _loadId );

					SetLoadState( LOAD_STATE.UNLOADED );
				}
			}

			public bool IsLoaded()
			{
				return IsLoadState( LOAD_STATE.LOADED );
			}

			/// <summary>
			/// WAITING counts as loading, so LoadDisplayPage's budget includes pages that are only
			/// queued.
			/// </summary>
			public bool IsLoading()
			{
				return IsLoadState( LOAD_STATE.WAITING ) || IsLoadState( LOAD_STATE.LOADING );
			}

			public bool IsUnloaded()
			{
				return IsLoadState( LOAD_STATE.UNLOADED );
			}

			/// <summary>
			/// Collects non-null load paths in item order; a page whose items have none gives an
			/// empty list.
			/// </summary>
			public List<string> GetLoadPathList()
			{
				List<string> pathList = new List<string>();

				for( int itemIndex = 0, itemNum = PageItemList.Count; itemIndex < itemNum; itemIndex++ )
				{
					PageItem item = PageItemList[ itemIndex ];

					string path = item._loadTexPath;

					if( path != null )
					{
						pathList.Add( path );
					}
				}

				return pathList;
			}

			public void UpdateIsNewItem()
			{
				for( int itemIndex = 0, itemNum = PageItemList.Count; itemIndex < itemNum; itemIndex++ )
				{
					PageItem item = PageItemList[ itemIndex ];

					item.UpdateIsNewItem();
				}
			}

			#region LOAD_STATE
			private enum LOAD_STATE
			{
				WAITING,
				LOADING,
				LOADED,
				UNLOADED,
				CANCELING,
			}

			private LOAD_STATE _loadState = LOAD_STATE.UNLOADED;

			private void SetLoadState( LOAD_STATE state )
			{
				_loadState = state;
			}

			private bool IsLoadState( LOAD_STATE state )
			{
				return _loadState == state;
			}
			#endregion LOAD_STATE
		}

		/// <summary>
		/// One slot of a frame grid, bound to a SelectListMainItem view and showing whichever
		/// PageItem is attached.
		/// </summary>
		private class PageDisplayFrameItem
		{
			readonly PageDisplayFrame _parent;
			readonly SelectListMainItem _mainItem;
			PageItem _attachedPageItem;

			public PageDisplayFrameItem( PageDisplayFrame parent
										, SelectListMainItem mainItem
										, OnClickPageItemDelegate onClick
										, UIEventListener.VoidDelegate onDragStart
										, UIEventListener.VectorDelegate onDrag
									)
			{
				this._parent = parent;
				this._mainItem = mainItem;

				// The lambda reads _attachedPageItem at click time, not at registration, so a
				// click reports the item attached now, or null after DetachPageItem.
				this._mainItem.SetColliderCallback( _ => { onClick( _attachedPageItem, _parent ); }
													, onDragStart
													, onDrag
												);

				// Starts blank so a new slot shows no texture, name or marks.
				DetachPageItem();
			}

			public Action OnDisplay { get; private set; }

			/// <summary>
			/// Values are copied into the view here, so later changes to the item show only after
			/// the next attach.
			/// </summary>
			public void AttachPageItem( PageItem pageItem )
			{
				this._attachedPageItem = pageItem;

				_mainItem.SetActiveMainSprite( pageItem._isDisplaySprite );
				_mainItem.SetMainTexture( pageItem.Texture );
				_mainItem.SetName( pageItem._displayName );
				_mainItem.SetActiveNewMark( pageItem.IsNewItem );
				
				OnDisplay = pageItem._onDisplay;
			}

			public void DetachPageItem()
			{
				this._attachedPageItem = null;

				this._mainItem.SetMainTexture( null );
				this._mainItem.SetActiveMainSprite( false );
				this._mainItem.SetActiveNewMark( false );
				this._mainItem.SetName( null );
				
				OnDisplay = null;
			}

			/// <summary>
			/// The mark shows only when an item is selected and it is the very object attached
			/// here; a null selection clears every mark.
			/// </summary>
			public void UpdateSelectMark( PageItem selectedPageItem )
			{
				this._mainItem.SetActiveSelectMark( selectedPageItem != null && _attachedPageItem == selectedPageItem );
			}
		}

		/// <summary>
		/// One of the two alternating page grids, with its own panel, position and alpha tweens,
		/// and a fixed number of slots. Its display state moves NONE -&gt; APPEAR -&gt; DISPLAY, or
		/// DISAPPEAR -&gt; NONE.
		/// </summary>
		private class PageDisplayFrame
		{
			private enum STATE
			{
				NONE,
				APPEAR,
				DISPLAY,
				DISAPPEAR
			}

			STATE _state;
			readonly UIPanel _panel;
			readonly TweenPosition _tweenPos;
			readonly TweenAlpha _tweenAlpha;
			/// <summary>
			/// Resting position captured at construction; tweens slide relative to it, so the grid
			/// comes back exactly here.
			/// </summary>
			readonly Vector3 _defaultDisplayPos;
			/// <summary>
			/// Captured so that Appear can restore it and Disappear can drop one below it.
			/// </summary>
			readonly int _defaultDisplayPanelDepth;
			readonly PageDisplayFrameItem[] _frameItemList;
			Page _attachedPage;

			//アニメーション終了後の処理
			private static EventDelegate.Callback eis;

            public PageDisplayFrame( GameObject pageGrid
									, GameObject partsMainItem 
									, int addItemNum
									, OnClickPageItemDelegate onClick
									, UIEventListener.VoidDelegate onDragStart
									, UIEventListener.VectorDelegate onDrag
								)
			{
				this._state = STATE.NONE;

				this._panel = pageGrid.GetComponent<UIPanel>();
				this._tweenPos = pageGrid.GetComponent<TweenPosition>();
				this._tweenAlpha = pageGrid.GetComponent<TweenAlpha>();
				this._defaultDisplayPos = pageGrid.transform.localPosition;
				this._defaultDisplayPanelDepth = _panel.depth;

				// The slot count equals the per-page maximum passed in, which lets AttachPage
				// index slots by item index.
				this._frameItemList = new PageDisplayFrameItem[ addItemNum ];

				for( int itemNo = 0; itemNo < addItemNum; itemNo++ )
				{
					SelectListMainItem mainItem = NGUITools.AddChild( pageGrid, partsMainItem ).GetComponent<SelectListMainItem>();
					mainItem.gameObject.SetActive( true );
					mainItem.name = itemNo + "(Clone)";

					_frameItemList[ itemNo ] = new PageDisplayFrameItem( this
																		, mainItem
																		, onClick
																		, onDragStart
																		, onDrag
																	);
				}

				this._attachedPage = null;
			}

			/// <summary>
			/// Fills the first Count slots and blanks the rest; a page with 3 items on an 8-slot
			/// frame leaves slots 3 to 7 empty. This relies on a page holding no more items than
			/// there are slots, which AddItem keeps.
			/// </summary>
			public void AttachPage( Page page )
			{
				_attachedPage = page;

				List<PageItem> pageItemList = _attachedPage.PageItemList;

				int numPageItem = pageItemList.Count;

				for( int itemIndex = 0; itemIndex < numPageItem; itemIndex++ )
				{
					PageItem item = pageItemList[ itemIndex ];

					_frameItemList[ itemIndex ].AttachPageItem( item );
				}

				for( int itemIndex = numPageItem; itemIndex < _frameItemList.Length; itemIndex++ )
				{
					_frameItemList[ itemIndex ].DetachPageItem();
				}
			}

			/// <summary>
			/// Called when the fade-out ends and during Reset, so a hidden frame keeps no item
			/// references.
			/// </summary>
			public void DetachPage()
			{
				for( int itemIndex = 0; itemIndex < _frameItemList.Length; itemIndex++ )
				{
					_frameItemList[ itemIndex ].DetachPageItem();
				}

				_attachedPage = null;
			}

			/// <summary>
			/// True only after an appear tween has reached full alpha; clicks are ignored
			/// otherwise.
			/// </summary>
			public bool IsDisplay()
			{
				return IsState( STATE.DISPLAY );
			}

			private bool IsState( STATE state )
			{
				return _state == state;
			}

			public void Appear( float moveX, float posDuration, float alphaDuration )
			{
				_state = STATE.APPEAR;
				// The incoming frame takes the default depth and the outgoing one goes one lower,
				// so the new page draws over the old while both are visible.
				_panel.depth = _defaultDisplayPanelDepth;
				StartTween( true, moveX, posDuration, alphaDuration );
			}

			public void Disappear( float moveX, float posDuration, float alphaDuration )
			{
				_state = STATE.DISAPPEAR;
				_panel.depth = _defaultDisplayPanelDepth - 1;
				StartTween( false, moveX, posDuration, alphaDuration );
			}

			/// <summary>
			/// Slides between the resting position and one offset by moveX while fading. Appearing
			/// goes from offset to rest with alpha 0 to 1; disappearing does the reverse.
			/// </summary>
			private void StartTween( bool isAppear, float moveX, float posDuration, float alphaDuration )
			{
				//アニメーション終了後の処理
				EventDelegate.Callback eis = ( ) =>
					{
						float tweenAlphaValue = _tweenAlpha.value;

						if( tweenAlphaValue >= 1 )
						{
							_state = STATE.DISPLAY;

							OnDisplay();
						}
						else if( tweenAlphaValue <= 0 )
						{
							_state = STATE.NONE;

							DetachPage();
						}
					};


				Vector3 movedPos = _defaultDisplayPos;
				movedPos.x += moveX;
				_tweenPos.from = ( isAppear ? movedPos : _defaultDisplayPos );	//NGUI 2.7.0 後だと変数が必要
				_tweenPos.to = ( isAppear ? _defaultDisplayPos : movedPos );	//NGUI 2.7.0 後だと変数が必要
				_tweenPos.duration = posDuration;
				_tweenPos.ResetToBeginning();
				_tweenPos.PlayForward();
				
				_tweenAlpha.from = ( isAppear ? 0 : 1 );	//NGUI 2.7.0 後だと変数が必要
				_tweenAlpha.to = ( isAppear ? 1 : 0 );	//NGUI 2.7.0 後だと変数が必要
				_tweenAlpha.duration = alphaDuration;
				_tweenAlpha.ResetToBeginning();
				_tweenAlpha.PlayForward();
				_tweenAlpha.SetOnFinished( eis );
				// With zero duration, as in a non-animated change, the finish handling runs at
				// once. The handler is then replaced by an empty one so it does not run a second
				// time.
				if( alphaDuration <= 0 )
				{
					eis();
					_tweenAlpha.SetOnFinished( ( )=>{} );
				}
			}


			public void UpdateSelectMark( PageItem selectedPageItem )
			{
				for( int itemIndex = 0; itemIndex < _frameItemList.Length; itemIndex++ )
				{
					PageDisplayFrameItem item = _frameItemList[ itemIndex ];

					item.UpdateSelectMark( selectedPageItem );
				}
			}


			/// <summary>
			/// Runs each slot's display action once the frame is fully shown.
			/// </summary>
			private void OnDisplay()
			{
				for( int itemIndex = 0; itemIndex < _frameItemList.Length; itemIndex++ )
				{
					PageDisplayFrameItem item = _frameItemList[ itemIndex ];

					item.OnDisplay.Call();
				}
			}
		}

		/// <summary>
		/// Templates are hidden in Awake and cloned in Create.
		/// </summary>
		[SerializeField] private GameObject _partsBase;
		[SerializeField] private GameObject _partsPageGrid;
		[SerializeField] private GameObject _partsMainItem;
		

		/// <summary>
		/// With 5, 5/2 = 2 pages on each side of the displayed page are requested.
		/// </summary>
		[SerializeField] private int _loadPageNumInAdvance = 5; // 何ページ分先読みするか
        /// <summary>
        /// Budget of pages loaded or loading. Once it is exceeded, 11 keeps the displayed page plus
        /// 11/2 = 5 pages on each side.
        /// </summary>
        [SerializeField] private int _loadPageMaxNum = 11;      // 最終的にロードしておくページ数(2で割るタイプ)

		/// <summary>
		/// Items per page, and also slots per frame.
		/// </summary>
		[SerializeField] private int _mainItemMaxNumPerPage = 8;


		SelectListBase _base;

		readonly List<Page> _pageList = new List<Page>();

		/// <summary>
		/// Exactly two frames, made in Create. Main shows the current page; Sub holds the previous
		/// one while it tweens out.
		/// </summary>
		PageDisplayFrame[] _pageDisplayFrameList;
		PageDisplayFrame _pageDisplayFrame_Main;
		PageDisplayFrame _pageDisplayFrame_Sub;

		/// <summary>
		/// Index of the current page in _pageList, kept in range by GetNormalizedPageNo on page
		/// turns.
		/// </summary>
		int _displayPageNo;

		/// <summary>
		/// Receives new items. _lastPageNo is its index, so the page count is _lastPageNo + 1, and
		/// _lastPageItemNum counts its items.
		/// </summary>
		Page _lastPage;

		int _lastPageNo;
		int _lastPageItemNum;

		PageItem _selectedPageItem;

		bool _isCreated;
		/// <summary>
		/// Set while a ChangeDisplayPage run is active. Later calls only update the label and
		/// loads, and the running one picks up the new _displayPageNo.
		/// </summary>
		bool _isChangingDisplayPage;
		/// <summary>
		/// Asks the active change to stop while it waits for its page; cleared when that run ends.
		/// </summary>
		bool _isInterruptChangeDisplayPage;

		/// <summary>
		/// Limit a drag to one page turn per direction until the next drag start or a turn the
		/// other way.
		/// </summary>
		bool _isChangedPrevPageOnDrag;
		bool _isChangedNextPageOnDrag;

		/// <summary>
		/// Mark that the current press has already turned a page, by holding or because the other
		/// button was held, so the release does not turn again.
		/// </summary>
		bool _isChangedPrevPageOnPressBtn;
		bool _isChangedNextPageOnPressBtn;
		bool _isPressingPrevPageBtn;
		bool _isPressingNextPageBtn;
		float _timePressingPrevPageBtn;
		float _timePressingNextPageBtn;

		/// <summary>
		/// True while the Reset coroutine runs.
		/// </summary>
		public bool IsDuringReset { get; private set; }

		/// <summary>
		/// Template objects are hidden so that only their clones from Create show.
		/// </summary>
		void Awake()
		{
			_partsBase.SetActive( false );
			_partsPageGrid.SetActive( false );
			_partsMainItem.SetActive( false );
		}

		/// <summary>
		/// Builds the base, both frames and the first empty page that AddItem fills, so it must run
		/// once before AddItem.
		/// </summary>
		public void Create()
		{
			_isCreated = true;

			this._base = NGUITools.AddChild( gameObject, _partsBase ).GetComponent<SelectListBase>();

			_base.gameObject.SetActive( true );
			_base.transform.position = _partsBase.transform.position;
			_base.name = "Base(Clone)";

			_base.SetPanelCallback( OnDragStart, OnDrag );
			_base.SetPrevPageBtnCallback( OnPressToPrevBtn );
			_base.SetNextPageBtnCallback( OnPressToNextBtn );


			//2つのページを交互に使用し、表示ページに取り付けていく

			_pageDisplayFrameList = new PageDisplayFrame[ 2 ];

			// Both frames start at the template's position and are told apart by tweens and panel
			// depth.
			Vector3 displayPos = _partsPageGrid.transform.localPosition;
			for( int frameNo = 0; frameNo < _pageDisplayFrameList.Length; frameNo++ )
			{
				GameObject pageGrid = _base.AddChildToPanel( _partsPageGrid );
				pageGrid.SetActive( true );
				pageGrid.name = "Frame" + frameNo + "(Clone)";
				pageGrid.transform.localPosition = displayPos;

				_pageDisplayFrameList[ frameNo ] = new PageDisplayFrame( pageGrid
																		, _partsMainItem
																		, _mainItemMaxNumPerPage
																		, OnClickPageItem
																		, OnDragStart
																		, OnDrag
																	);
			}

			_pageDisplayFrame_Main = _pageDisplayFrameList[ 0 ];
			_pageDisplayFrame_Sub = _pageDisplayFrameList[ 1 ];


			CreatePage();
		}
		
		/// <summary>
		/// Coroutine that empties the list back to one empty page. It stops a pending page change,
		/// detaches both frames and unloads every page. It then waits until each page reports
		/// UNLOADED before clearing the list.
		/// </summary>
		public IEnumerator Reset()
		{
			IsDuringReset = true;

			InterruptChangeDisplayPage();

			// Ends only when the active ChangeDisplayPage clears the flag, either on interrupt or
			// when it finishes.
			while( _isInterruptChangeDisplayPage )
			{
				yield return null;
			}

			for( int i = 0, num = _pageDisplayFrameList.Length; i < num; i++ )
			{
				_pageDisplayFrameList[ i ].DetachPage();
			}

            for ( int i = 0, len = _pageList.Count; i < len; i++)
            {
                _pageList[i].Unload();
            }

			for( int i = 0, num = _pageList.Count; i < num; i++ )
			{
				Page page = _pageList[ i ];

				// A page left in CANCELING becomes UNLOADED only after its queued load completes
				// and OnEndLoad unloads it.
				while( !page.IsUnloaded() )
				{
					yield return null;
				}
			}

			_pageList.Clear();

			_displayPageNo = 0;

			CreatePage();

			IsDuringReset = false;
		}

		public void AddItem( string key
							, bool isSelectable
							, IsNewItemDelegate isNewItemMethod
							, string loadTexPath
							, string fetchTexPath
							, bool isDisplaySprite
							, string displayName
							, Action onDisplay
						)
		{
			PageItem pageItem = new PageItem( key
											, isSelectable
											, isNewItemMethod
											, loadTexPath
											, fetchTexPath
											, isDisplaySprite
											, displayName
											, onDisplay
										);

			// Starts a new page when the last one is full; with 8 per page, the 9th item opens
			// page 1 and becomes its first entry.
			if( _lastPageItemNum >= _mainItemMaxNumPerPage )
			{
				CreatePage();
			}


			_lastPage.AddItem( pageItem );

			_lastPageItemNum += 1;
		}

		/// <summary>
		/// Appends an empty page and makes it the target of AddItem; _lastPageNo becomes its index.
		/// </summary>
		private Page CreatePage()
		{
			_lastPage = new Page();
			_lastPageNo = _pageList.Count;
			_lastPageItemNum = 0;
			_pageList.Add( _lastPage );

			return _lastPage;
		}

		/// <summary>
		/// Clears input and transition flags and shows the page buttons only when there are two or
		/// more pages. It then refreshes new marks and shows the current page without animation.
		/// </summary>
		public void Open()
		{
			{//変数チェック用の初期化
				_isChangingDisplayPage = false;
				_isInterruptChangeDisplayPage = false;
				_isChangedPrevPageOnDrag = false;
				_isChangedNextPageOnDrag = false;
				_isChangedPrevPageOnPressBtn = false;
				_isChangedNextPageOnPressBtn = false;
				_isPressingPrevPageBtn = false;
				_isPressingNextPageBtn = false;
				_timePressingPrevPageBtn = 0;
				_timePressingNextPageBtn = 0;
			}


			_base.SetActivePrevPageBtn( !IsOnlyOnePage() );
			_base.SetActiveNextPageBtn( !IsOnlyOnePage() );

			UpdateIsNewItem();

			UIManager.GetInstance().StartCoroutine( ChangeDisplayPage( false ) );
		}

		/// <summary>
		/// Stops only a transition still waiting for its page; loaded pages stay loaded.
		/// </summary>
		public void Close()
		{
			InterruptChangeDisplayPage();
		}

		/// <summary>
		/// Not normalized here; it takes effect on the next Open or page change.
		/// </summary>
		public void SetDisplayPage( int pageNo )
		{
			_displayPageNo = pageNo;
		}

		/// <summary>
		/// Requests the displayed page first, then its neighbours on both sides with wrap-around,
		/// and trims if too many pages are loaded or queued. With 12 pages, page 0 displayed and an
		/// advance of 5, pages 0, 1, 11, 2 and 10 are requested in that order.
		/// </summary>
		public void LoadDisplayPage()
		{
			_pageList[ _displayPageNo ].Load( true );

            for (int loadPageCount = 1, loadPageLen = _loadPageNumInAdvance / 2; loadPageCount <= loadPageLen; loadPageCount++)
			{
                _pageList[GetNormalizedPageNo(_displayPageNo + loadPageCount)].Load(false);
                _pageList[GetNormalizedPageNo(_displayPageNo - loadPageCount)].Load(false);
			}

			int loadingPageNum = 0;

            for (int pageCount = 0, pageLen = _pageList.Count; pageCount < pageLen; pageCount++)
			{
				Page page = _pageList[ pageCount ];

				if( page.IsLoaded() || page.IsLoading() )
				{
					loadingPageNum += 1;
				}
			}

			// With a maximum of 11 and 12 pages in play, every page more than 5 away from the
			// displayed page (with wrap) is unloaded.
			if( loadingPageNum > _loadPageMaxNum )
			{
                UnloadAllPageExceptBasePage(_displayPageNo, _loadPageMaxNum / 2);
			}
		}

		/// <summary>
		/// Keeps only the neighbourhood that LoadDisplayPage requests and unloads the rest.
		/// </summary>
		public void UnloadAllPageExceptDisplayPage()
		{
            UnloadAllPageExceptBasePage(_displayPageNo, _loadPageNumInAdvance / 2);
		}

        /// <summary>
        /// Marks the base page and aroundOffset pages on each side (wrapping) as kept, then unloads
        /// every other page. When that neighbourhood covers the whole list, nothing is unloaded.
        /// basePageNo must already be in range.
        /// </summary>
        private void UnloadAllPageExceptBasePage(int basePageNo, int aroundOffset)
        {
            bool[] options = new bool[_pageList.Count];

            options[basePageNo] = true;

            for (int offsetCount = 1; offsetCount <= aroundOffset; offsetCount++)
            {
                options[GetNormalizedPageNo(basePageNo - offsetCount)] = true;
                options[GetNormalizedPageNo(basePageNo + offsetCount)] = true;
            }

            for (int pageCount = 0, pageLen = _pageList.Count; pageCount < pageLen; pageCount++)
            {
                if (!options[pageCount])
                {
                    _pageList[pageCount].Unload();
                }
            }
        }

		private void ToPrevPage( bool isPlaySe = false )
		{
			// Decrements, then wraps; with 3 pages, page 0 becomes -1 and then 2.
			_displayPageNo = GetNormalizedPageNo( _displayPageNo -= 1 );
			
			UIManager.GetInstance().StartCoroutine( ChangeDisplayPage( true, false, isPlaySe ) );
		}

		private void ToNextPage( bool isPlaySe = false )
		{
			// With 3 pages, page 2 becomes 3 and wraps to 0.
			_displayPageNo = GetNormalizedPageNo( _displayPageNo += 1 );
			
			UIManager.GetInstance().StartCoroutine( ChangeDisplayPage( true, true, isPlaySe ) );
		}

		/// <summary>
		/// Coroutine for one page change. The label and loads update on every call, but only one
		/// run at a time does the swap and tweens. It waits until the page at the current
		/// _displayPageNo is loaded, so turns made in the meantime are shown by that same run.
		/// isToNext sets the slide direction.
		/// </summary>
		private IEnumerator ChangeDisplayPage( bool isAnimate, bool isToNext = false, bool isPlaySe = false )
		{
			_base.SetPageLabel( ( _displayPageNo + 1 ) + " / " + ( _lastPageNo + 1 ) );


			LoadDisplayPage();


			if( _isChangingDisplayPage ){yield break;}

			_isChangingDisplayPage = true;

			UIManager.GetInstance().createInSceneCenterLoading( false, true, true );


			// The frame that was showing becomes Sub and leaves; the other frame becomes Main for
			// the new page.
			SwapPageDisplayFrame();


			float dist = _base._pageDisappearMovingDist;
			float time = _base._pageDisappearTime;
			// Going forward, the old page slides by -dist and the new one comes from +dist, and
			// the reverse going back. Zero durations make the change instant.
			_pageDisplayFrame_Sub.Disappear( isToNext ? -dist : dist, isAnimate ? time : 0, isAnimate ? time : 0 );


			// Re-reads _displayPageNo every frame. The interrupt is checked only here, so once the
			// page is loaded the run completes.
			while( !_pageList[ _displayPageNo ].IsLoaded() )
			{
				if( _isInterruptChangeDisplayPage )
				{
					UIManager.GetInstance().closeInSceneCenterLoading( true );
					_isChangingDisplayPage = false;
					_isInterruptChangeDisplayPage = false;
					yield break;
				}

				yield return null;
			}


			// Attached only after loading, so each item's texture has already been fetched.
			_pageDisplayFrame_Main.AttachPage( _pageList[ _displayPageNo ] );

			// Refreshed after attaching, since the newly filled slots carry no selection state.
			UpdateSelectMark();

			dist = _base._pageAppearMovingDist;
			time = _base._pageAppearTime;
			_pageDisplayFrame_Main.Appear( isToNext ? dist : -dist, isAnimate ? time : 0, isAnimate ? time : 0 );
			
			if( isPlaySe )
			{
				//ページめくり
				GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_SLIDE_BTN );
			}

			UIManager.GetInstance().closeInSceneCenterLoading( true );

			_isChangingDisplayPage = false;
			_isInterruptChangeDisplayPage = false;
		}

		private void InterruptChangeDisplayPage()
		{
			if( _isChangingDisplayPage )
			{
				this._isInterruptChangeDisplayPage = true;
			}
		}

		private void SwapPageDisplayFrame()
		{
			PageDisplayFrame tempFrame = _pageDisplayFrame_Main;
			_pageDisplayFrame_Main = _pageDisplayFrame_Sub;
			_pageDisplayFrame_Sub = tempFrame;
		}

		/// <summary>
		/// Selection needs a filled slot, a selectable item and a frame that has finished
		/// appearing, so clicks on an outgoing or still-fading page do nothing.
		/// </summary>
		private void OnClickPageItem( PageItem pageItem, PageDisplayFrame frame )
		{
			if( pageItem != null && pageItem._isSelectable && frame.IsDisplay() )
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_TOGGLE_ON );
				
				ChangeSelectItem( pageItem );
			}
		}

		private void OnDragStart( GameObject g )
		{
			this._isChangedPrevPageOnDrag = false;
			this._isChangedNextPageOnDrag = false;
		}
		
		/// <summary>
		/// A drag step of at least _dragDistForChangePage to the right turns back, and one to the
		/// left turns forward. Drags are ignored with one page or while a page button is held.
		/// </summary>
		private void OnDrag( GameObject g, Vector2 delta )
		{
			if( IsOnlyOnePage() ){return;}
			if( _isPressingPrevPageBtn || _isPressingNextPageBtn ){return;}

			if( delta.x >= _base._dragDistForChangePage )
			{//前のページへ
				if( !_isChangedPrevPageOnDrag )
				{
					//ページめくり
					GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_SLIDE_BTN );

					ToPrevPage();

					_isChangedPrevPageOnDrag = true;
					_isChangedNextPageOnDrag = false;
				}
			}
			else if( delta.x <= -_base._dragDistForChangePage )
			{//次のページへ
				if( !_isChangedNextPageOnDrag )
				{
					//ページめくり
					GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_SLIDE_BTN );

					ToNextPage();

					_isChangedPrevPageOnDrag = false;
					_isChangedNextPageOnDrag = true;
				}
			}
		}
		
		/// <summary>
		/// Pressing plays the slide sound and resets the hold timer. Releasing turns one page back
		/// unless holding already turned pages or the other button is held; holding itself is
		/// handled in Update.
		/// </summary>
		private void OnPressToPrevBtn( GameObject g, bool state )
		{
			_isPressingPrevPageBtn = state;

			if( state )
			{
				//ページめくり
				GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_SLIDE_BTN );

				// If the next button is already held, this press is marked as used so its release
				// does not turn a page.
				_isChangedPrevPageOnPressBtn = _isPressingNextPageBtn;

				_timePressingPrevPageBtn = 0;
			}
			else
			{
				if( !_isChangedPrevPageOnPressBtn )
				{
					if( !_isPressingNextPageBtn )
					{
						ToPrevPage();
					}
				}
				
				_isChangedPrevPageOnPressBtn = false;
			}
		}
		
		/// <summary>
		/// Mirror of OnPressToPrevBtn for the forward direction.
		/// </summary>
		private void OnPressToNextBtn( GameObject g, bool state )
		{
			_isPressingNextPageBtn = state;

			if( state )
			{
				//ページめくり
				GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_SLIDE_BTN );

				_isChangedNextPageOnPressBtn = _isPressingPrevPageBtn;

				_timePressingNextPageBtn = 0;
			}
			else
			{
				if( !_isChangedNextPageOnPressBtn )
				{
					if( !_isPressingPrevPageBtn )
					{
						ToNextPage();
					}
				}
				
				_isChangedNextPageOnPressBtn = false;
			}
		}

		/// <summary>
		/// While exactly one page button is held, a turn repeats every _pressTimeForChangePage
		/// seconds; at 0.4, holding for 1 second turns twice. Holding both buttons or neither
		/// resets both timers.
		/// </summary>
		void Update()
		{
			if( _isPressingPrevPageBtn ^ _isPressingNextPageBtn )
			{
				if( _isPressingPrevPageBtn )
				{
					this._timePressingPrevPageBtn += Time.deltaTime;

					if( _timePressingPrevPageBtn >= _base._pressTimeForChangePage )
					{
						this._timePressingPrevPageBtn = 0;
						// Marks the press so that the release adds no extra turn.
						this._isChangedPrevPageOnPressBtn = true;

						ToPrevPage( true );
					}
				}
				else
				{
					this._timePressingNextPageBtn += Time.deltaTime;

					if( _timePressingNextPageBtn >= _base._pressTimeForChangePage )
					{
						this._timePressingNextPageBtn = 0;
						this._isChangedNextPageOnPressBtn = true;

						ToNextPage( true );
					}
				}
			}
			else
			{
				_timePressingPrevPageBtn = 0;
				_timePressingNextPageBtn = 0;
			}
		}

		public string GetSelectedItemKey()
		{
			return _selectedPageItem == null ? null : _selectedPageItem._key;
		}

		/// <summary>
		/// Selects the first item with the key and returns its page number. If none matches, the
		/// selection is cleared and the current page number is returned.
		/// </summary>
		public int SelectItemWithKey( string key )
		{
			int pageNo;
			PageItem pageItem = FindItemWithKey( key, out pageNo );

			if( pageItem != null )
			{
				ChangeSelectItem( pageItem );

				return pageNo;
			}
			else
			{
				ChangeSelectItem( null );

				return _displayPageNo;
			}
		}

		/// <summary>
		/// Linear scan in page order, then item order; when nothing matches, pageNo is 0 and null
		/// is returned.
		/// </summary>
		private PageItem FindItemWithKey( string key, out int pageNo )
		{
			for( int findPageNo = 0, findPageNoLen = _pageList.Count; findPageNo != findPageNoLen; findPageNo++ )
			{
				Page page = _pageList[ findPageNo ];

                for(int findItemNo = 0, findItemLen = page.PageItemList.Count; findItemNo != findItemLen; findItemNo++)
				{
                    PageItem item = page.PageItemList[ findItemNo ];

					if( item.IsMatchKey( key ) )
					{
						pageNo = findPageNo;
						return item;
					}
				}
			}

			pageNo = 0;
			return null;
		}

		private void ChangeSelectItem( PageItem item )
		{
			_selectedPageItem = item;
			UpdateSelectMark();
		}


		/// <summary>
		/// Updates both frames so the outgoing page's marks match the selection too.
		/// </summary>
		private void UpdateSelectMark()
		{
			for( int frameIndex = 0, frameNum = _pageDisplayFrameList.Length; frameIndex < frameNum; frameIndex++ )
			{
				PageDisplayFrame frame = _pageDisplayFrameList[ frameIndex ];

				frame.UpdateSelectMark( _selectedPageItem );
			}
		}


		private void UpdateIsNewItem()
		{
			for( int pageIndex = 0, pageNum = _pageList.Count; pageIndex < pageNum; pageIndex++ )
			{
				Page page = _pageList[ pageIndex ];

				page.UpdateIsNewItem();
			}
		}

		/// <summary>
		/// Wraps any index into 0.._lastPageNo by repeated adding or subtracting; with 3 pages, 4
		/// becomes 1 and -4 becomes 2.
		/// </summary>
		private int GetNormalizedPageNo( int pageNo )
		{
			int maxPageNum = ( _lastPageNo + 1 );

			while( pageNo >= maxPageNum )
			{
				pageNo -= maxPageNum;
			}
			while( pageNo < 0 )
			{
				pageNo += maxPageNum;
			}

			return pageNo;
		}

		/// <summary>
		/// True when the list holds a single page, including a list with no items.
		/// </summary>
		private bool IsOnlyOnePage()
		{
			return _lastPageNo <= 0;
		}
	}
}
