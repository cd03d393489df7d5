/*
 * Scrolls a list by sliding one item root object along a single axis, with spacing and direction
 * taken from three marker transforms (start, next, end) found under the root object.
 * SetRootMotionPath resolves these markers, then the optional scroll bar and check button list
 * children, then rebuilds the item root. During each update pass the base class moves
 * _currentScrollPosition, and Update_Common_End calls UpdateScrollAll to recompute lengths, the
 * visible index window and the root's position, and to keep the sub components in step. Callers
 * watch ItemUpdate and use GetItemInfoIndex, GetFixItemInfoIndex and GetItemPosition to place a
 * pool of item objects.
 */
using UnityEngine;
using UnityEngine.UI;


namespace MELVEFEN.Main.Utility
{
	/// <summary>
	/// Scroll positions are signed by _directionSign: +1 for TopToButtom and RightToLeft, where
	/// positions run from 0 up to a positive max, and -1 for BottomToTop and LeftToRight, where
	/// they run from 0 down to a negative min. The scroll bar always sees value times sign, which
	/// is non-negative.
	/// </summary>
	public class FlObjectScrollList : FlScrollBase 
	{
		public enum ItemAnchorTypes
		{
			Start,
			Next,
			End,
		}

		/// <summary>
		/// Marker paths and the item root name are kept so that SetRootMotionPath can resolve them
		/// again against a new root object.
		/// </summary>
		private string _itemRootObjectName = string.Empty;
		private string _itemStartObjectPath = string.Empty;
		private string _itemNextObjectPath = string.Empty;
		private string _itemEndObjectPath = string.Empty;

		private GameObject _itemRootObject; // item を配置する親オブジェクト
		/// <summary>
		/// Optional parent for the item root; when none is given, the item root stays at the top
		/// level of the scene.
		/// </summary>
		private GameObject _itemParentObject;
		private Transform _itemStartObject;
		private Transform _itemNextObject;
		private Transform _itemEndObject;

		/// <summary>
		/// Item pitch: the absolute distance from start to next along the scroll axis. The end
		/// offset is the start-to-end distance along the same axis.
		/// </summary>
		private float _itemPositionOffset;
		private float _itemEndPositionOffset;

		private FlUIDirectionTypes _directionType = FlUIDirectionTypes.BottomToTop;

		/// <summary>
		/// _currentIndex is the item nearest the start marker and in Endless mode can be negative
		/// or past the count. Min and max bound the window of item infos to show, and the fix index
		/// is the current index wrapped into 0..count-1.
		/// </summary>
		private int _currentIndex;
		private int _currentMinIndex;
		private int _currentMaxIndex;
		private int _currentFixIndex;
		/// <summary>
		/// These sentinel values make the first UpdateScrollAll see both a changed index and a
		/// moved start marker.
		/// </summary>
		private int _prevIndex = int.MinValue;

		private Vector3 _currentItemStartPosition = Vector3.one;
		private Vector3 _prevItemStartPosition = Vector3.one * float.MinValue;

		private float _itemDepth = -1.0f;
		/// <summary>
		/// Threshold on the squared distance the start marker must move before the direction is
		/// recomputed and items are refreshed.
		/// </summary>
		private float _updateAccuracy = 0.001f;

		private float _allItemLength;
		private int _itemCount;
		private int _visibleItemCount;

		private int _directionSign = 1;

		private bool _itemUpdateFlag;
		private bool _forceItemUpdateFlag;
		private bool _isItemStop;

		/// <summary>
		/// Child motion paths that SetRootMotionPath looks up for the optional scroll bar and check
		/// button list.
		/// </summary>
		private string _scrollBarMotionPath = "MOT_frm_scrollBar";
		private string _checkButtonListMotionPath = "MOT_frm_checkButtonList";
		private FlScrollBar _scrollBar;
		private FlCheckButtonList _checkButtonList;

		/// <summary>
		/// Set while an animated SetScrollPosition is running, so that UpdateScrollIndex does not
		/// replace the requested target with the nearest item's snap position. It is cleared at the
		/// next Update_Scroll_Init.
		/// </summary>
		private bool _isSettingValueFromOuter = false;

		#region Create / Release

		public FlObjectScrollList( FlRoot root, GameObject rootObject, Camera camera, 
					string itemRootObjectName = "ScrollListItemRoot",
					GameObject itemParentObject = null,
					string motionPath = "MOT_", 
					string hitAreaObjectPath = "OBJ_hit",
					string itemStartObjectPath = "OBJ_pos_start", 
					string itemNextObjectPath = "OBJ_pos_next", 
					string itemEndObjectPath = "OBJ_pos_end" )
			: base( root, rootObject, camera, motionPath, hitAreaObjectPath )
		{
			_title = "ObjectScrollList";
			_logColor = FlLog.ColorTypes.Orange;

			_itemStartObjectPath = itemStartObjectPath;
			_itemNextObjectPath = itemNextObjectPath;
			_itemEndObjectPath = itemEndObjectPath;
			_itemRootObjectName = itemRootObjectName;
			_itemParentObject = itemParentObject;

			Create();
		}

		/// <summary>
		/// Reset is skipped when the base setup failed, because UpdateScrollAll reads the marker
		/// transforms without a null check.
		/// </summary>
		protected override void Create()
		{
			base.Create();

			if ( !_exist ) return ;

			Reset();
		}

		public override void SetRootMotionPath( GameObject rootObject, string motionPath )
		{
			// Markers are resolved first because CheckDirection sets the scroll type and sign that
			// the later steps depend on; the item root is rebuilt last.
			base.SetRootMotionPath( rootObject, motionPath );

			SetOtherPath( _itemStartObjectPath, _itemNextObjectPath, _itemEndObjectPath );

			SetScrollBar( _scrollBarMotionPath );
			SetCheckButtonList( _checkButtonListMotionPath );

			SetItemRootObject( _itemRootObjectName, _itemParentObject );
		}

		public override void Reset()
		{
			base.Reset();

			if ( !_exist ) return ;
			
			// Forcing the flag makes the next ItemUpdate read true, so callers rebuild every item
			// after a reset.
			_forceItemUpdateFlag = true;

			UpdateScrollAll();
		}

		/// <summary>
		/// The sub components are released here along with the base, and destroying the item root
		/// also destroys every item object parented under it.
		/// </summary>
		public override void Release()
		{
			if ( !_exist ) return ;

			base.Release();

			if ( _scrollBar != null )
			{
				_scrollBar.Release();
				_scrollBar = null;
			}

			if ( _checkButtonList != null )
			{
				_checkButtonList.Release();
				_checkButtonList = null;
			}

			if ( _itemRootObject != null ) GameObject.Destroy( _itemRootObject );

			_exist = false;
		}

		#endregion

		#region Path

		/// <summary>
		/// When any of the three markers is missing, the list is marked as not existing and the
		/// direction is left unchanged.
		/// </summary>
		public void SetOtherPath( string itemStartObjectPath, string itemNextObjectPath, string itemEndObjectPath )
		{
			if ( !_exist ) return ;

			_itemStartObject = FlUtility.Find<Transform>( _rootObject, itemStartObjectPath, false );
			_itemNextObject = FlUtility.Find<Transform>( _rootObject, itemNextObjectPath, false );
			_itemEndObject = FlUtility.Find<Transform>( _rootObject, itemEndObjectPath, false );

			if ( _itemStartObject == null )
			{
				_exist = false;
				SetErrorLog("Cannot find start object");
				return;
			}

			if( _itemNextObject == null )
			{
				_exist = false;
				SetErrorLog("Cannot find next object");
				return;
			}

			if( _itemEndObject == null )
			{
				_exist = false;
				SetErrorLog("Cannot find end object");
				return;
			}

			CheckDirection();
			
			SetLog("Direction is " + _directionType );
		}

		#endregion

		#region ItemRoot

		public int ItemCount { get { return _itemCount; } }
		public string ItemRootObjectName { get { return _itemRootObjectName; } }
		public GameObject ItemRootObject { get { return _itemRootObject; } }

		/// <summary>
		/// The name is stored even when the list does not exist, so a later setup uses it. Any
		/// previous root is destroyed, and a fresh one is created.
		/// </summary>
		public void SetItemRootObject( string newName, GameObject parentObject )
		{
			_itemRootObjectName = newName;
			
			if ( !_exist ) return ;

			if ( _itemRootObject != null ) GameObject.Destroy( _itemRootObject );

			_itemRootObject = new GameObject( _itemRootObjectName );
			_itemRootObject.name = newName;

			// A null parent leaves the new root unparented and keeps the previously stored
			// _itemParentObject.
			if ( parentObject == null ) return ;

			_itemParentObject = parentObject;

			if ( _itemParentObject != null ) _itemRootObject.transform.parent = _itemParentObject.transform;
		}

		#endregion

		#region Sub Component

		public bool ItemUpdate { get { return _itemUpdateFlag; } }
		public bool IsItemStop { get { return _isItemStop; } }

		public int CurrentIndex { get { return _currentIndex; } }

		public FlScrollBar ScrollBar { get { return _scrollBar; } }
		public FlCheckButtonList CheckButtonList { get { return _checkButtonList; } }

		/// <summary>
		/// When no motion is found at the path, an existing bar is released. The bar is built and
		/// its handlers subscribed only once, and every call binds it to the motion again.
		/// </summary>
		public void SetScrollBar( string motionPath )
		{
			if( !_exist ) return;

			FlMotion motionClass = FlUtility.FindUI<FlMotion>( _root, _rootObject, motionPath, false );

			if ( motionClass == null )
			{
				if ( _scrollBar != null ) 
				{
					_scrollBar.Release();
					_scrollBar = null;
				}

				return ;
			}
			
			if ( _scrollBar == null )
			{
				_scrollBar = new FlScrollBar( _root, motionClass.GameObject, _camera, motionPath );

				if ( !_scrollBar.Exist )
				{
					_scrollBar.Release();
					_scrollBar = null;
					return ;
				}
				
				_scrollBar.ActionDownIn += OnDownInScrollBar;
				_scrollBar.ActionDownLoop += OnDownLoopScrollBar;
			} 
			
			_scrollBar.SetRootMotionPath( motionClass.GameObject, motionPath );
		}
		
		private void OnDownInScrollBar()
		{
			// The bar's non-negative value is multiplied by the sign to get a signed scroll
			// position; an update pass then runs right away with update set to false.
			SetScrollPosition( _scrollBar.Value * _directionSign );
			Update( false );
		}
		
		private void OnDownLoopScrollBar()
		{
			SetScrollPosition( _scrollBar.Value * _directionSign );
		}

		/// <summary>
		/// Unlike the scroll bar, this list is built on _rootObject itself rather than on the found
		/// motion's object.
		/// </summary>
		public void SetCheckButtonList( string motionPath )
		{
			if( !_exist ) return;

			FlMotion motionClass = FlUtility.FindUI<FlMotion>( _root, _rootObject, motionPath, false );

			if ( motionClass == null )
			{
				if ( _checkButtonList != null ) 
				{
					_checkButtonList.Release();
					_checkButtonList = null;
				}

				return ;
			}
			
			if ( _checkButtonList == null )
			{
				_checkButtonList = new FlCheckButtonList( _root, _rootObject, _camera, motionPath );
				
				if ( !_checkButtonList.Exist )
				{
					_checkButtonList.Release();
					_checkButtonList = null;
					return ;
				}
			} 
			
			_checkButtonList.SetRootMotionPath( _rootObject, motionPath );
			// The handler is removed before it is added, so calling this method repeatedly leaves
			// exactly one subscription.
			_checkButtonList.ActionOnCheck -= OnCheckedCheckButtonList;
			_checkButtonList.ActionOnCheck += OnCheckedCheckButtonList;
		}
		
		private void OnCheckedCheckButtonList()
		{
			// A check from the list animates the scroll to that logical item through
			// SetScrollIndex.
			SetScrollIndex( _checkButtonList.CurrentIndex, true );
		}

		#endregion

		#region Position

		/// <summary>
		/// The dot product of the world right vector with the normalized start-to-next direction
		/// chooses the axis: |rate| &lt; 0.5 means more than 60° off horizontal, which is vertical.
		/// Example: next directly below start gives rate 0, so vertical with TopToButtom and sign
		/// +1; next to the right gives rate 1, so horizontal with LeftToRight and sign -1.
		/// </summary>
		private void CheckDirection()
		{
			if ( !_exist ) return ;
			
			if ( _itemStartObject == null )
			{
				_exist = false;
				return;
			}

			if ( _itemNextObject == null )
			{
				_exist = false;
				return;
			}

			Vector3 directionVector = ( _itemNextObject.transform.position - _itemStartObject.transform.position );
			float rate = Vector3.Dot( Vector3.right, directionVector.normalized );

			_directionSign = 1;

			if ( rate < 0.5f && rate > -0.5f )
			{
				_scrollType = ScrollTypes.Vertical;

				if ( _itemStartObject.position.y > _itemNextObject.position.y )
				{
					_directionType = FlUIDirectionTypes.TopToButtom;
				}
				else
				{
					_directionType = FlUIDirectionTypes.BottomToTop;
					_directionSign = -1; 
				}
			}
			else
			{
				_scrollType = ScrollTypes.Horizontal;
				
				if ( _itemStartObject.position.x > _itemNextObject.position.x )
				{
					_directionType = FlUIDirectionTypes.RightToLeft;
				}
				else
				{
					_directionType = FlUIDirectionTypes.LeftToRight;
					_directionSign = -1; 
				}
			}	
			
			_exist = true;
		}

		/// <summary>
		/// Order matters here: lengths feed the index math, and the index and scroll position feed
		/// the root position. The item update flag is raised when an update is forced, when the
		/// index changes, or when the start marker has moved past the accuracy threshold.
		/// </summary>
		private void UpdateScrollAll()
		{
			UpdateScrollLength();
			UpdateScrollIndex();
			UpdateItemPosition();

			if ( _forceItemUpdateFlag )
			{
				_itemUpdateFlag = true;
				_forceItemUpdateFlag = false;
			}

			if ( !_itemUpdateFlag && _currentIndex != _prevIndex ) _itemUpdateFlag = true;

			if ( !_itemUpdateFlag )
			{
				if ( ( _currentItemStartPosition - _prevItemStartPosition ).sqrMagnitude > _updateAccuracy )
				{
					// A moved start marker may have changed the layout's orientation, so the axis
					// and sign are derived again.
					CheckDirection();
					_itemUpdateFlag = true;
				}
			}

			if( _itemUpdateFlag && _checkButtonList != null )
			{
				_checkButtonList.SetCount( _itemCount );
				_checkButtonList.SetIndex( _currentFixIndex );
			}
			
			if ( _scrollBar != null )
			{
				// With no items the bar shows a full range of 1 over 1 at value 0.
				if( _itemCount == 0 )
				{
					_scrollBar.SetRange( 1.0f, 1.0f );
					_scrollBar.SetValue( 0.0f );
				}
				else
				{
					_scrollBar.SetRange( _scrollRange, _allItemLength );
					_scrollBar.SetValue( _currentScrollPosition * _directionSign );
				}
			}

			_prevIndex = _currentIndex;
			_prevItemStartPosition = _currentItemStartPosition;
		}

		/// <summary>
		/// Example: pitch 100, end offset 300 and 10 items give _scrollRange 400 and _allItemLength
		/// 1000, with max 1000-100-300 = 600 for sign +1 or min -600 for sign -1. With few items
		/// the limit clamps to 0.
		/// </summary>
		private void UpdateScrollLength()
		{
			_currentItemStartPosition = _itemStartObject.position;

			if ( _scrollType == ScrollTypes.Vertical )
			{
				_itemPositionOffset = FlUtility.GetAbs( _itemStartObject.position.y - _itemNextObject.position.y );
				_itemEndPositionOffset = FlUtility.GetAbs( _itemStartObject.position.y - _itemEndObject.position.y );
			}
			else if( _scrollType == ScrollTypes.Horizontal )
			{
				_itemPositionOffset = FlUtility.GetAbs( _itemStartObject.position.x - _itemNextObject.position.x );
				_itemEndPositionOffset = FlUtility.GetAbs( _itemStartObject.position.x - _itemEndObject.position.x );
			}

			_scrollRange = _itemEndPositionOffset + _itemPositionOffset;
			_allItemLength = _itemPositionOffset * _itemCount;

			_minScrollPosition = 0.0f;
			_maxScrollPosition = 0.0f;

			if ( _directionSign > 0 ) 
			{
				_maxScrollPosition = Mathf.Max( 0.0f, _allItemLength - _itemPositionOffset - _itemEndPositionOffset );
			}
			else 
			{
				_minScrollPosition = Mathf.Min( 0.0f, -_allItemLength + _itemPositionOffset + _itemEndPositionOffset );
			}

			// With no items the position returns to 0 before the Endless wrap, because a float
			// modulo by zero yields NaN.
			if ( _allItemLength == 0 )
			{
				_currentScrollPosition = 0.0f;
				return ;
			}
			
			if ( _scrollModeType == ScrollModeTypes.Endless )
			{
				// C# % keeps the dividend's sign, so the position is then shifted into [0, length)
				// for sign +1 or (-length, 0] for sign -1. Example: 1250 becomes 250, and -250
				// becomes 750.
				_currentScrollPosition = _currentScrollPosition % _allItemLength;

				if ( _directionSign > 0 )
				{
					if ( _currentScrollPosition < 0 ) _currentScrollPosition += _allItemLength;
				}
				else
				{
					if ( _currentScrollPosition > 0 ) _currentScrollPosition -= _allItemLength;
				}
			}
		}

		/// <summary>
		/// Example: with range 400 and pitch 100, four items are visible. Position 260 gives
		/// floor((260+50)/100) = 3, so adding half a pitch rounds to the nearest item.
		/// </summary>
		private void UpdateScrollIndex()
		{
			_currentIndex = 0;
			_currentMinIndex = 0;
			_currentMaxIndex = 0;

			_visibleItemCount = Mathf.CeilToInt( _scrollRange / _itemPositionOffset );

			_currentIndex = Mathf.FloorToInt( ( _currentScrollPosition * _directionSign + _itemPositionOffset * 0.5f ) / _itemPositionOffset );

			if ( !_isSettingValueFromOuter ) _targetScrollPosition = _currentIndex * _itemPositionOffset * _directionSign;

			if ( _scrollModeType == ScrollModeTypes.Clamp )
			{
				// In Clamp mode, index 3 with 4 visible items and 10 items gives a window of 2..7:
				// one item before the index and visible+1 after it, all limited to valid indices.
				FlCommon.LimitValue( ref _currentIndex, 0, _itemCount - 1 );
				_currentMinIndex = FlCommon.LimitValue( _currentIndex - 1, 0, _itemCount - 1 );
				_currentMaxIndex = FlCommon.LimitValue( _currentMinIndex + _visibleItemCount + 1, 0, _itemCount - 1 );
				_currentFixIndex = _currentIndex;
			}
			else if( _scrollModeType == ScrollModeTypes.Endless )
			{
				// In Endless mode the window is not limited. A wrapped fix index turns -3 with 10
				// items into 7 and 13 into 3.
				_currentMinIndex = _currentIndex - Mathf.CeilToInt( _visibleItemCount * 0.5f );
				_currentMaxIndex = _currentIndex + _visibleItemCount + 1;

				_currentFixIndex = 0;

				if ( _itemCount > 0 ) _currentFixIndex = Mathf.Abs( _currentIndex % _itemCount );

				if ( _currentIndex < 0 && _currentFixIndex != 0 ) _currentFixIndex = _itemCount - _currentFixIndex;
			}
		}

		/// <summary>
		/// Only the scroll axis of the root's local position changes, and it is set directly to the
		/// signed scroll position.
		/// </summary>
		private void UpdateItemPosition()
		{
			if ( _itemRootObject == null ) return ;

			if ( _directionType == FlUIDirectionTypes.TopToButtom || _directionType == FlUIDirectionTypes.BottomToTop )
			{
				_itemRootObject.transform.localPosition = new Vector3( _itemRootObject.transform.localPosition.x, _currentScrollPosition, _itemRootObject.transform.localPosition.z );
			}
			else
			{
				_itemRootObject.transform.localPosition = new Vector3( _currentScrollPosition, _itemRootObject.transform.localPosition.y, _itemRootObject.transform.localPosition.z );
			}
		}

		/// <summary>
		/// The start marker's world position is stepped by pitch × index along the layout direction
		/// and shifted by the scroll position, then z is offset by _itemDepth. Example:
		/// TopToButtom, pitch 100, index 2, scroll 150 gives y = start.y - 200 + 150.
		/// </summary>
		public Vector3 GetItemPosition( int targetItemInfoIndex )
		{
			if ( !_exist ) return Vector3.zero;
			
			Vector3 targetPosition = _itemStartObject.transform.position;
			
			if ( _directionType == FlUIDirectionTypes.TopToButtom )
			{
				targetPosition.y -= _itemPositionOffset * ( targetItemInfoIndex );
				targetPosition.y += _currentScrollPosition;
			}
			else if ( _directionType == FlUIDirectionTypes.BottomToTop )
			{
				targetPosition.y += _itemPositionOffset * ( targetItemInfoIndex );
				targetPosition.y += _currentScrollPosition;
			}
			else if ( _directionType == FlUIDirectionTypes.LeftToRight )
			{
				targetPosition.x += _itemPositionOffset * ( targetItemInfoIndex );
				targetPosition.x += _currentScrollPosition;
			}
			else if ( _directionType == FlUIDirectionTypes.RightToLeft )
			{
				targetPosition.x -= _itemPositionOffset * ( targetItemInfoIndex );
				targetPosition.x += _currentScrollPosition;
			}
			
			targetPosition.z += _itemDepth;
			
			return targetPosition;
		}

		/// <summary>
		/// Maps a pooled object slot to the item info it should show at the moment, or returns
		/// int.MinValue when none does. In Clamp mode the pool holds visible+2 objects and each
		/// item uses slot index % (visible+2). With 4 visible items and a window of 2..7, slot 0
		/// gets item 6.
		/// </summary>
		public int GetItemInfoIndex( int itemObjectIndex )
		{
			if ( !_exist ) return int.MinValue;
			
			if ( _scrollModeType == ScrollModeTypes.Clamp )
			{
				for ( int itemInfoIndex = _currentMinIndex; ( itemInfoIndex < _currentMaxIndex + 1 ); itemInfoIndex += 1 )
				{
					int loopIndex = ( itemInfoIndex ) % ( _visibleItemCount + 2 );
					
					if( loopIndex == itemObjectIndex ) 
					{
						return itemInfoIndex;
					}
				}
				
				return int.MinValue;
			}

			if ( _itemCount <= 0 ) return int.MinValue;

			// In Endless mode slot k maps to _currentMinIndex + k while that value lies inside the
			// window.
			for ( int itemInfoIndex = _currentMinIndex; (itemInfoIndex < _currentMaxIndex + 1 ); itemInfoIndex += 1 )
			{
				int calcIndex = itemInfoIndex - _currentMinIndex;
				
				if( itemObjectIndex != calcIndex ) continue;
				
				int calcItemInfoIndex	= -1;
				int calcItemObjectIndex	= -2;
				
				calcItemInfoIndex	= calcIndex % _itemCount;
				calcItemObjectIndex = itemObjectIndex % _itemCount;
				
				if( calcItemInfoIndex ==  calcItemObjectIndex ) 
				{
					return itemInfoIndex;
				}
			}
			
			return int.MinValue;
		}

		/// <summary>
		/// Wraps an Endless index into 0..count-1, adding the count when the remainder is negative;
		/// with 10 items, -3 becomes 7. Clamp indices pass through unchanged.
		/// </summary>
		public int GetFixItemInfoIndex( int itemInfoIndex )
		{
			if ( !_exist ) return int.MinValue;

			if ( _scrollModeType == ScrollModeTypes.Clamp ) return itemInfoIndex;

			int fixItemObjectIndex = int.MinValue;

			if ( _itemCount <= 0 )		return fixItemObjectIndex;
			if ( itemInfoIndex == int.MinValue ) return fixItemObjectIndex;

			fixItemObjectIndex = itemInfoIndex % _itemCount;

			if ( fixItemObjectIndex < 0) fixItemObjectIndex = _itemCount + fixItemObjectIndex;

			return fixItemObjectIndex;
		}

		#endregion

		#region Option

		/// <summary>
		/// In Endless mode the index is moved by one count so the scroll takes the shorter way.
		/// Example: 10 items, current index 1, target 9 gives difference 8 &gt; 5, so the target
		/// becomes -1 and the list scrolls back one step instead of forward eight.
		/// </summary>
		public void SetScrollIndex( int itemInfoIndex, bool animation = false ) // 論理的なインデックスを指定
		{
			itemInfoIndex = Mathf.Max( itemInfoIndex, 0 );
			itemInfoIndex = Mathf.Min( itemInfoIndex, _itemCount - 1 );

			int targetIndex = itemInfoIndex;
			
			if( _scrollModeType == ScrollModeTypes.Endless )
			{
				int difference = targetIndex - _currentIndex;  
			
				if( difference > _itemCount * 0.5f )
				{
					targetIndex -= _itemCount;
				}
				else if( difference < ( -_itemCount * 0.5f ) )
				{
					targetIndex += _itemCount;
				}
			}

			_targetScrollPosition = targetIndex * _itemPositionOffset * _directionSign;

			SetScrollPosition( _targetScrollPosition, animation );
		}

		public void SetScrollPosition( float scrollPositon, bool animation = false ) // スクロールバー上は正の値になるが、絶対値が座標
		{
			// When animated, only the target changes and the base spring moves toward it.
			// Otherwise the position jumps immediately.
			if ( animation )
			{
				_targetScrollPosition = scrollPositon;
				_useTargetScrollPosition = true;
				_isSettingValueFromOuter = true;
			}
			else
			{
				_currentScrollPosition = scrollPositon;
			}
			
			if ( _scrollModeType == ScrollModeTypes.Clamp )
			{
				_currentScrollPosition = Mathf.Max( _minScrollPosition, _currentScrollPosition );
				_currentScrollPosition = Mathf.Min( _maxScrollPosition, _currentScrollPosition );
				
				_targetScrollPosition = Mathf.Max( _minScrollPosition, _targetScrollPosition );
				_targetScrollPosition = Mathf.Min( _maxScrollPosition, _targetScrollPosition );
			}

			// The force flag is set after UpdateScrollAll, so the following update pass also
			// reports an item update.
			UpdateScrollAll();
			
			if ( animation ) Update_Spring_Init();
			
			_forceItemUpdateFlag = true;
		}

		/// <summary>
		/// Lengths and the index window are recomputed only at the next UpdateScrollAll.
		/// </summary>
		public void SetItemCount( int itemCount )
		{
			_itemCount = itemCount;
			_forceItemUpdateFlag = true;
		}

		public void SetItemUpdate()
		{
			_forceItemUpdateFlag = true;
		}

		public void SetScrollModeType( FlScrollBase.ScrollModeTypes scrollModeType )
		{
			_scrollModeType = scrollModeType;
			
			_forceItemUpdateFlag = true;
		}

		/// <summary>
		/// When enabled, Update_Spring_Init always aims at _targetScrollPosition, which
		/// UpdateScrollIndex keeps at the nearest item's snap point.
		/// </summary>
		public void SetItemStop( bool enable )
		{
			_isItemStop = enable;
			_forceItemUpdateFlag = true;
		}

		#endregion

		#region Update

		public override void Update( bool update = true )
		{
			if( !_exist ) return ;

			// The sub components are driven from here only when the input manager has manual UI
			// updates enabled.
			if ( FlMonoSingleton<FlInputManager>.Instance.EnableUIManualUpdate )
			{
				if ( _scrollBar != null ) _scrollBar.Update( update );
				if ( _checkButtonList != null ) _checkButtonList.Update( update );
			}

			base.Update( update );
		}

		protected override void Update_Common_Start()
		{
			base.Update_Common_Start();

			// Clearing the flag at the start of each pass makes ItemUpdate report only the changes
			// found by this pass's UpdateScrollAll.
			_itemUpdateFlag = false;
		}

		protected override void Update_Scroll_Init()
		{
			base.Update_Scroll_Init();

			// A new scroll gesture ends an outside request, so the snap target follows the nearest
			// item again.
			_isSettingValueFromOuter = false;
		}

		protected override void Update_Spring_Init()
		{
			if ( _isItemStop ) _useTargetScrollPosition = true;

			base.Update_Spring_Init();
		}
		
		protected override void Update_Common_End()
		{
			base.Update_Common_End();

			// Runs after the base has moved the scroll position for this pass, so the layout and
			// sub components see the final value.
			UpdateScrollAll();
		}
		
		#endregion
	}
}
