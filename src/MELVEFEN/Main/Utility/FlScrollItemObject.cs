/*
 * Manages one pooled display object of a scrolling list. Create instantiates the prefab, notes
 * whether it contains an FlRoot, and parents it under the list's item root; it must run before
 * anything else. SetItemInfoIndex assigns a slot index, used for placement, and a data index, used
 * to look up info, then Initialize hides the object when the data index is out of range, or shows
 * it, moves it to the slot's position and calls UpdateValue, which does nothing here beyond its
 * null check.
 */
using UnityEngine;

namespace MELVEFEN.Main.Utility
{
	/// <summary>
	/// スクロールに表示される生成物
	/// </summary>
	public class FlScrollItemObject
	{
		/// <summary>
		/// プレハブオブジェクト
		/// </summary>
		private GameObject		_prefabObject;

		/// <summary>
		/// ルートのオブジェクト
		/// </summary>
		private GameObject		_rootObject;

		/// <summary>
		/// オブジェクトのルート
		/// </summary>
		private FlRoot			_root;

		/// <summary>
		/// ルートが存在するかどうか
		/// </summary>
		private bool			_existRoot;

		/// <summary>
		/// 親データ
		/// </summary>
		private FlObjectScrollListComponent		_parent;

		/// <summary>
		/// 仮想アイテムデータ
		/// </summary>
		private FlScrollItemInfo	_itemInfo;

		/// <summary>
		/// アイテムインフォのインデックス
		/// </summary>
		private int					_itemInfoIndex;

		/// <summary>
		/// 置き換えアイテムインフォのインデックス
		/// </summary>
		private int					_fixItemInfoIndex;


		/// <summary>
		/// 生成
		/// </summary>
		public FlScrollItemObject()
		{
		}

		
		/// <summary>
		/// 生成
		/// </summary>
		public virtual void Create(
			GameObject prefabObject,
			FlObjectScrollListComponent parant
		)
		{
			_prefabObject			= prefabObject;
			_parent					= parant;


			// オブジェクトの生成
			_rootObject				= GameObject.Instantiate(_prefabObject) as GameObject;

			// ルートコンポーネントの取得
			_root					= _rootObject.GetComponentInChildren<FlRoot>();

			// ルートの存在
			_existRoot				= false;
			// With an FlRoot, visibility later goes through SetVisible; without one the whole
			// GameObject is activated or deactivated.
			if(_root != null)
			{
				// ルートの登録
				_existRoot			= true;
			}

			// オブジェクトの親を設定
			FlUtility.AttachObject(
				_rootObject,
				_parent.ScrollList.ItemRootObject
			);
		}


		/// <summary>
		/// 初期化
		/// </summary>
		public virtual void Initialize()
		{
			// 存在チェック
			if(_fixItemInfoIndex	>= _parent.ItemInfoList.Count || _fixItemInfoIndex < 0)
			{
				// 存在しない場合は空のデータ(迷惑をかけないデータ)として扱う
				_itemInfo			= null;


				// ルートの存在確認
				if(_existRoot != true)
				{
					// オブジェクト自身にアクセスして表示ステートを切り替える
					_rootObject.SetActive(false);
				}
				else
				{
					// 表示ステートを切り替える
					_root.SetVisible(false);
				}

				// An out-of-range data index, such as 10 with 10 entries or -1, leaves the object
				// hidden and unmoved; the null _itemInfo makes UpdateValue do nothing.
				return;
			}


			// ルートの存在確認
			if(_existRoot != true)
			{
				// オブジェクト自身にアクセスして表示ステートを切り替える
				_rootObject.SetActive(true);
			}
			else
			{
				// 表示ステートを切り替える
				_root.SetVisible(true);
			}


			// アイテムインフォの登録
			_itemInfo				= _parent.ItemInfoList[_fixItemInfoIndex] as FlScrollItemInfo;

			// 位置の固定
			FixPosition();

			// 中身の情報の更新
			UpdateValue();
		}


		/// <summary>
		/// 位置の固定
		/// </summary>
		public virtual void FixPosition()
		{
			// 位置設定
			Vector3 itemPosition	= _parent.ScrollList.GetItemPosition(_itemInfoIndex);
			// Placement uses the slot index, not the data index, so one slot can show any data
			// entry.
			FlUtility.MoveToPosition2D
			(
				_rootObject,
				itemPosition,
				Vector2.zero,
				itemPosition.z
			);
		}
		

		/// <summary>
		/// 中身の情報の更新
		/// </summary>
		public virtual void UpdateValue()
		{
			// 情報が入っていない場合は処理しない
			if(_itemInfo == null) return;
		}


		/// <summary>
		/// アイテムインフォの描画開始のインデックスを切り替える
		/// 通常はこのメソッドを切り替え時に呼び出すことで
		/// 実際に表示しているオブジェクトプールを置き換えることが出来る
		/// </summary>
		public virtual void SetItemInfoIndex(int itemInfoIndex, int fixItemInfoIndex)
		{
			// The slot index decides placement and the data index decides which info entry is
			// shown.
			_itemInfoIndex = itemInfoIndex;
			_fixItemInfoIndex = fixItemInfoIndex;

			// Initializing at once means each call re-shows or hides and repositions the object.
			Initialize();
		}


		/// <summary>
		/// フリックの処理を可能にするかどうか
		/// </summary>
		public virtual void SetEnable(bool enable)
		{
		}
	}
}
