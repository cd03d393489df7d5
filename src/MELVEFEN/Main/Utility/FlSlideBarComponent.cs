/*
 * Wraps an FlSlideBar built from the base object's root, game object and camera, plus fixed
 * child-name strings. Create builds it only once, and only while _exist holds. Release frees it
 * and clears _exist so the component reads as gone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using MELVEFEN.Main.Utility;
using MELVEFEN.MIKOMI;

namespace MELVEFEN.Main.Utility
{
	public class FlSlideBarComponent : FlComponentBase
	{
		private FlSlideBar _slideBar;

		public FlSlideBarComponent()
		{
		}

		public FlSlideBar SlideBar { get { return _slideBar; } }

		protected override void Create()
		{
			base.Create();

			if(!_exist) return;
			if(_slideBar != null) return;

			_slideBar = new FlSlideBar(_objectBase.Root, _objectBase.GameObject, _camera, "MOT_", "OBJ_hit", "MOT_btn_slideMove");

			DebugValue();
		}

		protected override void Release()
		{
			base.Release();

			if(_slideBar != null)
			{
				_slideBar.Release();
				_slideBar = null;
			}

			_exist = false;
		}

		protected override void DebugValue()
		{
		}
	}
}
