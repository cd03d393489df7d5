/*
 * Wraps an FlScrollBar built from the base object's root, game object and camera, plus fixed
 * child-name strings. Create builds it once and only while _exist is true. Release frees it, drops
 * the reference and clears _exist.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using MELVEFEN.Main.Utility;
using MELVEFEN.MIKOMI;

namespace MELVEFEN.Main.Utility
{
	public class FlScrollBarComponent : FlComponentBase
	{
		private FlScrollBar _scrollBar;

		public FlScrollBarComponent()
		{
		}

		public FlScrollBar ScrollBar { get { return _scrollBar; } }

		protected override void Create()
		{
			base.Create();

			if(!_exist) return;
			if(_scrollBar != null) return;

			_scrollBar = new FlScrollBar(_objectBase.Root, _objectBase.GameObject, _camera, "MOT_", "OBJ_hit", "MOT_frm_scrollMove", "MOT_btn_scrollMove");

			DebugValue();
		}

		protected override void Release()
		{
			base.Release();

			if(_scrollBar != null)
			{
				_scrollBar.Release();
				_scrollBar = null;
			}

			_exist = false;
		}

		protected override void DebugValue()
		{
		}
	}
}
