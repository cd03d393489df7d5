/*
 * Wraps an FlTextScroll built from the base object's root, game object and camera, plus fixed
 * child-name strings. Create builds it once while _exist is true and, unlike the other wrappers,
 * does not call DebugValue. Release frees it and clears _exist.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using MELVEFEN.Main.Utility;
using MELVEFEN.MIKOMI;

namespace MELVEFEN.Main.Utility
{
	public class FlTextScrollComponent : FlComponentBase
	{
		private FlTextScroll _textScroll;

		public FlTextScrollComponent()
		{
		}

		public FlTextScroll TextScroll { get { return _textScroll; } }

		protected override void Create()
		{
			base.Create();

			if(!_exist) return;
			if(_textScroll != null) return;

			_textScroll = new FlTextScroll(_objectBase.Root, _objectBase.GameObject, _camera, "MOT_", "OBJ_hit", "TXT_", "OBJ_pos_start", "OBJ_pos_end");
		}

		protected override void Release()
		{
			base.Release();

			if(_textScroll != null)
			{
				_textScroll.Release();
				_textScroll = null;
			}

			_exist = false;
		}

		protected override void DebugValue()
		{
		}
	}
}
