// Scene component that builds one FlObjectScrollList on its Fl object and holds the item data the list's items show.
using System.Collections.Generic;
using UnityEngine;

namespace MELVEFEN.Main.Utility
{
	public class FlObjectScrollListComponent : FlComponentBase
	{
		private FlObjectScrollList _scrollList;
		private readonly List<FlScrollItemInfo> _itemInfoList = new List<FlScrollItemInfo>();

		public FlObjectScrollList ScrollList { get { return _scrollList; } }

		public List<FlScrollItemInfo> ItemInfoList { get { return _itemInfoList; } }

		protected override void Create()
		{
			base.Create();
			if (!_exist || _scrollList != null)
			{
				return;
			}
			_scrollList = new FlObjectScrollList(_objectBase.Root, _objectBase.GameObject, _camera);
			DebugValue();
		}

		protected override void Release()
		{
			base.Release();
			if (_scrollList != null)
			{
				_scrollList.Release();
				_scrollList = null;
			}
			_exist = false;
		}
	}
}
