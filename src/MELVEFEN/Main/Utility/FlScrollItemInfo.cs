/*
 * Holds the integer index that identifies one list entry; FlScrollItemObject takes instances of it
 * from its parent's ItemInfoList.
 */
using UnityEngine;


namespace MELVEFEN.Main.Utility
{
	public class FlScrollItemInfo
	{
		/// <summary>
		/// 区別用のID
		/// </summary>
		private int _index;
		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}

		/// <summary>
		/// 前の区別用のID
		/// </summary>
		private int _prevIndex;

		/// <summary>
		/// 生成
		/// </summary>
		public FlScrollItemInfo()
		{
		}
	}
}
