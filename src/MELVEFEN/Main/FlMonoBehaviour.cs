/*
 * Base component that stores a visibility flag, which SetVisible writes and Visible reads.
 * Subclasses can override SetVisible to add display work.
 */
using System;
using UnityEngine;

namespace MELVEFEN.Main
{
	public class FlMonoBehaviour : MonoBehaviour
	{
        protected bool _visible = false;
        public bool Visible { get { return _visible; } }


        // 表示状態、可視状態なら表示、不可視なら部分であっても非表示
        // Hierarchy上で表示されているかどうか
        [NonSerializedAttribute]
        public bool _visibleInHierarchy = false;
        public bool VisibleInHierarchy { get { return _visibleInHierarchy; } }

        // 可視状態の設定
        public virtual void SetVisible(bool visible)
        {
            _visible = visible;
        }

	}
}
